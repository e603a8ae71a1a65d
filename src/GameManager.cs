using UnityEngine;
using Manager;

/// <summary>
/// Keeps the first instance as the singleton and starts level setup on every Awake.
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
            // Only a second instance is marked persistent; the first is not.
            DontDestroyOnLoad(gameObject);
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
