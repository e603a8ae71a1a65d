using UnityEngine;

namespace Assets.Scripts.Enemy.Utils
{
    public class PlayerFinder : IPlayerFinder
    {
        // The hero is the object tagged "Player"; null when there is none.
        public GameObject GetPlayer()
        {
            return GameObject.FindGameObjectWithTag("Player");
        }
    }
}
