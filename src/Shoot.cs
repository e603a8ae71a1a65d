/*
 * Base projectile for the hero's weapons. Start sends it at Impulse along the hero's aim and
 * rotates the sprite to match. Trigger hits end it on bulletproof or floor objects, damage
 * destroyable objects, or damage and push enemies. When DestroyOnHit is off, it carries any damage
 * a target could not absorb on to the next target. Subclasses hook in through EnemyAction, and the
 * object removes itself 0.2 seconds after no camera sees it.
 */
using System;
using Assets.Scripts.Interfaces;
using Things.Bullets;
using DG.Tweening;
using UnityEngine;

public class Shoot : MonoBehaviour
{
    internal GameObject player;
    private Player.HeroController controller;
    public float forward = 6f;
    public float up = 6f;
    public float direction = 1f;
    public int Damage = 20;
    public int Impulse = 45;
    public bool DestroyOnHit = true;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        controller = player.GetComponent<Player.HeroController>();

        direction = controller.FacingLeft ? -1 : 1;
        var xImpulse = (controller.AimDirection & Assets.Scripts.Enums.AimDirection.Left) == Assets.Scripts.Enums.AimDirection.Left
                       || (controller.AimDirection & Assets.Scripts.Enums.AimDirection.Right) == Assets.Scripts.Enums.AimDirection.Right ?
            Impulse * direction : 0;
        var yImpulse = 0;
        if ((controller.AimDirection & Assets.Scripts.Enums.AimDirection.Up) == Assets.Scripts.Enums.AimDirection.Up)
            yImpulse = Impulse;
        if ((controller.AimDirection & Assets.Scripts.Enums.AimDirection.Down) == Assets.Scripts.Enums.AimDirection.Down)
            yImpulse = -Impulse;
        var accuracyDeviation = 0;
        float angle = GetRotation(xImpulse, yImpulse);

        // An angle of 180 also turns the object 180 degrees about X, and the combined turn equals
        // 180 degrees about Y, so the sprite is mirrored rather than turned upside down.
        if (Math.Abs(angle - 180) < 0.01f)
        {
            transform.Rotate(180, 0, angle + accuracyDeviation);
        }
        else
        {
            transform.Rotate(0, 0, angle + accuracyDeviation);
        }

        GetComponent<Rigidbody2D>().velocity = new Vector2(xImpulse + accuracyDeviation, yImpulse + accuracyDeviation);
    }

    /// <summary>
    /// Example traces: (45, 0) gives 180, (45, 45) gives 45, (45, -45) gives 135, (0, 45) gives
    /// -90, (0, -45) gives 90, and (-45, 0) gives 0.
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
        if (obj.gameObject.CompareTag("Bulletproof") || obj.gameObject.CompareTag("floor"))
        {
            ActivateRikoshet();
            Destroy(gameObject);
            return;
        }

        if (obj.gameObject.CompareTag("Destroyable"))
        {
            ActivateRikoshet();
            IHealth health = obj.gameObject.GetComponent<IHealth>();
            // Falls back to an IHealth on a parent when the hit collider's own object has none.
            if (health == null)
            {
                health = obj.GetComponentInParent<IHealth>();
            }
            if (!health.IsDead)
            {
                health.TakeDamage(Damage);
                // A destroyable target takes the bullet's whole Damage, which then drops to zero,
                // so the check below destroys the bullet; it survives only if the target was
                // already dead, DestroyOnHit is off and Damage is still above zero.
                Damage = 0;
            }

            if (!health.IsDead || DestroyOnHit || Damage <= 0)
            {
                Destroy(gameObject);
            }
        }

        if (obj.gameObject.CompareTag("Enemy") || obj.CompareTag("Enemy") || obj.CompareTag("Boss"))
        {
            // EnemyAction runs before the dead check, so subclasses act even on enemies that are
            // already dead.
            EnemyAction(obj.gameObject, direction);

            var enemyHealth = obj.gameObject.GetComponent<IHealth>();

            // Bosses
            var bossHealth = enemyHealth as Enemy.Bosses.Health;
            // A glassy boss takes the full Damage and the method returns at once: no blood, no
            // push, no reduction of Damage and no destruction of the bullet here.
            if (bossHealth && bossHealth.IsGlassy)
            {
                enemyHealth.TakeDamage(Damage);
                return;
            }

            if (enemyHealth == null)
            {
                enemyHealth = obj.gameObject.GetComponentInParent<IHealth>();
            }

            if (enemyHealth.IsDead)
            {
                return;
            }

            // Left is read before the hit. Example: Damage 20 against 15 left keeps 5 for the next
            // target, while against 30 left it drops to 0.
            var remainDamage = Damage - enemyHealth.Left;
            enemyHealth.TakeDamage(Damage);
            ShowBlood(obj.gameObject);
            Damage = remainDamage > 0 ? remainDamage : 0;

            if (obj.gameObject.GetComponent<Rigidbody2D>())
            {
                var force = new Vector3(Impulse, 0);

                var movement = obj.gameObject.GetComponent<IMovement>();
                if (movement != null)
                {
                    // This pushes with the bullet's Impulse as a fixed force, with X flipped
                    // against its facing.
                    force.x = force.x * (movement.FacingLeft ? 1 : -1);
                    obj.gameObject.GetComponent<Rigidbody2D>().AddForce(force);
                }
            }

            // With DestroyOnHit off, a bullet keeps flying through enemies until its carried
            // Damage runs out.
            if (DestroyOnHit || Damage <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    public virtual void EnemyAction(GameObject enemy, float direction)
    {
    }

    void ActivateRikoshet()
    {
        // The true argument includes an inactive Ricochet child, which is switched on and
        // unparented so it outlives the bullet; Destroy here targets the Ricochet component, not
        // its GameObject.
        var ricochet = gameObject.GetComponentInChildren<Ricochet>(true);
        if (ricochet)
        {
            ricochet.gameObject.SetActive(true);
            ricochet.gameObject.transform.parent = null;
            Destroy(ricochet, 0.5f);
        }
    }

    void ShowBlood(GameObject enemy)
    {
        var bloodScript = enemy.GetComponentInChildren<Blood>();
        var movement = enemy.gameObject.GetComponent<IMovement>();
        if (bloodScript != null && movement != null)
        {
            bloodScript.ShowBlood(movement.FacingLeft);
        }
    }

    internal void OnBecameInvisible()
    {
        // The bullet is destroyed 0.2 seconds after leaving view; if (this) skips Destroy when the
        // object is already gone by then.
        Sequence sequence = DOTween.Sequence();
        sequence.SetAutoKill()
            .SetDelay(0.2f)
            .OnComplete(() =>
            {
                if (this)
                {
                    Destroy(gameObject);
                }
            });
    }
}
