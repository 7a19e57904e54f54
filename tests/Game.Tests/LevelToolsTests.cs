/*
 * Tests the level tools returned by a probe level: dialog timing, subtitles, stopping sounds and
 * music cross-fades. Tools builds the scene for each test from a speaking mother, a music
 * controller and the level, then runs one short frame so their starts have happened. The
 * assertions sample state at chosen times just before and after each coroutine should end.
 */
using DorvoTec;
using DorvoTec.Scripting;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelToolsTests : SceneTest
    {
        // A line naming its speaker in colour; no term has it, so it shows as written and lasts 0.12 s a character.
        const string Line = "<color=#f00>Speakers/Mom</color>: bag";

        Probe level;
        Animator mother;
        AudioSource first, second;

        ManagerTools Tools()
        {
            // The speaker is named Mom, the speaker that Line's colour tag names, and the tests
            // read the "Speak" flag from its Animator.
            mother = Spawn<Speaker>("Mother", s => { s.gameObject.AddComponent<Animator>(); Set(s, "speakerName", "Mom"); }).GetComponent<Animator>();
            Music();
            level = Spawn<Probe>("Canvas_5475269");
            Run(0.1f);
            return level.GetManagerTools();
        }

        MusicController Music()
        {
            return Spawn<MusicController>("Music", m =>
            {
                // Both clips last 100 s, so neither ends during a test. The start flags make the
                // controller play at once and, in the last test, resume from the profile's saved
                // position.
                Set(m, "musicTracks", new[] { AudioClip.Create("track0", 100f), AudioClip.Create("track1", 100f) });
                Set(m, "firstTrack", first = m.gameObject.AddComponent<AudioSource>());
                Set(m, "secondTrack", second = m.gameObject.AddComponent<AudioSource>());
                Set(m, "volume", 1f);
                Set(m, "autoStart", true);
                Set(m, "playFromSavedPositionOnStart", true);
            });
        }

        [Fact]
        public void ShowDialog_ShowsTheLineAnimatesItsSpeakerAndRaisesTheNextEventWhenItEnds()
        {
            var tools = Tools();
            level.StartCoroutine(tools.ShowDialog(4, Line));
            Run(0.1f);
            Assert.Equal(Line, Subtitle);
            Assert.True(mother.GetBool("Speak"));
            // Line has 37 characters, so it lasts 37 × 0.12 = 4.44 s. At 0.1 + 4.14 = 4.24 s the
            // speaker has stopped but event 4 is still due; 0.3 s more passes 4.44 s.
            Run(Line.Length * 0.12f - 0.3f);
            Assert.Empty(level.events);
            Assert.False(mother.GetBool("Speak"));
            Run(0.3f);
            Assert.Equal(new[] { 4 }, level.events);
            // The dialog plays no one-shot sound on the level's own AudioSource.
            Assert.Empty(level.GetComponent<AudioSource>().oneShots);
        }

        [Fact]
        public void DialogOfLines_WaitsThenShowsEachInTurn_RandomDialogPicksOne_WaitNextEventWaits()
        {
            var tools = Tools();
            string[] lines = { "first line", "the second" };
            level.StartCoroutine(tools.ShowDialog(5, lines, 1f));
            level.StartCoroutine(tools.WaitNextEvent(6, 0.5f));
            // By 0.9 s only the 0.5 s wait has ended and raised 6. The 1 s delay keeps the
            // subtitle empty until the first line appears at 1.1 s.
            Run(0.9f);
            Assert.Equal(new[] { 6 }, level.events);
            Assert.Equal("", Subtitle);
            Run(0.2f);
            Assert.Equal(lines[0], Subtitle);
            // Both lines have 10 characters, so each lasts 1.2 s. Event 5 follows the second line,
            // after event 6.
            Run(1.2f);
            Assert.Equal(lines[1], Subtitle);
            Run(1.2f);
            Assert.Equal(new[] { 6, 5 }, level.events);

            level.StartCoroutine(tools.ShowRandomDialog(7, lines));
            Run(0.1f);
            // Either line may be chosen, so the test checks only that the subtitle is one of them.
            Assert.Contains(Subtitle, lines);
            Run(1.2f);
            Assert.Equal(new[] { 6, 5, 7 }, level.events);
        }

        [Fact]
        public void StopDialogInComics_StopsTheSoundsButTheMusicPlaysOn()
        {
            var tools = Tools();
            var sound = new GameObject("Sound").AddComponent<AudioSource>();
            sound.clip = AudioClip.Create("rain", 100f);
            sound.Play();
            Run(1f);
            level.StartCoroutine(tools.StopDialogInComicsOnly());
            Run(1f);
            Assert.False(sound.isPlaying);
            // The plain sound source stops, while the music controller's first source keeps
            // playing.
            Assert.True(first.isPlaying);
        }

        [Fact]
        public void SubtitlesOff_HideTheTableButTheDialogGoesOn()
        {
            var tools = Tools();
            CoreManager.SetSubsOn(false);
            level.StartCoroutine(tools.ShowDialog(4, Line));
            Run(0.1f);
            // With subtitles off, the line1 text is scaled to zero rather than cleared. The
            // speaker still animates, and event 4 arrives at the usual 4.44 s.
            Assert.Equal(Vector3.zero, subtitles.transform.Find("line1").localScale);
            Assert.True(mother.GetBool("Speak"));
            Run(Line.Length * 0.12f);
            Assert.Equal(new[] { 4 }, level.events);
        }

        [Fact]
        public void Music_CrossFades_HideFonDarkensPausesItAndTheNextSceneResumesFromItsPosition()
        {
            var tools = Tools();
            level.StartCoroutine(tools.OpenFon());
            Run(5f);
            Assert.True(first.isPlaying);
            tools.ToMusicTrack(1);
            // ToMusicTrack(1) loads track1 into the second source and, within 6 s, fades it nearly
            // to full while the first fades almost to silence.
            Run(6f);
            Assert.Equal("track1", second.clip.name);
            Assert.True(second.volume > 0.9f && first.volume < 0.1f);

            level.StartCoroutine(tools.HideFon(2));
            // HideFon(2) raises event 2 between 2.4 s and 2.6 s. It leaves the panel opaque, turns
            // the music down below 0.2 and saves a clip position of about 6 s.
            Run(2.4f);
            Assert.Empty(level.events);
            Run(0.2f);
            Assert.Equal(new[] { 2 }, level.events);
            Assert.Equal(1f, blackPanel.color.a);
            Assert.True(second.volume < 0.2f);
            Assert.Equal(6f, CoreManager.profile.savedAudioClipPosition, 1);

            // A fresh controller picks up the saved 6 s position, and after 0.1 s of play its
            // first source stands at about 6.1 s.
            Music();
            Run(0.1f);
            Assert.Equal(6.1f, first.time, 1);
        }
    }
}
