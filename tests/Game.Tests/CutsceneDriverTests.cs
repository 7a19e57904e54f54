/*
 * Drives the animation-event methods of many cutscene character components and checks the Animator
 * parameters, active flags and speeds they leave behind. Each character is spawned through Actor
 * with an Animator already attached. The test calls event methods, steps one 0.02 s frame and
 * reads integers back through Int. The other two tests ease rig bones toward fixed Euler poses,
 * compared with Near. They also cover bone rebinding, world-rotation freezing, footstep sounds,
 * delayed gestures and step dust.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CutsceneDriverTests : LevelTest
    {
        // An animated character: the Animator the driver caches, then the driver with its fields.
        static T Actor<T>(string name, System.Action<T> fields = null) where T : Component
        {
            // The fields callback is optional; the null-conditional call skips it for actors that
            // have nothing to set.
            return Spawn<T>(name, c => { c.gameObject.AddComponent<Animator>(); fields?.Invoke(c); });
        }

        /// <summary>
        /// Reads an integer Animator parameter by name; every parameter the events should set is
        /// checked through this.
        /// </summary>
        static int Int(Component c, string p) { return c.GetComponent<Animator>().GetInteger(p); }

        [Fact]
        public void Cutscene_AnimationEventsSetTheNamedParametersWithOneFrameResets()
        {
            var inju = Actor<Inju>("Maneken02");
            var plenik = Actor<Plenik>("Plennik");
            var hero = Actor<AnimationTest>("Hero", a =>
            {
                a.Maneken01 = new GameObject("Maneken01");
                a.Maneken0101 = new GameObject("Maneken0101");
                a.Maneken02 = inju.gameObject;
                a.Gun = new GameObject("Gun");
                a.Plennik = plenik.gameObject;
            });
            var sh = Actor<SH>("Hammer");
            var gun = Actor<Minigun>("Minigun", g => g.Gun = new GameObject("Barrel"));
            var human = Actor<MinigunHuman>("Gunner", h => h.Script1 = gun);
            var stop = Actor<StopGo>("Walker");
            var osv = Actor<PlenOsv>("Freed");
            var heroPlen = Actor<HeroPlen>("Captive");
            var runner = Actor<RandomRunner>("Runner");
            var cam = Actor<CameraMoveScahe>("Cam", c => Set(c, "minSpeed", 0.5f));
            var driver = Actor<Vodila>("Driver", v => v.Gun = new GameObject("Pistol"));
            // This frame lets every actor start and pick up its Animator before any event method
            // is called.
            Engine.Step(0.02f);

            hero.RunFunk(); hero.Take01Funk(); hero.Hil03Funk();
            // GunF is reached by name through Engine.Call rather than called directly, once on the
            // minigun and once on the driver.
            sh.MH01(); human.MG04(); Engine.Call(gun, "GunF"); stop.Stop(); osv.Adrenalin(); heroPlen.Adrenalin(); cam.ResetSpeed(); driver.Vodila02(); Engine.Call(driver, "GunF");
            Engine.Step(0.02f);
            Assert.Equal(2, Int(driver, "Vodila"));
            Assert.True(driver.Gun.activeSelf);
            Assert.Equal(5f, hero.GetComponent<Animator>().GetFloat("Speed"));
            // The expected values pair with the reads in order: Take 1, Hil 3, Hammer 1, the two
            // MiniGun values 4 and 2, Stop 1 and the two Plenik values 1 each.
            Assert.Equal(new[] { 1, 3, 1, 4, 2, 1, 1, 1 }, new[] { Int(hero, "Take"), Int(hero, "Hil"), Int(sh, "Hammer"), Int(human, "MiniGun"), Int(gun, "MiniGun"), Int(stop, "Stop"), Int(osv, "Plenik"), Int(heroPlen, "Plenik") });
            Assert.True(gun.Gun.activeSelf);
            Assert.Equal("Runner", runner.GetComponent<Animator>().currentState);
            Assert.InRange(cam.GetComponent<Animator>().speed, 0.5f, 1f);

            hero.Hil02Funk(); hero.AdrenalinFunk(); hero.Plennik01(); hero.Plennik02(); sh.MH05(); stop.Go(); driver.Vodila03();
            Engine.Step(0.02f);
            Assert.Equal(-1, Int(driver, "Vodila"));
            // The second batch moves the values on: Take back to 0, Hil to 2, Osvobodit 1 and
            // Hammer -2, while Go returns Stop to 0 and Vodila03 leaves Vodila at -1.
            Assert.Equal(new[] { 0, 2, 1, 1, 1, -2, 0 }, new[] { Int(hero, "Take"), Int(hero, "Hil"), Int(hero, "Osvobodit"), Int(inju, "Adrenalin"), Int(plenik, "Plenik"), Int(sh, "Hammer"), Int(stop, "Stop") });
            Assert.True(inju.gameObject.activeSelf && plenik.gameObject.activeSelf);
            Engine.Step(0.02f);
            // One frame later Osvobodit reads 0 again, the one-frame reset named in the test.
            Assert.Equal(0, Int(hero, "Osvobodit"));

            hero.IdleFunk();
            Engine.Step(0.02f);
            // IdleFunk drops Speed from 5 to 0, and the two characters activated earlier must be
            // inactive again.
            Assert.Equal(0f, hero.GetComponent<Animator>().GetFloat("Speed"));
            Assert.False(inju.gameObject.activeSelf || plenik.gameObject.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>
        /// A quaternion q and its negation -q are the same rotation, so the absolute dot product is
        /// compared. Above 0.9999 means the two rotations are within about 1.6 degrees, since
        /// cos(θ/2) &gt; 0.9999 gives θ below 0.028 rad.
        /// </summary>
        static bool Near(Quaternion a, Quaternion b) { return System.Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 0.9999f; }

        [Fact]
        public void CorrectRig_EasesBothCollarbonesToThePoseAndPinsTheForearm()
        {
            var rig = Spawn<CorrectRig>("Rig", r =>
            {
                r.RCollarbone = new GameObject("RCollarbone").transform;
                r.LCollarbone = new GameObject("LCollarbone").transform;
                r.RForeArm = new GameObject("RForeArm").transform;
                r.xyz1 = new float[3]; r.xyz2 = new float[3]; r.xyz3 = new float[3];
            });
            // Each angle eases on its own velocity, so all cover the same share of their way each frame.
            float share = 0f, velocity = 0f;
            // The loop mirrors ten 0.1 s frames with SmoothDamp (smooth time 1) on a 0-to-1 share,
            // relying on Time.deltaTime being 0.1 after each step. The expected left pose is the
            // target Euler angles scaled by that share.
            for (int i = 0; i < 10; i++) { Engine.Step(0.1f); share = Mathf.SmoothDamp(share, 1f, ref velocity, 1f); }
            Assert.True(Near(Quaternion.Euler(-12.7f * share, 100.6f * share, 10.1f * share), rig.LCollarbone.localRotation));
            // 150 s at 0.1 s steps lets the easing settle, so both collarbones are checked at
            // their full targets and the forearm at its fixed pose.
            Engine.Run(150f, 0.1f);
            Assert.True(Near(Quaternion.Euler(26.4f, -101.2f, 12.1f), rig.RCollarbone.localRotation));
            Assert.True(Near(Quaternion.Euler(-12.7f, 100.6f, 10.1f), rig.LCollarbone.localRotation));
            Assert.True(Near(Quaternion.Euler(14.38f, -9f, -38f), rig.RForeArm.localRotation));
        }

        [Fact]
        public void RigHelpers_RebindBonesKeepWorldRotationPlayStepsDustAndDelayedGestures()
        {
            var skeleton = new GameObject("Skeleton").transform;
            var hips = new GameObject("Hips").transform;
            hips.SetParent(skeleton);
            new GameObject("Spine").transform.SetParent(hips);
            var mesh = Spawn<FindAndAtachBones>("Body", b =>
            {
                // The mesh's bones are loose objects that only share names with the skeleton's
                // Hips and Spine. After one run they must be replaced by the skeleton's own
                // transforms.
                b.gameObject.AddComponent<SkinnedMeshRenderer>().bones = new[] { new GameObject("Hips").transform, new GameObject("Spine").transform };
                Set(b, "skeleton", skeleton);
            }).GetComponent<SkinnedMeshRenderer>();
            // The lamp is parented under hips, yet after hips turns 90 degrees its world rotation
            // must stay identity.
            var frozen = Spawn<FreezeTransformWorldRotation>("Lamp", null, hips);
            var source = new GameObject("Feet").AddComponent<AudioSource>();
            var steps = Spawn<SoundFootstepsController>("Steps", s =>
            {
                Set(s, "footstepsClips", new[] { AudioClip.Create("step1", 0.3f), AudioClip.Create("step2", 0.3f) });
                Set(s, "outfit", new[] { AudioClip.Create("cloth", 0.3f) });
                Set(s, "audioSource", source);
            });
            var gestures = Spawn<GesturesController>("Guide", g =>
            {
                g.gameObject.AddComponent<Animator>();
                Set(g.gameObject.AddComponent<EquipmentProvider>(), "gun", new EquipmentProvider.WeaponInfo());
                g.gameObject.AddComponent<MovementController>();
                g.gameObject.AddComponent<AutoMovement>();
            });
            var dust = Spawn<StepDustController>("Dust", d => Set(d, "dust", d.gameObject.AddComponent<ParticleSystem>()));
            Run(0.1f);
            Assert.Equal(new[] { hips, hips.Find("Spine") }, mesh.bones);

            hips.rotation = Quaternion.Euler(0, 90, 0);
            Run(0.05f);
            Assert.True(Near(Quaternion.identity, frozen.transform.rotation));

            Engine.Call(steps, "Step");
            Engine.Call(steps, "Step");
            // Two Step calls give four one-shots, so each step plays two clips. The footstep clips
            // at indices 0 and 2 differ, and index 3 is the cloth clip.
            Assert.Equal(4, source.oneShots.Count);
            Assert.NotEqual(source.oneShots[0], source.oneShots[2]);
            Assert.Equal("cloth", source.oneShots[3].name);

            // The gesture is given 1 s: its trigger is still unset after 0.9 s and set by 1.1 s.
            gestures.PlayGesture(new GesturesController.GestureEvent(GesturesController.CharacterGesture.LookAround, 1f));
            Run(0.9f);
            Assert.False(gestures.GetComponent<Animator>().IsTriggerSet(GesturesController.GESTURE_LOOK_AROUND));
            Run(0.2f);
            Assert.True(gestures.GetComponent<Animator>().IsTriggerSet(GesturesController.GESTURE_LOOK_AROUND));

            // StartDust and StopDust are checked with no frame stepped between the call and the
            // assert.
            dust.StartDust();
            Assert.True(dust.GetComponent<ParticleSystem>().isPlaying);
            dust.StopDust();
            Assert.False(dust.GetComponent<ParticleSystem>().isPlaying);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
