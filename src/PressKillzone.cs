/*
 * Deals 999 damage to the player's PlayerHealth whenever the player's body collides with this
 * object.
 */
using UnityEngine;

public class PressKillzone : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<Player.PlayerHealth>().TakeDamage(999);
        }
    }

    // Use this for initialization
    void Start()
    {
    }
}
