/*
 * Holds two inspector-set flags for bullet and flash activity, with no behaviour.
 */
using UnityEngine;

namespace Assets.Scripts.Enemy.Shoots
{
    public class BulletPointActive : MonoBehaviour
    {
        public bool BulletIsActive;
        public bool FlashIsActive;
    }
}
