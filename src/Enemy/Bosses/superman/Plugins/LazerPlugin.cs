/*
 * Sweeps the boss horizontally to the farthest PatrolPoint while firing the left laser at fixed
 * intervals. Execute picks the point, turns on the laser and blink objects, and plays a start
 * phrase. Update then moves the boss, shoots every _currentTimeSpan seconds, and turns everything
 * off on arrival.
 */
using System.Linq;
using Assets.Scripts.Enemy.Bosses.superman.Plugins;
using UnityEngine;
using Utils;

namespace Enemy.Bosses.superman.Plugins
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class LazerPlugin : Assets.Scripts.Enemy.BasePlugin
    {
        public static string ExtensionName = "Superman Lazer Plugin";

        public GameObject LaserLeft;
        public GameObject LaserRight;
        public GameObject BlinkObject;
        public GameObject Target;

        private PatrolPoint _nextPoint;
        private const float MOVE_SPEED = 0.3f;

        private float _timer;
        private float _currentTimeSpan = 0.4f;
        public AudioClip laserStartPhrase;

        public override void Execute()
        {
            Debug.Log($"Plugin executed: {ExtensionName}");
            InAction = true;
            BlinkObject.SetActive(true);
            var player = GameObject.FindGameObjectWithTag("Player");
            var points = FindObjectsOfType<PatrolPoint>();
            // The farthest PatrolPoint is chosen so the sweep crosses the arena. First throws if
            // there is none.
            _nextPoint = points.OrderByDescending(c => Vector2.Distance(c.GetPosition(), transform.position)).First();


            //back always because he always was RIGHT ;-)
            if (_nextPoint.name == "RightPoint")
            {
                transform.rotation = new Quaternion(0, 180, 0, 0);
            }
            else
            {
                transform.rotation = Quaternion.identity;
            }

            LaserLeft.SetActive(true);
            if(laserStartPhrase)
            {
                Sound.PlayClipAt(laserStartPhrase, gameObject.transform.position);
            }
        }

        private void Update()
        {
            if (!InAction)
            {
                return;
            }
            
            if (Pause.IsPaused)
            {
                return;
            }

            var destination = new Vector2(_nextPoint.GetPosition().x, transform.position.y);
            // Only x changes, by at most 0.3 units per frame.
            transform.position = Vector2.MoveTowards(transform.position, destination, MOVE_SPEED);

            // On arrival the laser is switched off and fires no more.
            if (Vector2.Distance(destination, transform.position) <= 1f)
            {
                LaserLeft.SetActive(false);
                BlinkObject.SetActive(false);
    
                InAction = false;
                return;
            }

            // With _currentTimeSpan at 0.4, a shot fires once the accumulated time reaches 0.4 s,
            // then the timer restarts from zero.
            _timer += Time.deltaTime;
            if (_timer < _currentTimeSpan)
            {
                return;
            }

            _timer = 0;
            // LaserLeft must carry a FireArmBase component, and the shot is fired from LaserLeft's
            // own transform.
            LaserLeft.GetComponent<Assets.Scripts.Enemy.Shoots.FireArm.FireArmBase>().Shoot(LaserLeft.transform);
        }
    }
}
