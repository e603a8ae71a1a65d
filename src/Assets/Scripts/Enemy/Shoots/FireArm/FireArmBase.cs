using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Enemy.Shoots.FireArm
{
    // An enemy's gun. Each shot puts Bullet at StartPoint (or at the given point) and sends it
    // towards Target, or along the point's facing times direction when there is no Target.
    public class FireArmBase : MonoBehaviour
    {
        public GameObject Bullet;
        public AudioClip ShootSound;
        public Animator Animator;
        public GameObject StartPoint;
        public GameObject Target;
        public float BulletSpeed = 12f;
        // How long after a shot the gun counts as active (its owner keeps fighting meanwhile).
        public float ActiveTime = 0.5f;

        float _activeUntil;

        public bool IsActive => Time.time < _activeUntil;

        public void Shoot(Transform point, int direction = 1)
        {
            Vector2 from = StartPoint ? StartPoint.transform.position : point.position;
            var towards = Target
                ? ((Vector2)Target.transform.position - from).normalized
                : (Vector2)(point.right * direction);
            var bullet = Instantiate(Bullet, from, Quaternion.identity);
            var body = bullet.GetComponent<Rigidbody2D>();
            if (body)
                body.velocity = towards * BulletSpeed;
            OnShot(bullet);

            _activeUntil = Time.time + ActiveTime;
            if (Animator && AnimatorHelper.ContainsParam(Animator, "Shoot"))
                Animator.SetTrigger("Shoot");
            global::Utils.Sound.PlayClipAt(ShootSound, from);
        }

        protected virtual void OnShot(GameObject bullet)
        {
        }
    }
}
