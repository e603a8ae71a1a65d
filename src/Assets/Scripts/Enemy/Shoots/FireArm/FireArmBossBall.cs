using Assets.Scripts.Enemy.Bosses.panda.Fireball;
using UnityEngine;

namespace Assets.Scripts.Enemy.Shoots.FireArm
{
    // The panda's fireball gun: its balls may also swing up and down in flight.
    public class FireArmBossBall : FireArmBase
    {
        bool _verticalDimension;

        public void SetVerticalDimension(bool verticalDimension)
        {
            _verticalDimension = verticalDimension;
        }

        protected override void OnShot(GameObject bullet)
        {
            var dimension = bullet.GetComponent<FireballDimension>();
            if (dimension)
                dimension.HasVerticalDimension = _verticalDimension;
        }
    }
}
