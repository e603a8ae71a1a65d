/*
 * Data holders for behaviour setup. The base carries danger indicators and a speed; the shooting
 * variant adds an object, a distance range and a reversal flag. No member uses T.
 */
using Enemy.DecisionMaking;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Enemy.Patrol
{
    public class InitialConstants<T>
    {
        public List<IDangerIndicator> Indicators { get; set; }
        public float Speed { get; set; }
    }

    public class SpottedInitialConstants : InitialConstants<BehaviourType>
    {
    }

    public class StayForShootingInitialConstants : InitialConstants<BehaviourType>
    {
        public GameObject gameObject { get; set; }

        public float MinimumDistance { get; set; }
        public float MaximumDistance { get; set; }
        public bool IsReversal { get; set; }
    }
}
