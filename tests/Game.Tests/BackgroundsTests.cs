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
        class Picture : Texture { }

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
            var tiles = new[] { 0f, 4f, 8f }.Select(x => Sprite("Hill", hills, x)).ToArray();
            var layer = new ParallaxManager.Layer { tr = hills, speed = 10 };
            Spawn<ParallaxManager>("Parallax", p => Set(p, "layers", new List<ParallaxManager.Layer> { layer }));

            var cloud = Engine.Asset(new GameObject("Cloud"));
            Spawn<PoolManager>("Pool", p => p.prefabs.Add(cloud));
            Spawn<RandomParallaxManager>("Clouds", r => Set(r, "layers", new List<RandomParallaxManager.Layer>
            {
                new RandomParallaxManager.Layer { speed = 20, timeSpawn = new Vector2(0.1f, 0.1f), xPos = -10, yPos = new Vector2(1, 2) },
            }));

            var forward = Ui("Forward").AddComponent<RawImage>();
            var back = Ui("Back").AddComponent<RawImage>();
            var images = new Texture[] { new Picture(), new Picture(), new Picture() };
            Spawn<ImageFadeSwitcher>("Slides", s =>
            {
                Set(s, "refreshPeriod", 1f); Set(s, "fadeTime", 0.5f);
                Set(s, "forwardImage", forward); Set(s, "backImage", back); Set(s, "images", images);
            });

            var seen = new HashSet<PoolObject>();
            int spawned = 0;
            for (int i = 0; i < 100; i++)
            {
                Run(0.02f);
                var active = Object.FindObjectsOfType<PoolObject>();
                spawned += active.Count(p => !seen.Contains(p) || p.transform.position.x < -9.5f);
                seen.UnionWith(active);
                Assert.All(active, p => Assert.InRange(p.transform.position.x, -10f, 17.8f));
                if (i == 0) Assert.Equal(new[] { forward.texture, (Texture)null }, new[] { images[0], back.texture });
                if (i == 0) Assert.Equal(new[] { 1f, 0f }, new[] { forward.canvasRenderer.GetAlpha(), back.canvasRenderer.GetAlpha() });
            }
            Assert.True(seen.Count < spawned, seen.Count + " made for " + spawned + " handed out");
            var xs = tiles.Select(t => t.localPosition.x).OrderBy(x => x).ToArray();
            Assert.InRange(xs[2], 0f, 9.9f);
            Assert.Equal(4f, xs[1] - xs[0], 3);
            Assert.Equal(4f, xs[2] - xs[1], 3);

            Assert.Equal(images[1], back.texture);
            Assert.Equal(new[] { 0f, 1f }, new[] { forward.canvasRenderer.GetAlpha(), back.canvasRenderer.GetAlpha() });
            Run(1.5f);
            Assert.Equal(images[2], forward.texture);
            Assert.Equal(new[] { 1f, 0f }, new[] { forward.canvasRenderer.GetAlpha(), back.canvasRenderer.GetAlpha() });
            Run(1.5f);
            Assert.Equal(images[0], back.texture);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
