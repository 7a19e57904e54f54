/*
 * One test walks through three overlays in turn. Esc toggles time scale and the alpha of its dark
 * object between 0.5 and 0. The escape menu, opened in the seventh build scene, shows dirt but not
 * blood and pauses time. Mrak fades its object in and loads its named scene once End_b is set. A
 * level that ignores events is put on the main camera before the overlays start.
 */
using DorvoTec.Scripting;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PauseOverlayTests : LevelTest
    {
        class ProbeLevel : ManagerLvlBase
        {
            public override void EventAdd(int id) { }
            public override void LoadNextLevel() { }
        }

        [Fact]
        public void Overlays_EscTogglesTheDarkAndTimeTheMenuShowsDirtByIndexAndMrakLoadsItsScene()
        {
            Camera.main.gameObject.AddComponent<ProbeLevel>();
            var dark = new GameObject("Mrak");
            var renderer = dark.AddComponent<Renderer>();
            var esc = Spawn<Esc>("Esc", e => e.Mrak_obj = dark);
            Run(0.1f);
            Tap(KeyCode.Escape);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0.5f, renderer.material.color.a);
            Tap(KeyCode.Escape);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0f, renderer.material.color.a);

            // F sits at build index 6, after MainMenu and A to E. The menu is opened while F is
            // loaded, and there it shows dirt, not blood.
            Engine.BuildScenes.AddRange(new[] { "MainMenu", "A", "B", "C", "D", "E", "F" });
            UnityEngine.SceneManagement.SceneManager.LoadScene("F");
            Engine.Step(0.02f);
            var dirt = new GameObject("Dirt");
            var blood = new GameObject("Blood");
            var menu = Spawn<EscapeMenu>("EscapeMenu", m => { Set(m, "m_DirtEffect", dirt); Set(m, "m_BloodEffect", blood); });
            // The menu starts inactive and is handed to the controller, whose escape press
            // activates it and pauses time.
            menu.gameObject.SetActive(false);
            Spawn<EscapeMenuController>("EscapeMenuController", c => Set(c, "m_EscapeMenu", menu));
            Tap(KeyCode.Escape);
            Assert.True(menu.gameObject.activeSelf);
            Assert.True(dirt.activeSelf);
            Assert.False(blood.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Tap(KeyCode.Escape);
            Assert.Equal(1f, Time.timeScale);

            var fade = new GameObject("Fade");
            var fadeRenderer = fade.AddComponent<Renderer>();
            var mrak = Spawn<Mrak>("MrakManager", m => { m.Mrak_obj = fade; m._next_level = "Village"; });
            Run(0.5f);
            // Half a second in, the fade's alpha is near 0.5, and a second later its local z is
            // −0.5. 1.5 s after End_b is set, Village is the current scene.
            Assert.InRange(fadeRenderer.material.color.a, 0.4f, 0.6f);
            Run(1f);
            Assert.Equal(-0.5f, fade.transform.localPosition.z);
            mrak.End_b = true;
            Run(1.5f);
            Assert.Equal("Village", SceneName);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
