/*
 * Runs level 8's chase to its ending through ChaseLevelTest. FakeTalib builds the RPG crew as a
 * hierarchy registered with Engine.Asset. Build hands that crew, the enemy waves and the driver
 * chance to BuildChase, then adds the background children and the soldier body. The first test
 * shoots a crew and the driver, and the fake rocket then ends the chase with "devil". The second
 * kills five crews and expects no "devil", yet both tests reach Lvl9Scene1.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class Level8Tests : ChaseLevelTest
    {
        GameObject FakeTalib()
        {
            // The root's TalibanSet gets amount_talib 1. The FakeRpg under it holds Rot and a
            // Launcher with the Rocket, and their transforms are written into TalibanFakeRPGanim
            // and FakeRocketMove.
            var root = Engine.Asset(new GameObject("FakeTalib"));
            Set(root.AddComponent<TalibanSet>(), "amount_talib", 1);
            var rpg = new GameObject("FakeRpg");
            rpg.transform.SetParent(root.transform);
            rpg.AddComponent<Animator>();
            var anim = rpg.AddComponent<TalibanFakeRPGanim>();
            var rot = new GameObject("Rot");
            rot.transform.SetParent(rpg.transform);
            Set(anim, "rotate_obj", rot.transform);
            var rocket = rpg.AddComponent<FakeRocketMove>();
            var launcher = new GameObject("Launcher");
            launcher.transform.SetParent(rpg.transform);
            var r = new GameObject("Rocket");
            r.transform.SetParent(launcher.transform);
            Set(rocket, "rocket", r.transform);
            Set(rocket, "parent_rpg", launcher.transform);
            return root;
        }

        /// <summary>
        /// chanceDriver goes straight to BuildChase: 100 in the driver test, 0 in the five-crew
        /// test.
        /// </summary>
        void Build(int chanceDriver, params string[] waves)
        {
            BuildChase<ManagerLvl8Scene1>("Lvl8Scene1", m => { Set(m, "enemyCars", Waves(waves)); Set(m, "fakeTalib", FakeTalib()); }, chanceDriver);
            var back = Spawn<BackgraundTwoScene>("Background", b => Set(b, "front_rock_sp", new Sprite[1]));
            // One empty child per name under the background; only frontRock gets a SpriteRenderer.
            foreach (var n in new[] { "sky", "sky1", "sky2", "mountain0", "mountain1", "mountain00", "mountain10", "mountain01", "mountain11",
                "sand0", "sand1", "city0", "city1", "ground0", "ground1", "ground2", "ground3", "road0", "road1", "road2", "rock", "frontRock" })
                new GameObject(n).transform.SetParent(back.transform);
            GameObject.Find("frontRock").AddComponent<SpriteRenderer>();
            Spawn<SolderBody>("SoldierBody");
        }

        [Fact]
        public void Level8_DriverHelpThenTheFakeRocketEndsTheChaseRecordsDevilAndLoadsLevel9()
        {
            Build(100, "Talib01:1");
            Assert.True(RunUntil(() => Spawned("Talib") != null, 25f));
            var talib = Spawned("Talib");
            ShootAt(talib.transform.Find("Head").gameObject);
            ShootAt(talib.transform.Find("Head").gameObject);
            // Any line of driver_help counts, but it must show within 12 s of the two head shots.
            Assert.True(RunUntil(() => System.Array.IndexOf(new ChaseSubtitles().driver_help, Subtitle) >= 0, 12f));
            ShootAt(Spawned("DriverHead"));
            Assert.Contains("deadeye", Achievements());

            Assert.True(RunUntil(() => Spawned("FakeRpg") != null, 10f));
            // A click once the FakeRpg is up shows line m050 and sets its Fire trigger. GoRocket
            // then sets the hummer's BOOM trigger within a second.
            Tap(KeyCode.Mouse0);
            Run(0.5f);
            Assert.Equal("Subtitles/Lvl5n8/m050", Subtitle);
            Assert.True(Spawned("FakeRpg").GetComponent<Animator>().IsTriggerSet("Fire"));
            Spawned("FakeRpg").GetComponent<FakeRocketMove>().GoRocket();
            Run(1f);
            Assert.True(hummerAnimator.IsTriggerSet("BOOM"));
            Run(20f);
            Assert.Empty(Engine.Exceptions);
            Assert.Contains("devil", Achievements());
            Assert.Equal("Lvl9Scene1", SceneName);
        }

        [Fact]
        public void Ending_FiveCrewsShotLoseTheDevil()
        {
            Build(0, "Talib01:5");
            GameObject shot = null;
            for (int crew = 0; crew < 5; crew++)
            {
                // Waits for a Talib other than the one last shot, so each of the five passes kills
                // a new crew.
                Assert.True(RunUntil(() => Spawned("Talib") != null && Spawned("Talib") != shot, 25f));
                shot = Spawned("Talib");
                Kill("Talib");
            }
            Assert.True(RunUntil(() => Spawned("FakeRpg") != null, 10f));
            Tap(KeyCode.Mouse0);
            Run(0.5f);
            Spawned("FakeRpg").GetComponent<FakeRocketMove>().GoRocket();
            Run(21f);

            Assert.Empty(Engine.Exceptions);
            // With no driver and five crews shot, "devil" is missing, yet the level still moves
            // on.
            Assert.DoesNotContain("devil", Achievements());
            Assert.Equal("Lvl9Scene1", SceneName);
        }
    }
}
