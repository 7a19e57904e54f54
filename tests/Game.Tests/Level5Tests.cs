/*
 * Tests the level 5 chase and its moving backdrop. Build builds the chase scene through
 * ChaseLevelTest with a ManagerLvl5Scene1, its enemy waves and a month label, then adds a
 * background with its named children. The first fact follows the intro, one enemy shot twice in
 * the head, and the end. The second runs the clouds, the passers-by and the crew animation by
 * themselves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class Level5Tests : ChaseLevelTest
    {
        void Build(params string[] waves)
        {
            // The wave strings pass as given to Waves. The manager also gets a Text named Month.
            BuildChase<ManagerLvl5Scene1>("Lvl5Scene1", m => { Set(m, "enemyCars", Waves(waves)); Set(m, "month", Ui("Month").AddComponent<Text>()); });
            // front_rock_sp holds a single empty Sprite slot.
            var back = Spawn<Backgraund>("Background", b => Set(b, "front_rock_sp", new Sprite[1]));
            foreach (var n in new[] { "sky", "sky1", "sky2", "mountain0", "mountain1", "mountain00", "mountain10", "mountain01", "mountain11",
                "sand0", "sand1", "city0", "city1", "ground0", "ground1", "ground2", "ground3", "road0", "road1", "road2", "rock", "frontRock" })
                new GameObject(n).transform.SetParent(back.transform);
            // Of all the background children, only frontRock gets a SpriteRenderer.
            GameObject.Find("frontRock").AddComponent<SpriteRenderer>();
        }

        [Fact]
        public void Level5_IntroThenWavesThenTheEndRecordsChaseAndLoadsTheComics()
        {
            Build("Talib01:1");
            // The intro subtitle m003 must appear within 12 s.
            Assert.True(RunUntil(() => Subtitle == "Subtitles/Lvl5n8/m003", 12f));
            // No enemy exists yet when that subtitle shows. One must appear within 3 s.
            Assert.Null(Spawned("Talib"));
            Assert.True(RunUntil(() => Spawned("Talib") != null, 3f));
            var talib = Spawned("Talib");
            // Two shots at the enemy's Head child.
            ShootAt(talib.transform.Find("Head").gameObject);
            ShootAt(talib.transform.Find("Head").gameObject);
            // After 30 s more, the level must have recorded "chase" and loaded Comics5.
            Run(30f);
            Assert.Empty(Engine.Exceptions);
            Assert.Contains("chase", Achievements());
            Assert.Equal("Comics5", SceneName);
        }

        [Fact]
        public void Backdrop_CloudsLeapfrog_PassersByCrossAndGo_CrewAnimationsChange()
        {
            var a = new GameObject("CloudA").transform;
            var b = new GameObject("CloudB").transform;
            // CloudA starts at x 21.9. CloudB starts where a new GameObject is placed.
            a.localPosition = new Vector3(21.9f, 0f, 0f);
            Spawn<CloudsMove>("Clouds", c => { Set(c, "current_cloud", a); Set(c, "second_cloud", b); Set(c, "speed", 1f); });
            Spawn<BackgraundRandomMoved>("Passers", p =>
            {
                // A single spawn lane with min and max time both 1 s and time_spawn starting at 0.
                p.obj = new[] { Engine.Asset(new GameObject("Bird")) };
                p.speed = new[] { 40f };
                p.spawn_point_x = new[] { 0f };
                p.spawn_point_minY = new[] { 1f };
                p.spawn_point_maxY = new[] { 2f };
                p.min_time_spawn = new[] { 1f };
                p.max_time_spawn = new[] { 1f };
                p.time_spawn = new float[1];
            });
            // The crew's Animator speed after ChangeAnim is expected between 0.5 and 0.6.
            var crew = Spawn<AnimChange>("Crew", c => { c.gameObject.AddComponent<Animator>(); Set(c, "max_time", 0.6f); });
            Run(1.1f);

            // After 1.1 s at speed 1, CloudA is expected between 22 and 22.1.
            Assert.InRange(a.localPosition.x, 22f, 22.1f);
            // This places CloudB between 26.48 and 26.68 behind CloudA.
            Assert.InRange(b.localPosition.x - (a.localPosition.x - 27.58f), 0.9f, 1.1f);
            // A bird clone exists after 1.1 s and is gone within 0.6 s more.
            Assert.NotNull(GameObject.Find("Bird(Clone)"));
            Run(0.6f);
            Assert.Null(GameObject.Find("Bird(Clone)"));
            crew.ChangeAnim();
            Assert.InRange(crew.GetComponent<Animator>().speed, 0.5f, 0.6f);
        }
    }
}
