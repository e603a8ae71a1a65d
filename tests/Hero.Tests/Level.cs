using System;
using System.Collections.Generic;
using Assets.Scripts.Camera;
using Assets.Scripts.Player;
using Assets.Scripts.PlayerItems;
using Com.LuisPedroFonseca.ProCamera2D;
using Manager;
using Player;
using PlayerItems;
using Things.Explosive;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Tests.Hero
{
    // A level as its scene holds it: camera, HUD, ground, start point and the LevelManager that
    // joins the hero prefab and the initial weapons (the first one loaded).
    public static class Level
    {
        public static int GroundMask => LayerMask.GetMask("main");
        public static GameObject Hero => GameObject.FindGameObjectWithTag("Player");
        public static HeroController Controller => Hero.GetComponent<HeroController>();
        public static ItemsList Items => Hero.GetComponent<ItemsList>();
        public static Text Bullets => UnityEngine.Object.FindObjectOfType<weaponbar>().BulletsText;
        public static T Weapon<T>() where T : BaseWeapon => UnityEngine.Object.FindObjectOfType<T>();
        public static global::Shoot[] Shots => UnityEngine.Object.FindObjectsOfType<global::Shoot>();

        public static GameObject Go(string name, Vector3 pos, Transform parent = null, params Type[] types)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            go.transform.position = pos;
            foreach (var t in types) go.AddComponent(t);
            return go;
        }

        public static T Get<T>(this GameObject go) where T : Component => go.GetComponent<T>();

        static Text Text(string name) => Go(name, Vector3.zero, null, typeof(Text)).Get<Text>();

        static GameObject Prefab(GameObject go) => EngineLoop.MakePrefab(go);

        static GameObject Body(string name, float gravity, bool trigger, Vector2 size, params Type[] types)
        {
            var go = Go(name, Vector3.zero, null, typeof(Rigidbody2D), typeof(BoxCollider2D));
            go.Get<Rigidbody2D>().gravityScale = gravity;
            go.Get<BoxCollider2D>().isTrigger = trigger;
            go.Get<BoxCollider2D>().size = size;
            foreach (var t in types) go.AddComponent(t);
            return go;
        }

        public static GameObject Ground(float x, float y, float width, string tag = "Untagged")
        {
            var g = Go("Ground", new Vector3(x, y - 0.5f), null, typeof(BoxCollider2D));
            g.layer = 8;
            g.tag = tag;
            g.Get<BoxCollider2D>().size = new Vector2(width, 1);
            return g;
        }

        public static GameObject Target(string tag, Vector3 pos, int health = 100)
        {
            var e = Go(tag, pos, null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Enemy.EnemyHealth));
            e.Get<Rigidbody2D>().isKinematic = true;
            e.tag = tag;
            e.Get<BoxCollider2D>().size = new Vector2(2, 4);
            e.Get<Enemy.EnemyHealth>().currentHealth = health;
            return e;
        }

        public static GameObject BulletPrefab(Type script = null)
        {
            var b = Body("Bullet", 0, true, new Vector2(0.5f, 0.2f), typeof(SpriteRenderer), script ?? typeof(global::Shoot));
            b.tag = "PlayerBullet";
            b.Get<SpriteRenderer>().sprite = new Sprite(new Vector2(0.5f, 0.2f));
            return Prefab(b);
        }

        public static void Build(bool dialog = false, params Type[] weapons) => Load("level-1", dialog, weapons);

        // Loads the scene built here, optionally with an opening dialog (the level then waits
        // frozen), and runs its first frame.
        public static void Load(string scene, bool dialog, params Type[] weapons)
        {
            Dialogs.Controller.IsActive = false;
            SceneManager.RegisterSceneBuilder(scene, () => Create(dialog, weapons));
            SceneManager.LoadScene(scene);
            EngineLoop.Frame();
            Statistic.Statistic.Difficulty = DifficultyLevel.Normal;
        }

        static void Create(bool dialog, Type[] weapons)
        {
            var cam = Go("Main Camera", new Vector3(0, 0, -10), null, typeof(Camera), typeof(ProCamera2D), typeof(CameraScript),
                typeof(ProCamera2DNumericBoundaries), typeof(ProCamera2DGeometryBoundaries), typeof(ProCamera2DTransitionsFX));
            cam.tag = "MainCamera";
            cam.Get<Camera>().orthographicSize = 10;
            cam.Get<Camera>().aspect = 1.6f;
            cam.Get<ProCamera2DGeometryBoundaries>().enabled = false;

            var bar = Go("Weaponbar", Vector3.zero, null, typeof(weaponbar)).Get<weaponbar>();
            bar.CurrentWeaponImage = Go("WeaponImage", Vector3.zero, null, typeof(Image)).Get<Image>();
            bar.WeaponImages = new Sprite[9];
            for (int i = 0; i < 9; i++) bar.WeaponImages[i] = new Sprite { name = ((WeaponType)i).ToString() };
            bar.BulletsText = Text("Bullets");
            Go("Healthbar", Vector3.zero, null, typeof(heathbar));
            Go("Grenades", Vector3.zero, null, typeof(GrenadeCounter)).Get<GrenadeCounter>().textgameobject = Text("GrenadesLeft").gameObject;
            Go("Molotovs", Vector3.zero, null, typeof(MolotovCounter)).Get<MolotovCounter>().textgameobject = Text("MolotovsLeft").gameObject;

            var transitions = Go("Transitions", Vector3.zero, null, typeof(Transitions)).Get<Transitions>();
            if (dialog)
            {
                var d = new GameObject("Dialog");
                d.SetActive(false);
                transitions.DialogController = d.AddComponent<Dialogs.Controller>();
            }
            Ground(0, 0, 400);
            Go("StartPoint", new Vector3(0, 1), null, typeof(StartPoint));

            var bullet = BulletPrefab();
            var sleeve = Prefab(Body("Sleeve", 1, true, new Vector2(0.2f, 0.2f), typeof(Assets.Scripts.Things.Sleeve), typeof(AudioSource)));
            sleeve.Get<Assets.Scripts.Things.Sleeve>().sleeveSound = sleeve.Get<AudioSource>();
            var holder = Go("Weapons", Vector3.zero).transform;
            var list = new List<GameObject>();
            foreach (var t in weapons.Length > 0 ? weapons : new[] { typeof(HandGun) })
            {
                var w = Go(t.Name, Vector3.zero, holder, t);
                w.Get<BaseWeapon>().Bullet = bullet;
                if (w.Get<SleeveBaseWeapon>()) w.Get<SleeveBaseWeapon>().SleeveObject = sleeve;
                if (w.Get<Bazooka>()) w.AddComponent<GenericOffset>().HorizontalDimension = new Vector2(2, 1);
                list.Add(w);
            }

            var manager = new GameObject("GameManager");
            manager.SetActive(false);
            var lm = manager.AddComponent<LevelManager>();
            var fly = SceneManager.GetActiveScene().name == "level-flying";
            lm.playerItem = HeroPrefab(fly);
            if (fly)
            {
                var level = manager.AddComponent<FlyingLevel>();
                level.Boundaries = new[] { Go("LeftBound", new Vector3(-16, 0)), Go("RightBound", new Vector3(16, 0)) };
                level.ScrollSpeed = 5;
            }
            lm.InitialWeapons = list;
            manager.AddComponent<GameManager>();
            GameManager.instance = null;
            manager.SetActive(true);
        }

        // The flying hero has HeroFlyController in place of PlayerShoot.
        static GameObject HeroPrefab(bool fly)
        {
            var hero = Body("Hero", 3, false, new Vector2(1, 2), typeof(HeroController), fly ? typeof(HeroFlyController) : typeof(PlayerShoot), typeof(PlayerHealth),
                typeof(ItemsList));
            hero.tag = "Player";
            hero.layer = 9;
            var t = hero.transform;
            var body = Go("Body", Vector3.zero, t, typeof(SpriteRenderer), typeof(Animator), typeof(AnimatorEvents));
            var animator = body.Get<Animator>();
            var hc = hero.Get<HeroController>();
            hc.animator = animator;
            hc.groundCheck = Go("GroundCheck", new Vector3(0, -1), t).transform;
            hc.whatIsGround = GroundMask;
            hc.jumpForce = 1000;
            hc.IsFly = fly;
            if (fly) hero.Get<HeroFlyController>().animator = animator;
            else
            {
                var shoot = hero.Get<PlayerShoot>();
                shoot.animator = animator;
                var area = Go("FlameArea", Vector3.zero, t, typeof(PolygonCollider2D), typeof(PlayerItems.FlamegunArea.FlamegunArea));
                area.Get<PolygonCollider2D>().isTrigger = true;
                shoot.FlamegunArea = area;
            }
            Go("FlameRight", Vector3.zero, t, typeof(ParticleSystem)).tag = "flameParticle";
            Go("FlameLeft", Vector3.zero, t, typeof(ParticleSystem)).tag = "flameParticleLeft";
            var health = hero.Get<PlayerHealth>();
            health.animator = animator;
            health.charObject = body;
            health.DeathEffect = Prefab(new GameObject("HeroDeath"));

            var grenade = Body("Grenade", 3, true, new Vector2(0.5f, 0.5f), typeof(Grenade));
            var g = grenade.Get<Grenade>();
            g.groundCheck = Go("GroundCheck", new Vector3(0, -0.25f), grenade.transform).transform;
            g.whatIsGround = GroundMask;
            g.IgnoreHero = true;
            g.explosionPrefab = g.explosionGroundPrefab = Prefab(Go("Explosion", Vector3.zero, null, typeof(Explosion)));
            Explosive(hero, ExplosiveTypes.Grenade, Prefab(grenade), null);

            var molotov = Body("Molotov", 1, true, new Vector2(0.5f, 0.5f), typeof(Molotov));
            molotov.Get<Molotov>().groundCheck = Go("GroundCheck", new Vector3(0, -0.25f), molotov.transform).transform;
            var fire = Go("Fire", Vector3.zero, null, typeof(ParticleSystem), typeof(BoxCollider2D), typeof(MolotovExplosion));
            fire.tag = "Molotov";
            fire.Get<BoxCollider2D>().isTrigger = true;
            fire.Get<BoxCollider2D>().size = new Vector2(4, 2);
            Explosive(hero, ExplosiveTypes.Molotov, Prefab(molotov), Prefab(fire).transform);
            return Prefab(hero);
        }

        static void Explosive(GameObject hero, ExplosiveTypes type, GameObject item, Transform fire)
        {
            var e = hero.AddComponent<ExplosiveObject>();
            e.explosiveType = type;
            e.explosiveableObject = item;
            e.whatIsGround = GroundMask;
            e.firebalPrefab = fire;
            e.pitchTime = 0.2f;
        }
    }
}
