/*
 * Multiplies the object's x and y scale by one random factor between 0.5 and 2.2 when it starts,
 * so its proportions are kept.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Effects
{
  public class Scaling: MonoBehaviour
  {

    void Start()
    {
      var scale = UnityEngine.Random.Range(0.5f, 2.2f);
      transform.localScale = new Vector2(transform.localScale.x * scale, transform.localScale.y * scale);
    }
   

  }
}
