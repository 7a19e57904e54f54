/*
 * Builds the shared chase scene that level tests derive from, and gives them helpers to aim, shoot
 * and wait. BuildChase loads the scene with a few roots kept alive and creates the crew, car and
 * effect prefabs. It then places the spawner, Humvee and spotlight, fills the manager and health
 * on an inactive canvas and the gunner on an inactive object, and activates both. The protected
 * fields keep references to these parts for the derived tests' checks. AimAt turns a world point
 * into a mouse position through the main camera, and ShootAt, Kill and RunUntil build on it using
 * fixed 0.02 s frames.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The chase scene's part for levels 5 and 8: the manager and the health on "Canvas_5475269", the gunner "Father",
    /// the "Humvee", the "CarSpawn" with its car and crew prefabs, a spotlight, and the effect prefabs they instantiate.
    /// The camera looks down +z from the origin; the spawned car stays at (0, 0, 20).
    /// </summary>
    public abstract class ChaseLevelTest : LevelTest
    {
        /// <summary>
        /// These references are filled by BuildChase and stay null until it has run.
        /// </summary>
        protected ManagedChaseScene manager;
        protected HPindicatorAndDie hp;
        protected AIM aim;
        protected AnimSolider soldier;
        protected RectTransform cursor;
        protected Animator hummerAnimator;
        protected GameObject talib01, rpg, minigun, driverCar;
        protected BackSpotlight spotlight;
        protected Light spotLight;

        /// <summary>
        /// A one-second clip, used wherever a component only needs some sound.
        /// </summary>
        protected static AudioClip Clip() { return AudioClip.Create("clip", 1f); }

        /// <summary>
        /// Creates a named child at a local position, the parent's origin by default.
        /// </summary>
        static GameObject Child(GameObject parent, string name, Vector3 at = default(Vector3))
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = at;
            return go;
        }

        static GameObject Prefab(string name) { return Engine.Asset(new GameObject(name)); }

        /// <summary>
        /// An effect prefab with a renderer and a 0.2 s blood or fire effect, chosen by the flag.
        /// </summary>
        static GameObject Effect(string name, bool blood = false)
        {
            var go = Prefab(name);
            go.AddComponent<MeshRenderer>();
            if (blood) { var e = go.AddComponent<effect_blood>(); Set(e, "gradient", new Gradient()); Set(e, "life_time", 0.2f); }
            else { var e = go.AddComponent<effect_fire>(); Set(e, "gradient", new Gradient()); Set(e, "life_time", 0.2f); }
            return go;
        }

        /// <summary>
        /// A child with a box collider on the given tag and layer. Crew parts use tag Body on
        /// layers 8 and 9, and the car window uses tag Metal on layer 12.
        /// </summary>
        static GameObject Hitbox(GameObject parent, string name, Vector3 at, string tag, int layer)
        {
            var go = Child(parent, name, at);
            go.tag = tag;
            go.layer = layer;
            go.AddComponent<BoxCollider>();
            return go;
        }

        // A crew member's head (layer 8, a helmet on it) and body (layer 9), two units right of the car's middle.
        static void HeadAndBody(GameObject talib, TalibanDamage damage)
        {
            Hitbox(talib, "Head", new Vector3(2f, 2f, 0f), "Body", 8);
            Hitbox(talib, "Body", new Vector3(2f, 0f, 0f), "Body", 9);
            Set(damage, "helmet", Child(talib, "Helmet").AddComponent<Rigidbody>());
        }

        /// <summary>
        /// The crew prefab root holds a TalibanSet with the given member count and a one-second
        /// indicator time.
        /// </summary>
        static GameObject Crew(string name, int count)
        {
            var root = Prefab(name);
            var set = root.AddComponent<TalibanSet>();
            Set(set, "amount_talib", count);
            Set(set, "indicatorTime", 1f);
            return root;
        }

        /// <summary>Builds the scene; the level's manager type and its own fields come from the caller.</summary>
        protected void BuildChase<T>(string sceneName, Action<T> fields, int chanceDriver = 0) where T : ManagedChaseScene
        {
            // These roots are kept through the scene load so they still exist afterwards; the one
            // step that follows lets the load take effect.
            foreach (var root in new[] { "SteamClient", "EventSystem", "Main Camera", "Panel254", "LoadingText", "subtitles65" })
                UnityEngine.Object.DontDestroyOnLoad(GameObject.Find(root));
            SceneManager.LoadScene(sceneName);
            Engine.Step(0.02f);
            // One fire effect is shared by every weapon below.
            var fire = Effect("BangFire");

            // the crews
            talib01 = Crew("Talib01", 1);
            // Each crew member gets rotation and gun children, a shooting interval given as a min
            // and max time, and the head and body hitboxes.
            var t1 = Child(talib01, "Talib");
            t1.AddComponent<Animator>();
            var a1 = t1.AddComponent<Talib01Anim>();
            Set(a1, "rotate_obj", Child(t1, "Rot").transform);
            Set(a1, "weapon_aim", Child(t1, "Gun").transform);
            Set(a1, "bang_fire", fire);
            Set(a1, "minTimeShoot", 1.2f);
            Set(a1, "maxTimeShoot", 1.5f);
            HeadAndBody(t1, a1);

            rpg = Crew("RPG", 1);
            var t2 = Child(rpg, "Rpg");
            t2.AddComponent<Animator>();
            var a2 = t2.AddComponent<TalibanRPGanim>();
            Set(a2, "rotate_obj", Child(t2, "Rot").transform);
            Set(a2, "weapon_aim", Child(t2, "Gun").transform);
            Set(a2, "bang_fire", fire);
            Set(a2, "minTimeShoot", 2f);
            Set(a2, "maxTimeShoot", 3f);
            HeadAndBody(t2, a2);
            // The rocket starts under the launcher, and its aim child sits at (5, 0, -60) in the
            // member's local space.
            var rocket = t2.AddComponent<RocketMove>();
            var launcher = Child(t2, "Launcher");
            Set(rocket, "parent_rpg", launcher.transform);
            Set(rocket, "rocket", Child(launcher, "Rocket").transform);
            Set(rocket, "aim", Child(t2, "Miss", new Vector3(5f, 0f, -60f)).transform);

            minigun = Crew("Minigun", 1);
            var t3 = Child(minigun, "Gunner");
            var a3 = t3.AddComponent<Talib02MiniganAnim>();
            Set(a3, "minTimeShoot", 1f);
            Set(a3, "maxTimeShoot", 2f);
            HeadAndBody(t3, a3);
            var rot = Child(Child(t3, "GameObject"), "Talib01Rot (3)").AddComponent<TalibMinigunRotate>();
            Set(rot, "min_angle", 250f); Set(rot, "max_angle", 290f); Set(rot, "min_speed", 10f); Set(rot, "max_speed", 20f);
            Set(rot, "min_fury_time", 2f); Set(rot, "max_fury_time", 4f);
            var gun = Child(rot.gameObject, "AKTaliban1");
            gun.AddComponent<Animator>();
            gun.AddComponent<AudioSource>();
            var shoot = gun.AddComponent<TalibAnimMiniGunShoot>();
            shoot.Smoke = Child(gun, "Smoke").AddComponent<ParticleSystem>();
            var mf = gun.AddComponent<MiniGunAnimFire>();
            Set(mf, "fire_point", gun.transform);
            Set(mf, "fire", fire);
            var tracer = Effect("Fire2");
            tracer.AddComponent<TrasserMove>();
            Set(mf, "fire2", tracer);
            var sounds = gun.AddComponent<SoundPlayer>();
            Set(sounds, "source", gun.GetComponent<AudioSource>());
            Set(sounds, "sounds", new[] { new SoundPlayer.Sound { clip = Clip(), name = "Shoot1" } });
            gun.AddComponent<ShootSoundPlayer>();

            // the car, with a left window and the driver behind it
            var car = driverCar = Prefab("TalibCar");
            car.AddComponent<SpawnTaliban>();
            var move = car.AddComponent<TalibanCarMove>();
            Set(move, "minSpeed", 5f); Set(move, "maxSpeed", 5f); Set(move, "dead_pos", -30f); Set(move, "chance_driver", chanceDriver);
            Child(car, "FRWhiB").AddComponent<MeshRenderer>();
            var skin = car.AddComponent<RandomMaterialCarTalib>();
            // A single material with procent 100 leaves the car one skin to pick.
            Set(skin, "random_material", new[] { new Material((Shader)null) });
            Set(skin, "procent", new[] { 100 });
            var wheels = car.AddComponent<WheelsRotate>();
            Set(wheels, "wheels", new[] { Child(car, "Wheel").transform });
            Set(wheels, "speed_rotate", 10f);
            // The driver sits at (-2, 2, 0), above the left window hitbox at (-2, 0, 0). The
            // window is linked to the driver's animation, and the driver's head hitbox sends its
            // damage to the driver object.
            var driver = Child(car, "Driver", new Vector3(-2f, 2f, 0f));
            driver.AddComponent<Animator>();
            var da = driver.AddComponent<TalibDriverAnim>();
            Set(da, "aim", driver.transform); Set(da, "fire_shoot_effect", fire); Set(da, "shoot", true);
            Set(da, "min_time_shoot", 1f); Set(da, "max_time_shoot", 2f);
            Set(Hitbox(driver, "DriverHead", Vector3.zero, "Body", 8).AddComponent<TalibDamageReceiver>(), "talibanDamage", driver);
            var window = Hitbox(car, "Window", new Vector3(-2f, 0f, 0f), "Metal", 12).AddComponent<Window_Car>();
            Set(window, "window", window.transform);
            Set(window, "driver_anim", da);
            Set(window, "left", true);
            // A bare second car prefab that carries only the spawn and move components.
            var fakeCar = Prefab("FakeCar");
            fakeCar.AddComponent<SpawnTaliban>();
            fakeCar.AddComponent<TalibanCarMove>();

            // the spawner, the Humvee, the gunner and the health
            var spawner = Spawn<CarSpawn>("CarSpawn", s => { Set(s, "car", car); Set(s, "fakeCar", fakeCar); });
            spawner.transform.position = new Vector3(0f, 0f, 20f);
            Spawn<TalibsFireSoundsPlayer>("TalibsFireSounds", s =>
            {
                Set(s, "ak", new[] { Clip() }); Set(s, "mgun", new[] { Clip() });
                foreach (var f in new[] { "rpg", "car", "head", "helmet" }) Set(s, f, Clip());
            });
            var humvee = Spawn<HammerSparks>("Humvee", h => { Set(h, "spark", Prefab("Spark")); Set(h, "change", 50f); });
            humvee.transform.position = new Vector3(0f, 0f, -5f);
            hummerAnimator = humvee.gameObject.AddComponent<Animator>();
            var animChange = humvee.gameObject.AddComponent<AnimChange>();
            Set(animChange, "max_anim", 3);
            var explosion = humvee.gameObject.AddComponent<Hammer_Explosion>();
            Set(explosion, "explosion", Prefab("Explosion"));
            Set(explosion, "hood_explosion", Prefab("HoodExplosion"));
            // The spotlight object holds the Light it controls and is tagged Light with a
            // collider, four units below the car's spawn point.
            spotlight = Spawn<BackSpotlight>("Spotlight", s => Set(s, "back_spotlight", spotLight = new GameObject("Light").AddComponent<Light>()));
            spotlight.tag = "Light";
            spotlight.gameObject.AddComponent<BoxCollider>();
            spotlight.transform.position = new Vector3(0f, -4f, 20f);

            var recoil = Camera.main.gameObject.AddComponent<CameraRecoilController>();
            Set(recoil, "recoilMin", new Vector2(-0.1f, 0f));
            Set(recoil, "recoilMax", new Vector2(0.1f, 0.1f));
            // The canvas stays inactive while the manager of type T and the health are added and
            // filled, so their start-up sees every field; the gunner object is handled the same
            // way.
            var canvas = new GameObject("Canvas_5475269");
            canvas.SetActive(false);
            manager = canvas.AddComponent<T>();
            hp = canvas.AddComponent<HPindicatorAndDie>();
            var father = new GameObject("Father");
            father.SetActive(false);
            var shell = Prefab("Shell");
            shell.AddComponent<Rigidbody>();
            Set(shell.AddComponent<CaseForce>(), "lifeTime", 0.5f);
            cursor = Ui("Cursor").GetComponent<RectTransform>();
            cursor.gameObject.AddComponent<Image>();
            cursor.gameObject.AddComponent<Animator>();
            aim = father.AddComponent<AIM>();
            Set(aim, "casePoint", father.transform); Set(aim, "shell", shell); Set(aim, "timeFire", 0.1f);
            Set(aim, "weaponAim", Child(father, "WeaponAim").transform); Set(aim, "bangCar", Effect("BangCar"));
            Set(aim, "bangFire", fire); Set(aim, "trackFromHit", Effect("Track")); Set(aim, "materials", new[] { new Material((Shader)null) });
            Set(aim, "blood", Effect("Blood", true)); Set(aim, "cursor", cursor); Set(aim, "shoots", new[] { Clip() });
            var aimCursor = father.AddComponent<AimCursor>();
            Set(aimCursor, "aim_png", new Sprite[21]); Set(aimCursor, "cursor", cursor);
            var position = father.AddComponent<PlayerInCarPostionController>();
            soldier = father.AddComponent<AnimSolider>();
            Set(soldier, "spine", Child(father, "Spine").transform); Set(soldier, "body", father.transform);
            Set(soldier, "hammerAnimator", hummerAnimator); Set(soldier, "soldierAnimator", father.AddComponent<Animator>());
            Set(soldier, "managedChaseScene", manager); Set(soldier, "transformForRotate", father.transform);
            Set(soldier, "animChange", animChange);

            Set(hp, "hpImg", Ui("Hp").AddComponent<Image>()); Set(hp, "hpImgHummer", Ui("HpHummer").AddComponent<Image>());
            Set(hp, "hpImgIcon", Ui("HpIcon").AddComponent<Image>()); Set(hp, "damageBloodAnimator", Ui("DamageBlood").AddComponent<Animator>());
            Set(hp, "animSolider", soldier); Set(hp, "bloods", new[] { Effect("PlayerBlood", true) }); Set(hp, "speedRecovery", 0.05f);
            Set(hp, "maxHpPlayer", 100); Set(hp, "maxHpHammer", 300); Set(hp, "carDamageParticles", humvee.gameObject.AddComponent<ParticleSystem>());
            Set(hp, "playerDamage", Clip()); Set(hp, "carDead", Clip()); Set(hp, "carDamage", new[] { Clip() });

            var hint = Ui("HintCar").AddComponent<HintController>();
            Set(hint, "image", Ui("HintImage").AddComponent<Image>());
            Set(manager, "playerDamageCoefficient", 1f);
            Set(manager, "screams", new[] { AudioClip.Create("scream", 1f) });
            Set(manager, "playerInCarPostionController", position);
            Set(manager, "blackPanel", blackPanel);
            Set(manager, "carSpawner", spawner);
            Set(manager, "hintCar", hint);
            // The caller's fields are applied after the shared ones, so a level can override any
            // of them, and before activation.
            fields((T)manager);
            canvas.SetActive(true);
            father.SetActive(true);
            // By AimAt's mapping, the screen centre corresponds to aiming straight down +z from
            // the camera.
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
        }

        /// <summary>The waves of cars, as "Talib01:2" (crew prefab and number of cars).</summary>
        protected ManagerLvl5Scene1.TalibsInCarSet[] Waves(params string[] waves)
        {
            var crews = new[] { talib01, rpg, minigun };
            // Each entry splits at ':' into a crew prefab name and a count, so "Talib01:2" gives
            // the talib01 prefab with count 2. Single throws unless exactly one crew matches the
            // name, and int.Parse throws on a missing or non-numeric count.
            return waves.Select(w => new ManagerLvl5Scene1.TalibsInCarSet { type = crews.Single(c => c.name == w.Split(':')[0]), count = int.Parse(w.Split(':')[1]) }).ToArray();
        }

        /// <summary>The mouse moved over a world point; the cursor follows it for a second.</summary>
        protected static void AimAt(Vector3 world)
        {
            var cam = Camera.main;
            // This is a perspective projection for an unrotated camera. x/z is divided by
            // tan(fov/2) times the aspect and y/z by tan(fov/2), giving -1 to 1 across the view;
            // adding 1 and halving maps that to pixels. A point straight ahead, with d.x = 0,
            // lands at half the screen width. d.z must be positive, meaning the point is in front
            // of the camera.
            Vector3 d = world - cam.transform.position;
            float tanHalf = (float)Math.Tan(cam.fieldOfView * 0.5f * Math.PI / 180.0);
            Input.mousePosition = new Vector3((d.x / d.z / (tanHalf * cam.aspect) + 1f) / 2f * Screen.width, (d.y / d.z / tanHalf + 1f) / 2f * Screen.height);
            Run(1f);
        }

        /// <summary>Aims at an object, clicks once, and lets the recoil settle.</summary>
        protected static void ShootAt(GameObject target)
        {
            AimAt(target.transform.position);
            Tap(KeyCode.Mouse0);
            Run(2.5f);
        }

        /// <summary>Shoots the crew member in the head until he is dead.</summary>
        protected static void Kill(string crew)
        {
            // The member is found by name; with no match Spawned returns null and reading its
            // transform throws. At most two shots are fired, and they stop once the TalibanDamage
            // above the head is disabled, which is taken as dead.
            var head = Spawned(crew).transform.Find("Head");
            for (int i = 0; i < 2 && head.GetComponentInParent<TalibanDamage>().enabled; i++) ShootAt(head.gameObject);
        }

        /// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
        protected static bool RunUntil(Func<bool> condition, float seconds)
        {
            // The condition is checked before each 0.02 s frame and once more after the last, so a
            // condition that is already true costs no frame. One second allows roughly fifty
            // frames.
            for (float t = 0f; t < seconds; t += 0.02f) { if (condition()) return true; Engine.Step(0.02f); }
            return condition();
        }

        protected static GameObject Spawned(string part)
        {
            // Returns the first object among all found transforms with exactly that name, or null
            // if there is none.
            return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == part);
        }
    }
}
