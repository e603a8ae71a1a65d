/*
 * Builds a launch velocity toward a target from the owner's transform.
 */
using UnityEngine;

namespace Assets.Scripts.Enemy.Bombs
{
  public class Ballistic
  {
    private readonly Transform _transform;

    public Ballistic(Transform transform)
    {
      this._transform = transform;
    }

    /// <summary>
    /// The x component is the horizontal gap times π, and y is always −40. For example, a gap of 2
    /// gives (6.28, −40).
    /// </summary>
    public Vector2 BallisticVelocity(Transform target, float initialVelocity)
    {
      Vector2 d = target.position - _transform.position;
      return new Vector2(d.x*Mathf.PI, -40f);
    }
    
  }
}
