/*
 * Decision maker for an enemy that keeps a shooting distance from the hero. Make chooses a
 * SpottedStates value from the enemy's fire-arm state, its danger indicators and the straight-line
 * distance to the hero, checked against the min and max bands set in Initialize. Initialize must
 * run before Make, since it supplies the game object, the indicators and both distances.
 * StayForShootingBehaviour reads MinDistance and MaxSpeed to drive the movement.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Enemy.Patrol;
using Assets.Scripts.Enemy.Shoots.FireArm;
using UnityEngine;

namespace Assets.Scripts.Enemy.DecisionMaking
{
    public class StayForShooting : MonoBehaviour, IDecisionMaker<SpottedStates>
    {
        private GameObject _gameObject;

        private float _distanceToRunAway;
        private float _distanceToChase;
        private List<IDangerIndicator> _indicators;

        public void Initialize(StayForShootingInitialConstants values)
        {
            _indicators = values.Indicators;
            _distanceToChase = values.MaximumDistance;
            _gameObject = values.gameObject;
            _distanceToRunAway = values.MinimumDistance;
            IsReversal = values.IsReversal;

            MaxSpeed = values.Speed;
        }

        /// <summary>
        /// Checks run in order: an active FireArmBase gives Fighting, then any danger gives Stop, a
        /// missing hero gives MovingTo, and then distance decides. With min 3 and max 8, a distance
        /// of 9 gives MovingTo, 2 gives MovingOut and 5 gives Fighting.
        /// </summary>
        public virtual SpottedStates Make()
        {
            if (_gameObject.GetComponent<FireArmBase>() && _gameObject.GetComponent<FireArmBase>().IsActive)
                return SpottedStates.Fighting;

            if (_indicators.Any(c => { return c.IsInDanger; }))
                return SpottedStates.Stop;

            var hero = GameObject.FindGameObjectWithTag("Player");
            if (!hero)
                return SpottedStates.MovingTo;

            // Vector2.Distance uses both x and y, so height differences count toward the bands.
            var distance = Vector2.Distance(_gameObject.transform.position, hero.transform.position);

            if (distance >= _distanceToChase) 
                return SpottedStates.MovingTo;

            if (distance <= _distanceToRunAway) 
                return SpottedStates.MovingOut;

            return SpottedStates.Fighting;
        }

        public void ChangeToAny()
        {
        }

        public float MinDistance { get { return _distanceToRunAway; } }
        public float MaxDistance { get { return _distanceToChase; } }

        public float MaxSpeed { get; private set; }

        public bool IsReversal { get; set; }
    }
}
