/*
 * Drives several background and effect components through simulated frames and checks where they
 * end up. Each test spawns components with their private fields filled by Set, advances time with
 * Run or Engine.Step, then asserts positions, scales, alphas and textures. Every test ends by
 * requiring that the engine logged no exception. The first test shares one time loop among a tiled
 * parallax layer, a pooled cloud spawner and an image cross-fader, so their checks interleave
 * frame by frame.
 */
using System.Collections.Generic;
using System.Linq;
using DorvoTec;
using NLPool;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Game.Tests
{
    public class BackgroundsTests : LevelTest
    {
        /// <summary>
        /// Texture is subclassed so the test can create three distinct textures to hand the fader;
        /// only their identity is compared afterwards.
        /// </summary>
        class Picture : Texture { }

        /// <summary>
        /// Makes a child sprite object at the given local x under the parent and returns its
        /// transform for the position checks.
        /// </summary>
        static Transform Sprite(string name, Transform parent, float x)
        {
            var go = new GameObject(name);
            go.AddComponent<SpriteRenderer>().sprite = UnityEngine.Sprite.Create(name, 100, 100);
            go.transform.SetParent(parent);
            go.transform.localPosition = new Vector3(x, 0, 0);
            return go.transform;
        }

        [Fact]
        public void Backgrounds_LayersScrollAndWrap_PoolHandsOutAndTakesBack_ImagesCrossFadeInTurn()
        {
            Camera.main.orthographicSize = 5;
            var hills = new GameObject("Hills").transform;
            // Three hill tiles 4 units apart, at x = 0, 4 and 8.
            var tiles = new[] { 0f, 4f, 8f }.Select(x => Sprite("Hill", hills, x)).ToArray();
            var layer = new ParallaxManager.Layer { tr = hills, speed = 10 };
            var dune = Sprite("Dune", new GameObject("Dunes").transform, 0);
            // Scaled by 3, the dune tile is three units wide, so its left edge is its centre minus
            // 1.5.
            dune.localScale = 3 * Vector3.one;
            var wide = new ParallaxManager.Layer { tr = dune.parent, speed = 10 };
            // Both layers go to the same parallax manager at speed 10; the hills scroll as a group
            // of tiles, the dune as one wide tile.
            Spawn<ParallaxManager>("Parallax", p => Set(p, "layers", new List<ParallaxManager.Layer> { layer, wide }));

            var cloud = Engine.Asset(new GameObject("Cloud"));
            Spawn<PoolManager>("Pool", p => p.prefabs.Add(cloud));
            // One cloud layer spawns every 0.1 s at x = -10 and moves at speed 20, with a single
            // prefab registered in the pool.
            Spawn<RandomParallaxManager>("Clouds", r => Set(r, "layers", new List<RandomParallaxManager.Layer>
            {
                new RandomParallaxManager.Layer { speed = 20, timeSpawn = new Vector2(0.1f, 0.1f), xPos = -10, yPos = new Vector2(1, 2) },
            }));

            var forward = Ui("Forward").AddComponent<RawImage>();
            var back = Ui("Back").AddComponent<RawImage>();
            var images = new Texture[] { new Picture(), new Picture(), new Picture() };
            // Slides switch every second, with a half-second fade between the two raw images.
            Spawn<ImageFadeSwitcher>("Slides", s =>
            {
                Set(s, "refreshPeriod", 1f); Set(s, "fadeTime", 0.5f);
                Set(s, "forwardImage", forward); Set(s, "backImage", back); Set(s, "images", images);
            });

            // seen collects every pool object observed; spawned counts hand-outs, including repeat
            // hand-outs of an object already seen.
            var seen = new HashSet<PoolObject>();
            int spawned = 0;
            float duneX = 0;
            // 100 frames of 0.02 s make two seconds of scrolling, spawning and fading.
            for (int i = 0; i < 100; i++)
            {
                Run(0.02f);
                // duneX keeps the furthest right the dune reached before it wrapped back.
                duneX = System.Math.Max(duneX, dune.position.x);
                var active = Object.FindObjectsOfType<PoolObject>();
                // An object counts as handed out when it is new, or when an already seen one is
                // back near the spawn point at -10, which only happens after the pool takes it
                // back and hands it out again.
                spawned += active.Count(p => !seen.Contains(p) || p.transform.position.x < -9.5f);
                seen.UnionWith(active);
                // At speed 20 a cloud would cover 40 units in two seconds, so the test expects
                // each one to be taken back before it passes 17.8.
                Assert.All(active, p => Assert.InRange(p.transform.position.x, -10f, 17.8f));
                // Right after start the first image is on the forward image at full alpha, and the
                // back image has no texture and is hidden.
                if (i == 0) Assert.Equal(new[] { forward.texture, (Texture)null }, new[] { images[0], back.texture });
                if (i == 0) Assert.Equal(new[] { 1f, 0f }, new[] { forward.canvasRenderer.GetAlpha(), back.canvasRenderer.GetAlpha() });
            }
            // More hand-outs than distinct objects shows that at least one cloud was reused.
            Assert.True(seen.Count < spawned, seen.Count + " made for " + spawned + " handed out");
            // Scrolling at speed 10 for two seconds moves the layer well past its start, so the
            // right-most tile staying below 9.9 with neighbours exactly 4 apart shows that
            // wrapping keeps the original spacing.
            var xs = tiles.Select(t => t.localPosition.x).OrderBy(x => x).ToArray();
            Assert.InRange(xs[2], 0f, 9.9f);
            Assert.Equal(4f, xs[1] - xs[0], 3);
            Assert.Equal(4f, xs[2] - xs[1], 3);
            // The tile three units wide wraps only once its left edge has passed the view's right one (8.9).
            Assert.InRange(duneX - 1.5f, 8.9f, 10.5f);

            // After two seconds the second image has faded in on the back image and the forward
            // one is hidden, so the two images take turns as the visible one.
            Assert.Equal(images[1], back.texture);
            Assert.Equal(new[] { 0f, 1f }, new[] { forward.canvasRenderer.GetAlpha(), back.canvasRenderer.GetAlpha() });
            // Another 1.5 s brings the next switch: the third image on the forward image, fully
            // shown.
            Run(1.5f);
            Assert.Equal(images[2], forward.texture);
            Assert.Equal(new[] { 1f, 0f }, new[] { forward.canvasRenderer.GetAlpha(), back.canvasRenderer.GetAlpha() });
            // The switch after that wraps round to the first image on the back one, so the list
            // cycles.
            Run(1.5f);
            Assert.Equal(images[0], back.texture);
            Assert.Empty(Engine.Exceptions);
        }
    
        [Fact]
        public void Effects_StarsMoveDebrisFliesAndFadesDarkLiftsAndTimedObjectsGo()
        {
            var ship = new GameObject("Ship");
            ship.AddComponent<Rigidbody2D>();
            // Stars follow the ship; there is one star kind with a size of 1 to 2, and the test
            // expects its Generated array to hold three stars.
            var emitter = Spawn<MelvaFen.StarsEmitter>("Stars", e =>
            {
                Set(e, "target", ship.transform);
                e.settings = new MelvaFen.StarsEmitter.StarsEmitterSettings { maxDistance = 10, spawnDistance = 5, stars = new[]
                {
                    new MelvaFen.StarsEmitter.Star { Size = new Vector2(1, 2), Velocity = new Vector2(0.1f, 0.2f), Sum = new MelvaFen.IntVector2 { x = 3, y = 4 }, WarpPeriod = 0.5f, VelRate = 0.1f, Sample = UnityEngine.Sprite.Create("star", 50, 50) },
                } };
            });
            emitter.CreateStars();
            var stars = emitter.settings.stars[0].Generated;
            Assert.Equal(3, stars.Length);
            Run(0.1f);
            // Positions after a first frame are the baseline. Moving the ship one unit must then
            // shift every star and stretch it wider than tall, with a height between 2 and 4.
            var start = stars.Select(s => s.transform.position).ToArray();
            ship.transform.position = new Vector3(1, 0, 0);
            Run(0.5f);
            Assert.All(stars, s => Assert.InRange(s.transform.localScale.y, 2f, 4f));
            Assert.All(stars, s => Assert.True(s.transform.localScale.x > s.transform.localScale.y));
            Assert.All(stars, s => Assert.NotEqual(start[System.Array.IndexOf(stars, s)], s.transform.position));

            // The debris starts black; half a second later the test expects it moving faster than
            // 0.3 with its red channel lifted above 0.3.
            var debris = Spawn<debris_force>("Debris", d => { d.gameObject.AddComponent<Rigidbody>(); d.gameObject.AddComponent<MeshRenderer>().material.color = Color.black; });
            // The slab is still, with its collider off, at 0.5 s and moving by 0.8 s, so its push
            // comes after a delay.
            var big = Spawn<debris_force_big>("Slab", d => { d.gameObject.AddComponent<Rigidbody>(); d.gameObject.AddComponent<BoxCollider>(); d.gameObject.AddComponent<MeshRenderer>(); });
            var dark = Spawn<BG_Dark>("Dark", d => d.gameObject.AddComponent<MeshRenderer>());
            var spin = Spawn<Rotat>("Spark");
            // The smoke destroys itself after one second: it is still there at 0.8 s and gone by
            // 2.3 s.
            var temp = Spawn<DestroyObj>("Smoke", d => Set(d, "timeDestroy", 1f));
            // The car starts kinematic and the wreck hidden; the boom event is expected to show
            // the wreck and hand the car to physics with some velocity.
            var car = new GameObject("Car").AddComponent<Rigidbody>();
            car.isKinematic = true;
            var wreck = new GameObject("Wreck");
            wreck.SetActive(false);
            Spawn<CarBoomPhysicsEvent>("Boom", b => { Set(b, "car", car); Set(b, "deactivateObjects", new[] { new GameObject("Whole") }); Set(b, "activateObjects", new[] { wreck }); });
            Run(0.5f);
            Assert.True(debris.GetComponent<Rigidbody>().velocity.magnitude > 0.3f);
            Assert.True(debris.GetComponent<Renderer>().material.color.r > 0.3f);
            Assert.False(big.GetComponent<Collider>().enabled);
            Assert.Equal(Vector3.zero, big.GetComponent<Rigidbody>().velocity);
            Assert.True(spin.transform.localScale.x < 1f);
            Assert.True(wreck.activeSelf && !car.isKinematic && car.velocity.magnitude > 0f);
            Run(0.3f);
            Assert.True(big.GetComponent<Collider>().enabled);
            Assert.True(big.GetComponent<Rigidbody>().velocity.magnitude > 0.4f);
            // temp != null uses Unity's overloaded equality, which treats a destroyed object as
            // null.
            Assert.True(temp != null);
            Run(1.5f);
            Assert.True(temp == null);
            Assert.False(dark.GetComponent<Renderer>().enabled || dark.enabled);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void Effects_OverlapsFadeDangerScalesWithDistanceScopeAndCameraKeepTheirLimits()
        {
            // With the player at z = 10 and the wall at z = 5, the wall lies between the camera at
            // the origin and the player, so the hider fades it to alpha 0. Moved to x = 5 it is
            // off that line and returns to 1.
            var player = new GameObject("Player") { tag = "Player" };
            var animator = player.AddComponent<Animator>();
            player.transform.position = new Vector3(0, 0, 10);
            var wall = Spawn<OverlapObject>("Wall", o => { o.gameObject.AddComponent<SpriteRenderer>(); o.gameObject.AddComponent<BoxCollider>(); });
            wall.transform.position = new Vector3(0, 0, 5);
            Spawn<OverlapHider>("Hider", h => Set(h, "m_TargetTransform", player.transform));
            Camera.main.transform.position = Vector3.zero;
            Run(0.4f);
            Assert.Equal(0f, wall.GetComponent<SpriteRenderer>().color.a);
            wall.transform.position = new Vector3(5, 0, 5);
            Run(0.4f);
            Assert.Equal(1f, wall.GetComponent<SpriteRenderer>().color.a);

            var zoom = new GameObject("ZoomCam").AddComponent<Camera>();
            // The danger effects are limited to a distance of 10. At 4 units the test expects
            // intensity 0.8, animator speed 1.12 and zoom size 4.76; at x = -1 it expects speed 1,
            // size 5 and no blur.
            var danger = Spawn<DangerEffectsHandler>("Danger", d =>
            {
                Set(d, "noiseAndGrain", d.gameObject.AddComponent<NoiseAndGrain>());
                Set(d, "vignetteAndChromaticAberration", d.gameObject.AddComponent<VignetteAndChromaticAberration>());
                Set(d, "maxDistanceForDanger", 10f);
                Set(d, "zoomCameras", new[] { zoom });
            });
            player.transform.position = new Vector3(4, 0, 0);
            // The trigger is entered by message, with a freshly added collider on the player as
            // the argument.
            danger.gameObject.SendMessage("OnTriggerEnter", player.AddComponent<BoxCollider>());
            Run(0.05f);
            Assert.Equal(0.8f, danger.GetComponent<NoiseAndGrain>().intensityMultiplier, 3);
            Assert.Equal(1.12f, animator.speed, 3);
            Assert.Equal(4.76f, zoom.orthographicSize, 3);
            player.transform.position = new Vector3(-1, 0, 0);
            Run(0.05f);
            Assert.Equal(new[] { 1f, 5f, 0f }, new[] { animator.speed, zoom.orthographicSize, danger.GetComponent<VignetteAndChromaticAberration>().blur });

            var scope = Spawn<ScopeController>("Scope", s => s.gameObject.AddComponent<Camera>());
            // Holding W for four seconds drives the scope's size down to its floor of 2; holding S
            // for one second lifts it back to about 3.
            Input.Press(KeyCode.W);
            Run(4f);
            Input.Release(KeyCode.W);
            Run(0.05f);
            Assert.Equal(2f, scope.GetComponent<Camera>().orthographicSize);
            Input.Press(KeyCode.S);
            Run(1f);
            Input.Release(KeyCode.S);
            Assert.InRange(scope.GetComponent<Camera>().orthographicSize, 2.9f, 3.1f);

            var orbit = Spawn<CameraCtrl>("Orbit", c => c.target = player.transform);
            // Extreme mouse input checks the orbit camera's limits: the pitch stops at 80 degrees
            // and the distance at 0.5.
            Input.SetAxis("Mouse Y", -100f);
            Input.SetAxis("Mouse ScrollWheel", 100f);
            Run(0.5f);
            Assert.Equal(80f, orbit.transform.eulerAngles.x, 2);
            Assert.Equal(0.5f, orbit.distance);

            // With acceleration 100 and the up arrow held for a second, the test expects the
            // motion amount on the renderer's material to be 0.25.
            var wheel = Spawn<ExampleWheelController>("Wheel", w => { w.gameObject.AddComponent<Rigidbody>(); w.acceleration = 100; w.motionVectorRenderer = w.gameObject.AddComponent<MeshRenderer>(); });
            Input.Press(KeyCode.UpArrow);
            Run(1f);
            Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat("_MotionAmount"));
            Assert.Empty(Engine.Exceptions);
        }
    
        [Fact]
        public void Backgrounds_FollowTheHero_FarLayersPillarsAndScaleByDepth()
        {
            var hero = new GameObject("Hero").transform;
            var far = new GameObject("Far").transform;
            var water = new GameObject("Water").transform;
            // The far layer moves at half the hero's speed, so a hero move of 3 units puts it at
            // 1.5.
            Spawn<ParalaxFon>("Fon", f => { Set(f, "fon_layer", new[] { far }); Set(f, "speed_layer", new[] { 0.5f }); }, hero);
            // The water scrolls along z at 1 unit per second and repeats every 1.5 units, so after
            // 2 s it sits at 2 - 1.5 = 0.5.
            Spawn<SimpleParallax>("Sea", p => { p.target = water; p.scrollSpeed = 1; p.tileSizeZ = 1.5f; });
            var pillar = Spawn<Pillar>("Pillar", p => p.target = hero);
            // Scale runs from defaultScale 1 toward 0.5 at y = -5; at y = -2.5, halfway, the test
            // expects 0.75.
            var man = Spawn<ScaleChangeWithYPosition>("Man", m => { Set(m, "defaultScale", 1f); Set(m, "changedScale", 0.5f); Set(m, "maxYPosition", -5f); });
            man.transform.localPosition = new Vector3(0, -2.5f, 0);
            // One frame runs with the hero at the origin first, so the moves checked below are
            // measured from there.
            Engine.Step(0.02f);
            hero.position = new Vector3(3, 0, 0);
            Run(2f);
            Assert.Equal(1.5f, far.position.x, 3);
            Assert.InRange(water.position.z, 0.4f, 0.6f);
            Assert.Equal(-0.6f, pillar.transform.position.x, 3);
            Assert.Equal(0.75f, man.transform.localScale.x, 3);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
