using UnityEngine;

namespace Enemy.Shoots
{
    // A shooting enemy's gun. The attack messages of EnemyAttack/EnemyPitch drive it: the shot
    // leaves at AttackActivateEvent and the attack lasts until StopAttack.
    public class EnemyShoot : MonoBehaviour
    {
        public GameObject Bullet;
        public Transform StartPoint;
        public AudioClip ShootSound;

        bool _attackActive;

        public bool IsAttackActive()
        {
            return _attackActive;
        }

        void AttackActivateEvent()
        {
            _attackActive = true;
            var from = (StartPoint ? StartPoint : transform).position;
            Instantiate(Bullet, from, Quaternion.identity);
            global::Utils.Sound.PlayClipAt(ShootSound, from);
        }

        void StopAttack()
        {
            _attackActive = false;
        }
    }
}
