/*
 * Checks level 7's hostage search and collapse. The constructor builds the scene by hand, writes
 * the level manager's fields by name, records every scene loaded in loaded, and runs one second so
 * the first frames have passed before a test acts. Both tests find the three hostages through
 * FindHostages. The first opens and closes the map with Space beforehand and leaves through the
 * exit. The second never opens the map and waits out the collapse. The achievement recorded, "run"
 * or "bloodhound", tells the two routes apart.
 */
using System.Collections.Generic;
using DorvoTec.Scripting;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class Level7Tests : LevelTest
    {
        readonly ManagerLvl7Scene1 level;
        readonly AutoMovement joe;
        readonly Animator map;
        readonly Image timer;
        readonly GameObject exit;
        readonly GameObject[] mapHostages, hostages;
        /// <summary>
        /// Filled from Engine.SceneLoaded; the collapse test reads its count to tell whether the
        /// scene was reloaded.
        /// </summary>
        readonly List<string> loaded = new List<string>();

        // The scene: Joe, the map, the collapse timer, the hostages on the map and in the ruins, the exit trigger.
        public Level7Tests()
        {
            var camera = Camera.main.gameObject;
            mapHostages = new[] { new GameObject("MapHostage1"), new GameObject("MapHostage2"), new GameObject("MapHostage3") };
            hostages = new[] { new GameObject("Hostage1"), new GameObject("Hostage2"), new GameObject("Hostage3") };
            var joeGo = new GameObject("Joe") { tag = "Player" };
            // Joe stays inactive while his components are added and the gun field is written, so
            // their Awake and OnEnable wait for SetActive(true), with the equipment already set.
            joeGo.SetActive(false);
            joeGo.AddComponent<Animator>();
            Set(joeGo.AddComponent<EquipmentProvider>(), "gun", new EquipmentProvider.WeaponInfo());
            joeGo.AddComponent<MovementController>();
            joe = joeGo.AddComponent<AutoMovement>();
            joeGo.SetActive(true);
            Spawn<MusicController>("Music", m =>
            {
                Set(m, "musicTracks", new[] { AudioClip.Create("track1", 60), AudioClip.Create("track2", 60) });
                Set(m, "firstTrack", m.gameObject.AddComponent<AudioSource>());
                Set(m, "secondTrack", m.gameObject.AddComponent<AudioSource>());
            });
            // The trigger gets event id 3 and the camera, which receives ManagerLvl7Scene1 below,
            // as its manager. It starts hidden, and the first test expects it active only after
            // the third hostage.
            var trigger = Spawn<EventTrigger>("ExitTrigger", t => { t.idEvent = 3; t.manager = camera; t.single = true; });
            exit = trigger.gameObject;
            exit.SetActive(false);
            level = camera.AddComponent<ManagerLvl7Scene1>();
            Set(level, "lvlNumber", 7);
            Set(level, "joeGameObject", joeGo);
            Set(level, "cameraAnimator", camera.AddComponent<Animator>());
            Set(level, "destructionPanelAnimator", new GameObject("DestructionPanel").AddComponent<Animator>());
            Set(level, "mapAnimator", map = new GameObject("Map").AddComponent<Animator>());
            Set(level, "particlesDust", new GameObject("Dust").AddComponent<ParticleSystem>());
            Set(level, "destructionTimer", timer = Ui("Timer").AddComponent<Image>());
            Set(level, "destructionTimerIcon", Ui("TimerIcon").AddComponent<Image>());
            Set(level, "exitTrigger", trigger);
            Set(level, "mapExit", new GameObject("MapExit"));
            Set(level, "mapHostages", mapHostages);
            Set(level, "realHostages", hostages);
            Set(level, "soundSource", new GameObject("Sound").AddComponent<AudioSource>());
            Set(level, "hint", Spawn<HintController>("Hint", h => Set(h, "image", Ui("HintImage").AddComponent<Image>())));
            // Subscribed last, so only loads made while a test runs are recorded.
            Engine.SceneLoaded += loaded.Add;
            Run(1f);
        }

        // The hostages are found one by one; the third one's lines start the collapse.
        void FindHostages()
        {
            // Three passes of 25 s each, 75 s in all. Each pass hides its hostage before the
            // manager gets event 1.
            foreach (var hostage in hostages)
            {
                hostage.SetActive(false);
                level.EventAdd(1);
                Run(25f);
            }
        }

        [Fact]
        public void Level7_HostageSearchWithTheMapThenTheExitLeadsToLevel8()
        {
            // With Hostage1 already hidden, opening the map hides MapHostage1 and keeps
            // MapHostage2, and Joe moves on his own until a second Space closes it.
            hostages[0].SetActive(false);
            Tap(KeyCode.Space);
            Assert.True(map.IsTriggerSet("Show"));
            Assert.False(mapHostages[0].activeSelf);
            Assert.True(mapHostages[1].activeSelf);
            Assert.True(joe.IsAutoMovement());
            Tap(KeyCode.Space);
            Assert.True(map.IsTriggerSet("Hide"));
            Assert.False(joe.IsAutoMovement());

            FindHostages();
            Assert.True(exit.activeSelf);
            Run(15f);
            Assert.True(timer.fillAmount < 1f);
            // OnTriggerEnter is sent with a null collider, so the exit fires without any physics
            // contact.
            exit.SendMessage("OnTriggerEnter", (Collider)null);
            Run(15f);
            Assert.Equal(new[] { "run" }, Achievements());
            Assert.Equal("Comics7", SceneName);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void Collapse_WithoutTheMapRecordsBloodhoundAndRestartsTheSceneWhenTimeRunsOut()
        {
            FindHostages();
            Assert.Equal(new[] { "bloodhound" }, Achievements());
            // The second argument is the step size. No load by 120 s but one by 135 s puts the
            // restart between the two. level == null uses Unity's overloaded equality and is true
            // once the manager has been destroyed with the old scene.
            Engine.Run(120f, 0.1f);
            Assert.Empty(loaded);
            Engine.Run(15f, 0.1f);
            Assert.Single(loaded);
            Assert.True(level == null);
        }
    }
}
