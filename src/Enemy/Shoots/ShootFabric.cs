using System;
using Assets.Scripts.Enemy.Shoots.FireArm;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Enemy.Shoots
{
    public static class ShootFabric
    {
        // Builds on owner the gun for the weapon type, loaded with the bullet and its sound.
        public static FireArmBase Create(EnemyWeaponType type, GameObject bullet, AudioClip audio, GameObject owner)
        {
            FireArmBase fireArm;
            switch (type)
            {
                case EnemyWeaponType.PandaFireball:
                    fireArm = owner.AddComponent<FireArmBossBall>();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            fireArm.Bullet = bullet;
            fireArm.ShootSound = audio;
            return fireArm;
        }
    }
}
