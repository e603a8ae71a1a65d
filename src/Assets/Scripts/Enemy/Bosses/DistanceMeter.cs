/*
 * Measures the horizontal distance between a transform and the Player-tagged object, and searches
 * for the player again whenever the cached reference is missing or destroyed.
 */
using System;
using Assets.Scripts.Statistic;
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses
{
  class DistanceMeter: IDistanceMeter
  {
    private GameObject _player;

    public DistanceMeter()
    {
      _player = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// For example, x values of 3 and −2 give a distance of 5.
    /// </summary>
    public float GetDistance(Transform transform)
    {
      if (!_player)
      {
        _player = GameObject.FindGameObjectWithTag("Player");
      }
      return Math.Abs(transform.position.x - _player.transform.position.x);
    }
  }
}
