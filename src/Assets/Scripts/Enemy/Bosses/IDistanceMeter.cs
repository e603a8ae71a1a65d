using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses
{
    public interface IDistanceMeter
    {
        // Distance from the given transform to the hero.
        float GetDistance(Transform transform);
    }
}
