/*
 * Runs the rooftop binocular scene through a builder registered on the engine: LoadRoof maps
 * "Roof" to BuildRoof and loads it, so every load or reload of that scene rebuilds it from
 * scratch. BuildRoof creates seven message prefabs, eight points, five enemy prefabs, a Gaz prefab
 * and the binocular object carrying Mrak, Esc, Roof_Start, Roof_Point_S and Binokl. The inCross
 * field decides where the points stand relative to the camera. Kills reads Binokl's private kill
 * counter by reflection, and Shown reads the text of the current message under the binocular.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class RooftopTests : LevelTest
    {
        Binokl binokl;
        Roof_Point_S points;

        // A text message prefab: a root holding a canvas with its line, as Binokl.TextCreate expects.
        static GameObject Sms(string text)
        {
            var root = new GameObject(text);
            var canvas = Ui("Canvas", root.transform);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<Text>().text = text;
            return Engine.Asset(root);
        }

        // A fighter or sniper prefab: the animated Talib with the rig path down to the right hand.
        static GameObject Enemy()
        {
            var go = new GameObject("Talib");
            go.AddComponent<Animator>();
            go.AddComponent<Talib>();
            var t = go.transform;
            // Each bone is parented to the previous one, so the chain ends at RightHand.
            foreach (var bone in "Hips Spine Spine1 Spine2 RightShoulder RightArm RightForeArm RightHand".Split(' '))
                t = new GameObject("mixamorig:" + bone) { transform = { parent = t } }.transform;
            return Engine.Asset(go);
        }

        // The rooftop scene: the binocular (its camera looking along +z) with the scene scripts, and the free
        // points, stacked one behind another in the binocular's cross.
        bool inCross = true;

        void BuildRoof()
        {
            // Messages sms0 to sms6; the tests expect sms0, sms2, sms3, sms4 and sms6 to appear.
            var sms = Enumerable.Range(0, 7).Select(i => Sms("sms" + i)).ToArray();
            var gaz = new GameObject("Gaz");
            gaz.AddComponent<MeshRenderer>();
            gaz.AddComponent<Gaz>();
            Engine.Asset(gaz);
            var pointsObj = new GameObject("Points");
            // In the cross: x 0, y -1.5 and z 0, 10 up to 70. Otherwise x = 20 × i - 70 runs from
            // -70 to 70 at y 10, z 0.
            for (int i = 0; i < 8; i++)
                new GameObject("T" + i) { transform = { parent = pointsObj.transform, position = inCross ? new Vector3(0, -1.5f, 10 * i) : new Vector3(20 * i - 70, 10, 0) } }.AddComponent<Roof_T>();
            var enemies = Enumerable.Range(0, 5).Select(i => Enemy()).ToArray();
            var go = new GameObject("Binokl");
            go.SetActive(false);
            var cam = new GameObject("Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.transform.SetParent(go.transform);
            var mrak = new GameObject("Mrak");
            mrak.AddComponent<MeshRenderer>();
            go.AddComponent<Mrak>().Mrak_obj = mrak;
            go.GetComponent<Mrak>()._next_level = "Village";
            go.AddComponent<Esc>().Mrak_obj = mrak;
            go.AddComponent<Roof_Start>().Sms_obj = sms;
            points = go.AddComponent<Roof_Point_S>();
            points.enabled = false;
            points.Points_obj = pointsObj;
            points.Gameover_obj = new GameObject("Gameover");
            points.Boevik_obj = enemies;
            // The same five prefabs serve as fighters and snipers.
            points.Sniper_obj = enemies;
            points.Gaz_obj = gaz;
            binokl = go.AddComponent<Binokl>();
            binokl.Rama_ren = new GameObject("Rama").AddComponent<MeshRenderer>();
            binokl.SMS_rel = new[] { Sms("reloaded"), Sms("reload1"), Sms("reload2") };
            binokl.SMS_kil_snip = new[] { Sms("sniper down") };
            binokl.SMS_trg = new[] { Sms("target") };
            binokl.SMS_kil = new[] { Sms("kill0"), Sms("kill1") };
            go.SetActive(true);
            // The cursor sits at the screen centre.
            Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        }

        int Kills { get { return (int)typeof(Binokl).GetField("_kol_ubityh_talibov", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(binokl); } }

        string Shown { get { return binokl.GetComponentInChildren<Text>()?.text; } }

        void LoadRoof()
        {
            Engine.SceneBuilders["Roof"] = BuildRoof;
            UnityEngine.SceneManagement.SceneManager.LoadScene("Roof");
            Engine.Step(0.02f);
        }

        [Fact]
        public void Roof_MessagesThenFiveFightersShotInTheCrossWin()
        {
            Random.InitState(1); // no sniper's shot comes before the fifth kill
            LoadRoof();
            Run(1f);
            Assert.Equal("sms0", Shown);
            Run(7.5f);
            Assert.Equal("sms2", Shown);
            Assert.Empty(Object.FindObjectsOfType<Talib>());
            Run(1f);
            // Only after 9.5 s are there enemies, three of them.
            Assert.Equal(3, Object.FindObjectsOfType<Talib>().Length);
            // the fighter behind the one just shot is aimed at for the full delay before his turn
            for (int i = 0; i < 300 && Kills == 0; i++) Run(0.02f);
            Run(1.8f);
            Assert.Equal(1, Kills);
            // Waits up to 1000 steps, 20 s, for the last message.
            for (int i = 0; i < 1000 && Shown != "sms6"; i++) Run(0.02f);
            Assert.Equal("sms6", Shown);
            Assert.Equal("Roof", SceneName);
            // After 4.3 s the scene changes to "Village" without a quit request.
            Run(4.3f);
            Assert.False(Engine.QuitRequested);
            Assert.Empty(Engine.Exceptions);
            Assert.Equal("Village", SceneName);
        }
    
        [Fact]
        public void Roof_EscPausesAndResumes()
        {
            new GameObject("InputManager").AddComponent<DorvoTec.InputManager>();
            LoadRoof();
            // Escape toggles time scale between 0 and 1.
            Tap(KeyCode.Escape);
            Assert.Equal(0f, Time.timeScale);
            Tap(KeyCode.Escape);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void Roof_SniperShotShowsGameOverAndReloadsTheScene()
        {
            // Points spread sideways at height 10, away from the centre where the cursor sits.
            inCross = false;
            LoadRoof();
            // Up to 6000 steps, 120 s, for the sms3 message.
            for (int i = 0; i < 6000 && Shown != "sms3"; i++) Run(0.02f);
            Assert.Equal("sms3", Shown);
            Set(points, "_rnd_sniper_shot", 0.01f); // every later roll would hit
            // Records the message after each of 455 steps, 9.1 s.
            var shown = Enumerable.Range(0, 455).Select(_ => { Engine.Step(0.02f); return Shown; }).ToList();
            // Once sms4 appears, sms3 never shows again in the recording.
            Assert.DoesNotContain("sms3", shown.SkipWhile(s => s != "sms4"));
            // Two loads of "Roof": the first one and the reload.
            Assert.Equal(2, Engine.Logs.Count(l => l == "Scene loaded: Roof"));
            Assert.Equal("Roof", SceneName);
        }
    }
}
