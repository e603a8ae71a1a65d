/*
 * Launches a projectile in the hero's aim direction at speed 45 and turns its sprite to match.
 * When it touches an enemy it spawns ShitDeath five units above that enemy and destroys both
 * objects. It also destroys itself once no camera sees it.
 */
using System;
using Assets.Scripts.Enums;
using Player;
using Utils;
using UnityEngine;

public class HypnoshitShoot : MonoBehaviour
{
    public GameObject ShitDeath;
    public AudioClip raySound;
    private GameObject player;
    private HeroController controller;
    public float forward = 6f;

    public float up = 6f;
    public float direction = 1f;
    public int Damage = 20;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        controller = player.GetComponent<HeroController>();

        direction = controller.FacingLeft ? -1 : 1;
        var impulse = 45;
        // Left or Right in the aim only decides that there is horizontal motion; its sign comes
        // from FacingLeft. Example: aim Up|Right while facing right gives (45, 45).
        var xImpulse = (controller.AimDirection & AimDirection.Left) == AimDirection.Left
            || (controller.AimDirection & AimDirection.Right) == AimDirection.Right ?
            impulse * direction : 0;
        var yImpulse = 0;
        if ((controller.AimDirection & AimDirection.Up) == AimDirection.Up)
            yImpulse = impulse;
        if ((controller.AimDirection & AimDirection.Down) == AimDirection.Down)
            yImpulse = -impulse;
        var accuracyDeviation = 0;
        var angle = GetRotation(xImpulse, yImpulse);

        transform.Rotate(0, 0, angle + accuracyDeviation);

        GetComponent<Rigidbody2D>().velocity = new Vector2(xImpulse + accuracyDeviation, yImpulse + accuracyDeviation);
        if (raySound != null)
        {
            Sound.PlayClipAt(raySound, this.transform.position, true);
        }
    }

    /// <summary>
    /// Maps the velocity signs to a Z rotation in degrees. Traces: (45, 0) gives 180; (45, 45) or
    /// (-45, -45) give 45; (-45, 45) or (45, -45) give 135; (0, 45) gives -90; (0, -45) gives 90;
    /// and (-45, 0) or (0, 0) fall through to 0.
    /// </summary>
    private float GetRotation(float xImpulse, int yImpulse)
    {
        if (Math.Abs(yImpulse) < 0.01f && xImpulse > 0.01f)
        {
            return 180;
        }

        var result = 0f;
        if ((yImpulse > 0.01f && xImpulse > 0.01f) || (yImpulse < -0.01f && xImpulse < -0.01f))
        {
            result = 45;
        }

        if ((yImpulse > 0.01f && xImpulse < -0.01f) || (yImpulse < -0.01f && xImpulse > 0.01f))
        {
            result = 135;
        }

        if (Math.Abs(yImpulse) > 0.01f && Math.Abs(xImpulse) < 0.01f)
        {
            if (yImpulse > 0)
            {
                result = -90;
            }
            else
            {
                result = 90;
            }
        }

        return result;
    }

    void OnTriggerEnter2D(Collider2D obj)
    {
        if (obj.gameObject.tag == "Enemy")
        {
            var enemyPos = new Vector2(obj.gameObject.transform.position.x, obj.gameObject.transform.position.y + 5);
            // The enemy object is destroyed outright without going through any health component.
            Instantiate(ShitDeath, enemyPos, Quaternion.identity);
            Destroy(gameObject);
            Destroy(obj.gameObject);
        }
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
