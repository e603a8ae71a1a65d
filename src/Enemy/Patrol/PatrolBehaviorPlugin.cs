/*
 * Drives a patrolling enemy through a behaviour tree whose root is a PatrolBehavior, decided by a
 * PatrolDecisionMaker that reads the danger indicators on DangerIndicators. Start adds children by
 * Type: a chase item for Beat, a stay-and-shoot item for Shoot, or for HotDog a GoBear behaviour
 * followed by a HotDog attack behaviour. Each frame the current item interacts with the object and
 * Animator, then Next is passed to ExecuteWithTimeout, and a different returned item becomes
 * current. Direction queries and attack start and stop calls go to whichever item is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Enemy;
using Assets.Scripts.Enemy.DecisionMaking;
using Assets.Scripts.Enemy.Patrol;
using Assets.Scripts.Enemy.Utils;
using Enemy.DecisionMaking;
using Enemy.Patrol;
using UnityEngine;

namespace Enemy.Patrol
{
    [RequireComponent(typeof(EnemyHealth))]
	public class PatrolBehaviorPlugin : BasePlugin, IWithDirection
	{
         private BehaviorTreeItem _behavior;


        public Animator Animator;

        public Boolean IsReversal;

        public List<GameObject> DangerIndicators;

        public BehaviourType Type;

        public int PatrolRadius = 5;

        public float PatrolSpeed = 0.4f;

        public float MinimumDistance = 4f;

        public float MaximumDistance = 10f;

        public float ChaseSpeed = 2f;

        public Boolean CanTurnaround = true;

        private Boolean _soundPlayed;

        EnemyHealth _health;
        void Start()
        {
            _health = GetComponent<EnemyHealth>();
            // Each listed object is asked for an IDangerIndicator; an object without one yields a
            // null entry in the list.
            var indicators = DangerIndicators.Select(c => c.GetComponent<IDangerIndicator>()).ToList();
            PatrolDecisionMaker decisionMaker = new PatrolDecisionMaker(gameObject,indicators);
            // Any damage makes the patrol decision maker call ChangeToAny, through the local
            // captured by this handler.
            _health.Damaged += (sender, args) => decisionMaker.ChangeToAny();

            _behavior = new PatrolBehavior(decisionMaker, gameObject, PatrolRadius)
            {
                Children = new List<BehaviorTreeItem>(),
                PatrolRadius = this.PatrolRadius,
                PatrolSpeed = this.PatrolSpeed
            };
            // Types other than Beat, Shoot and HotDog leave the root with no children, and
            // CreateTreeItem is reached only for Beat and Shoot.
            switch (Type)
            {
                case BehaviourType.Beat:
                case BehaviourType.Shoot:
                    _behavior.Children.Add(CreateTreeItem(Type));
                    break;
                case BehaviourType.HotDog:
                    // The GoBear patrol centre is the enemy's position at Start, not a later
                    // position.
                    var goBear = new GoBearBehaviour(new GoBear(indicators),gameObject)
                    {
                        Children = new List<BehaviorTreeItem>(),
                        PatrolPoint = this.transform.position,
                        PatrolRadius = PatrolRadius,
                        PatrolSpeed = PatrolSpeed,
                    };
                    _behavior.Children.Add(goBear);
                    // A new HotDogSpottedDecisionMaker component is added to the object each time
                    // Start runs.
                    _behavior.Children.Add(new HotDogAttackBehaviour(gameObject.AddComponent<HotDogSpottedDecisionMaker>().Initialize(indicators)));
                    break;
            }
        }
       
        
        void Update ()
        {
            
#region Tools
            _behavior.InteractWithGameObject(gameObject);
            _behavior.InteractWithAnimator(Animator);
            ExecuteWithTimeout(() =>
            {
                var newBehaviour = _behavior.Next();
                // Once replaced, the new item receives every later Next, GetDirection,
                // AttackActivate and StopAttack call.
                if (_behavior != newBehaviour)
                {
                    _behavior = newBehaviour;
                    
                    // _soundPlayed is never cleared here, so the sound plays at most once per
                    // component, on the first switch to an item named "Spotted".
                    if (newBehaviour.Name == "Spotted" && !_soundPlayed)
                    {
                        _soundPlayed = true;
                        
                        if (GetComponent<SoundPlayer>())
                        {
                            GetComponent<SoundPlayer>().Play();
                        }
                    }
                }
            }, 0.5f);
#endregion
            
        }
        
        public int GetDirection()
        {
            return _behavior.GetDirection();
        }

        internal void AttackActivateEvent()
        {
            // InAction is raised before the attack is forwarded and lowered in StopAttack.
            InAction = true;
            _behavior.AttackActivate();
        }

        internal void StopAttack()
        {
            InAction = false;
            _behavior.StopAttack();
        }

       internal BehaviorTreeItem CreateTreeItem(BehaviourType type)
        {
            // Builds its own indicator list from DangerIndicators, separate from the one made in
            // Start.
            var indicators = DangerIndicators.Select(c => c.GetComponent<IDangerIndicator>()).ToList();

            switch (type)
            {
                case BehaviourType.Beat:
                    // Each call adds a new decision-maker component to the object, initialized
                    // with ChaseSpeed as its speed.
                    SpottedDecisionMaker decisionMaker = gameObject.AddComponent<SpottedDecisionMaker>();
                       decisionMaker.Initialize(new SpottedInitialConstants()
                    {
                        Indicators = indicators,
                        Speed = this.ChaseSpeed
                    });
                    return new SpottedBehavior(decisionMaker);
                case BehaviourType.Shoot:
                    StayForShooting shootingDecisionMaker = gameObject.AddComponent<StayForShooting>();
                        shootingDecisionMaker.Initialize(new StayForShootingInitialConstants()
                    {
                        gameObject = gameObject,
                        Indicators = indicators,
                        MaximumDistance = this.MaximumDistance,
                        MinimumDistance = this.MinimumDistance,
                        Speed = this.ChaseSpeed,
                        IsReversal = this.IsReversal
                    });
                    // The shooting item starts with an empty child list and copies CanTurnaround
                    // from the inspector.
                    return new StayForShootingBehaviour(shootingDecisionMaker)
                    {
                        Children = new List<BehaviorTreeItem>(),
                        CanTurnaround = this.CanTurnaround
                    };
                default:
                    // Any type other than Beat or Shoot throws a plain Exception.
                    throw new Exception();
            }
        }
        }
		
	}
