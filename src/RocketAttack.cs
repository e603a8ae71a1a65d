/*
 * Boss rocket plugin: Execute plays the shot sound and a random phrase, resets the salvo count and
 * marks the plugin busy. Update sets the attack animation whenever the state is ShootStart, and
 * RocketStart spawns a Bullet at each point of the current set.
 */
using DG.Tweening;
using UnityEngine;
using Assets.Scripts.Enemy;


/// <summary>
/// Класс для плагина атаки ракетами.
/// </summary>
public class RocketAttack : BasePlugin
{
    public static string ExtensionName = "Rocket Plugin";

    private enum State
    {
        ShootStart,
        ShootExecuted,
        ShootStop
    }

    public GameObject[] Points1;
    public GameObject[] Points2;
    public Animator Animator;
    public GameObject Bullet;
    private State _state;
    private int _attackNumber;
    public AudioClip ShootSound;
    public AudioClip[] randomPhraseAudio;

    internal void RocketStart()
    {
        // The first RocketStart after Execute uses Points1 and every later one uses Points2, since
        // _attackNumber becomes 1 below.
        var points = Points1;
        if (_attackNumber == 1)
        {
            points = Points2;
        }

        foreach (var item in points)
        {
            var pos = item.transform.position;
            Instantiate(Bullet, pos, Quaternion.identity);
        }

        // Going back to ShootStart makes Update trigger the attack animation again on the next
        // frame, and each call schedules its own StopAll 3.5 seconds later.
        _state = State.ShootStart;
        Invoke(nameof(StopAll), 3.5f);
        _attackNumber = 1;
    }

    void Update()
    {
        if (!InAction)
            return;
        if (_state == State.ShootStart)
        {
            _state = State.ShootExecuted;
            Animator.SetInteger("AttackType", 3);
            Animator.SetTrigger("Attack");

        }
    }

    private void StopAll()
    {
        Animator.SetInteger("AttackType", 0);
        Animator.ResetTrigger("Attack");
        InAction = false;
    }

    public override void Execute()
    {
        Utils.Sound.PlayClipAt(ShootSound, gameObject.transform.position);
        _attackNumber = 0;
        _state = State.ShootStart;
        Debug.Log($"Plugin executed: {ExtensionName}");
        InAction = true;

        if (randomPhraseAudio.Length > 0)
        {
            var clip = randomPhraseAudio[UnityEngine.Random.Range(0, randomPhraseAudio.Length)];
            if (clip)
            {
                global::Utils.Sound.PlayClipAt(clip, gameObject.transform.position);
            }
        }
    }
}
