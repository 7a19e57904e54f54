/*
 * Drives the level-five chase through its waves of enemy cars and checks crew fire, reloading,
 * rockets and how the scene ends. StartChase builds the chase from a list of "Name:count" wave
 * strings and gives the month field a fresh Text. Each test waits for a spawned object by name and
 * drives its components by hand. It then asserts on the inherited hp indicator, hummerAnimator,
 * engine logs and achievements.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EnemyCarsTests : ChaseLevelTest
    {
        void StartChase(params string[] waves)
        {
            // The wave strings go through Waves into the manager's enemyCars field, and month gets
            // its own Text, before the scene starts running.
            BuildChase<ManagerLvl5Scene1>("Lvl5Scene1", m => { Set(m, "enemyCars", Waves(waves)); Set(m, "month", Ui("Month").AddComponent<UnityEngine.UI.Text>()); });
        }

        [Fact]
        public void Cars_ComeInWaveOrder_CrewsFireAndReload_ADeadCrewsCarDrivesOffForTheNext()
        {
            StartChase("Talib01:1", "Minigun:1", "RPG:1");
            Assert.True(RunUntil(() => Spawned("Talib") != null, 25f));
            Run(0.1f);
            var talib = Spawned("Talib").GetComponent<Talib01Anim>();
            var animator = talib.GetComponent<Animator>();
            // hpImgHummer is private, so it is read by reflection; its fillAmount falling below 1
            // is the proof that the crew's fire landed.
            var hpImgHummer = (UnityEngine.UI.Image)typeof(HPindicatorAndDie).GetField("hpImgHummer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(hp);
            // Each round resets the crew, waits up to three seconds for the Talib integer to go
            // negative and fires three times. The loop ends early on -3, the value asserted below,
            // and twelve rounds bound the wait.
            for (int shot = 0; shot < 12; shot++)
            {
                talib.RecoveryDefaultState();
                Assert.True(RunUntil(() => animator.GetInteger("Talib") < 0, 3f));
                if (animator.GetInteger("Talib") == -3) break;
                for (int i = 0; i < 3; i++) talib.Fire();
            }
            Assert.True(hpImgHummer.fillAmount < 1f);
            Assert.Equal(-3, animator.GetInteger("Talib"));
            Assert.Contains(manager.GetComponent<AudioSource>().oneShots, clip => clip.name == "scream");

            // Killing the first crew must bring the Gunner car within five seconds and remove the
            // Talib object, so the next wave in the list takes its place.
            Kill("Talib");
            Assert.True(RunUntil(() => Spawned("Gunner") != null, 5f));
            Assert.Null(Spawned("Talib"));
            var gun = Spawned("AKTaliban1").GetComponent<TalibAnimMiniGunShoot>();
            // FuryOn must spawn a Fire2 clone; after five shots and a sound, the check accepts
            // either a dead hero or health under 0.9.
            gun.FuryOn();
            Assert.NotNull(Spawned("Fire2(Clone)"));
            for (int i = 0; i < 5; i++) gun.Shoot();
            gun.FuryOff();
            Spawned("AKTaliban1").GetComponent<ShootSoundPlayer>().Shoot1();
            Run(1f);
            Assert.True(hp.IsDead() || hpImgHummer.fillAmount < 0.9f);

            Kill("Gunner");
            Assert.True(RunUntil(() => Spawned("Rpg") != null, 10f));
            Kill("Rpg");
            Run(6f);
            // After the last wave dies, six seconds later this subtitle key is expected on screen.
            Assert.Equal("Subtitles/Lvl5n8/m045", Subtitle);
            Assert.Empty(Engine.Exceptions);
        }
    

        [Fact]
        public void Crew_KilledWhileReloading_StaysDead()
        {
            BuildChase<ManagerLvl5Scene1>("Lvl5Scene1", m => { Set(m, "enemyCars", Waves("Talib01:1")); Set(m, "month", Ui("Month").AddComponent<UnityEngine.UI.Text>()); }, 100);
            Assert.True(RunUntil(() => Spawned("Talib") != null, 25f));
            Run(0.1f);
            var talib = Spawned("Talib").GetComponent<Talib01Anim>();
            // With bullet at 0, RecoveryDefaultState puts the crew into its reload. 50 damage
            // during that reload must still leave the component disabled six seconds later.
            Set(talib, "bullet", 0);
            talib.RecoveryDefaultState();
            talib.Damage(50, true);
            Run(6f);
            Assert.False(talib.enabled);
        }

        [Fact]
        public void Rocket_OneInFiveMissesAndRecordsRocket_OtherwiseItDestroysTheHumvee()
        {
            StartChase("RPG:2");
            Assert.True(RunUntil(() => Spawned("Rpg") != null, 25f));
            Run(0.1f);
            var rocket = Spawned("Rpg").GetComponent<RocketMove>();
            // Seed 4 is the draw the test expects to miss: the rocket achievement is recorded and
            // no BOOM trigger is set.
            Random.InitState(4);
            rocket.GoRocket();
            Run(2f);
            Assert.Contains("rocket", Achievements());
            Assert.False(hummerAnimator.IsTriggerSet("BOOM"));

            rocket.ReloadRocket();
            // Seed 0 gives a hit. Reloading in mid-flight and firing again must still end in BOOM,
            // and eight seconds later the scene must have loaded a second time.
            Random.InitState(0);
            rocket.GoRocket();
            Run(0.2f);
            rocket.ReloadRocket(); // taken back on its way, it can still be fired again
            rocket.GoRocket();
            Run(2f);
            Assert.True(hummerAnimator.IsTriggerSet("BOOM"));
            Run(8f);
            Assert.Equal(2, Engine.Logs.Count(l => l == "Scene loaded: Lvl5Scene1"));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
