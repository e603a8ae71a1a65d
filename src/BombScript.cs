/*
 * Spinning bomb that deals 10 damage to the Player it touches and then destroys itself. It is also
 * destroyed once no camera renders it.
 */
using UnityEngine;
using Player;

public class BombScript : MonoBehaviour {
    GameObject player;
    PlayerHealth playerHealth;
    public GameObject Fire;
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 7 degrees about z each frame, so the spin speed follows the frame rate.
        transform.Rotate(new Vector3(0, 0, 7f));
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "ememy")
        {
            return;
        }
        if (col.gameObject.tag == "Player")
        {
            player = GameObject.FindGameObjectWithTag("Player");
            playerHealth = player.GetComponent<PlayerHealth>();
            playerHealth.TakeDamage(10, Assets.Scripts.Things.DeathType.NotSet);
			Destroy(gameObject);
        }
    }

    /// <summary>
    /// Spawns the Fire effect at the bomb, removes the effect after half a second and destroys the
    /// bomb.
    /// </summary>
    void CreateFire()
    {
        var flash = Instantiate(Fire, transform.position, Quaternion.identity);
        Destroy(flash, 0.5f);
        Destroy(gameObject);
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
