/*
 * Damages players and enemies standing within Range of this object, landing one hit each time a
 * shared timer reaches timeBetweenAttacks.
 */
using Assets.Scripts.Interfaces;
using UnityEngine;
namespace Assets.Scripts.Things
{
    public class Fire : MonoBehaviour
    {
        private float _timer;
        public float timeBetweenAttacks = 0.5f;
        public float Range = 2.0f;
        public int attackDamage = 10;

        void Start()
        {
        }

        void Update()
        {
            Vector2 point = new Vector2(transform.position.x, transform.position.y);

            var hits = Physics2D.OverlapCircleAll(point, Range);
            foreach (var hit in hits)
            {
                if (hit.tag == "Enemy" || hit.tag == "Player")
                {
                    // The timer only advances while a tagged collider is in range, and it advances
                    // once per such collider, so two targets fill it twice as fast; only the
                    // collider that crosses the threshold is hit.
                    _timer += Time.deltaTime;
                    if (_timer >= timeBetweenAttacks)
                    {
                        Debug.Log("timer:" + _timer);
                        Attack(hit);
                        _timer = 0;
                    }
                }
            }
        }

        private void Attack(Collider2D hit)
        {
            hit.GetComponent<IHealth>().TakeDamage(attackDamage, DeathType.NotSet);
        }
    }
}
