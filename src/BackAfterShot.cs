/*
 * Pushes this body sideways, away from the player, whenever a player bullet enters its trigger.
 * The force is (normalized x velocity + 300) times the side sign on x and normalized y velocity on
 * y, all scaled by current speed, so a body at rest gets no push.
 */
using UnityEngine;
using DG.Tweening;
public class BackAfterShot : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnTriggerEnter2D(Collider2D obj)
    {
        if (obj.gameObject.tag == "PlayerBullet")
        {
            Rigidbody2D rBody = gameObject.GetComponent<Rigidbody2D>();
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            int forceOrientation = 1;
            if (gameObject.transform.position.x < player.transform.position.x)
            {
                forceOrientation = -1;
            }
            float velocity = rBody.velocity.normalized.x + 300;
            Vector2 testVelocity = new Vector2(velocity*forceOrientation, rBody.velocity.normalized.y);
            rBody.AddForce(testVelocity * rBody.velocity.magnitude);
            Debug.Log("velocity" + testVelocity.x);
        }
    }

}
