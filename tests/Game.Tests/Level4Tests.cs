/*
 * Tests the soldiers' walk to their points and level 4 scene 1, both from a fresh start and from
 * the city checkpoint. Build assembles the scene on the inactive main camera: music, indoor
 * effects, the hero, Taylor, a soldier, five doors, three wounded, sounds and three cutscenes. It
 * then activates the camera, so ManagerLvl4scene1 starts with every field set. Zone and Pass stand
 * in for physics by sending trigger messages with the hero's collider. The movement a walk
 * animation would carry is applied by hand in fixed steps. The fields are filled by Build and read
 * by the facts and helpers.
 */
using System;
using DorvoTec;
using DorvoTec.Scripting;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Game.Tests
{
    // Job 5: level 4 scene 1, and the soldiers' walk to their points it rests on.
    public class Level4Tests : LevelTest
    {
        [Fact]
        public void Soldier_WalksToAPointOnTheRightThenToOneOnTheLeftAndReportsEachOnArrival()
        {
            // The Probe records the event numbers the soldier reports, in arrival order.
            var manager = Camera.main.gameObject.AddComponent<HealingTests.Probe>();
            var soldier = HealingTests.Hero("Untagged");
            var none = new GesturesController.GestureEvent[0];
            // The soldier is kept inactive until his SoliderGoPoint has its manager, points and
            // autoStart.
            soldier.SetActive(false);
            var go = soldier.AddComponent<SoliderGoPoint>();
            Set(go, "sceneManager", manager);
            Set(go, "positionsDatas", new[]
            {
                new SoliderGoPoint.PositionToAchieveByAiMovement { positionX = 3, eventNumOnPositionAchieved = 1, gestureEvents = none },
                new SoliderGoPoint.PositionToAchieveByAiMovement { positionX = -2, eventNumOnPositionAchieved = 2, gestureEvents = none, sitOnPosition = true },
            });
            Set(go, "autoStart", true);
            soldier.SetActive(true);
            Run(0.5f);
            // After half a second no point has been reached yet.
            Assert.Empty(manager.events);
            // The walk animation carries the soldier while he moves.
            for (int i = 0; i < 40 && manager.events.Count == 0; i++) { soldier.transform.position += Vector3.right * 0.1f; Engine.Step(0.02f); }
            Assert.Equal(new[] { 1 }, manager.events);
            Assert.True(soldier.transform.position.x >= 3f);

            // The second point lies to the left, so the hero's turn has to finish before he walks.
            go.GoNextPosition();
            HealingTests.EndTurn(soldier);
            Assert.True(soldier.GetComponent<MovementController>().IsTurnedLeft());
            Run(0.5f);
            Assert.Equal(new[] { 1 }, manager.events);
            // At most 80 steps of 0.1 move him 8 units to the left. Getting from x 3 or more to x
            // −2 or less needs at least 5.
            for (int i = 0; i < 80 && manager.events.Count == 1; i++) { soldier.transform.position += Vector3.left * 0.1f; Engine.Step(0.02f); }
            Assert.Equal(new[] { 1, 2 }, manager.events);
            Assert.True(soldier.transform.position.x <= -2f);
            // Only the second point has sitOnPosition, so Sit is expected after it.
            Assert.True(soldier.GetComponent<Animator>().GetBool("Sit"));
            Assert.Empty(Engine.Exceptions);
        }
            GameObject hero, taylor, soldier;
        ManagerLvl4scene1 manager;
        ActionDoor[] doors;
        ActionHeal[] heals;
        PulseMonitor monitor;
        Animator[] injured;
        GameObject[] blocks;
        SpriteRenderer desert;
        /// <summary>
        /// Hero collider sent by Zone and Pass in every trigger message.
        /// </summary>
        Collider Col { get { return hero.GetComponent<Collider>(); } }

        static bool RunUntil(Func<bool> done, float seconds = 60f)
        {
            // Polls done before each 0.02 s step for up to 60 s and checks once more at the end.
            for (float t = 0; t < seconds; t += 0.02f) { if (done()) return true; Engine.Step(0.02f); }
            return done();
        }

        /// <summary>
        /// Fills an array of length n by index. With n 0 it returns an empty array.
        /// </summary>
        static T[] Make<T>(int n, Func<int, T> make) { var a = new T[n]; for (int i = 0; i < n; i++) a[i] = make(i); return a; }

        static SpriteRenderer Sprite(string name) { return new GameObject(name).AddComponent<SpriteRenderer>(); }

        // The level 4 scene as its scripts look it up: the hero, Taylor, a soldier, the five doors, the three wounded and the cutscenes.
        void Build()
        {
            var cam = Camera.main.gameObject;
            // Kept inactive so every component added below has its fields before its Awake runs.
            cam.SetActive(false);
            Spawn<MusicController>("Music", m =>
            {
                Set(m, "musicTracks", Make(3, i => AudioClip.Create("track" + i, 60)));
                Set(m, "firstTrack", m.gameObject.AddComponent<AudioSource>());
                Set(m, "secondTrack", m.gameObject.AddComponent<AudioSource>());
            });
            // The indoor camera starts disabled.
            var indoorCamera = Spawn<VignetteAndChromaticAberration>("IndoorCamera", v => v.gameObject.AddComponent<Camera>().enabled = false).GetComponent<Camera>();
            var indoor = cam.AddComponent<IndoorEffectsHandler>();
            Set(indoor, "blur", cam.AddComponent<BlurOptimized>());
            Set(indoor, "indoorCamera", indoorCamera);
            Set(indoor, "postEffectsToDisable", cam.AddComponent<PostProcessingBehaviour>());
            Set(indoor, "mainLight", new GameObject("Sun").AddComponent<Light>());
            Set(indoor, "indoorLights", new Light[0]); Set(indoor, "fadingMeshesWithEmission", new Renderer[0]);
            Set(indoor, "streetParticles", new ParticleSystem[0]); Set(indoor, "indoorParticles", new ParticleSystem[0]);
            indoor.neverFadingObjects = new SpriteRenderer[0];
            indoor.fadingMeshes = new Renderer[0];
            hero = HealingTests.Hero();
            hero.AddComponent<GesturesController>();
            taylor = HealingTests.Hero("Untagged");
            taylor.transform.position = new Vector3(2, 0, 0);
            taylor.AddComponent<GesturesController>();
            var follow = taylor.AddComponent<AIfollowBeforeHero>();
            // Taylor follows the hero, with distances of 2 and 8 and a 30 s wait.
            follow.target = hero.transform; follow.wait_b = false; follow.on_dis_follow = 2; follow.off_dis_follow = 8; follow.time_waiting = 30;
            follow.gestureEventsOnIgnore = new GesturesController.GestureEvent[0];
            Set(taylor.AddComponent<AnimationSpeedByDistanceChanger>(), "distancedObject", hero.transform);
            // Disabled at build. Taylor's removal is checked only after zone 32.
            taylor.AddComponent<AutoDestroyer>().enabled = false;
            soldier = HealingTests.Hero("Untagged");
            soldier.transform.rotation = Quaternion.Euler(0, 90, 0);
            var go = soldier.AddComponent<SoliderGoPoint>();
            // The soldier's single point at x 3 reports event 2 to the level manager.
            Set(go, "positionsDatas", new[] { new SoliderGoPoint.PositionToAchieveByAiMovement { positionX = 3, eventNumOnPositionAchieved = 2, gestureEvents = new GesturesController.GestureEvent[0] } });
            monitor = Spawn<PulseMonitor>("PulseMonitor");
            monitor.gameObject.SetActive(false);
            // Doors 0 to 2 get dialog events 7/13, 16/21 and 24/29. Doors 3 and 4 get −1 for both.
            int[] enter = { 7, 16, 24, -1, -1 }, exit = { 13, 21, 29, -1, -1 };
            doors = Make(5, i => Spawn<ActionDoor>("Door" + i, d =>
            {
                d.pos_in_door = 4f; d.scale_in_door = 0.2f; d.wall_hide = Sprite("wall" + i);
                d.event_enter_dialog = enter[i]; d.event_exit_dialog = exit[i];
                Set(d, "icon_in", HealingTests.Icon(d.transform)); Set(d, "icon_out", HealingTests.Icon(d.transform)); Set(d, "onClosedEvent", -1);
            }));
            // Wounded i takes row i: event_before_2, event_before_3 and event_end. Wounded 1, for
            // example, raises 18, 19 and 20. event_lost is −1 for all three.
            int[][] healEvents = { new[] { 10, 11, 12 }, new[] { 18, 19, 20 }, new[] { 26, 27, 28 } };
            heals = Make(3, i => Spawn<ActionHeal>("Wounded" + i, h =>
            {
                HealingTests.Icon(h.transform);
                h.pulsemonitor = monitor;
                (h.event_before_2, h.event_before_3, h.event_end, h.event_lost) = (healEvents[i][0], healEvents[i][1], healEvents[i][2], -1);
                (h.score_win_lvl, h.score_lost_lvl, h.speed_lvl, h.hard_level) = (new[] { 1, 1, 1 }, new[] { 3, 3, 3 }, new[] { 60, 60, 60 }, new[] { 0, 1, 2 });
            }));
            injured = Make(3, i => new GameObject("Injured" + i).AddComponent<Animator>());
            blocks = Make(3, i => new GameObject("Block" + i));
            var abrams = new GameObject("Abrams").AddComponent<Animator>();
            abrams.gameObject.SetActive(false);
            desert = Sprite("Desert");
            desert.color = Color.white;
            var sound = Make(3, i => new GameObject("Sound" + i).AddComponent<AudioSource>());
            // A long city clip is already playing as the soundscape.
            sound[1].clip = AudioClip.Create("city", 600);
            sound[1].Play();
            var cuts = Make(3, i => new GameObject("Cut" + i).AddComponent<PlayableDirector>());
            cam.AddComponent<AudioSource>();
            manager = cam.AddComponent<ManagerLvl4scene1>();
            manager.heroMovementController = hero.GetComponent<MovementController>();
            manager.taylor = taylor; manager.door = doors; manager.pulsometr = heals; manager.block = blocks;
            manager.soliders = new[] { go };
            // Arrival events go to the level manager, which is how the soldier reaching x 3 moves
            // the dialog on.
            Set(go, "sceneManager", manager);
            // Sets the remaining manager fields by name from (name, value) pairs. Each name must
            // match a field of ManagerLvl4scene1.
            foreach (var (f, v) in new (string, object)[] { ("leftWallScene", new GameObject("LeftWall")), ("leftWallPosition", new Vector3(-5, 0, 0)),
                ("joeAutoMovement", hero.GetComponent<AutoMovement>()), ("injuredSoldiersAnimators", injured), ("abramsAnimator", abrams), ("desertBackground", desert),
                ("failCutscene", cuts[0]), ("sucCutscene", cuts[1]), ("qteCutscene", cuts[2]), ("indoorCamera", indoorCamera), ("shoot", AudioClip.Create("shoot", 1)),
                ("tank", AudioClip.Create("tank", 3)), ("shock", AudioClip.Create("shock", 1)), ("talibFight", sound[0]), ("soundscape", sound[1]), ("heartBeat", sound[2]),
                ("fastHeartBeat", AudioClip.Create("heart", 1)), ("objectsToDisableWhenControlPoint", new[] { blocks[0] }) })
                Set(manager, f, v);
            cam.SetActive(true);
        }

        // A zone of the scene the hero walks into; its trigger needs a frame to start.
        void Zone(int id)
        {
            // The zone is bound to the main camera, which holds the manager.
            var zone = Spawn<EventTrigger>("Zone" + id, t => { t.idEvent = id; t.manager = Camera.main.gameObject; t.single = true; });
            Engine.Step(0.02f);
            zone.SendMessage("OnTriggerEnter", Col);
        }

        // Use at the door, the turn, the walk animation carrying the hero through it, then out of its trigger.
        void Pass(ActionDoor door, float dz)
        {
            door.SendMessage("OnTriggerEnter", Col);
            Tap(KeyCode.E);
            HealingTests.EndTurn(hero);
            // A positive dz walks in to z 4.2 and a negative one walks out to −0.2. Steps go on
            // while (end − z) × dz > 0: with dz 0.1 from z 0, that is about 42 steps until z
            // reaches 4.2.
            for (float end = dz > 0 ? 4.2f : -0.2f; (end - hero.transform.position.z) * dz > 0;) { hero.transform.position += new Vector3(0, 0, dz); Engine.Step(0.02f); }
            Run(0.1f);
            // Leaving the door's trigger follows a short pause on the far side.
            door.SendMessage("OnTriggerExit", Col);
        }

        [Fact]
        public void Level4_SoldiersTaylorThreeRoomsTankAmbushQteAndComics4()
        {
            Build();
            Run(0.5f);
            // The profile records level 4, scene 1 within half a second.
            Assert.Equal((4, 1), (CoreManager.profile.lastLevel, CoreManager.profile.lastScene));
            Assert.Equal("Subtitles/Lvl4/m001", Subtitle);
            // The soldier is pushed toward his point at x 3 until the subtitle moves past m001.
            for (int i = 0; i < 40 && Subtitle == "Subtitles/Lvl4/m001"; i++) { soldier.transform.position += Vector3.right * 0.1f; Engine.Step(0.02f); }
            Assert.True(RunUntil(() => Subtitle == "Subtitles/Lvl4/m002"));

            // Taylor meets the wall and the gathering point, turns to Joe and leads.
            var wall = new GameObject("Wall") { tag = "Wall" }.AddComponent<BoxCollider>();
            // Taylor touching a "Wall" collider moves LeftWall to leftWallPosition.
            taylor.SendMessage("OnTriggerEnter", wall);
            Assert.Equal(new Vector3(-5, 0, 0), GameObject.Find("LeftWall").transform.localPosition);
            taylor.SendMessage("OnTriggerEnter", new GameObject("Meet") { tag = "Event" }.AddComponent<BoxCollider>());
            // After the "Event" collider, Taylor's turn is finished by hand before the m008 dialog
            // is awaited.
            HealingTests.EndTurn(taylor);
            Assert.True(RunUntil(() => Subtitle == "Subtitles/Lvl4/m008"));
            Assert.True(taylor.GetComponent<AIfollowBeforeHero>().enabled);

            // Three rooms: the door, the wounded's pulse through three rounds, the way out.
            Zone(5);
            for (int r = 0; r < 3; r++)
            {
                if (r > 0) Zone(r == 1 ? 15 : 23);
                // Each door must become usable before the hero passes through it.
                Assert.True(RunUntil(() => doors[r].workEnabled), "door " + r);
                Pass(doors[r], 0.1f);
                heals[r].SendMessage("OnTriggerEnter", Col);
                for (int round = 0; round < 3; round++)
                {
                    Assert.True(RunUntil(() => monitor.gameObject.activeSelf), "room " + r + " round " + round);
                    // The same timing as a hit in the level 3 retry: E at 0.48 s, then 0.46 s
                    // more.
                    Run(0.48f); Tap(KeyCode.E); Run(0.46f);
                }
                Assert.True(RunUntil(() => doors[r].show_exit_dialog));
                // Room 0 expects the Healed bool. Rooms 1 and 2 expect Adrenalin set to 1.
                Assert.True(r == 0 ? injured[0].GetBool("Healed") : injured[r].GetInteger("Adrenalin") == 1);
                Pass(doors[r], -0.1f);
                // Leaving room r turns off block r.
                Assert.False(blocks[r].activeSelf);
            }
            Assert.Contains("saviour", Achievements());

            // The tank, Taylor runs off, the shots, the market darkens, the ambush and its QTE.
            Zone(31);
            // GameObject.Find returns only active objects, so this checks that zone 31 activated
            // Abrams.
            Assert.True(GameObject.Find("Abrams") != null);
            Zone(32);
            // Unity's equality reports a destroyed object as null, so this waits for Taylor's
            // removal.
            Assert.True(RunUntil(() => taylor == null));
            Zone(34);
            Assert.True(doors[3].workEnabled && doors[4].workEnabled);
            Zone(37);
            // Zone 37 darkens the desert and makes door 3 unusable again.
            Assert.True(RunUntil(() => desert.color == Color.black));
            Assert.False(doors[3].workEnabled);
            Zone(47);
            // Zone 47 sets the city checkpoint.
            Assert.True(CoreManager.cityControlPoint);
            Zone(45);
            manager.OnQteSuccess();
            // Cut1 is the sucCutscene, so a QTE success must play it.
            Assert.Equal(PlayState.Playing, GameObject.Find("Cut1").GetComponent<PlayableDirector>().state);
            // LoadNextLevel is called directly and must lead to the Comics4 scene.
            manager.LoadNextLevel();
            Assert.True(RunUntil(() => SceneName == "Comics4"));
            Assert.Contains("firstop", Achievements());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void Level4_CheckpointRestartsAtTheAmbushAndAFailedQteReloadsTheScene()
        {
            // Set before Build, so the manager sees the checkpoint when it starts.
            CoreManager.cityControlPoint = true;
            Build();
            Run(1f);
            // Block 0 is the one object listed to disable at the checkpoint.
            Assert.False(blocks[0].activeSelf);
            // The checkpoint start puts the hero at local x 273.
            Assert.Equal(273f, hero.transform.localPosition.x);
            Assert.True(doors[3].workEnabled && doors[4].workEnabled);
            Assert.True(RunUntil(() => Subtitle == new SubtitlesLvl4().scene1_joe_hear_something[0]));
            manager.OnQteFail();
            // A failed QTE reloads the scene SceneConfig names for level 4, scene 1.
            Assert.True(RunUntil(() => SceneName == SceneConfig.GetSceneName(4, 1)));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
