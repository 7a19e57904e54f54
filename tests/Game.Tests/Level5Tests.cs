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
            BuildChase<ManagerLvl5Scene1>("Lvl5Scene1", m => { Set(m, "enemyCars", Waves(waves)); Set(m, "month", Ui("Month").AddComponent<Text>()); });
            var back = Spawn<Backgraund>("Background", b => Set(b, "front_rock_sp", new Sprite[1]));
            foreach (var n in new[] { "sky", "sky1", "sky2", "mountain0", "mountain1", "mountain00", "mountain10", "mountain01", "mountain11",
                "sand0", "sand1", "city0", "city1", "ground0", "ground1", "ground2", "ground3", "road0", "road1", "road2", "rock", "frontRock" })
                new GameObject(n).transform.SetParent(back.transform);
            GameObject.Find("frontRock").AddComponent<SpriteRenderer>();
        }

        [Fact]
        public void Level5_IntroThenWavesThenTheEndRecordsChaseAndLoadsTheComics()
        {
            Build("Talib01:1");
            Assert.True(RunUntil(() => Subtitle == "Subtitles/Lvl5n8/m003", 12f));
            Assert.Null(Spawned("Talib"));
            Assert.True(RunUntil(() => Spawned("Talib") != null, 3f));
            var talib = Spawned("Talib");
            ShootAt(talib.transform.Find("Head").gameObject);
            ShootAt(talib.transform.Find("Head").gameObject);
            Run(30f);
            Assert.Empty(Engine.Exceptions);
            Assert.Contains("chase", Achievements());
            Assert.Equal("Comics5", SceneName);
        }
    }
}
