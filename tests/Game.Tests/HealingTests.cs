/*
 * Exercises the healing action and the pulse monitor it drives, plus the hero, icon and turn
 * helpers that ItemPickupTests reuses. Scene puts a Probe manager on the main camera and spawns
 * the monitor and the patient with win and lost scores per difficulty. It then sends the hero's
 * collider into the patient's trigger. Tests press E in time with the monitor's beats and compare
 * the event ids the Probe recorded.
 */
using System.Collections.Generic;
using DorvoTec.Scripting;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Job 1: the healing action with the pulse monitor, and the score thresholds it rests on.
    public class HealingTests : LevelTest
    {
        /// <summary>
        /// Probe takes the level manager's place: it records event ids in order, and its empty
        /// LoadNextLevel keeps the test in its scene.
        /// </summary>
        internal class Probe : ManagerLvlBase
        {
            public readonly List<int> events = new List<int>();
            public override void EventAdd(int id) { events.Add(id); }
            public override void LoadNextLevel() { }
        }

        // The hero as the level scenes hold it: tagged Player, moved by MovementController and AutoMovement.
        internal static GameObject Hero(string tag = "Player")
        {
            // The object stays inactive while its components are added and is activated last.
            // Their startup therefore runs with EquipmentProvider's gun already set.
            var go = new GameObject("Hero") { tag = tag };
            go.SetActive(false);
            go.AddComponent<BoxCollider>();
            go.AddComponent<Rigidbody>();
            go.AddComponent<Animator>();
            Set(go.AddComponent<EquipmentProvider>(), "gun", new EquipmentProvider.WeaponInfo());
            go.AddComponent<MovementController>();
            go.AddComponent<AutoMovement>();
            go.SetActive(true);
            return go;
        }

        internal static IconAction Icon(Transform parent = null)
        {
            var go = new GameObject("icon");
            if (parent != null) go.transform.SetParent(parent);
            go.AddComponent<SpriteRenderer>();
            return go.AddComponent<IconAction>();
        }

        // The turn animation's end event.
        internal static void EndTurn(GameObject hero)
        {
            // The short run lets the turn begin; the half second after StopTurning lets the action
            // react to the finished turn.
            Run(0.1f);
            hero.GetComponent<MovementController>().StopTurning();
            Run(0.5f);
        }

        ActionHeal heal;
        PulseMonitor monitor;
        GameObject hero;
        Probe manager;

        /// <summary>
        /// win and lost hold one score for each of the difficulties 0 to 2 in hard_level. Speed 60
        /// at every level matches the one-second beat that Hit is timed for.
        /// </summary>
        void Scene(int[] win, int[] lost, bool pulling = false)
        {
            manager = Camera.main.gameObject.AddComponent<Probe>();
            monitor = Spawn<PulseMonitor>("PulseMonitor");
            heal = Spawn<ActionHeal>("Patient", h =>
            {
                h.gameObject.AddComponent<AudioSource>().clip = AudioClip.Create("heal", 1);
                Icon(h.transform);
                h.active = true;
                h.pulsemonitor = monitor;
                h.score_win_lvl = win;
                h.score_lost_lvl = lost;
                h.speed_lvl = new[] { 60, 60, 60 };
                h.hard_level = new[] { 0, 1, 2 };
                h.isPulling = pulling;
            });
            hero = Hero();
            Run(0.1f);
            // The trigger message comes after the first run, so the hero's components have started
            // before the patient reacts to him.
            heal.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
        }

        // One beat of the monitor (a second at 60 per minute) with the use press at its middle.
        static void Hit() { Run(0.48f); Tap(KeyCode.E); Run(0.46f); }

        [Fact]
        public void Heal_UseTurnsHeroHealsThroughThreeDifficultiesAndRaisesEnd()
        {
            // Win 1 and lost 3 mean one well-timed press completes each difficulty. Event 3 comes
            // at the start, 8 and 9 after the first two rounds and 10 after the third, with the
            // monitor hidden at the end.
            Scene(new[] { 1, 1, 1 }, new[] { 3, 3, 3 });
            Run(0.5f);
            Assert.True(heal.GetComponentInChildren<IconAction>().IsShown());

            Tap(KeyCode.E);
            EndTurn(hero);
            Assert.True(hero.GetComponent<MovementController>().IsTurnedUp());
            Assert.True(hero.GetComponent<Animator>().GetBool("Heal"));
            Assert.True(heal.GetComponent<AudioSource>().isPlaying);
            Assert.Equal(new[] { 3 }, manager.events);

            heal.OnPulsometr();
            Hit();
            Assert.Equal(new[] { 3, 8 }, manager.events);
            heal.OnPulsometr();
            Hit();
            heal.OnPulsometr();
            Hit();
            Assert.Equal(new[] { 3, 8, 9, 10 }, manager.events);
            Assert.False(monitor.gameObject.activeSelf);
            Assert.False(hero.GetComponent<Animator>().GetBool("Heal"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void Heal_MissedBeatsReachLostScoreRaiseLostAndTheActionStartsAgain()
        {
            // With lost 2 and no presses, only 3 is recorded after 1.5 seconds. By 2.1 seconds
            // event 5 arrives and the monitor is hidden. A later E press records 3 again as the
            // action starts anew.
            Scene(new[] { 2, 2, 2 }, new[] { 2, 2, 2 });
            Tap(KeyCode.E);
            EndTurn(hero);
            heal.OnPulsometr();
            Run(1.5f);
            Assert.Equal(new[] { 3 }, manager.events);
            Run(0.6f);
            Assert.Equal(new[] { 3, 5 }, manager.events);
            Assert.False(monitor.gameObject.activeSelf);

            Run(1.5f);
            Tap(KeyCode.E);
            Run(0.5f);
            Assert.Equal(new[] { 3, 5, 3 }, manager.events);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void Heal_WhilePullingStartsWithoutTurningTheHero()
        {
            // With isPulling set, E starts the heal straight away with no EndTurn, and the hero is
            // left out of auto-movement.
            Scene(new[] { 1, 1, 1 }, new[] { 3, 3, 3 }, pulling: true);
            Tap(KeyCode.E);
            Run(0.5f);
            Assert.True(heal.GetComponent<AudioSource>().isPlaying);
            Assert.Equal(new[] { 3 }, manager.events);
            Assert.False(hero.GetComponent<MovementController>().IsAutoMovement());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void PulseMonitor_PressOutsideTheZoneScoresNoAndStopsAtTheThreshold()
        {
            manager = Camera.main.gameObject.AddComponent<Probe>();
            monitor = Spawn<PulseMonitor>("PulseMonitor");
            // The monitor is driven directly, without ActionHeal; a press 0.05 seconds after
            // OnPulsemonitor(3, 2, 1) counts as a no.
            monitor.SetSpeed(60);
            Run(0.1f);
            monitor.OnPulsemonitor(3, 2, 1);
            Run(0.05f);
            Tap(KeyCode.E);
            Assert.Equal(0, monitor.GetYesScore());
            Assert.Equal(1, monitor.GetNoScore());
            // The test expects the monitor to have stopped after that first no, so a second press
            // half a second later adds no yes score.
            Run(0.5f);
            Tap(KeyCode.E);
            Assert.Equal(0, monitor.GetYesScore());
        }
    }
}
