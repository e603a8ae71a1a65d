/*
 * Movement helpers for the athlete boss. On start it caches its rigidbody, and each physics step
 * it searches for the Player-tagged object until one exists. It exposes checks for facing, for
 * which half of the arena it is in and for whether it may jump. Facing is read from the y
 * component of the rotation: identity counts as facing left, and TurnIfNecessary switches between
 * identity and a y-rotated quaternion.
 */
using System;
using Assets.Scripts.Interfaces;
using Enemy.Bosses.athlete;
using Spine.Unity;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Rigidbody2D), typeof(BossHealth))]
public class AthleteAI : MonoBehaviour, IMovement
{
    public AudioClip AttackAudio;
    private GameObject _player;
    private Rigidbody2D _rigidBody;

    public LayerMask layerWhereGroundIs;
    private bool isGrounded;

    private float _previousVelocity;

    public float leftX = 22.895f;
    public float centerX = 33.85f;
    public float rightX = 44.805f;
    public float ImpactRadius = 20f;
    private float _groundCheckRadius = 0.5f;


    public float GetDistanceToThePlayer(Transform playerTransform)
    {
        return Math.Abs(transform.position.x - playerTransform.position.x);
    }

    void Start()
    {
        _rigidBody = GetComponent<Rigidbody2D>();
        var su = GetComponent<SkeletonUtility>();
    }

    void FixedUpdate()
    {
        if (_player == null)
        {
            _player = GameObject.FindGameObjectWithTag("Player");
            if (_player == null)
            {
                return;
            }
        }
    }

    /// <summary>
    /// The boss turns only when the player is behind it: to the right while it faces left, or at or
    /// to the left while it faces right.
    /// </summary>
    public void TurnIfNecessary()
    {
        Debug.Log("TurnIfNecessary");
        var player = GameObject.FindGameObjectWithTag("Player");
        var lookAtPlayer = player.transform.position.x > transform.position.x;
        var turningDifferent = (FacingLeft && lookAtPlayer) || (!FacingLeft && !lookAtPlayer);
        if (turningDifferent)
        {
            if (FacingLeft)
            {
                gameObject.transform.rotation = new Quaternion(0, 180, 0, 0);
            }
            else
            {
                gameObject.transform.rotation = Quaternion.identity;
            }
        }
    }


    /// <summary>
    /// Grounded means a collider on the ground layer within 0.5 units of the body's position.
    /// Jumping also needs a vertical speed of at most 0.2, so touching ground at 0.15 passes but at
    /// 0.3 fails.
    /// </summary>
    private bool CanJump()
    {
        isGrounded = Physics2D.OverlapCircle(_rigidBody.position, _groundCheckRadius, layerWhereGroundIs);

        var currentVelocity = _rigidBody.velocity;
        return isGrounded && Mathf.Abs(currentVelocity.y) <= 0.2f;
    }

    /// <summary>
    /// A boss at x 32.9 already counts as being on the right, because the threshold is centerX
    /// minus one, which is 32.85 by default.
    /// </summary>
    public bool IsBossOnTheRightSide
    {
        get { return transform.position.x > centerX - 1f; }
    }

    public bool FacingLeft
    {
        get { return Math.Abs(gameObject.transform.rotation.y) < 0.01f; }
    }
}
