/*
 * Builds a playable level in code. Create makes each root while it is inactive, wires its fields
 * and the hero, bullet and GameManager templates, then activates the roots and finally the Zenject
 * context. Build hooks Create into the scene load, seeds Random and runs one frame, so callers get
 * objects that have already run Awake, Start and one Update. The properties after the fields look
 * objects up on every read instead of caching them. AttackClip turns a set animator trigger into
 * one message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Camera;
using Assets.Scripts.Enemy.Minions;
using Assets.Scripts.Enemy.Patrol;
using Assets.Scripts.Player;
using Assets.Scripts.PlayerItems;
using Assets.Scripts.Things;
using Com.LuisPedroFonseca.ProCamera2D;
using Enemy;
using Enemy.Patrol;
using Manager;
using Player;
using PlayerItems;
using Things.Explosive;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace Example
{
    // The objects a level scene holds, built from the game's classes as Unity would load them: each root is
    // filled while inactive (its fields set before Awake), then roots are activated in an order where every
    // Awake finds what it needs. The hero is not here: the Loader's GameManager creates it at the StartPoint.
    public sealed class LevelScene
    {
        /// <summary>
        /// The ground masks below are 1 &lt;&lt; Ground, which is 256, so only colliders on layer 8
        /// count as ground for the hero, grenade, molotov and explosives.
        /// </summary>
        public const int Ground = 8, PlayerLayer = 9, EnemyLayer = 10; // "main", "player", "ememy"
        public GameObject Floor, Camera, Hud, StartPoint, Enemy, Loader, Context;
        public GameObject HeroPrefab, GameManagerPrefab, BulletPrefab, PelletPrefab, DeathEffectPrefab;

        /// <summary>
        /// Found by tag on every read, so it follows the hero the GameManager spawned; the
        /// properties that read from it need that hero to exist.
        /// </summary>
        public GameObject Hero => GameObject.FindGameObjectWithTag("Player");
        public HeroController HeroController => Hero.GetComponent<HeroController>();
        public PlayerHealth HeroHealth => Hero.GetComponent<PlayerHealth>();
        public ItemsList Items => Hero.GetComponent<ItemsList>();
        public LevelManager LevelManager => Object.FindObjectOfType<LevelManager>();
        public weaponbar WeaponBar => Hud.GetComponentInChildren<weaponbar>();
        public heathbar HealthBar => Hud.GetComponentInChildren<heathbar>();
        /// <summary>
        /// The bool test on Enemy yields null once the enemy object is destroyed, instead of
        /// calling GetComponent on it.
        /// </summary>
        public EnemyHealth EnemyHealth => Enemy ? Enemy.GetComponent<EnemyHealth>() : null;
        /// <summary>
        /// Counts every living EnemyHealth in the scene, including enemies that are not the Enemy
        /// field.
        /// </summary>
        public int EnemiesAlive => Object.FindObjectsOfType<EnemyHealth>().Count(e => !e.IsDead);

        // Loads the scene "level-1" (its builder is this scene; a load destroys the scene objects made before) and
        // runs that first frame: Awake, Start, one Update. Random is seeded so that a build is repeatable.
        public static LevelScene Build(string sceneName = "level-1")
        {
            // Set by the builder lambda when the load runs Create, and read only after the load
            // and the first frame.
            LevelScene scene = null;
            // Seeded before the load, so random draws during Create and the first frame repeat
            // from build to build.
            UnityEngine.Random.InitState(1);
            SceneManager.RegisterSceneBuilder(sceneName, () => scene = Create());
            SceneManager.LoadScene(sceneName);
            EngineLoop.Frame();
            return scene;
        }

        static LevelScene Create()
        {
            var s = new LevelScene();
            // A 400 by 1 box centred at y -0.5 puts the top surface at y 0. The hero at start y 3
            // and the enemy at y 3 are both 6 tall, so their feet rest exactly on it.
            s.Floor = Root("Ground", 0, -0.5f, layer: Ground);
            Box(s.Floor, 400, 1);

            // A z of -10 keeps the camera in front of the sprites at z 0, and orthographic size 10
            // shows 20 units of height.
            s.Camera = Root("Main Camera", 0, 3, "MainCamera", z: -10);
            s.Camera.AddComponent<Camera>().orthographicSize = 10;
            s.Camera.AddComponent<ProCamera2D>();
            s.Camera.AddComponent<ProCamera2DTransitionsFX>();
            s.Camera.AddComponent<CameraScript>();
            s.Camera.AddComponent<Transitions>();

            s.Hud = Root("HUD", 0, 0);
            var bar = Child(s.Hud, "WeaponBar").AddComponent<weaponbar>();
            bar.CurrentWeaponImage = Child(bar.gameObject, "Weapon").AddComponent<Image>();
            // Has one named sprite per WeaponType name, in declaration order, so its length
            // matches the enum's.
            bar.WeaponImages = Enum.GetNames(typeof(WeaponType)).Select(n => new Sprite { name = n }).ToArray();
            bar.BulletsText = Child(bar.gameObject, "Bullets").AddComponent<Text>();
            Child(s.Hud, "HealthBar").AddComponent<heathbar>();
            Child(s.Hud, "Grenades").AddComponent<GrenadeCounter>().textgameobject = Child(s.Hud, "GrenadesLeft", typeof(Text));
            Child(s.Hud, "Molotovs").AddComponent<MolotovCounter>().textgameobject = Child(s.Hud, "MolotovsLeft", typeof(Text));

            s.StartPoint = Root("StartPoint", 0, 3);
            s.StartPoint.AddComponent<StartPoint>();

            // DeathEffect is made before HeroObject and EnemyObject, which both store it.
            s.DeathEffectPrefab = Prefab(Root("DeathEffect", 0, 0, components: new[] { typeof(SpriteRenderer) }));
            s.BulletPrefab = Prefab(Bullet("Bullet", typeof(Shoot)));
            s.PelletPrefab = Prefab(Bullet("Pellet", typeof(ShotgunShoot)));
            s.HeroPrefab = Prefab(HeroObject(s.DeathEffectPrefab));

            // The GameManager template bundles the LevelManager, whose playerItem is the hero
            // template and whose InitialWeapons are the two gun children made here.
            var gm = Root("GameManager", 0, 0, components: new[] { typeof(GameManager), typeof(LevelManager) });
            var handGun = Child(gm, "HandGun", typeof(HandGun));
            handGun.GetComponent<HandGun>().Bullet = s.BulletPrefab;
            var shotGun = Child(gm, "ShootGun", typeof(ShootGun));
            shotGun.GetComponent<ShootGun>().Bullet = s.PelletPrefab;
            var levelManager = gm.GetComponent<LevelManager>();
            levelManager.playerItem = s.HeroPrefab;
            levelManager.InitialWeapons = new List<GameObject> { handGun, shotGun };
            // Marked as a template only after all its fields are set, so it is complete when
            // marked.
            s.GameManagerPrefab = Prefab(gm);

            s.Enemy = EnemyObject(30, 3, s.DeathEffectPrefab);

            s.Loader = Root("Loader", 0, 0);
            // No hero exists yet; the Loader holds only the GameManager template.
            s.Loader.AddComponent<Loader>().gameManager = s.GameManagerPrefab;

            // Roots wake one by one in this order, so each Awake finds the earlier roots already
            // awake; the Loader comes after the floor, camera, HUD, start point and enemy.
            foreach (var root in new[] { s.Floor, s.Camera, s.Hud, s.StartPoint, s.Enemy, s.Loader }) root.SetActive(true);

            // Zenject's SceneContext injects the scene once it is built.
            s.Context = Root("SceneContext", 0, 0);
            // The installer is in Installers before the context object is activated.
            var context = s.Context.AddComponent<SceneContext>();
            context.Installers.Add(s.Context.AddComponent<GameInstaller>());
            s.Context.SetActive(true);
            return s;
        }

        static GameObject HeroObject(GameObject deathEffect)
        {
            var hero = Root("Hero", 0, 0, "Player", PlayerLayer, components: new[] { typeof(Rigidbody2D),
                typeof(ItemsList), typeof(HeroController), typeof(PlayerShoot), typeof(PlayerHealth) });
            Body(hero, 2, 6);
            // The sprite child holds the Animator; its throw clips call their events on AnimatorEvents beside it.
            var sprite = Child(hero, "Sprite", typeof(SpriteRenderer), typeof(Animator), typeof(AnimatorEvents));
            // Each Clip watches one trigger on the sprite's Animator and sends its message to the
            // sprite's components: Grenade sends granade and Molotov sends molotov.
            Clip(sprite, "Grenade", "granade");
            Clip(sprite, "Molotov", "molotov");
            var animator = sprite.GetComponent<Animator>();
            var controller = hero.GetComponent<HeroController>();
            // Body made the box 6 tall, so local y -3 (half of 6) sits exactly on its bottom edge.
            controller.groundCheck = Child(hero, "GroundCheck", y: -3).transform;
            controller.whatIsGround = 1 << Ground;
            controller.animator = animator;
            var shoot = hero.GetComponent<PlayerShoot>();
            shoot.animator = animator;
            // A trigger collider reports overlaps without pushing anything.
            shoot.FlamegunArea = Child(hero, "FlamegunArea", typeof(PlayerItems.FlamegunArea.FlamegunArea), typeof(BoxCollider2D));
            shoot.FlamegunArea.GetComponent<BoxCollider2D>().isTrigger = true;
            var health = hero.GetComponent<PlayerHealth>();
            health.animator = animator;
            health.DeathEffect = deathEffect;
            health.charObject = sprite;

            var grenade = Thrown("Grenade", typeof(Grenade));
            var g = grenade.GetComponent<Grenade>();
            // 0.25 below the centre is the bottom edge of the 0.5 box that Thrown gives it.
            g.groundCheck = Child(grenade, "GroundCheck", y: -0.25f).transform;
            g.whatIsGround = 1 << Ground;
            g.IgnoreHero = true;
            g.explosionPrefab = g.explosionGroundPrefab = Prefab(Root("Explosion", 0, 0, components: new[] { typeof(Explosion) }));
            // The grenade gets no fire template; only the molotov passes one.
            Explosive(hero, ExplosiveTypes.Grenade, Prefab(grenade), null);

            var bottle = Thrown("Molotov", typeof(Molotov));
            bottle.GetComponent<Molotov>().groundCheck = Child(bottle, "GroundCheck", y: -0.25f).transform;
            // The fire is tagged Molotov and gets a 4 by 2 trigger box; ExplosiveObject stores its
            // transform, not the object.
            var fire = Root("Fire", 0, 0, "Molotov", components: new[] { typeof(ParticleSystem), typeof(MolotovExplosion) });
            Box(fire, 4, 2).isTrigger = true;
            Explosive(hero, ExplosiveTypes.Molotov, Prefab(bottle), Prefab(fire).transform);
            return hero;
        }

        /// <summary>
        /// Adds a separate ExplosiveObject on each call, so after HeroObject the hero carries two
        /// of them, one per ExplosiveTypes value used.
        /// </summary>
        static void Explosive(GameObject hero, ExplosiveTypes type, GameObject thrown, Transform fire)
        {
            var explosive = hero.AddComponent<ExplosiveObject>();
            explosive.explosiveType = type;
            explosive.explosiveableObject = thrown;
            explosive.whatIsGround = 1 << Ground;
            explosive.firebalPrefab = fire;
        }

        static void Clip(GameObject go, string trigger, string animationEvent)
        {
            var clip = go.AddComponent<AttackClip>();
            clip.Trigger = trigger;
            clip.Event = animationEvent;
        }

        static GameObject EnemyObject(float x, float y, GameObject deathEffect)
        {
            // The enemy's AttackClip keeps its defaults, Hit and hit, so SendMessage delivers hit
            // to every component on the enemy.
            var enemy = Root("Enemy", x, y, "Enemy", EnemyLayer, components: new[] { typeof(Rigidbody2D), typeof(SpriteRenderer),
                typeof(Animator), typeof(EnemyHealth), typeof(PatrolBehaviorPlugin), typeof(EnemyAttack),
                typeof(MinionAnimationEvents), typeof(AttackClip) });
            Body(enemy, 2, 6);
            enemy.GetComponent<SpriteRenderer>().sprite = new Sprite(new Vector2(2, 6));
            var animator = enemy.GetComponent<Animator>();
            var health = enemy.GetComponent<EnemyHealth>();
            health.anim = animator;
            health.DeathEffect = deathEffect;
            var patrol = enemy.GetComponent<PatrolBehaviorPlugin>();
            patrol.Animator = animator;
            patrol.Type = BehaviourType.Beat;
            patrol.DangerIndicators = new List<GameObject>();
            var attack = enemy.GetComponent<EnemyAttack>();
            attack.anim = animator;
            attack.sightStart = Child(enemy, "SightStart").transform;
            // AttackEnd lies 3.5 units along local x from the centre, where SightStart sits.
            attack.attackEnd = Child(enemy, "AttackEnd", x: 3.5f).transform;
            return enemy;
        }

        static GameObject Thrown(string name, Type script)
        {
            var thrown = Root(name, 0, 0, components: new[] { typeof(Rigidbody2D), typeof(SpriteRenderer), script });
            Box(thrown, 0.5f, 0.5f).isTrigger = true;
            // Thrown objects fall with gravity scale 3, lighter than the 4 that Body gives the
            // hero and enemy.
            thrown.GetComponent<Rigidbody2D>().gravityScale = 3;
            return thrown;
        }

        static GameObject Bullet(string name, Type script)
        {
            var bullet = Root(name, 0, 0, components: new[] { typeof(Rigidbody2D), typeof(SpriteRenderer), script });
            Box(bullet, 0.5f, 0.2f).isTrigger = true;
            // With no gravity a bullet keeps the velocity it is given.
            bullet.GetComponent<Rigidbody2D>().gravityScale = 0;
            bullet.GetComponent<SpriteRenderer>().sprite = new Sprite(new Vector2(0.5f, 0.2f));
            return bullet;
        }

        static void Body(GameObject go, float width, float height)
        {
            Box(go, width, height);
            var body = go.GetComponent<Rigidbody2D>();
            body.mass = 10;
            body.gravityScale = 4;
            // Freezing rotation keeps the tall box upright when it is pushed or lands on an edge.
            body.constraints = RigidbodyConstraints2D.FreezeRotation;
        }

        static BoxCollider2D Box(GameObject go, float width, float height)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            return box;
        }

        static GameObject Root(string name, float x, float y, string tag = null, int layer = 0, float z = 0, params Type[] components)
        {
            var go = new GameObject(name) { tag = tag, layer = layer };
            // Deactivated before any component is added, so no component's Awake runs until the
            // root is activated, after its fields are set.
            go.SetActive(false);
            go.transform.position = new Vector3(x, y, z);
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        static GameObject Child(GameObject parent, string name, params Type[] components) => Child(parent, name, 0, 0, components);

        static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, params Type[] components)
        {
            // A child keeps its parent's layer and is not deactivated itself; it stays inactive
            // only as long as its root is.
            var go = new GameObject(name) { layer = parent.layer };
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = new Vector3(x, y);
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        static GameObject Prefab(GameObject go)
        {
            // Every caller in Create passes an object that is still inactive, so none of its
            // components were awake when it was marked.
            EngineLoop.MakePrefab(go);
            go.SetActive(true);
            return go;
        }
    }

    // The host's part of a clip: the clip started by its trigger calls its event (the enemy's attack: "Hit", "hit").
    public sealed class AttackClip : MonoBehaviour
    {
        public string Trigger = "Hit", Event = "hit";

        void LateUpdate()
        {
            var animator = GetComponent<Animator>();
            // LateUpdate runs after every Update, so a trigger set in this frame's Update is seen
            // in the same frame.
            if (!animator.GetBool(Trigger)) return;
            // Resetting first makes each setting of the trigger yield exactly one message.
            animator.ResetTrigger(Trigger);
            // DontRequireReceiver keeps a missing method from raising an error.
            SendMessage(Event, SendMessageOptions.DontRequireReceiver);
        }
    }
}
