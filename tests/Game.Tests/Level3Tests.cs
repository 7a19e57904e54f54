/*
 * Drives level 3 through its four scenes in one fact. Scene 1 is assembled by hand on the existing
 * main camera. Scenes 2 to 4 are built by delegates in Engine.SceneBuilders when a scene of that
 * name loads. The fact steps the engine and uses subtitle keys, scene names, the saved profile and
 * achievements as checkpoints. The hero and monitor fields are shared with the helpers, and
 * BuildScene2 replaces them on every load of scene 2, including the reload after the failed
 * healings.
 */
using System;
using DorvoTec;
using DorvoTec.Scripting;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 2: level 3, scenes 1 to 4, each scene built as it loads.
    public class Level3Tests : LevelTest
    {
        /// <summary>
        /// Set in scene 1 and replaced by BuildScene2. Enter reads its Collider, so it must be
        /// assigned before any Enter.
        /// </summary>
        GameObject hero;
        /// <summary>
        /// Assigned only by BuildScene2. Its activeSelf going true or false is how the fact sees a
        /// healing round begin and end.
        /// </summary>
        PulseMonitor monitor;

        // What every level scene holds and the managers look up, as the scene files would hold it.
        static GameObject Common()
        {
            Ui("Panel254").AddComponent<Image>();
            Spawn<show_subtitles>("subtitles65", s =>
            {
                Set(s, "text_line1", Ui("line1", s.transform).AddComponent<Text>());
                Set(s, "text_line2", Ui("line2", s.transform).AddComponent<Text>());
            });
            // The MainCamera tag lets Camera.main find this camera in the scenes built here.
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.SetActive(false);
            return camera;
        }

        /// <summary>
        /// Reads text_line1 of the show_subtitles that Common spawned. GameObject.Find returns null
        /// outside a Common-built scene, so this getter only works from scene 2 on.
        /// </summary>
        static string Line { get { return MainMenuScene.Get<Text>(GameObject.Find("subtitles65").GetComponent<show_subtitles>(), "text_line1").text; } }

        static EventTrigger Trigger(int id, GameObject manager)
        {
            // The name "Trigger" plus the id is how the fact finds it later, as in "Trigger11" or
            // "Trigger3". single is set true on every trigger made here.
            return Spawn<EventTrigger>("Trigger" + id, t => { t.idEvent = id; t.manager = manager; t.single = true; });
        }

        /// <summary>
        /// done is checked before each 0.02 s step, so a condition that is already true costs no
        /// time. The 60 s default is about 3000 steps, and the final check counts a condition met
        /// on the last step.
        /// </summary>
        static bool RunUntil(Func<bool> done, float seconds = 60f)
        {
            for (float t = 0; t < seconds; t += 0.02f) { if (done()) return true; Engine.Step(0.02f); }
            return done();
        }

        /// <summary>
        /// Stands in for physics by sending OnTriggerEnter with the hero's collider straight to the
        /// zone.
        /// </summary>
        void Enter(Component zone) { zone.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>()); }

        void BuildScene2()
        {
            var camera = Common();
            var aSource = camera.AddComponent<AudioSource>();
            hero = HealingTests.Hero();
            monitor = Spawn<PulseMonitor>("PulseMonitor");
            // The monitor starts hidden, so its first activation marks the start of a healing.
            monitor.gameObject.SetActive(false);
            Spawn<ActionHeal>("Dummy", h =>
            {
                h.gameObject.AddComponent<AudioSource>().clip = AudioClip.Create("heal", 1);
                HealingTests.Icon(h.transform);
                h.pulsemonitor = monitor;
                h.score_win_lvl = new[] { 1, 1, 1 };
                h.score_lost_lvl = new[] { 1, 1, 1 };
                h.speed_lvl = new[] { 60, 60, 60 };
                h.hard_level = new[] { 0, 1, 2 };
            });
            var manager = camera.AddComponent<ManagerLvl3Scene2>();
            Set(manager, "aSource", aSource);
            Set(manager, "doorOpen", AudioClip.Create("doorOpen", 1));
            Set(manager, "doorClose", AudioClip.Create("doorClose", 1));
            // Trigger 11 is bound to this camera and kept as the manager's event_triger. The fact
            // enters it by name to leave the scene.
            manager.event_triger = Trigger(11, camera);
            // Activated last, so the manager starts with aSource, both clips and the trigger
            // already set.
            camera.SetActive(true);
        }

        // The patient: use, the turn's end, then the monitor once the dialog before it ends.
        void StartHealing(bool turn)
        {
            Enter(GameObject.Find("Dummy").GetComponent<ActionHeal>());
            Run(1.3f);
            Tap(KeyCode.E);
            if (turn) HealingTests.EndTurn(hero);
            // Fails here if the monitor isn't shown within 60 s.
            Assert.True(RunUntil(() => monitor.gameObject.activeSelf));
        }

        /// <summary>
        /// Taps use 0.48 s into the round and waits 0.46 s more, about 0.94 s in all.
        /// </summary>
        void Hit() { Run(0.48f); Tap(KeyCode.E); Run(0.46f); }

        [Fact]
        public void Level3_SitsHealsWithRetryGoesHomeAndEndsInLevel4Comics()
        {
            // The builders are registered before scene 1 can load scene 2, since loading looks
            // them up by scene name.
            Engine.SceneBuilders["Lvl3Scene2"] = BuildScene2;
            Engine.SceneBuilders["Lvl3Scene3"] = () =>
            {
                var camera = Common();
                camera.AddComponent<ManagerLvl3Scene3>();
                camera.AddComponent<WaitInputwsdaEvent>().event_id = 5;
                camera.SetActive(true);
                Trigger(3, camera);
            };
            Engine.SceneBuilders["Lvl3Scene4"] = () =>
            {
                var camera = Common();
                camera.AddComponent<ManagerLvl3Scene4>();
                camera.SetActive(true);
                Trigger(3, camera);
            };

            // Scene 1: the hero sits, the first thoughts, an idle nudge, then the door.
            var camera1 = Camera.main.gameObject;
            // Deactivated so the scene 1 manager and WaitInputwsdaEvent get their fields before
            // they start.
            camera1.SetActive(false);
            hero = HealingTests.Hero();
            var manager1 = camera1.AddComponent<ManagerLvl3Scene1>();
            Set(manager1, "hero", hero.GetComponent<AutoMovement>());
            Set(manager1, "audioSource", camera1.AddComponent<AudioSource>());
            camera1.AddComponent<WaitInputwsdaEvent>().event_id = 6;
            camera1.SetActive(true);
            Run(1f);
            Assert.True(hero.GetComponent<Animator>().GetBool("Sit"));
            // After one second the profile already records level 3, scene 1.
            Assert.Equal((3, 1), (CoreManager.profile.lastLevel, CoreManager.profile.lastScene));
            Assert.True(RunUntil(() => Subtitle == "Subtitles/Lvl3/fr002"));
            Assert.True(RunUntil(() => !hero.GetComponent<Animator>().GetBool("Sit")));
            // Either fr008 or fr010 is accepted here.
            Assert.True(RunUntil(() => Subtitle == "Subtitles/Lvl3/fr008" || Subtitle == "Subtitles/Lvl3/fr010"));
            var door = Trigger(4, camera1);
            // The new trigger gets a frame to start before the hero enters it.
            Run(0.1f);
            Enter(door);
            Assert.True(RunUntil(() => SceneName == "Lvl3Scene2"));

            // Scene 2: four failed healings close and reload the station with the retry flag kept.
            Assert.True(RunUntil(() => Line == "Subtitles/Lvl3/sr001"));
            Assert.True(RunUntil(() => Line == "Subtitles/Lvl3/sr004"));
            Run(3f);
            StartHealing(true);
            // No E is pressed in these rounds. Each failure shows the next key, "sr01" plus (1 +
            // fail): fail 0 gives sr011 and fail 3 gives sr014. Only the first three failures
            // start another healing.
            for (int fail = 0; fail < 4; fail++)
            {
                Assert.True(RunUntil(() => Line == "Subtitles/Lvl3/sr01" + (1 + fail)), "fail " + fail);
                if (fail < 3) StartHealing(false);
            }
            // The flag is kept in PlayerPrefs through the reload. BuildScene2 runs again, so
            // monitor now refers to the new scene's monitor.
            Assert.True(RunUntil(() => PlayerPrefs.GetInt("ManagerLvl3Scene2_first_dialog") == 1));
            Assert.True(RunUntil(() => Line == "Subtitles/Lvl3/sr005"));

            // The retry heals through three rounds, then the door leaves with "hope".
            Run(6f);
            StartHealing(true);
            // Three timed hits pass three rounds. Between rounds the monitor hides and shows
            // again.
            Hit();
            Assert.True(RunUntil(() => !monitor.gameObject.activeSelf));
            Assert.True(RunUntil(() => monitor.gameObject.activeSelf));
            Hit();
            Assert.True(RunUntil(() => !monitor.gameObject.activeSelf));
            Assert.True(RunUntil(() => monitor.gameObject.activeSelf));
            Hit();
            Assert.True(RunUntil(() => Line == new subtitlesLvl3().scene2_final_dialog[0]));
            // Trigger11 is the event_triger made by BuildScene2 for this load.
            Enter(GameObject.Find("Trigger11").GetComponent<EventTrigger>());
            Assert.True(RunUntil(() => SceneName == "Lvl3Scene3"));
            Assert.Contains("hope", Achievements());

            // Scene 3: thoughts at home, an idle nudge, the exit.
            Assert.True(RunUntil(() => Line == new subtitlesLvl3().scene3_think[0]));
            // Any line of scene3_wait is accepted.
            Assert.True(RunUntil(() => Array.IndexOf(new subtitlesLvl3().scene3_wait, Line) >= 0));
            Enter(GameObject.Find("Trigger3").GetComponent<EventTrigger>());
            Assert.True(RunUntil(() => SceneName == "Lvl3Scene4"));

            // Scene 4: the flashback thoughts, the ending, the level 4 comics.
            CoreManager.cityControlPoint = true;
            Assert.True(RunUntil(() => Line == new subtitlesLvl3().scene4_think[0]));
            Enter(GameObject.Find("Trigger3").GetComponent<EventTrigger>());
            Assert.True(RunUntil(() => SceneName == "Comics3"));
            Assert.False(CoreManager.cityControlPoint);
            Assert.Equal((3, 4), (CoreManager.profile.lastLevel, CoreManager.profile.lastScene));
            // An exception recorded by any script during the whole run fails the fact.
            Assert.Empty(Engine.Exceptions);
        }
    }
}
