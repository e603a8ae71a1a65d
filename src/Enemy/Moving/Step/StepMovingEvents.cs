/*
 * Receives the animation event "step": it runs one StepMoving step, then ChangeDirection on the
 * parent's IChangeDirectionByEvents component, such as Chasing.
 */
using Assets.Scripts.Enemy.Interfaces;
using UnityEngine;

namespace Enemy.Moving.Step
{
    public class StepMovingEvents : MonoBehaviour
    {
        private StepMoving _ai;

        void Start()
        {
            _ai = GetComponentInParent<StepMoving>();
        }

        public void step()
        {
            _ai.Execute();
            GetComponentInParent<IChangeDirectionByEvents>().ChangeDirection();
        }
    }
}
