    /*
     * Handles firing, grenade and molotov throws and weapon switching, using the same input
     * actions as HeroController. Update runs only while unfrozen and the hero is alive. All of
     * these actions share one nextFire time: shooting advances it by the weapon's Pause, throws by
     * 0.5 s and weapon switches by 0.3 s. A throw lowers the counts kept on HeroController,
     * updates the on-screen counter and only starts an animation; the explosive itself is spawned
     * later by CreateGrenade or CreateMolotov. Holding fire sets the animator's IsSmiling flag,
     * and it is cleared a second after release.
     */
    using Assets.Scripts;
    using Assets.Scripts.Camera;
    using InControl;
    using System;
    using System.Linq;
    using Things.Explosive;
    using UnityEngine;
    using Random = UnityEngine.Random;

    /// <summary>
    /// Класс для стрельбы игрока
    /// </summary>
    public class PlayerShoot : MonoBehaviour, Assets.Scripts.Player.IFreezable
    {
        public Animator animator; // Аниматор для анимации действий при стрельбе

        public GameObject shoot; // Объект пули
        public GameObject FlamegunArea; // Огнемет (триггер для кислоты и прочего)

        public LayerMask notToHit; // Слой с чем можно сталкиваться пуле
        public float fireRate = 1; // Скорость огня

        //Урон
        public float damage = 10;
        /// <summary>
        /// Earliest Time.time for the next action; because it is shared, a throw or switch also
        /// delays the next shot.
        /// </summary>
        private float nextFire;
        private PlayerItems.ItemsList itemsList;
        private Player.HeroController controller;
        /// <summary>
        /// Seconds since fire was released while _wasSmiling was set.
        /// </summary>
        private float timerSmilingOff;
        private bool _wasSmiling;

        private const string IS_SMILING = "IsSmiling";

        //Пауза после pitch экспозивного объекта
        private const float PAUSE_SHOOT_AFTER_PITCH = 0.5F;

        /// <summary>
        /// Время создания гранаты
        /// </summary>
        public float createGranadeTime = 0.8f;

        /// <summary>
        /// Found on this object by type in Start; each stays null if no matching ExplosiveObject
        /// exists.
        /// </summary>
        private ExplosiveObject _molotovExplosiveObject;
        private ExplosiveObject _grenadeExplosiveObject;

        private float Force = 10000f;
        
        /// <summary>
        /// +1 facing right, -1 facing left, refreshed each Update and passed to the weapon and
        /// explosives.
        /// </summary>
        private int direction = 1;

        /// <summary>
        /// Текущий статус
        /// </summary>
        private Assets.Scripts.PlayerItems.ShootState _stage;

        private Controller.CharacterActions _actions;
        private bool _active;

        private void Start()
        {
            // Controller and items come from the object tagged Player, not necessarily this
            // object.
            var player = GameObject.FindGameObjectWithTag("Player");
            controller = player.GetComponent<Player.HeroController>();
            itemsList = player.GetComponent<PlayerItems.ItemsList>();
            _actions = controller.GetActions();
            var explosivesObjects = GetComponents<ExplosiveObject>();

            if (explosivesObjects.Any())
            {
                _molotovExplosiveObject =
                    explosivesObjects.FirstOrDefault(
                        eo => eo.explosiveType == ExplosiveTypes.Molotov);

                _grenadeExplosiveObject =
                    explosivesObjects.FirstOrDefault(
                        eo => eo.explosiveType == ExplosiveTypes.Grenade);
            }
            
            // Starts frozen, so nothing fires until UnFreeze.
            Freeze();
            Transitions.Self.Subscribe(this);
        }

        public void Freeze()
        {
            _active = false;
            // Hides the flamegun trigger and stops the current weapon.
            FlamegunArea.SetActive(false);
            StopShoot();
        }

        public void UnFreeze()
        {
            _active = true;
        }

        private void Update()
        {
            if (!_active) return;
            var health = GetComponent<Player.PlayerHealth>();
            if (health.IsDead) return;

            direction = controller.GetComponent<global::Assets.Scripts.Interfaces.IMovement>().FacingLeft ? -1 : 1;
            
            // In flight a pressed throw button returns from Update, which also skips shooting for
            // that frame.
            if (_actions.Grenade != null && _actions.Grenade.IsPressed && Time.time > nextFire)
            {
                if (controller.IsFly) return;
                PitchGranade();
            }

            if (_actions.Grenade != null && _actions.Molotov.IsPressed && Time.time > nextFire)
            {
                if (controller.IsFly) return;
                PitchMolotov();
            }

            bool fire = _actions.Shoot.IsPressed;

            if (fire)
            {
                if (!animator.GetBool(IS_SMILING))
                {
                    animator.SetBool(IS_SMILING, true);
                }

                // Example: Pause 0.2 at Time 10 sets nextFire to 10.2, so holding fire shoots
                // again only after that.
                if (Time.time > nextFire)
                {
                    nextFire = Time.time + itemsList.CurrentWeapon.Pause;
                    this.Shoot();
                }

                _wasSmiling = true;
                timerSmilingOff = 0;
            }
            else
            {
                // Runs every frame fire is not held.
                StopShoot();
                if (_wasSmiling)
                {
                    timerSmilingOff += Time.deltaTime;
                    // The smile ends only after more than one second without firing.
                    if (timerSmilingOff > 1)
                    {
                        if (animator.GetBool(IS_SMILING))
                        {
                            animator.SetBool(IS_SMILING, false);
                        }
                        _wasSmiling = false;
                    }
                }
            }

            // Switching is blocked until nextFire passes and then locks all actions for 0.3 s.
            if (_actions.WeaponDown && Time.time > nextFire)
            {
                nextFire = Time.time + 0.3f;
                StopShoot();
                GetComponent<PlayerItems.ItemsList>().NextCurrent();
            }

            if (_actions.WeaponUp && Time.time > nextFire)
            {
                nextFire = Time.time + 0.3f;
                StopShoot();
                GetComponent<PlayerItems.ItemsList>().PrevCurrent();
            }

            int number;
            // Only a single typed digit 1–9 selects a weapon: "3" gives index 2; no input, "0" or
            // several characters fail or fall outside 0..8 and return.
            if (!Int32.TryParse(Input.inputString, out number)) number = 0;
            int index = number - 1;
            if (index < 0 || index >= 9) return;
            GetComponent<PlayerItems.ItemsList>().SetCurrentIndex(index);



        }

        /// <summary>
        /// Может ли герой улыбаться при стрельбе из этого оружия
        /// </summary>
        private bool CanSmile(PlayerItems.WeaponType currentWeaponCurrentType)
        {
            // True only for the machinegun, submachinegun and firegun.
            return currentWeaponCurrentType == PlayerItems.WeaponType.Machinegun ||
                   currentWeaponCurrentType == PlayerItems.WeaponType.Submachinegun ||
                   currentWeaponCurrentType == PlayerItems.WeaponType.Firegun;
        }

        /// <summary>
        /// Бросить коктейль
        /// </summary>
        private void PitchMolotov()
        {
            // No throw at zero; otherwise one molotov is spent and the MolotovCounter found in the
            // scene shows the new count.
            if (controller.MolotovLeft == 0) return;
            controller.MolotovLeft--;
            MolotovCounter counter = FindObjectOfType<MolotovCounter>();
            counter.SetMolotovLeft(controller.MolotovLeft);
            nextFire = Time.time + PAUSE_SHOOT_AFTER_PITCH;
            Molotov();
        }

        /// <summary>
        /// Бросить гранату
        /// </summary>
        private void PitchGranade()
        {
            // Same flow as PitchMolotov, using the grenade count and GrenadeCounter.
            if (controller.GrenadesLeft == 0) return;

            controller.GrenadesLeft--;
            GrenadeCounter counter = FindObjectOfType<GrenadeCounter>();
            counter.SetGrenadesLeft(controller.GrenadesLeft);
            nextFire = Time.time + PAUSE_SHOOT_AFTER_PITCH;
            Grenade();
        }

        /// <summary>
        /// Остановить стрельбу
        /// </summary>
        private void StopShoot()
        {
            GetComponent<PlayerItems.ItemsList>().CurrentWeapon.StopShooting();
            // Остановим огнемет
            GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
            PlayerShoot playerShooting =
            playerObj.GetComponent<PlayerShoot>();
            playerShooting.FlamegunArea.SetActive(false);
        }

        /// <summary>
        /// Стрелять
        /// </summary>
        private void Shoot()
        {
            // An inactive weapon does not fire, though Update has already advanced nextFire.
            if (!itemsList.CurrentWeapon.IsActive)
            {
                return;
            }

            animator.SetTrigger("Shoot");
            // IgnoreHero is set before every shot.
            itemsList.CurrentWeapon.IgnoreHero = true;
            itemsList.CurrentWeapon.StartShooting(direction);

        }
        
        /// <summary>
		/// Бросить гранату
		/// </summary>
        private void Grenade()
        {
            // Only the animation starts here; the grenade appears when CreateGrenade is called.
            animator.SetTrigger("Grenade");
        }

		/// <summary>
		/// Бросить молотов
		/// </summary>
		private void Molotov()
        {
            animator.SetTrigger("Molotov");
        }

        public void CreateGrenade()
        {
            // Does nothing without a grenade ExplosiveObject; uses the direction from the last
            // Update.
            if (_grenadeExplosiveObject)
            {
                _grenadeExplosiveObject.Explose(direction);
            }
        }

        public void CreateMolotov()
        {
            // Same as CreateGrenade, for the molotov ExplosiveObject.
            if (_molotovExplosiveObject != null)
            {
                _molotovExplosiveObject.Explose(direction);
            }
        }
    }
