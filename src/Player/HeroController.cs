/*
 * Drives the hero every frame from the shared input actions. It reads the horizontal and vertical
 * axes, picks aim, speed and crouch from the current weapon, sets the Rigidbody2D velocity, flips
 * the sprite and feeds the animator. The grounded flag is set by the collision callbacks when the
 * touched object's layer matches the ground mask, and it is cleared when the ground-check circle
 * finds nothing. Start freezes the hero, so nothing moves until UnFreeze sets _active. IsFly
 * switches to free two-axis movement with jumping, crouching and flipping turned off.
 */
using Assets.Scripts.Base;
using Assets.Scripts.Camera;
using Assets.Scripts.Enums;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Player;
using Assets.Scripts.Utils;
using Controller;
using DG.Tweening;
using System;
using UnityEngine;

namespace Player
{
    using PlayerItems;

    /// <summary>
    /// Класс управление героем
    /// </summary>
    public class HeroController : TimerAction, IMovement, IFreezable
    {
        // Минимальная скорость (при стрельбе из пулемета)
        private const float MIN_SPEED = 4f;

        // Максимальная скорость
		public float MAX_SPEED = 12f;
        /// <summary>
        /// Speed actually applied to the velocity; outside flight Update overwrites it every active
        /// frame with MIN_SPEED for the machinegun or MAX_SPEED otherwise, while in flight it keeps
        /// its last value.
        /// </summary>
        public float heroSpeed = 12f;

        // Величине прыжка
		public float jumpForce = 12800f;

        public bool grounded;            // На земле ли персонаж?
        public Transform groundCheck;    // Позиция проверки нахождения на земле
        public float groundRadius = 0.2f;// Радиус проверки
        public LayerMask whatIsGround;   // На чём можно стоять?
        public float score;              // Счет (кол монет)
        public Animator animator;        // Аниматор для анимации ног
        public int GrenadesLeft;         // Кол-во оставшихся гранат
        public int MolotovLeft;          // Кол-во оставшихся коктейлей
        public AimDirection AimDirection;// Направление куда смотрит прицел
        /// <summary>
        /// When true, Update skips jumping, crouching and flipping and sets both velocity
        /// components from the axes; UnFreeze also sets gravityScale to 2 in this mode.
        /// </summary>
        public bool IsFly;               // Лететь ли герою

        private float _jumpTimer;         // Таймер прыжка
        private float _yAxis;             // ось y
        private float _xAxis;             // ось x
        /// <summary>
        /// Toggled together with the sign of localScale.x by Flip; starts true, matching an
        /// unflipped scale.
        /// </summary>
        private bool _facingRight = true; // В какую сторону смотрит персонаж?
        private CharacterActions _actions;// Клавиши
        public bool IsSit;                // Сидеть ли персонаж
        private bool _canJump = true;     // Может ли прыгать
        /// <summary>
        /// False until UnFreeze; while false Update only holds the animator in an idle pose.
        /// </summary>
        private bool _active;             // Активированы ли движения

        /// <summary>
        /// Флипнут ли персонаж влево
        /// </summary>
        public bool FacingLeft
        {
            get { return !_facingRight; }
        }

        /// <summary>
        /// Set while touching an object tagged oneway; cleared when ground is lost and 0.5 s after
        /// dropping through a platform.
        /// </summary>
        [SerializeField] private bool isOneWayPlatform; // На платформе ли пройти насквозь
        /// <summary>
        /// Jump button state for the current frame, forced false in flight; OnCollisionStay2D also
        /// reads it to start a drop-through.
        /// </summary>
        private bool _jump; // Прыгает ли

        // Допуск к погрешности математических вычислений
        private const double TOLERANCE = 0.01f;

        private void Start()
        {
            _active = false;
            // PlayerShoot reads this same actions instance through GetActions.
            _actions = new DefaultActions().GetActions();
            Freeze();
            Transitions.Self.Subscribe(this);
        }

        public CharacterActions GetActions()
        {
            return _actions;
        }

        private void Update()
        {
            var itemsList = GetComponent<ItemsList>();
            var health = GetComponent<PlayerHealth>();
            // A dead hero gets no input at all, not even pause or the debug keys.
            if (health.IsDead) return;

            if (_actions.GodMode.WasPressed)
            {
                // Only sets the number; the health bar is not synced here and later damage still
                // subtracts from 9999.
                GetComponent<PlayerHealth>().currentHealth = 9999;
            }

            if (_actions.NoWaves.WasPressed)
            {
                var respawnPointsActivators =
                FindObjectsOfType<Enemy.RespawnPointsActivator>();

                foreach (var respawnPointsActivator in respawnPointsActivators)
                {
                    respawnPointsActivator.gameObject.SetActive(false);
                }

            }

            // Pause is ignored while a dialog is open; after toggling, the frame ends so no
            // movement is applied in it.
            if (_actions.Pause.WasReleased && !Dialogs.Controller.IsActive)
            {
                Transitions.Self.PauseToggle();
                return;
            }

            if (!_active)
            {
                // Frozen pose: standing, grounded and idle, with the current weapon still shown;
                // the velocity stays as Freeze left it.
                animator.SetFloat("Speed", 0);
                animator.SetBool("IsGrounded", true);
                animator.SetBool("IsSit", false);
                animator.SetInteger("WeaponType", (int)itemsList.CurrentWeapon.CurrentType);
                return;
            }

            // Если под ногами нет земли, значит герой уже не на земле
            if (Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround) == false &&
                grounded)
            {
                grounded = false;
                isOneWayPlatform = false;
            }

            // Считываем значения осей по вертикали и горизонтали
            _yAxis = _actions.Vertical.Value;
            _xAxis = _actions.Horizontal.Value;

            // Прицел по умолчанию смотрит туда, куда повернут персонаж
            AimDirection = _facingRight ? AimDirection.Right : AimDirection.Left;

            // A dead zone of 0.07 keeps stick noise from turning the aim; in flight only rightward
            // input overrides the default.
            if (_xAxis > 0.07) AimDirection = AimDirection.Right;
            if (_xAxis < -0.07 && !IsFly) AimDirection = AimDirection.Left;

            var currentWeaponType = itemsList.CurrentWeapon.CurrentType;

            _jump = _actions.Jump.IsPressed;

            _jump &= !IsFly;

            if (!IsFly)
            {
                // Aiming up needs the stick above 0.4 and is not available for the machinegun,
                // bazooka or firegun.
                if (_yAxis > 0.4 &&
                    currentWeaponType != WeaponType.Machinegun &&
                    currentWeaponType != WeaponType.Bazooka &&
                    currentWeaponType != WeaponType.Firegun)
                {
                    AimDirection = AimDirection.Up;
                }

                // The machinegun slows the hero to MIN_SPEED and forbids jumping.
                if (currentWeaponType == WeaponType.Machinegun)
                {
                    heroSpeed = MIN_SPEED;
                    _canJump = false;
                }
                else
                {
                    heroSpeed = MAX_SPEED;
                    _canJump = true;
                }

                // May also override AimDirection to Down when in the air.
                SetIsSit(currentWeaponType);
            }

            // Normalised speed: with the default MAX_SPEED of 12, full stick gives 1 and full
            // stick with the machinegun gives 4/12 ≈ 0.33.
            animator.SetFloat("Speed", Mathf.Abs(_xAxis * heroSpeed / MAX_SPEED));
            animator.SetBool("IsGrounded", grounded);

            // Если герой жмет прыжок и он на земле, то прыгаем
            if (grounded && _jump && !IsSit && _canJump)
            {
                // Vertical velocity is zeroed before jumpForce is added, so a jump started while
                // still moving down is not weakened; the action goes through the inherited
                // ExecuteWithTimeout with 0.5.
                ExecuteWithTimeout(() =>
                {
                    Debug.Log("JumpExecuted");
                    GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 0);
                    GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce));
                },  0.5f);

            }

            // Rising or falling is read from the sign of the vertical velocity, so a hero at rest
            // on the ground gets JumpDown every frame.
            var isJumping = GetComponent<Rigidbody2D>().velocity.y > 0;

            if (isJumping)
            {
                animator.SetTrigger("JumpUp");
            }
            else
            {
                animator.SetTrigger("JumpDown");
            }

            currentWeaponType = itemsList.CurrentWeapon.CurrentType;
            animator.SetInteger("WeaponType", (int)currentWeaponType);
            // DirectionConverter turns the aim enum into the integer the animator's AimType
            // expects.
            animator.SetInteger("AimType", DirectionConverter.Convert(this.AimDirection));
            // Двигаем героя по оси x

            if (!IsSit)
            {
                // Only x is set from the axis; y is kept so gravity and jumps keep acting.
                GetComponent<Rigidbody2D>().velocity =
                new Vector2(_xAxis * heroSpeed, GetComponent<Rigidbody2D>().velocity.y);
            }
            else
            { 
                // Crouching stops horizontal motion but keeps the vertical speed.
                GetComponent<Rigidbody2D>().velocity =
                new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
            }

            if (!IsFly)
            {
                // Проверяем направление движения и если сменилось,
                // то флипаем персонажа
                if (_xAxis > 0 && !_facingRight)
                    Flip();
                else if (_xAxis < 0 && _facingRight)
                    Flip();
            }

            if (IsFly)
            {
                // Flight overrides the velocity set above, moving on both axes at heroSpeed.
                GetComponent<Rigidbody2D>().velocity = new Vector2(_xAxis * heroSpeed, _yAxis * heroSpeed);
            }

            SetFlamePosition(IsSit);
            SwitchShadow(false, this.groundCheck, this.groundRadius);

        }

        /// <summary>
        /// Crouching needs the stick below -0.4 and ground contact; in the air the same input aims
        /// down unless the bazooka or firegun is held. Example: y = -0.6 while airborne with
        /// another weapon gives AimDirection.Down and IsSit false.
        /// </summary>
        private void SetIsSit(WeaponType weaponType)
        {
            // Если герой стоит и его ось Y меньше -0.4, то его спрайт
            // уходит в присед
            if (_yAxis < -0.4)
            {

                if (!grounded &&
                    weaponType != WeaponType.Bazooka &&
                    weaponType != WeaponType.Firegun)
                {
                    AimDirection = AimDirection.Down;
                }

                IsSit = grounded;
            }
            else
            {
                IsSit = false;
            }

            animator.SetBool("IsSit", IsSit);
        }

        // Вызываем при соприкосновении с объектом
        private void OnCollisionEnter2D(Collision2D collision)
        {
            // Log base 2 turns the mask into a layer index, which is a whole number only when
            // exactly one bit is set; mask value 256 gives 8, matching objects on layer 8.
            float layerNumWhatIsGroundHero =
            Mathf.Log(whatIsGround.value, 2);

            // Если герой соприкасается со слоем
            // Земли или векторы слоя и объекта соо-сят
            // с толерантностью, то делаем состояние
            // земли значениям истины
            if (grounded == false &&
            Math.Abs(layerNumWhatIsGroundHero - collision.gameObject.layer) <
            TOLERANCE)
            {
                grounded = true;
            }
        }

        /// <summary>
        /// Repeats the ground test every contact frame, so grounded is restored while standing on
        /// ground even after the OverlapCircle test in Update cleared it.
        /// </summary>
        private void OnCollisionStay2D(Collision2D collision)
        {
            float layerNumWhatIsGroundHero =
            Mathf.Log(whatIsGround.value, 2);

            if (grounded == false &&
            Math.Abs(layerNumWhatIsGroundHero - collision.gameObject.layer) <
            TOLERANCE)
            {
                grounded = true;
            }

            if (collision.collider.gameObject.CompareTag("oneway"))
            {
                isOneWayPlatform = true;
            }

            // Пройти насквозь на onewayplatform
            if (isOneWayPlatform &&
                IsSit && _jump &&
                collision.collider.gameObject.CompareTag("oneway"))
            {
                // Crouch plus jump on a oneway platform drops through it: the effector mask is
                // narrowed to ememy so the hero passes, then after 0.5 s reset to ememy and
                // player. The platform must carry a PlatformEffector2D.
                var effector = collision.collider.gameObject.GetComponent<PlatformEffector2D>();
                effector.colliderMask = LayerMask.GetMask("ememy");
                IsSit = false;
                animator.SetBool("IsSit", IsSit);
                animator.SetTrigger("JumpDown");
                DOTween.Sequence()
                    .SetAutoKill(true)
                    .SetDelay(0.5f)
                    .OnComplete(() =>
                    {
                        isOneWayPlatform = false;
                        effector.colliderMask = LayerMask.GetMask("ememy", "player");
                    });

            }

        }

        // Вызываем, когда герой вышел из соприкосновения
        // с кем-либо
        private void OnCollisionExit2D(Collision2D collision)
        {
            float layerNumWhatIsGroundHero =
            Mathf.Log(whatIsGround.value, 2);

            // И если объект, с которым мы соприкасались
            // совпадает со слоем и значением соотносятся с
            // толерантностью
            if (Math.Abs(layerNumWhatIsGroundHero - collision.gameObject.layer) <
            TOLERANCE)
            {
                // Leaving a ground object clears grounded only if the check circle is empty too,
                // so stepping from one ground collider onto another keeps it.
                if (Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround) == false &&
                grounded)
                {
                    grounded = false;
                    isOneWayPlatform = false;
                }
            }
        }

        public void UnFreeze()
        {
            this._active = true;
            if (IsFly)
            {
                // Flight mode gets a fixed gravity scale of 2 when movement resumes.
                GetComponent<Rigidbody2D>().gravityScale = 2;
            }
            Debug.Log("Unfreeze HeroController");
        }

        public void Freeze()
        {
            _active = false;
            // Clearing _xAxis makes IsMoving report false while frozen.
            _xAxis = 0;
            GetComponent<Rigidbody2D>().angularVelocity = 0;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

        private void SetFlamePosition(bool isSit)
        {
            // Puts the active flamegun child 3.75 units above the hero when standing or 3 when
            // crouching, x unchanged; does nothing if there is none.
            var psObject = gameObject.GetComponentInChildren<ActiveFlameGun>();

            if (psObject == null)
            {
                return;
            }

            var psTransform = psObject.gameObject.transform;
            if (!isSit)
            {
                psTransform.position = new Vector2(
                psTransform.position.x, this.gameObject.transform.position.y + 3.75f);
            }
            else
            {
                psTransform.position = new Vector2(
                psTransform.position.x, this.gameObject.transform.position.y + 3f);
            }
        }

        /// <summary>
        /// Отразить персонажа
        /// </summary>
        private void Flip()
        {
            // Negating scale x mirrors the sprite and all child objects.
            _facingRight = !_facingRight;
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
        }

        public bool IsMoving()
        {
            // Moving means the last read axis is outside ±0.01.
            return Math.Abs(this._xAxis) > TOLERANCE;
        }

        public float GetRunDimension()
        {
            // Doubles the axis, so stick values from -1 to 1 give -2 to 2.
            return this._xAxis * 2;
        }
    }
}
