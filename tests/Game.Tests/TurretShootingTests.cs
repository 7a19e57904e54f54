/*
 * Tests the level 5 turret chase: StartChase builds it with one wave "Talib01:1" and a month Text,
 * then waits up to 25 s for the enemy. Shots sums the one-shots over every AudioSource on the aim
 * object, so each played shot counts once. Tests shoot with clicks or ShootAt, take cover with
 * Space, reload with R and damage the player through hp.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TurretShootingTests : ChaseLevelTest
    {
        int Shots { get { return aim.GetComponents<AudioSource>().Sum(a => a.oneShots.Count); } }

        void StartChase()
        {
            BuildChase<ManagerLvl5Scene1>("Lvl5Scene1", m => { Set(m, "enemyCars", Waves("Talib01:1")); Set(m, "month", Ui("Month").AddComponent<UnityEngine.UI.Text>()); });
            Assert.True(RunUntil(() => Spawned("Talib") != null, 25f));
        }

        /// <summary>
        /// One click, then 0.1 s per shot.
        /// </summary>
        void Fire(int times) { for (int i = 0; i < times; i++) { Tap(KeyCode.Mouse0); Run(0.1f); } }

        [Fact]
        public void Turret_ShotsRecoilBreakTheWindowAndTheSpotlight_CoverAndReloadRefill()
        {
            StartChase();
            Vector3 camera = Camera.main.transform.position;
            // A hit on the spotlight turns its light off and moves the camera.
            ShootAt(spotlight.gameObject);
            Assert.Equal(0f, spotLight.intensity);
            Assert.NotEqual(camera, Camera.main.transform.position);

            AimAt(Spawned("Window").transform.position);
            float y = cursor.position.y;
            Tap(KeyCode.Mouse0);
            Run(0.2f);
            // One shot lifts the cursor by more than 20.
            Assert.True(cursor.position.y > y + 20f);
            Run(2.5f);
            for (int i = 0; i < 4; i++) ShootAt(Spawned("Window"));
            Assert.Null(Spawned("Window"));
            Assert.Equal(1, Spawned("Driver").GetComponent<Animator>().GetInteger("Vodila"));
            // Six shots: the spotlight, the first window shot and four more.
            Assert.Equal(6, Shots);

            Tap(KeyCode.Space);
            // In cover a click plays nothing; after coming up and 1.5 s it fires.
            Fire(1);
            Assert.Equal(6, Shots);
            Tap(KeyCode.Space);
            Run(1.5f);
            Fire(1);
            Assert.Equal(7, Shots);
            Tap(KeyCode.Space); Tap(KeyCode.Space); Tap(KeyCode.Space); // down, up, and down again before he is up
            Run(1.5f);
            Fire(1);
            Assert.Equal(7, Shots);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void Ammunition_TwentyShotsThenNone_ReloadOnlyInCoverRefills()
        {
            StartChase();
            AimAt(new Vector3(0f, 15f, 20f));
            // 22 clicks give only 20 shots; R outside cover does not refill.
            Fire(22);
            Assert.Equal(20, Shots);
            Tap(KeyCode.R);
            Run(2.5f);
            Fire(1);
            Assert.Equal(20, Shots);

            // R in cover, then up and 1.5 s, gives 20 more shots.
            Tap(KeyCode.Space);
            Tap(KeyCode.R);
            Run(2.5f);
            Tap(KeyCode.Space);
            Run(1.5f);
            Fire(22);
            Assert.Equal(40, Shots);
        }

        [Fact]
        public void Head_TheFirstHitKnocksTheHelmetOffTheSecondKills()
        {
            StartChase();
            var talib = Spawned("Talib");
            AimAt(talib.transform.Find("Head").position);
            Tap(KeyCode.Mouse0);
            // The first head hit drops the helmet and leaves life at 50; the second brings it to 0
            // or below.
            Assert.True(talib.transform.Find("Helmet").GetComponent<Rigidbody>().useGravity);
            Run(2.5f);
            Assert.Equal(50, talib.GetComponent<Talib01Anim>().life);
            AimAt(talib.transform.Find("Head").position);
            Tap(KeyCode.Mouse0);
            Assert.True(talib.GetComponent<Talib01Anim>().life <= 0);
            Assert.Equal(3, talib.GetComponent<Animator>().GetInteger("Talib"));
        }

        [Fact]
        public void Health_EnemyFireLowersItItRecoversAndDeathReloadsTheScene()
        {
            StartChase();
            // Reads the private hpImg field by reflection.
            var hpImg = (UnityEngine.UI.Image)typeof(HPindicatorAndDie).GetField("hpImg", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(hp);
            hp.Damage(20);
            // After 20 damage the fill is 0.7, and 2 s later it is above 0.72.
            Assert.Equal(0.7f, hpImg.fillAmount, 2);
            Run(2f);
            Assert.True(hpImg.fillAmount > 0.72f);

            hp.Damage(10, true);
            Assert.False(hp.IsDead());
            hp.Damage(100);
            Assert.True(hp.IsDead());
            Run(1f);
            Assert.True(aim.GetComponent<Animator>().IsTriggerSet("Death0") || aim.GetComponent<Animator>().IsTriggerSet("Death1"));
            Run(7f);
            // Two loads: the first and the reload after death.
            Assert.Equal(2, Engine.Logs.Count(l => l == "Scene loaded: Lvl5Scene1"));
            Assert.Null(GameObject.Find("Canvas_5475269"));
        }
    }
}
