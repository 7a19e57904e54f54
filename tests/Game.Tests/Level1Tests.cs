/*
 * Plays level one scene by scene and checks the class test and its grades. SceneTest registers
 * builders by scene name in Engine.SceneBuilders, so every scene load rebuilds the common objects
 * and then the scene's own. Frame emulates one 0.02-second engine step, ending Turn180 turns and
 * moving rigidbodies by their velocity; Play and RunUntil repeat it. ClassTest assembles the class
 * test on the main camera and Answer feeds keyboard answers to it. The tests check grades,
 * achievements, profile values and the subtitles shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorvoTec;
using DorvoTec.Scripting;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Level scenes loaded by name: each builder rebuilds what every level scene holds, then the scene's own objects.</summary>
    public abstract class SceneTest : LevelTest
    {
        /// <summary>
        /// Records each EventAdd id and keeps LoadNextLevel from leaving the scene, the same as
        /// HealingTests.Probe.
        /// </summary>
        protected class Probe : ManagerLvlBase
        {
            public readonly List<int> events = new List<int>();
            public override void EventAdd(int id) { events.Add(id); }
            public override void LoadNextLevel() { }
        }

        protected static void Scene(string name, Action build)
        {
            // Registering a name a second time replaces the earlier builder. Each builder adds the
            // EventSystem, the tagged main camera, the loading panel and text and the subtitle
            // object before running build.
            Engine.SceneBuilders[name] = () =>
            {
                new GameObject("EventSystem").AddComponent<EventSystem>();
                var camera = new GameObject("Main Camera") { tag = "MainCamera" };
                camera.AddComponent<Camera>();
                camera.AddComponent<AudioListener>();
                Ui("Panel254").AddComponent<Image>();
                Ui("LoadingText").AddComponent<Text>();
                // show_subtitles gets its two Text lines; Shown later reads text_line1 from
                // whichever instance FindObjectOfType returns.
                Spawn<show_subtitles>("subtitles65", s =>
                {
                    Set(s, "text_line1", Ui("line1", s.transform).AddComponent<Text>());
                    Set(s, "text_line2", Ui("line2", s.transform).AddComponent<Text>());
                });
                build();
            };
        }

        /// <summary>A character as the scenes hold one: animator, equipment, movement and its AI driver.</summary>
        protected static AutoMovement Walker(string name, string tag = "Untagged")
        {
            // Built inactive and activated last so the components start with EquipmentProvider's
            // gun already set, as in HealingTests.Hero.
            var go = new GameObject(name) { tag = tag };
            go.SetActive(false);
            go.AddComponent<Animator>();
            Set(go.AddComponent<EquipmentProvider>(), "gun", new EquipmentProvider.WeaponInfo());
            go.AddComponent<MovementController>();
            var walker = go.AddComponent<AutoMovement>();
            go.SetActive(true);
            return walker;
        }

        /// <summary>A scene trigger (EventTrigger) that the player enters.</summary>
        protected static void Trigger(int id)
        {
            // The manager is looked up when the trigger spawns, so a ManagerLvlBase must already
            // exist. One step lets the trigger start before the enter message, which is sent with
            // a null collider.
            var trigger = Spawn<EventTrigger>("Trigger", t => { t.idEvent = id; t.manager = UnityEngine.Object.FindObjectOfType<ManagerLvlBase>().gameObject; });
            Engine.Step(0.02f);
            trigger.gameObject.SendMessage("OnTriggerEnter", (Collider)null);
        }

        /// <summary>One frame, with what the engine's animation and physics would do: turn animations end, bodies move by their velocity.</summary>
        protected static void Frame()
        {
            foreach (var mover in UnityEngine.Object.FindObjectsOfType<MovementController>())
            {
                var animator = mover.GetComponent<Animator>();
                // A turn ends only while the mover is turning and Turn180 is set; resetting the
                // trigger makes each request count once.
                if (mover.IsTurning() && animator.IsTriggerSet("Turn180")) { animator.ResetTrigger("Turn180"); mover.StopTurning(); }
            }
            // Positions move by velocity times the same 0.02-second step that Engine.Step is
            // given.
            foreach (var body in UnityEngine.Object.FindObjectsOfType<Rigidbody>()) body.position += body.velocity * 0.02f;
            Engine.Step(0.02f);
        }

        /// <summary>
        /// Play(1f) runs about 50 frames; float sums of 0.02 can add one more.
        /// </summary>
        protected static void Play(float seconds) { for (float t = 0; t < seconds; t += 0.02f) Frame(); }

        protected static void RunUntil(string scene, float max = 60f)
        {
            // Stops as soon as the active scene has the given name or max seconds pass; the assert
            // then reports the scene actually reached.
            for (float t = 0; t < max && SceneName != scene; t += 0.02f) Frame();
            Assert.Equal(scene, SceneName);
        }

        protected static string Shown { get { return MainMenuScene.Get<Text>(UnityEngine.Object.FindObjectOfType<show_subtitles>(), "text_line1").text; } }
    }

    public class Level1Tests : SceneTest
    {
        [Fact]
        public void Level1_RunsFromHomeByBusToSchoolAndTheClassTest()
        {
            // Scenes 2 to 5 are registered before scene 1 is built, so each scene change during
            // the run builds their objects.
            Scene("Lvl1Scene2", () =>
            {
                Walker("YoungJoe");
                Spawn<BusMove>("schoolBusHalf", b =>
                {
                    Set(b, "speed", 20f);
                    Set(b, "pointX", -80f);
                    Set(b, "source1", b.gameObject.AddComponent<AudioSource>());
                    Set(b, "source2", b.gameObject.AddComponent<AudioSource>());
                    Set(b.gameObject.AddComponent<WheelsRotate>(), "wheels", new Transform[0]);
                });
                Spawn<ManagerLvl1Scene2>("Canvas_5475269");
            });
            Scene("Lvl1Scene3", () =>
            {
                Spawn<ManagerLvl1Scene3>("Canvas_5475269");
                var layer = new BackgroundLayer { background_obj = new[] { new GameObject("Road1").transform, new GameObject("Road2").transform }, end_point = 10f, speed = 4f, distance = 10f };
                Spawn<BackgroundMoved>("Road", r => Set(r, "background_layer", new[] { layer }));
            });
            Scene("Lvl1Scene4", () =>
            {
                Spawn<ManagerLvl1Scene4>("Canvas_5475269");
                Spawn<BusSchool>("Bus", b =>
                {
                    b.transform.position = new Vector3(10f, 0f, 0f);
                    Set(b, "speed", 5f);
                    b.gameObject.AddComponent<Rigidbody>();
                    b.gameObject.AddComponent<Animator>();
                    Set(b.gameObject.AddComponent<WheelsRotate>(), "wheels", new Transform[0]);
                });
            });
            Scene("Lvl1Scene5", () =>
            {
                Spawn<YoungJoeClassSit>("YoungJoe", j => j.gameObject.AddComponent<Animator>());
                Spawn<Animator>("Teacher547");
                Spawn<ManagerLvl1Scene5>("Canvas_5475269");
            });

            var mother = Spawn<Animator>("Mother");
            var joe = Walker("YoungJoe");
            // nearMotherPosition (5, 0, 0) is where Joe is expected to stand after trigger 2, as
            // the position assert below checks.
            Spawn<ManagerLvl1Scene1>("Canvas_5475269", m => { Set(m, "nearMotherPosition", new Vector3(5f, 0f, 0f)); Set(m, "stairs", new GameObject("Stairs")); });
            Play(5.5f);
            Assert.False(joe.IsAutoMovement());
            Trigger(2);
            Play(1.2f);
            Assert.True(mother.GetBool("take"));
            Assert.Equal(new Vector3(5f, 0f, 0f), joe.transform.position);
            // Scene 1 must hand over to Lvl1Scene2 within 15 seconds of frames.
            RunUntil("Lvl1Scene2", 15f);

            Trigger(1);
            Play(3.5f);
            Assert.Equal("Subtitles/Lvl1/mst001", Shown);
            Assert.True(UnityEngine.Object.FindObjectOfType<MovementController>().IsRunning());
            Trigger(3);
            RunUntil("Lvl1Scene3", 5f);

            // After twenty seconds the two road pieces must still be 10 apart, within 0.001, with
            // the first between 0 and 10.
            Play(20f);
            var roads = GameObject.Find("Road").GetComponent<BackgroundMoved>();
            var road = MainMenuScene.Get<BackgroundLayer[]>(roads, "background_layer")[0].background_obj;
            Assert.Equal(10f, road[1].localPosition.x - road[0].localPosition.x, 3);
            Assert.InRange(road[0].localPosition.x, 0f, 10f);
            RunUntil("Lvl1Scene4", 40f);

            Play(9f);
            // The bus's WheelsRotate must report stopped after nine seconds in scene 4.
            Assert.True(MainMenuScene.Get<bool>(UnityEngine.Object.FindObjectOfType<WheelsRotate>(), "stopped"));
            RunUntil("Lvl1Scene5", 20f);

            Play(15f);
            Assert.Equal(1, GameObject.Find("Teacher547").GetComponent<Animator>().GetInteger("emotion"));
            Assert.True(GameObject.Find("YoungJoe").GetComponent<Animator>().GetBool("Head"));
            RunUntil("Lvl1Scene6", 30f);

            // The run through Lvl1Scene6 must record Back2s and leave profile.lastScene at 5.
            Assert.Contains("Back2s", Achievements());
            Assert.Equal(5, CoreManager.profile.lastScene);
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>
        /// Builds the class test on the main camera: the manager with one pencil clip and an
        /// AudioSource, and the Result with its text meshes and backgrounds. It then adds the
        /// finish button, two topics of questions and Black. Black comes last because it finds
        /// Questions by name.
        /// </summary>
        static Result ClassTest()
        {
            var camera = Camera.main.gameObject;
            var manager = camera.AddComponent<ManagerLvl1Scene6>();
            Set(manager, "pencilAnwers", new[] { AudioClip.Create("pencil", 0.5f) });
            Set(manager, "audioSource", camera.AddComponent<AudioSource>());
            var result = camera.AddComponent<Result>();
            result.Di_text = new GameObject("Di_text").AddComponent<TextMesh>();
            result.Di_bg = new GameObject("Di_bg");
            result.Di_bg.AddComponent<MeshRenderer>();
            result.Dark_bg = new GameObject("Dark_bg");
            result.Dark_bg.AddComponent<MeshRenderer>();
            result.But_End_text = new GameObject("But_End_text").AddComponent<TextMesh>();
            result.But_End_text.gameObject.AddComponent<MeshRenderer>();
            result.Ocenka_text = new GameObject("Ocenka_text").AddComponent<TextMesh>();
            // Error_mat is the material the retake test looks for on wrongly answered buttons.
            result.Error_mat = new Material((Shader)null);
            var end = Spawn<Button3DEnd>("Finish", b => b.gameObject.AddComponent<MeshRenderer>());
            Spawn<QuestionsTestHandler>("Questions", h => { h.Tema_1 = Questions(h.transform); h.Tema_2 = Questions(h.transform); Set(h, "finalB", end); });
            Spawn<Black>("Black", b => b.Vopros_s_obj = GameObject.Find("Questions"));
            return result;
        }

        // Five questions of four answers (the first one right), each answer three levels under its question.
        static Question[] Questions(Transform parent)
        {
            // Tema_1 and Tema_2 take five questions each, ten in all, matching the ten answers
            // Answer gives.
            return Enumerable.Range(0, 5).Select(i => Spawn<Question>("Question", q =>
            {
                var row = new GameObject("Row").transform;
                row.SetParent(q.transform);
                var cell = new GameObject("Cell").transform;
                cell.SetParent(row);
                Set(q, "buttons", Enumerable.Range(0, 4).Select(a => Spawn<Button3DTest>("Answer" + a, b => { b.isRightAnswer = a == 0; b.gameObject.AddComponent<MeshRenderer>(); }, cell)).ToArray<Button3D>());
            }, parent)).ToArray();
        }

        static void Answer(int right)
        {
            // The first right questions get a plain E on the first, right, answer. From then on D
            // is tapped first, and the test relies on it moving the choice off that answer.
            // Example: Answer(9) gives nine right and one wrong.
            for (int i = 0; i < 10; i++)
            {
                if (i >= right) Tap(KeyCode.D);
                Tap(KeyCode.E);
            }
        }

        [Fact]
        public void ClassTest_AllRight_GradesAPlusSavesItAndGoesOn()
        {
            var result = ClassTest();
            Run(2.5f);
            Answer(10);
            Assert.Equal("A+", result.Ocenka_text.text);
            Assert.Equal("FINISH", result.But_End_text.text);
            // With A+ the button reads FINISH; E must lead to Lvl1Scene7, store testResult 5 and
            // record aplus.
            Tap(KeyCode.E);
            RunUntil("Lvl1Scene7", 10f);

            Assert.Equal(5, CoreManager.profile.testResult);
            Assert.Contains("aplus", Achievements());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ClassTest_TheEndFadeRaisesItsEventOnce()
        {
            // With _pravilno at 3 and _scene_end set, the end fade must raise event 6 exactly once
            // within three seconds.
            var level = Camera.main.gameObject.AddComponent<Probe>();
            var result = Camera.main.gameObject.AddComponent<Result>();
            result.Di_text = new GameObject("Di_text").AddComponent<TextMesh>();
            result.Di_bg = new GameObject("Di_bg");
            result.Di_bg.AddComponent<MeshRenderer>();
            result.Dark_bg = new GameObject("Dark_bg");
            result.Dark_bg.AddComponent<MeshRenderer>();
            result._pravilno = 3;
            result._scene_end = true;
            Run(3f);
            Assert.Equal(new[] { 6 }, level.events);
        }

        [Fact]
        public void ClassTest_TwoRightIsAnF_MarksTheWrongAnswersAndRetakesTheTest()
        {
            // Scene 6 is registered and loaded through CoreManager.LoadLevel here so that TRY
            // AGAIN can load it again by name.
            Scene("Lvl1Scene6", () => ClassTest());
            CoreManager.LoadLevel(1, 6);
            Run(2.5f);
            Answer(2);
            var result = Camera.main.GetComponent<Result>();
            Assert.Equal("F", result.Ocenka_text.text);
            Assert.Equal("TRY AGAIN", result.But_End_text.text);
            Run(0.1f);
            // Two right out of ten leaves eight wrong answers, so eight buttons must carry
            // Error_mat.
            Assert.Equal(8, GameObject.Find("Questions").GetComponentsInChildren<Button3DTest>().Count(b => b.my_Renderer.sharedMaterial == result.Error_mat));

            Tap(KeyCode.E);
            Run(4f);
            // The retake loads Lvl1Scene6 a second time and leaves testResult at 0.
            Assert.Equal(2, Engine.Logs.Count(l => l == "Scene loaded: Lvl1Scene6"));
            Assert.Equal(0, CoreManager.profile.testResult);
        }

        [Fact]
        public void ClassTest_NineRightIsAnA_AndScenes7And8SpeakByThatGradeUpToTheFirstComics()
        {
            // With nine right the grade is A and testResult 4, and scenes 7 and 8 are expected to
            // show their good lines. Trigger 6 ends scene 7 and trigger 2 ends scene 8, leading to
            // Comics1.
            Scene("Lvl1Scene7", () => Spawn<ManagerLvl1Scene7>("Canvas_5475269"));
            Scene("Lvl1Scene8", () => { Walker("YoungJoe"); Spawn<ManagerLvl1Scene8>("Canvas_5475269"); });
            var result = ClassTest();
            Run(2.5f);
            Answer(9);
            Assert.Equal("A", result.Ocenka_text.text);
            Tap(KeyCode.E);
            RunUntil("Lvl1Scene7", 10f);
            Assert.Equal(4, CoreManager.profile.testResult);
            Assert.DoesNotContain("aplus", Achievements());

            Play(10.5f);
            Assert.Equal(new SubtitlesLvl1().scene7_dialog_good[0], Shown);
            Trigger(6);
            RunUntil("Lvl1Scene8", 5f);
            Play(0.5f);
            Assert.Equal(new SubtitlesLvl1().scene8_good[0], Shown);
            Play(5f);
            Trigger(2);
            RunUntil("Comics1", 5f);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
