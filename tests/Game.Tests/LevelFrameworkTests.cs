/*
 * Checks the level base class through a probe level and the input manager's pad trigger. Each test
 * advances the engine clock with Run and then reads recorded state.
 */
using DorvoTec;
using DorvoTec.Scripting;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelFrameworkTests : LevelTest
    {
        // The smallest level: it records its start and keeps the events it receives.
        class ProbeLevel : ManagerLvlBase
        {
            public readonly System.Collections.Generic.List<int> events = new System.Collections.Generic.List<int>();
            public override void EventAdd(int id) { events.Add(id); }
            public override void LoadNextLevel() { }
        }

        [Fact]
        public void ManagerStart_RecordsProgressAndOpenFonRaisesItsEvent()
        {
            // The fields are set while the object is inactive, so the level's start already sees
            // level 3 and scene 2. The short run lets that start write both into the profile.
            var level = Spawn<ProbeLevel>("Canvas_5475269", l => { Set(l, "lvlNumber", 3); Set(l, "sceneNumber", 2); });
            Run(0.1f);
            Assert.Equal(3, CoreManager.profile.lastLevel);
            Assert.Contains(3, CoreManager.profile.openLevels);

            level.StartCoroutine(level.GetManagerTools().OpenFon(7));
            // At 4 s no event has come yet. By 6 s event 7 has arrived, and the black panel is
            // fully transparent again.
            Run(4f);
            Assert.Empty(level.events);
            Run(2f);
            Assert.Equal(new[] { 7 }, level.events);
            Assert.Equal(0f, blackPanel.color.a);
        }

        [Fact]
        public void PadTrigger_ShootsOncePerPressHeldPartwayOrFully()
        {
            Spawn<InputManager>("GlobalSingltones");
            int shots = 0;
            InputManager.onShoot += () => shots++;
            // A half-pressed axis and a fully pressed one each count as one shot. Dropping back to
            // 0 between them is what lets the second press count, giving 2 shots.
            Input.SetAxis("Shoot", 0.5f);
            Run(0.2f);
            Input.SetAxis("Shoot", 0f);
            Run(0.1f);
            Input.SetAxis("Shoot", 1f);
            Run(0.2f);
            Assert.Equal(2, shots);
        }
    }
}
