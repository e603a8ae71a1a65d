/*
 * Public callbacks turn moments of the boss's animations into gameplay: sounds, screen shake, and
 * calls into the jump, fist and sofit-throw plugins and the health component on the AthleteAI
 * object. The player is looked up by tag in FixedUpdate until one is found, so GroundAnimation
 * needs that lookup to have succeeded first. standUp_event releases the jump lock that Autopilot
 * checks before choosing an attack. GroundAnimation uses facing and distance to decide whether a
 * landing knocks the player down, and writes the outcome to the JumpState animator parameter.
 */
using System;
using Assets.Scripts.Enemy.Bosses.athlete.Plugins;
using Assets.Scripts.Interfaces;

public class BossEvents : UnityEngine.MonoBehaviour
{
    private UnityEngine.Animator _animator;

    public UnityEngine.AudioClip HitAudio;

    public UnityEngine.AudioClip HitBossAudio;

    private AthleteAI _bossAI;
    private UnityEngine.GameObject _player;
    private bool _inJump;

    public UnityEngine.AudioClip SoffitAudio;

    public UnityEngine.AudioClip SoffitBossAudio;

    public event EventHandler CollisionWithPlayer;

    private void Start()
    {
        _animator = GetComponent<UnityEngine.Animator>();
        _bossAI = GetComponent<AthleteAI>();
    }

    private void FixedUpdate()
    {
        if (_player == null)
        {
            _player = UnityEngine.GameObject.FindGameObjectWithTag("Player");
        }
    }

    public void jumpUp()
    {
        UnityEngine.Debug.Log("JumpUp");
        _bossAI.GetComponent<JumpPlugin>().Execute();
    }

    public void standUp_event()
    {
        _animator.ResetTrigger("Damage");
        UnityEngine.Debug.Log("stand up");
        // Clearing this lets Autopilot.Update schedule attacks again.
        GetComponent<Assets.Autopilot>().IsExecutingJumping = false;
    }

    public void hit()
    {
        Utils.Sound.PlayClipAt(HitAudio, transform.position, true);
        playSoundRandomizer(HitBossAudio);
        Enemy.Utils.Shake.Do();

        // hit plays its sounds and shakes, then reuses hit_fist, so Shake.Do runs twice for a hit.
        hit_fist();
    }

    public void hit_fist()
    {
        UnityEngine.Debug.Log("hit_fist");
        Enemy.Utils.Shake.Do();

        _bossAI.GetComponent<Enemy.Bosses.athlete.Plugins.BossFistPlugin>().Execute();
    }

    private void playSoundRandomizer(UnityEngine.AudioClip sound)
    {
        // Values above 0.4 out of 0 to 1 give about a 60% chance that the second clip plays.
        var guess = UnityEngine.Random.Range(0f, 1f) > 0.4f;
        if (guess) Utils.Sound.PlayClipAt(sound, transform.position, true);
    }

    public void damage()
    {
        UnityEngine.Debug.Log("Boss damage");

        // A fixed 100 damage to the boss's own IHealth.
        _bossAI.GetComponent<IHealth>().TakeDamage(100, DeathType.NotSet);
    }

    public void fail()
    {
        UnityEngine.Debug.Log("fail");
    }

    public void sofit()
    {
        Utils.Sound.PlayClipAt(SoffitAudio, transform.position, true);
        playSoundRandomizer(SoffitBossAudio);
    }

    public void throw_sofit()
    {
        _bossAI.GetComponent<Enemy.Bosses.athlete.Plugins.ThrowSoffitPlugin>().Execute();

        UnityEngine.Debug.Log("throw sofit");
    }
    
    public void butt_ground()
    {
        GroundAnimation();

    }

    public void exit_weakpoint()
    {
        _animator.SetTrigger("WeakPointExit");
    }

    public void GroundAnimation()
    {
        // Gravity scale is restored on every landing, whether or not the player is hit.
        _bossAI.GetComponent<JumpPlugin>().SetNormalGravityScale();
        UnityEngine.Debug.Log("butt_ground");

        float distance = _bossAI.GetDistanceToThePlayer(_player.transform);
        // Front means the player is on the side the boss faces: facing left with the player's x
        // smaller, or facing right with it larger.
        bool isFront = (_bossAI.FacingLeft && _player.transform.position.x < this._bossAI.gameObject.transform.position.x) || (!this._bossAI.FacingLeft && _player.transform.position.x > this._bossAI.gameObject.transform.position.x);
        int MAX_DISTANCE_TO_DO_DAMAGE_ONGROUND_ANIMATION = 10;

        if (isFront == true)
        { UnityEngine.Debug.Log("We are front to player"); }

        UnityEngine.Debug.Log("JumpState" + _animator.GetInteger("JumpState"));
        // Both must hold. Facing left at x=10 with the player at x=4 and a reported distance of 6
        // gives JumpState 2 and makes the player fall. A player behind the boss or 10 or more away
        // gives JumpState 4.
        if (isFront == true && distance < MAX_DISTANCE_TO_DO_DAMAGE_ONGROUND_ANIMATION)
        {
            UnityEngine.Debug.Log("distance:" + distance);
            _animator.SetInteger("JumpState", 2);
            _player.GetComponent<Player.PlayerHealth>().Falling();
            
        }
        else
        {
            _animator.SetInteger("JumpState", 4);
        }
        UnityEngine.Debug.Log("JumpState After" + _animator.GetInteger("JumpState"));
    }
}
