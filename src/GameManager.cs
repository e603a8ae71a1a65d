using UnityEngine;
using Manager;

/// <summary>
/// Keeps the first instance as the singleton and starts level setup; a second instance is destroyed.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    private LevelManager boardScript;

    void Awake()
    { // awake вызывается раньше Start
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A second instance is destroyed and does not set the level up again.
            Destroy(gameObject);
            return;
        }
        boardScript = GetComponent<LevelManager>();
        // Runs in Awake so the board and player exist before other Start methods.
        InitGame();
    }

    void InitGame()
    {
        boardScript.LevelSetup(); // задача начала говрит борде инициализцровать уровень 
    }
}
