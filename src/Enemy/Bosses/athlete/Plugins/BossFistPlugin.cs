/*
 * Fist attack for the athlete boss. Execute plays AttackAudio at the player's position and then
 * makes the player fall if the boss faces them within ImpactRadius. It also spawns three throwable
 * objects across the half of the arena opposite the boss. The edges come from the LeftEdge and
 * RightEdge objects, and the middle comes from centerX.
 */
using System;
using Player;
using Spine.Unity;
using UnityEngine;
using Assets.Scripts.Enemy;

namespace Enemy.Bosses.athlete.Plugins
{
  [RequireComponent(typeof(Rigidbody2D))]


  public class BossFistPlugin : BasePlugin
  {
    public GameObject LeftEdge;
    public GameObject RightEdge;
    public AudioClip AttackAudio;

    public float centerX = 33.85f;
    public double ImpactRadius = 20;

    private const float RADIUS = 15;
    private SkeletonUtility _skeletonUtility;


    public static string ExtensionName = "Boss Fist Plugin";


    public GameObject throwable;


    void Start()
    {
      _skeletonUtility = GetComponent<SkeletonUtility>();
    }


    public override void Execute()
    {
      var player = GameObject.FindGameObjectWithTag("Player");

      if (AttackAudio != null)
      {
        global::Utils.Sound.PlayClipAt(AttackAudio, player.transform.position);
      }
      HitPlayer();
      DropSoffits();
    }


    public bool FacingLeft
    {
      get { return Math.Abs(gameObject.transform.rotation.y) < 0.01f; }
    }

    /// <summary>
    /// True when the boss faces left with the player to its left, or faces right with the player at
    /// or to its right.
    /// </summary>
    public bool LookAtPlayer
    {
      get
      {
        var player = GameObject.FindGameObjectWithTag("Player");
        var playerPositionLeft = player.transform.position.x < transform.position.x;

        return (FacingLeft && playerPositionLeft) || (!FacingLeft && !playerPositionLeft);
      }
    }

    private void HitPlayer()
    {
      var player = GameObject.FindGameObjectWithTag("Player");

      var isPlayerHit = false;
      // The distance is straight-line in 2D, so height differences count toward ImpactRadius as
      // well.
      isPlayerHit = LookAtPlayer && Vector2.Distance(player.transform.position, gameObject.transform.position) < ImpactRadius;
      Debug.Log("IsPlayerHit" + isPlayerHit);

      if (isPlayerHit)
      {
        PlayerHealth playerHealth = player.GetComponent<PlayerHealth>();
        playerHealth.Falling();
      }
    }


    public bool IsBossOnTheRightSide
    {
      get { return transform.position.x > centerX - 1f; }
    }


    /// <summary>
    /// A boss on the right drops the objects at the left edge, at the midpoint between that edge
    /// and the centre, and at the centre. Otherwise they go at the centre, the right midpoint and
    /// the right edge. With the left edge at 23 and centerX at 33.85, the midpoint is 28.425.
    /// </summary>
    public void DropSoffits()
    {
      const float yLevel = -9f;


      var random = new System.Random();
      var leftEdgePosition = LeftEdge.transform.position.x;
      var rightEdgePosition = RightEdge.transform.position.x;

      // Next excludes its upper bound, so all three positions are shifted together by either −1 or
      // 0.
      var randomAdd = random.Next(-1, 1);

      Vector3 newFist, newFist2, newFist3;
      if (IsBossOnTheRightSide)
      {
        newFist = new Vector3(leftEdgePosition + randomAdd, yLevel);
        newFist2 = new Vector3((centerX - leftEdgePosition) / 2 + leftEdgePosition + randomAdd, -8);
        newFist3 = new Vector3(centerX + randomAdd, -10);
      }
      else
      {
        newFist = new Vector3(centerX + randomAdd, yLevel);
        newFist2 = new Vector3((rightEdgePosition - centerX) / 2 + centerX + randomAdd, -8);
        newFist3 = new Vector3(rightEdgePosition + randomAdd, -10);
      }
      

      Instantiate(throwable, newFist, Quaternion.identity);
      Instantiate(throwable, newFist2, Quaternion.identity);
      Instantiate(throwable, newFist3, Quaternion.identity);
    }
  }
}
