/*
 * Handlers named step, attack_start, hit and attack_end each look up the parent chain for an
 * IChangeDirectionByEvents component and tell it to change direction if one exists. Step also
 * plays Audio at this object's position, but only when the player is within MaxDistance and no
 * more than MaxHeightDifference away vertically.
 */
using System;
using System.ComponentModel;
using Assets.Scripts.Enemy.Interfaces;
using UnityEngine;
using Utils;

namespace Effects
{
  public class SoundByEvent: MonoBehaviour
  {
    public Animator Animator;
    public AudioClip Audio;

    [Description("Максимальная дистанция")]
    public float MaxDistance = 10f;
    [Description("Максимальная разница в высоте")]
    public float MaxHeightDifference = 3f;

    /// <summary>
    /// The direction change happens before the range check, so it runs even when the step is too
    /// far away to be heard.
    /// </summary>
    private void step()
    {
      var player = GameObject.FindGameObjectWithTag("Player");
      var distance = Math.Abs(Vector2.Distance(player.transform.position, gameObject.transform.position));
      var heightDif = Math.Abs( player.transform.position.y - gameObject.transform.position.y);
      var changeDirection = GetComponentInParent<IChangeDirectionByEvents>();
      if (changeDirection!= null)
      {
        changeDirection.ChangeDirection();  
      }
      // With the defaults, a player 8 units away but 4 units higher hears nothing, because 4 is
      // more than 3.
      if ( distance> MaxDistance || heightDif > MaxHeightDifference)
      {
        return;
      }    
      Sound.PlayClipAt(Audio, gameObject.transform.position);
    }

    private void attack_start()
    {
      var changeDirection = GetComponentInParent<IChangeDirectionByEvents>();
      if (changeDirection!= null)
      {
        changeDirection.ChangeDirection();
      }    }

    private void hit()
    {
      var changeDirection = GetComponentInParent<IChangeDirectionByEvents>();
      if (changeDirection != null)
      {
        changeDirection.ChangeDirection();
      }
    }

    private void attack_end()
    {
      var changeDirection = GetComponentInParent<IChangeDirectionByEvents>();
      if (changeDirection!= null)
      {
        changeDirection.ChangeDirection();
      }    }
    
  }
}
