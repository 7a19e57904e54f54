/*
 * Checks the small trigger components that raise level events or UnityEvents: ActionEvent use
 * spots, EventTrigger zones, EventStarter, EventFromAnimationStarter, OnTrigEnter,
 * HoldEventTrigger and ActivateComponentTrigger. HealingTests' Probe on the main camera collects
 * event ids in order, and HealingTests' Hero supplies the collider sent with each trigger message.
 * Each test feeds trigger messages, pointer calls or key taps by hand and asserts the resulting
 * ids or listener calls.
 */
using System.Collections.Generic;
using DorvoTec.Scripting;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    // Job 4: use spots and trigger zones raise the level's events.
    public class TriggerZoneTests : LevelTest
    {
        readonly HealingTests.Probe manager;
        readonly GameObject hero;

        public TriggerZoneTests()
        {
            manager = Camera.main.gameObject.AddComponent<HealingTests.Probe>();
            hero = HealingTests.Hero();
        }

        [Fact]
        public void UseSpot_FirstUseRaisesItsEventLaterUseTheSecondAndZonesRaiseOnceOrEveryTime()
        {
            var spot = Spawn<ActionEvent>("Spot", a =>
            {
                Set(a, "iconAction", HealingTests.Icon(a.transform));
                // Event 4 on first use, 6 on a use at least delayForSecondUse (1 s) later.
                Set(a, "evendId", 4);
                Set(a, "usedEventId", 6);
                Set(a, "delayForSecondUse", 1f);
            });
            var once = Spawn<EventTrigger>("Once", t => { t.idEvent = 11; t.manager = Camera.main.gameObject; t.single = true; });
            var every = Spawn<EventTrigger>("Every", t => { t.idEvent = 12; t.manager = Camera.main.gameObject; });
            Run(1f);

            // Pressed before the hero enters, E raises nothing.
            Tap(KeyCode.E);
            spot.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
            Run(0.2f);
            Assert.True(spot.GetComponentInChildren<IconAction>().IsShown());
            Tap(KeyCode.E);
            // A second press right after the first falls inside the 1 s delay and raises nothing.
            Tap(KeyCode.E);
            Run(1.1f);
            // After 1.1 s the press raises 6 and the spot turns itself off.
            Tap(KeyCode.E);
            Assert.False(spot.gameObject.activeSelf);

            var col = hero.GetComponent<Collider>();
            // single makes the first zone raise 11 once on two entries; the other raises 12 on
            // each.
            once.SendMessage("OnTriggerEnter", col);
            once.SendMessage("OnTriggerEnter", col);
            every.SendMessage("OnTriggerEnter", col);
            every.SendMessage("OnTriggerEnter", col);
            Assert.Equal(new[] { 4, 6, 11, 12, 12 }, manager.events);
        }

        [Fact]
        public void Starters_RaiseTheirEventsAtStartFromAnimationAndOnEnterAndHold()
        {
            var starter = new GameObject("Starter");
            // Built inactive so eventId is set before it wakes and raises 21.
            starter.SetActive(false);
            Set(starter.AddComponent<EventStarter>(), "eventId", 21);
            starter.SetActive(true);
            Spawn<EventTrigger>("OnStart", t => { t.idEvent = 22; t.manager = Camera.main.gameObject; t.invokeOnStart = true; t.single = true; });
            var fromAnimation = Spawn<EventFromAnimationStarter>("Anim");
            Run(0.1f);
            // Calls StartEvent with 23 as an animation event would.
            Engine.Call(fromAnimation, "StartEvent", 23);
            Assert.Equal(new[] { 21, 22, 23 }, manager.events);

            var entered = new List<string>();
            var enter = Spawn<OnTrigEnter>("Enter", t => { t.onEnter = new UnityEngine.Events.UnityEvent(); t.onExit = new UnityEngine.Events.UnityEvent(); });
            enter.onEnter.AddListener(() => entered.Add("in"));
            enter.onExit.AddListener(() => entered.Add("out"));
            enter.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
            enter.SendMessage("OnTriggerExit", hero.GetComponent<Collider>());
            Assert.Equal(new[] { "in", "out" }, entered);

            var hold = Spawn<HoldEventTrigger>("Hold");
            int held = 0;
            hold.onHold.AddListener(() => held++);
            var pointer = new PointerEventData(Object.FindObjectOfType<EventSystem>());
            hold.OnPointerDown(pointer);
            Run(0.1f);
            hold.OnPointerEnter(pointer);
            Run(0.1f);
            hold.OnPointerUp(pointer);
            Run(0.1f);
            // Down, enter and up with 0.1 s between; 4 to 6 calls leaves room for frame timing.
            Assert.InRange(held, 4, 6);

            // Starts disabled; entering the activating zone enables it.
            var door = Spawn<EventTrigger>("Door", t => { t.idEvent = 30; t.manager = Camera.main.gameObject; t.enabled = false; });
            var activate = Spawn<ActivateComponentTrigger>("Activate", a => Set(a, "component", door));
            activate.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
            Assert.True(door.enabled);
        }
    }
}
