/*
 * Runs a boss volley attack. Execute calls ShadowOut on the Shadow's ShadowManager, may play a
 * random phrase, and has the next Update request the attack animation. ShootStart fires from each
 * point in Points and then sets the state back to ShootStart, so Update requests the animation
 * again on the following frame. Volleys repeat this way until StopAll clears InAction.
 */
using System;
using System.Linq;
using Assets.Scripts.Common.Shadow;
using Assets.Scripts.Enemy;
using Assets.Scripts.Enemy.Shoots;
using UnityEngine;
using Utils;

public class ShootingAttack : BasePlugin
{
    public static string ExtensionName = "ShootingAttack Plugin";

    private State _state;

    public GameObject[] Points;
    public GameObject Flash;
    public Animator Animator;
    public GameObject Bullet;
    public Vector2 Dimension;
    public AudioClip ShootSound;

    public AudioClip[] randomPhraseAudios;

    internal void ShootStart()
    {
        // Ordering by fresh Guids visits the points in a random order on each call.
        var shuffledPoints = Points.OrderBy(c => Guid.NewGuid());
        foreach (var point in shuffledPoints)
        {
            var bulletPointActive = point.GetComponent<BulletPointActive>();
            if (bulletPointActive.BulletIsActive)
            {
                Instantiate(Bullet, point.transform.position, Quaternion.identity);
            }

            // The shoot sound plays once per point, whether or not that point spawns a bullet.
            Sound.PlayClipAt(ShootSound, gameObject.transform.position);

            if (bulletPointActive.FlashIsActive)
            {
                // The flash is offset from the point by Dimension and removed after 0.2 s.
                var flashPosition = new Vector2(point.transform.position.x + Dimension.x, point.transform.position.y + Dimension.y);
                var flashGo = Instantiate(Flash, flashPosition, new Quaternion());
                Destroy(flashGo, 0.2f);
            }
        }

        _state = State.ShootStart;
    }

    private void Update()
    {
        if (!InAction)
        {
            return;
        }

        switch (_state)
        {
            case State.ShootStart:
                // Moving to ShootExecuted first means the animation is requested only once per
                // ShootStart.
                _state = State.ShootExecuted;
                Animator.SetInteger("AttackType", 2);
                Animator.SetTrigger("Attack");
                break;
        }
    }

    public void StopAll()
    {
        Animator.SetInteger("AttackType", 0);
        Animator.ResetTrigger("Attack");
        InAction = false;
    }

    public override void Execute()
    {
        _state = State.ShootStart;
        Debug.Log($"Plugin executed: {ExtensionName}");
        InAction = true;
        Shadow.GetComponent<ShadowManager>().ShadowOut(0.5f);

        if (randomPhraseAudios.Length > 0)
        {
            var index = UnityEngine.Random.Range(0, randomPhraseAudios.Length);
            var phrase = randomPhraseAudios[index];

            if (phrase)
            {
                Sound.PlayClipAt(phrase, gameObject.transform.position);
            }
        }
    }

    private enum State
    {
        ShootStart = 0,
        ShootExecuted = 1,
        ShootStop = 2
    }
}
