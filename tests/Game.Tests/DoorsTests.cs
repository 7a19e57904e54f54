/*
 * Covers doors, stairs, weapon zones and cutscene triggers on a level with a hero and an indoor
 * effects handler. The constructor puts HealingTests.Probe on the main camera, recording event ids
 * in manager.events. It also wires IndoorEffectsHandler with a disabled indoor camera and empty
 * light, particle and renderer lists, so the indoor look shows as indoorCamera.enabled and street
 * sprite colors. Each test sends trigger messages directly, taps E, ends the hero's turn through
 * HealingTests.EndTurn and moves the hero with Walk.
 */
using DorvoTec.Scripting;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Game.Tests
{
    // Job 3: doors and rooms, stairs, weapon zones and cutscene triggers.
    public class DoorsTests : LevelTest
    {
        readonly HealingTests.Probe manager;
        readonly IndoorEffectsHandler indoor;
        readonly Camera indoorCamera;
        readonly GameObject hero;

        public DoorsTests()
        {
            var cam = Camera.main.gameObject;
            manager = cam.AddComponent<HealingTests.Probe>();
            // The indoor camera starts disabled, so a door switching to the indoor look shows up
            // as this camera becoming enabled.
            indoorCamera = Spawn<VignetteAndChromaticAberration>("IndoorCamera", v => v.gameObject.AddComponent<Camera>().enabled = false).GetComponent<Camera>();
            indoor = cam.AddComponent<IndoorEffectsHandler>();
            Set(indoor, "blur", cam.AddComponent<BlurOptimized>());
            Set(indoor, "indoorCamera", indoorCamera);
            Set(indoor, "postEffectsToDisable", cam.AddComponent<PostProcessingBehaviour>());
            Set(indoor, "mainLight", new GameObject("Sun").AddComponent<Light>());
            // The empty arrays leave the handler no extra lights, particles or meshes to switch.
            Set(indoor, "indoorLights", new Light[0]);
            Set(indoor, "streetParticles", new ParticleSystem[0]);
            Set(indoor, "indoorParticles", new ParticleSystem[0]);
            Set(indoor, "fadingMeshesWithEmission", new Renderer[0]);
            indoor.neverFadingObjects = new SpriteRenderer[0];
            indoor.fadingMeshes = new Renderer[0];
            hero = HealingTests.Hero();
        }

        static SpriteRenderer Sprite(string name) { return new GameObject(name).AddComponent<SpriteRenderer>(); }

        ActionDoor Door(string key = null)
        {
            // Door defaults are in-door position 4, scale 0.2, enter and exit dialog events 7 and
            // 8, and closed event 9. A null key is the case in which the first test's door opens
            // with no inventory item.
            return Spawn<ActionDoor>("Door", d =>
            {
                d.workEnabled = true;
                d.pos_in_door = 4f;
                d.scale_in_door = 0.2f;
                d.wall_hide = Sprite("wall");
                d.event_enter_dialog = 7;
                d.show_exit_dialog = true;
                d.event_exit_dialog = 8;
                Set(d, "icon_in", HealingTests.Icon(d.transform));
                Set(d, "icon_out", HealingTests.Icon(d.transform));
                Set(d, "keyItemName", key);
                Set(d, "onClosedEvent", 9);
            });
        }

        // The walk animation carries the hero along z until the door's far side.
        void Walk(float dz)
        {
            // Eighty 0.02 s frames: dz 0.1 moves the hero 8 units along z, and -0.11 moves it 8.8
            // units back.
            for (int i = 0; i < 80; i++) { hero.transform.position += new Vector3(0, 0, dz); Engine.Step(0.02f); }
        }

        [Fact]
        public void Door_UseWalksInFadingWallsAndScalingThenOutAgainSwitchingTheLook()
        {
            // The seven street sprites are what the indoor look darkens; street0 is the one
            // checked.
            for (int i = 0; i < 7; i++) Sprite("street" + i);
            var door = Door();
            Run(0.1f);
            door.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
            Tap(KeyCode.E);
            HealingTests.EndTurn(hero);
            Walk(0.1f);
            Assert.False(door.in_door);
            Assert.Equal(0f, door.wall_hide.color.a);
            // Entering leaves in_door false, the wall sprite fully transparent, the hero's x scale
            // at 0.8 (with scale_in_door 0.2) and enter event 7 recorded.
            Assert.Equal(0.8f, hero.transform.localScale.x, 3);
            Assert.Equal(new[] { 7 }, manager.events);
            Run(20f);
            Assert.True(indoorCamera.enabled);
            // After 20 s the indoor camera is on and street0's red channel is below 0.15.
            Assert.True(GameObject.Find("street0").GetComponent<SpriteRenderer>().color.r < 0.15f);

            Tap(KeyCode.E);
            HealingTests.EndTurn(hero);
            Walk(-0.11f);
            Assert.True(door.in_door);
            Assert.Equal(1f, hero.transform.localScale.x, 3);
            // Leaving brings back in_door, scale 1 and exit event 8. After 10 s the camera is off
            // and street0 is back at full red.
            Assert.Equal(new[] { 7, 8 }, manager.events);
            Run(10f);
            Assert.False(indoorCamera.enabled);
            Assert.Equal(1f, GameObject.Find("street0").GetComponent<SpriteRenderer>().color.r);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void DeepDoor_KeepsTheStreetLook_AHeroWhoLeftDuringThePassageCannotUseItFromAfar()
        {
            for (int i = 0; i < 7; i++) Sprite("street" + i);
            var door = Door();
            Set(door, "deepDoor", true);
            Run(0.1f);
            door.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
            Tap(KeyCode.E);
            HealingTests.EndTurn(hero);
            // The hero leaves the trigger right after using the deep door, before walking through.
            door.SendMessage("OnTriggerExit", hero.GetComponent<Collider>());
            Walk(0.1f);
            Assert.False(door.in_door);
            Run(5f);
            // With deepDoor the indoor camera stays off. Because the hero has left the trigger, no
            // icon shows and a further E starts no auto movement.
            Assert.False(indoorCamera.enabled);
            Assert.All(door.GetComponentsInChildren<IconAction>(), i => Assert.False(i.IsShown()));
            Tap(KeyCode.E);
            Run(0.1f);
            Assert.False(hero.GetComponent<MovementController>().IsAutoMovement());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void LockedDoor_OpensOnlyWithItsKeyAndAFewSpritesFadeNothing()
        {
            var door = Door("key");
            Run(0.1f);
            door.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
            Tap(KeyCode.E);
            HealingTests.EndTurn(hero);
            Run(1.5f);
            // Without the key the hero gets the LockedDoor trigger, only closed event 9 fires, and
            // in_door stays true.
            Assert.True(hero.GetComponent<Animator>().IsTriggerSet("LockedDoor"));
            Assert.Equal(new[] { 9 }, manager.events);
            Assert.True(door.in_door);

            // The key is put straight into the inventory list, so the next E gets the UnlockDoor
            // trigger and enter event 7 follows 9.
            Inventory.Instance.GetItems().Add("key");
            Tap(KeyCode.E);
            Run(1.6f);
            Assert.True(hero.GetComponent<Animator>().IsTriggerSet("UnlockDoor"));
            Walk(0.1f);
            Assert.False(door.in_door);
            Assert.Equal(new[] { 9, 7 }, manager.events);
            Assert.False(indoorCamera.enabled);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void LinkedDoor_StairsWeaponZoneAndCutsceneSwitchTheHerosMovement()
        {
            new GameObject("body").AddComponent<MeshRenderer>().transform.SetParent(hero.transform);
            var upper = Spawn<SecondFloorDoor>("Upper", d => { d.transform.position = new Vector3(10, 5, 0); Set(d, "standartPosZNegModifier", -1); });
            var lower = Spawn<SecondFloorDoor>("Lower", d => { d.workEnabled = true; Set(d, "icon_in", HealingTests.Icon(d.transform)); Set(d, "secondDoor", upper); });
            Run(0.1f);
            lower.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
            Tap(KeyCode.E);
            HealingTests.EndTurn(hero);
            Run(5f);
            // The arrival point (10, 5, -1) is the upper door's position with z shifted by its
            // standartPosZNegModifier of -1. The hero ends up turned down and off auto movement.
            Assert.Equal(new Vector3(10, 5, -1), hero.transform.position);
            Assert.True(hero.GetComponent<MovementController>().IsTurnedDown());
            Assert.False(hero.GetComponent<MovementController>().IsAutoMovement());

            var col = hero.GetComponent<Collider>();
            var hidden = new GameObject("upperFloor");
            // With deactivateAfterLeave, leaving must deactivate both upperFloor and the stairs
            // trigger itself, and OnStairs goes false.
            var stairs = Spawn<StairsTrigger>("Stairs", s => { Set(s, "objectsForDeactivate", new[] { hidden }); Set(s, "objectsForActivate", new GameObject[0]); Set(s, "deactivateAfterLeave", true); });
            stairs.SendMessage("OnTriggerEnter", col);
            Run(0.1f);
            Assert.True(hero.GetComponent<Animator>().GetBool("OnStairs"));
            stairs.SendMessage("OnTriggerExit", col);
            Run(0.1f);
            Assert.False(hero.GetComponent<Animator>().GetBool("OnStairs"));
            Assert.False(hidden.activeSelf || stairs.gameObject.activeSelf);
            var block = new GameObject("block");
            block.SetActive(false);
            var landing = Spawn<HideStairs>("Landing", h => { Set(h, "stairs", new GameObject("stairs")); Set(h, "stairs_render", new GameObject("render").transform); Set(h, "block", block); });
            // The first collision, from the hero, leaves block inactive. The second, from a new
            // object tagged Hero, activates it, removes stairs and puts render at z -1.
            landing.SendMessage("OnCollisionEnter", new Collision(hero));
            Assert.False(block.activeSelf);
            landing.SendMessage("OnCollisionEnter", new Collision(new GameObject("Joe") { tag = "Hero" }));
            Assert.True(block.activeSelf);
            Assert.Null(GameObject.Find("stairs"));
            Assert.Equal(-1f, GameObject.Find("render").transform.position.z);

            var soldier = HealingTests.Hero("Untagged");
            Run(0.1f);
            // The soldier faces 270 degrees and supplies the zone's AutoMovement. The hero is
            // disarmed while staying in the zone and armed again on exit.
            soldier.transform.rotation = Quaternion.Euler(0, 270, 0);
            var zone = Spawn<WeaponDownZone>("Zone", z => Set(z, "autoMovementComponent", soldier.GetComponent<AutoMovement>()));
            zone.SendMessage("OnTriggerStay", col);
            Assert.False(hero.GetComponent<Animator>().GetBool("Armed"));
            zone.SendMessage("OnTriggerExit", col);
            Assert.True(hero.GetComponent<Animator>().GetBool("Armed"));

            var cut = Spawn<TriggerCutScene>("Cut", c =>
            {
                c.gameObject.AddComponent<BoxCollider>();
                var timeline = c.gameObject.AddComponent<PlayableDirector>();
                timeline.duration = 2;
                Set(c, "timeline", timeline);
                Set(c, "eventId", 12);
                Set(c, "startPosition", new Vector3(3, 0, 0));
            });
            var prop = new GameObject("Crate").AddComponent<BoxCollider>();
            // A crate entering the cutscene trigger records no event and is not moved.
            cut.SendMessage("OnTriggerEnter", prop);
            Assert.Empty(manager.events);
            Assert.Equal(Vector3.zero, prop.transform.localPosition);
            cut.SendMessage("OnTriggerEnter", col);
            Run(1f);
            // The 2 s timeline is playing after 1 s with the hero on auto movement. By 2.2 s auto
            // movement has ended, the trigger's collider is gone and event 12 is recorded once.
            Assert.Equal(PlayState.Playing, cut.GetComponent<PlayableDirector>().state);
            Assert.True(hero.GetComponent<MovementController>().IsAutoMovement());
            Run(1.2f);
            Assert.False(hero.GetComponent<MovementController>().IsAutoMovement());
            Assert.Null(cut.GetComponent<Collider>());
            Assert.Equal(new[] { 12 }, manager.events);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void RoomDoor_OpensOnceRevealsTheRoomAndOpenForLoadFadesIn()
        {
            for (int i = 0; i < 7; i++) Sprite("street" + i);
            var darkness = Sprite("darkness");
            var door = Spawn<DoorController>("RoomDoor", d =>
            {
                d.gameObject.AddComponent<Animator>();
                Set(d, "darknessForReveal", darkness);
                Set(d, "lightForReveal", new GameObject("lamp").AddComponent<Light>());
                Set(d, "openEvent", 14);
            });
            Run(0.1f);
            door.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
            // The hero enters twice, yet openEvent 14 must be recorded only once.
            door.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
            Run(2f);
            Assert.Equal(new[] { 14 }, manager.events);
            Assert.True(hero.GetComponent<Animator>().IsTriggerSet("OpenDoor"));
            // The reveal clears the darkness sprite to Color.clear.
            Assert.Equal(Color.clear, darkness.color);

            // OpenDorForLoad is added and run before a standard door is spawned. SimulatiOpenDoor
            // must end with exactly one door in loader.Door and, after 20 s, the indoor camera on.
            var loader = Camera.main.gameObject.AddComponent<OpenDorForLoad>();
            Run(0.1f);
            Door();
            loader.SimulatiOpenDoor();
            Run(20f);
            Assert.Single(loader.Door);
            Assert.True(indoorCamera.enabled);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
