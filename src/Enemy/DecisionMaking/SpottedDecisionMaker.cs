/*
 * Decision maker for a chasing enemy. Make returns Stop while any danger indicator reports danger
 * and MovingTo otherwise. As an IStoppable it keeps a pause flag timed by DOTween, which
 * SpottedBehavior reads through Stopped. It also exposes the configured chase speed. Initialize
 * must be called first: it casts the initial values to SpottedInitialConstants and subscribes to
 * each indicator.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Enemy.DecisionMaking;
using Assets.Scripts.Enemy.Interfaces;
using Assets.Scripts.Enemy.Patrol;
using DG.Tweening;
using UnityEngine;

namespace Enemy.DecisionMaking
{
    public class SpottedDecisionMaker : MonoBehaviour, IDecisionMaker<SpottedStates>, IStoppable
    {
        private List<IDangerIndicator> _indicators;
        private bool _stopped;
        private Sequence _pause;

        public void Initialize(InitialConstants<BehaviourType> initialValues)
        {
            // Throws InvalidCastException if a different InitialConstants subtype is passed in.
            var values = (SpottedInitialConstants)initialValues;

            _indicators = initialValues.Indicators;

            foreach (var item in _indicators)
            {
                // Each Initialize call adds another subscription per indicator.
                item.OnDanger += Item_OnDanger;
            }

            ChaseSpeed = values.Speed;
        }
        
        /// <summary>
        /// Each call starts its own tween and kills the earlier one, so the flag clears when the
        /// latest pause ends.
        /// </summary>
        public void Stop(float pause = 1f)
        {
            _stopped = true;

            if (_pause != null) _pause.Kill();
            // An empty sequence with only a delay acts as a timer; auto-kill disposes it once it
            // completes.
            _pause = DOTween.Sequence().SetAutoKill(true).SetDelay(pause).OnComplete(() => _stopped = false);
        }        

        public float ChaseSpeed { get; private set; }

        public bool Stopped { get { return _stopped; } }

        private void Item_OnDanger(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Virtual so subclasses can replace the rule; logs every time it finds danger.
        /// </summary>
        public virtual SpottedStates Make()
        {
            if (_indicators.Any(c => { return c.IsInDanger; }))
            {
                Debug.Log("It Is In Dangerous");
                return SpottedStates.Stop;
            }
            else
                return SpottedStates.MovingTo;
        }

       public void ChangeToAny()
       { 
       }
    }
}
