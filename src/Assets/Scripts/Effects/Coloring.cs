/*
 * Gives each object a random hue shift when it starts, drawn from Min up to, but not including,
 * Max.
 */
using System;
using UnityEngine;
using _2dxFX;

namespace Assets.Scripts.Effects
{
  public class Coloring: MonoBehaviour
  {
    public int Min = 0;
    public int Max = 180;

    void Start()
    {
      gameObject.GetComponent<_2dxFX_ColorChange>()._HueShift = UnityEngine.Random.Range(Min, Max);
    }
  }
}
