/*
 * Plays level two: the home, the father's car, the walk with the father and the can range. It
 * checks scene changes, subtitles, events and the eagle achievement. Father builds the father
 * walker inactive, adds a gesture controller and an AIfollowBeforeHero aimed at Joe, then
 * activates it. Range sets up the range on the main camera with the mouse at screen centre. Box
 * makes wide box colliders at a chosen depth, and Can adds a Trg box under a Cans parent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DorvoTec;
using DorvoTec.Scripting;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class Level2Tests : SceneTest
    {
        static T OnCamera<T>() where T : Component { return Camera.main.gameObject.AddComponent<T>(); }

        static AutoMovement Father(Transform joe)
        {
            var father = Walker("Father");
            father.transform.position = new Vector3(5f, 0f, 0f);
            // Kept inactive while the AI fields are set, so its startup sees the target and the
            // distances.
            father.gameObject.SetActive(false);
            father.gameObject.AddComponent<GesturesController>();
            var ai = father.gameObject.AddComponent<AIfollowBeforeHero>();
            ai.target = joe;
            ai.on_dis_follow = 3f;
            ai.off_dis_follow = 8f;
            ai.speed = 1f;
            ai.time_waiting = 2f;
            ai.gestureEventsOnIgnore = new GesturesController.GestureEvent[0];
            father.gameObject.SetActive(true);
            return father;
        }

        [Fact]
        public void Level2_HomeTheFathersCarAndTheWalkEachEndInTheNextScene()
        {
            Scene("Lvl2Scene2", () =>
            {
                Spawn<Lvl2Scene2Car>("FatherCar", c => { c.speed = -10f; c.acceleration = 5f; c.end_point = -30f; c.gameObject.AddComponent<Rigidbody>(); c.gameObject.AddComponent<Animator>(); });
                OnCamera<ManagerLvl2Scene2>();
            });
            // table is replaced when Lvl2Scene3 is built, so the later assert reads the object
            // handed to that scene's manager.
            var table = new GameObject("WallTable");
            Scene("Lvl2Scene3", () =>
            {
                var joe = Walker("Joe", "Player");
                Father(joe.transform);
                table = new GameObject("WallTable");
                table.SetActive(false);
                var manager = OnCamera<ManagerLvl2Scene3>();
                Set(manager, "joeMovementController", joe.GetComponent<MovementController>());
                Set(manager, "wallTable", table);
            });
            // With the item game saved before scene 1 starts, the poster is expected to be active
            // after ten seconds.
            PlayerPrefs.SetString(Inventory.KEY_ITEMS, "game");
            var poster = new GameObject("Poster");
            Walker("Joe", "Player");
            Spawn<ManagerLvl2Scene1>("Canvas_5475269", m => { Set(m, "poster", poster); Set(m, "roomCollider", new GameObject("Room")); });
            Play(10f);
            Assert.True(poster.activeSelf);
            Trigger(1);
            Play(1f);
            Trigger(2);
            RunUntil("Lvl2Scene2", 5f);

            // After 8.2 seconds the car must have go set and be moving left at a speed between 0.1
            // and 10.
            Play(8.2f);
            var car = GameObject.Find("FatherCar");
            Assert.True(car.GetComponent<Animator>().GetBool("go"));
            Assert.InRange(car.GetComponent<Rigidbody>().velocity.x, -10f, -0.1f);
            RunUntil("Lvl2Scene3", 10f);

            Play(1.5f);
            Assert.Equal("Subtitles/Lvl2/f001", Shown);
            // Holding D for 7.5 seconds walks Joe on while the father's lines run from f001 to
            // f004.
            Input.Press(KeyCode.D);
            Play(7.5f);
            Assert.Equal("Subtitles/Lvl2/f004", Shown);
            Input.Release(KeyCode.D);
            // An Event-tagged collider entering the father must show the wall table and turn him
            // left.
            var wall = new GameObject("Sign") { tag = "Event" }.AddComponent<BoxCollider>();
            GameObject.Find("Father").SendMessage("OnTriggerEnter", wall);
            Play(1f);
            Assert.True(table.activeSelf);
            Assert.True(GameObject.Find("Father").GetComponent<AutoMovement>().IsTurnedLeft());
            RunUntil("Lvl2Scene4", 15f);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void FatherAhead_StopsAndTurnsToALaggingJoe_ResumesWhenHeComesNear()
        {
            var manager = OnCamera<Probe>();
            var joe = Walker("Joe", "Player");
            var father = Father(joe.transform);
            Play(5.5f);
            Assert.True(father.IsMoving());

            // Moving the father to x 10 leaves Joe 10 away, beyond off_dis_follow 8. Event 7 is
            // expected, and the father stops turned left toward Joe.
            father.transform.position = new Vector3(10f, 0f, 0f);
            Play(2.8f);
            Assert.Equal(new[] { 7 }, manager.events);
            Assert.False(father.IsMoving());
            Assert.True(father.IsTurnedLeft());

            // Six more seconds give event 9. Joe at x 8 is then 2 away, within on_dis_follow 3, so
            // event 8 follows and the father walks on facing right.
            Play(6f);
            Assert.Equal(new[] { 7, 9 }, manager.events);
            joe.transform.position = new Vector3(8f, 0f, 0f);
            Play(1f);
            Assert.Equal(new[] { 7, 9, 8 }, manager.events);
            Assert.True(father.IsMoving());
            Assert.True(father.IsTurnedRight());
        }

        // The range as scene 2-4 holds it: the sight, the score and the manager on the main camera, the backdrop behind.
        static void Range()
        {
            // The mouse is set at the screen centre before the components are added.
            Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
            var manager = OnCamera<ManagerLvl2Scene4>();
            Set(manager, "fly", AudioClip.Create("fly", 1f));
            Set(manager, "thunder", AudioClip.Create("thunder", 1f));
            var sight = OnCamera<Pricel>();
            Set(sight, "shoots", new[] { AudioClip.Create("shot", 0.5f) });
            Set(sight, "rel", AudioClip.Create("reload", 0.5f));
            Set(sight, "hole", Engine.Asset(new GameObject("Hole")));
            OnCamera<Banki>().Dyrka_obj = Engine.Asset(new GameObject("Dent"));
            // BG at z 100 lies behind the cans and trees placed at z 50.
            Box("BG", 100f);
        }

        static GameObject Box(string name, float z)
        {
            var box = new GameObject(name).AddComponent<BoxCollider>();
            box.transform.position = new Vector3(0f, 0f, z);
            box.size = new Vector3(300f, 300f, 1f);
            return box.gameObject;
        }

        /// <summary>
        /// Each call makes a 300 by 300 box at z 50 with Trg, under a Cans parent of its own.
        /// </summary>
        static void Can() { Box("Can", 50f).AddComponent<Trg>().transform.SetParent(new GameObject("Cans").transform); }

        static Banki Score { get { return Camera.main.GetComponent<Banki>(); } }

        [Fact]
        public void CanShooting_TenHitsRecordEagleAndLoadTheSecondComics()
        {
            Range();
            Run(1.5f);
            Can();
            // The two halves of the "targets left" line get terms of their own (test data); the shipped ones come back after.
            var terms = typeof(I2.Loc.LocalizationManager).GetField("terms", BindingFlags.NonPublic | BindingFlags.Static);
            // GetAllLanguages runs before the terms field is read and replaced. The finally block
            // puts the read value back even if the steps throw.
            I2.Loc.LocalizationManager.GetAllLanguages();
            object shipped = terms.GetValue(null);
            terms.SetValue(null, new Dictionary<string, string[]> { { "Subtitles/Lvl2/left001", new[] { "Cans left: " } }, { "Subtitles/Lvl2/left002", new[] { " of ten" } } });
            try
            {
                Tap(KeyCode.Mouse0);
                Play(3f);
            }
            finally
            {
                terms.SetValue(null, shipped);
            }
            Assert.Equal("Cans left: 5 of ten", Shown);
            // Nine more cans, shot alternately with E and Mouse0, bring ten hits in all. That must
            // leave _Bul at 0, record eagle and lead to Comics2_2.
            for (int i = 1; i < 10; i++)
            {
                Can();
                Tap(i % 2 == 0 ? KeyCode.Mouse0 : KeyCode.E);
                Play(1.1f);
            }
            Assert.Equal(0, Score._Bul);
            Assert.Contains("eagle", Achievements());
            RunUntil("Comics2_2", 20f);
        }

        [Fact]
        public void CanShooting_ATreeGetsAHole_FiveMissesFailAndReloadTheRange()
        {
            // Loaded through LoadLevel so that the failure can load Lvl2Scene4 again by name.
            Scene("Lvl2Scene4", Range);
            CoreManager.LoadLevel(2, 4);
            Run(1.5f);
            var tree = Box("Tree", 50f);
            // A shot at the Tree box must leave a Hole clone while _Bul still reads 10.
            Tap(KeyCode.E);
            Play(1.1f);
            Assert.NotNull(GameObject.Find("Hole(Clone)"));
            Assert.Equal(10, Score._Bul);
            Object.Destroy(tree);
            // Five shots with no target bring fin003 and the next shows _Bul at 5. Eight seconds
            // later the range has loaded a second time with _Bul back at 10.
            for (int i = 0; i < 5; i++) { Tap(KeyCode.E); Play(1.1f); }
            Assert.Equal("Subtitles/Lvl2/fin003", Shown);
            Tap(KeyCode.E);
            Play(1.1f);
            Assert.Equal(5, Score._Bul);
            Play(8f);
            Assert.Equal(2, Engine.Logs.Count(l => l == "Scene loaded: Lvl2Scene4"));
            Assert.Equal(10, Score._Bul);
        }

        [Fact]
        public void CanShooting_OutOfShotsWithSixHitsEndsWithoutEagle()
        {
            Range();
            Run(1.5f);
            // Cans only for the first six of ten shots: _Bul ends at 0 and the good end line
            // shows, yet with six hits no eagle is recorded.
            for (int i = 0; i < 10; i++)
            {
                if (i < 6) Can();
                Tap(KeyCode.E);
                Play(1.1f);
            }
            Assert.Equal(0, Score._Bul);
            Assert.Equal(new subtitlesLvl2().scene4_end_good[0], Shown);
            RunUntil("Comics2_2", 20f);
            Assert.DoesNotContain("eagle", Achievements());
        }
    }
}
