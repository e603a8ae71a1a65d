/*
 * Moves a boss forward to ForwardPoint and then back to BackPoint once per Execute, driving the
 * Animator's Speed and Direction floats. Execute arms the forward leg. Update switches to the back
 * leg on arrival and ends the action when BackPoint is reached.
 */
using Assets.Scripts.Enemy;
using UnityEngine;

namespace Enemy.Bosses.panda.Plugins
{
    public class Stepping : BasePlugin
    {
        public static string ExtensionName = "Stepping Plugin";

        public GameObject ForwardPoint;
        public GameObject BackPoint;
        public Animator Animator;
        public float SPEED;

        private State _state;
        private GameObject _targetPoint;


        private enum State
        {
            StepForward = 0,
            StepBack = 1
        }

        // Update is called once per frame
        private void Update()
        {
            if (!InAction)
            {
                return;
            }

            // Nothing moves until Execute has set a target point.
            if (!_targetPoint)
            {
                return;
            }

            Animator.SetFloat("Speed", SPEED);
            switch (_state)
            {
                case State.StepForward:
                    // Arrival is judged on x alone, within 0.01 units, though MoveTowards below
                    // heads for the point's full position.
                    if (Mathf.Abs(gameObject.transform.position.x - _targetPoint.transform.position.x) < 0.01f)
                    {
                        _state = State.StepBack;
                        _targetPoint = BackPoint;
                        Animator.SetFloat("Direction", -1);
                    }

                    break;

                default:
                    if (Mathf.Abs(gameObject.transform.position.x - _targetPoint.transform.position.x) < 0.01f)
                    {
                        // Ending here leaves Direction at 1 and Speed at 0, the same facing
                        // Execute sets for the next run.
                        InAction = false;
                        Animator.SetFloat("Speed", 0);
                        Animator.SetFloat("Direction", 1);
                        return;
                    }

                    break;
            }


            if (InAction)
            {
                // SPEED is a step per frame and is not scaled by deltaTime.
                transform.position = Vector2.MoveTowards(transform.position, _targetPoint.transform.position, SPEED);
            }
        }

        public override void Execute()
        {
            _state = State.StepForward;
            _targetPoint = ForwardPoint;

            Animator.SetFloat("Direction", 1);
            Debug.Log($"Plugin executed: {ExtensionName}");
            InAction = true;
        }
    }
}
