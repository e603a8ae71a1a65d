/*
 * Projectile behaviour: entering an Enemy-tagged trigger that has FireBallAttack opens that boss's
 * weak point and destroys the shot. Other enemies leave it in flight, and hitting the endZone tag
 * destroys it.
 */
using UnityEngine;
public class ShotToBoss : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            if (collision.gameObject.GetComponent<FireBallAttack>())
            {
                collision.gameObject.GetComponent<FireBallAttack>().WeakPointStart();
                Destroy(gameObject);
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "endZone")
        {
            Destroy(gameObject);
        }
    }
}
