/*
 * Short-range projectile built on Shoot: it is destroyed once it is more than
 * MaxDistanceFromPlayer from the player, and it pushes each enemy it hits with an impulse.
 */
using Assets.Scripts.Interfaces;
using Enemy;
using UnityEngine;

public class ShootFist : Shoot
{
    public float MaxDistanceFromPlayer = 7f;
    public float Force = 10f;
    private bool _hasDestination;
    private const float HAND_HEIGHT = 3f;
    private const float NEAR_TO_PLAYER = 5f;

    void ShowBlood(GameObject enemy)
    {
        var bloodScript = enemy.GetComponentInChildren<Blood>();
        var movement = enemy.gameObject.GetComponent<IMovement>();
        if (bloodScript != null && movement != null)
        {
            bloodScript.ShowBlood(movement.FacingLeft);
        }
    }

    void Update()
    {
        var player = GameObject.FindGameObjectWithTag("Player");

        if (Vector2.Distance(gameObject.transform.position, player.transform.position) > MaxDistanceFromPlayer)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// direction is the facing sign Shoot took at launch, so with Force 10 a fist thrown while
    /// facing left gives the enemy an impulse of (-10, 0); enemies without a Rigidbody2D are not
    /// pushed.
    /// </summary>
    public override void EnemyAction(GameObject enemy, float direction)
    {
        if (enemy.transform.GetComponent<Rigidbody2D>())
        {
            enemy.transform.GetComponent<Rigidbody2D>()
                .AddForce(new Vector2
                {
                    x = this.Force * direction,
                    y = 0
                }, ForceMode2D.Impulse);
        }
    }
}
