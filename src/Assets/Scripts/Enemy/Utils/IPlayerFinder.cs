/*
 * A way to get the hero's object; PlayerFinder finds it by the "Player" tag.
 */
using UnityEngine;

namespace Assets.Scripts.Enemy.Utils
{
    public interface IPlayerFinder
    {
        GameObject GetPlayer();
    }
}
