/*
 * Checks caption components frame by frame: credit lines that fill and clear pairs of text meshes
 * and then end the scene, a wrapper that breaks a text mesh's text at spaces, the shared subtitle
 * table's handling of lines that arrive close together, and a timed coloured subtitle together
 * with a one-shot trigger that fires only for the hero.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CaptionsTests : LevelTest
    {
        [Fact]
        public void Captions_AppearAndClearInTurnAndTheLastOverCaptionEndsTheScene()
        {
            var camera = Camera.main.gameObject;
            var dark = new GameObject("Mrak");
            dark.AddComponent<MeshRenderer>();
            // The camera is inactive while Mrak is added and filled, so the component starts up
            // only once its fields are set.
            camera.SetActive(false);
            var mrak = camera.AddComponent<Mrak>();
            mrak.Mrak_obj = dark;
            mrak._next_level = "Epilogue";
            camera.SetActive(true);
            var meshes = Enumerable.Range(0, 10).Select(i => new GameObject("Line" + i).AddComponent<TextMesh>()).ToArray();
            // Captions use the meshes in pairs five apart, a name and its line: the first pair
            // shows on meshes 4 and 9 and the next on 0 and 5, each for about three seconds.
            var tit = Spawn<Tit>("Titles", t =>
            {
                t._text = meshes;
                t._start_c = new[] { Color.red, Color.white };
                t._start_n = new[] { "Director", "Writer" };
                t._start_t = new[] { "A. B.", "C. D." };
                t._over_c = new[] { Color.green };
                t._over_n = new[] { "Thanks" };
                t._over_t = new[] { "E. F." };
            });
            Run(0.1f);
            Assert.Equal(new[] { "Director", "A. B." }, new[] { meshes[4].text, meshes[9].text });
            Assert.Equal(Color.red, meshes[0].color);
            Run(3f);
            Assert.Equal(new[] { "Writer", "C. D." }, new[] { meshes[0].text, meshes[5].text });
            Run(3f);
            Assert.All(meshes, m => Assert.Equal("", m.text));

            // Over shows the closing caption; after it Mrak is expected to finish, and Epilogue is
            // loaded about 1.2 s later.
            tit.Over();
            Run(0.1f);
            Assert.Equal("Thanks", meshes[2].text);
            Run(3f);
            Assert.True(mrak.End_b);
            Assert.Equal("", meshes[2].text);
            Run(1.2f);
            Assert.Equal("Epilogue", SceneName);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TextMeshWrapper_WrapsEachNewTextAtTheLastSpaceBeforeItsLimit_AShorterOneToo()
        {
            // With maxLengh 10, "aaaa bbbb cccc dddd" breaks before the space at index 9, the last
            // one within the first ten characters. That space starts the next line, " cccc dddd",
            // which is exactly ten characters and stays whole.
            var wrapper = Spawn<TextMeshWrapper>("Caption", w => { w.gameObject.AddComponent<TextMesh>(); w.maxLengh = 10; });
            var mesh = wrapper.GetComponent<TextMesh>();
            mesh.text = "aaaa bbbb cccc dddd";
            Run(0.1f);
            Assert.Equal("aaaa bbbb\n cccc dddd", mesh.text);
            mesh.text = "ee ffff ggg";
            Run(0.1f);
            Assert.Equal("ee ffff\n ggg", mesh.text);
            // Appending keeps the earlier break and wraps the new tail the same way, while a short
            // text is left as it is.
            mesh.text += " hhhh iiii";
            Run(0.1f);
            Assert.Equal("ee ffff\n ggg hhhh\n iiii", mesh.text);
            mesh.text = "short";
            Run(0.1f);
            Assert.Equal("short", mesh.text);
        }

        [Fact]
        public void SubtitleTable_ANewLinePushesTheShownOneDown_AThirdDuringTheSlideIsShownNextForItsTime()
        {
            ((RectTransform)subtitles.transform.Find("line2")).anchoredPosition = new Vector2(0, 35);
            Run(0.1f);
            // "second" and "the third line" arrive back to back while "first" is still shown; the
            // test expects the third to become the subtitle within 0.6 s and to stay for a further
            // 0.8 s.
            subtitles.SetText("first");
            Run(0.1f);
            subtitles.SetText("second");
            subtitles.SetText("the third line");
            Assert.Equal("first", subtitles.transform.Find("line2").GetComponent<Text>().text);
            Run(0.6f);
            Assert.Equal("the third line", Subtitle);
            Run(0.8f);
            Assert.Equal("the third line", Subtitle);
        }

        [Fact]
        public void Subtitle_ShowsColouredNameAndTextThenHidesAfterItsTime_TitresShowOnceForTheHero()
        {
            var line = Ui("Subtitle").AddComponent<Text>();
            Spawn<Subtitles>("Subtitles", s => Set(s, "m_Text", line));
            // Show wraps the name and the text in separate colour tags and keeps them for the
            // given 0.5 s; they are cleared by 0.6 s.
            Subtitles.instance.Show("Joe", "Run!", 0.5f);
            Assert.Equal("<color=#00FF00>Joe:</color> <color=#FFFFFF>Run!</color>", line.text);
            Run(0.5f);
            Assert.NotEmpty(line.text);
            Run(0.1f);
            Assert.Equal("", line.text);

            var animator = new GameObject("Titres").AddComponent<Animator>();
            var trigger = Spawn<TitresTrigger>("TitresZone", t => { Set(t, "animator", animator); Set(t, "oneShot", true); });
            // An object without the Hero tag leaves the animator untouched. The hero sets Show,
            // and with oneShot the trigger destroys itself within a frame.
            trigger.gameObject.SendMessage("OnTriggerEnter", new GameObject("Dog").AddComponent<BoxCollider>());
            Assert.False(animator.IsTriggerSet("Show"));
            trigger.gameObject.SendMessage("OnTriggerEnter", new GameObject("Hero") { tag = "Hero" }.AddComponent<BoxCollider>());
            Assert.True(animator.IsTriggerSet("Show"));
            Run(0.05f);
            Assert.True(trigger == null);
        }
    }
}
