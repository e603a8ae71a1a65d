/*
 * Boss fire plugin: Execute marks it busy, plays the cast sound and schedules StopAll after eight
 * seconds. Update starts the attack animation once, and ShootStart then fires the three trajectory
 * sets one after another through the AttackActivator. WeakPointStop kills the pending volley and
 * ends the attack, while WeakPointStart does nothing.
 */
using Assets.Scripts.Enemy;
using Assets.Scripts.Enemy.Bosses;
using Assets.Scripts.Enemy.Bosses.hellboss;
using Assets.Scripts.Enemy.Bosses.hellboss.Fireball;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using UnityEngine;

/// <summary>
///  Класс для управления сущностями босса.
/// </summary>
public class FireAttack : BasePlugin, IHasWeakPoint
{
    public static string ExtensionName = "FireAttack Plugin";

    private enum State
    {
        ShootStart,
        ShootExecuted,
        ShootStop
    }

    public Assets.Scripts.Enemy.Bosses.hellboss.Fireball.Trajectory[] Trajectories;
    public Assets.Scripts.Enemy.Bosses.hellboss.Fireball.Trajectory[] Trajectories2;
    public Assets.Scripts.Enemy.Bosses.hellboss.Fireball.Trajectory[] Trajectories3;
    public Animator Animator;
    public GameObject Bullet;
    public AudioClip castSound;
    public AudioClip fireSound;

    private State _state;
    private const float speed = 30;
    private Sequence _volley;

    private readonly System.Collections.Generic.List<Assets.Scripts.Enemy.Bosses.hellboss.Fireball.Trajectory[]>
        _trajectories = new System.Collections.Generic.List<Trajectory[]>();

    /// <summary>
    /// The list keeps the order Trajectories, Trajectories2, Trajectories3, which is the index
    /// order that ShootStart walks.
    /// </summary>
    private void Start()
    {
        _trajectories.Add(Trajectories);
        _trajectories.Add(Trajectories2);
        _trajectories.Add(Trajectories3);
    }

    /// <summary>
    /// Each call waits two seconds, fires set shootNumber and chains to the next index while one
    /// remains, so ShootStart(0) fires sets 0, 1 and 2 at 2, 4 and 6 seconds. _volley holds the
    /// latest link, and because the next link is only made on completion, killing it stops the rest
    /// of the chain.
    /// </summary>
    internal void ShootStart(int shootNumber)
    {
        _volley = DOTween.Sequence()
            .SetAutoKill(true)
            .SetDelay(2)
            .OnComplete(() =>
            {
                GetComponent<AttackActivator>().Execute(_trajectories[shootNumber], Bullet, 20);
                if (fireSound)
                {
                    Utils.Sound.PlayClipAt(fireSound, transform.position);
                }
                var length = _trajectories.Count;
                if (length > shootNumber + 1)
                    ShootStart(shootNumber + 1);
            });
    }

    void Update()
    {
        if (!InAction)
            return;

        // Moving to ShootExecuted means the trigger is set only on the first frame after Execute.
        if (_state == State.ShootStart)
        {
            _state = State.ShootExecuted;
            Animator.SetInteger("AttackType", 3);
            Animator.SetTrigger("Attack");
        }
    }

    public void StopAll()
    {
        Animator.SetInteger("AttackType", 0);
        Animator.ResetTrigger("Attack");
        InAction = false;
    }

    public void WeakPointStop()
    {
        // The pending volleys stop with the attack.
        _volley?.Kill();
        StopAll();
    }

    public void WeakPointStart()
    {
    }


    public override void Execute()
    {
        _state = State.ShootStart;
        Debug.Log($"Plugin executed: {ExtensionName}");
        InAction = true;
        if (castSound)
        {
            Utils.Sound.PlayClipAt(castSound, transform.position);
        }
        Invoke(nameof(StopAll), 8f);
    }
}
