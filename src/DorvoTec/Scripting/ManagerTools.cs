/*
 * Runs level-script steps as coroutines: fading a black screen panel in or out, playing localized
 * subtitle lines with voice clips, waiting, and fading out audio. Being a plain class, it needs a
 * caller to start each coroutine, and Start must run first to find the panel, the subtitle display
 * and the optional loading text in the scene. Most coroutines end by calling manager.EventAdd with
 * the given event id when a manager is set, so the level manager learns when a step is done; the
 * fade coroutines report only when the panel exists. Speakers can be replaced with ResetSpeakers,
 * and music is paused, cross-faded or left out of audio fades.
 */
using System;
using DorvoTec.Extensions;
using I2.Loc;
using UnityEngine;

using UnityEngine.UI;

namespace DorvoTec.Scripting
{
    public class ManagerTools
    {
        /// <summary>
        /// Alpha change per second for the fades: opening loses 0.2 per second, so a full fade from
        /// black takes 5 s.
        /// </summary>
        private readonly float fadingSpeedModificator = 0.2f;

        private Image panel_black;
        private show_subtitles table_subtitle;

        private ManagerLvlBase manager;
        private AudioSource voiceSource;
        private Speaker[] speakers;

        private Text textLoading;
        private MusicController musicController;

        public ManagerTools(ManagerLvlBase manager, AudioSource voiceSource, Speaker[] speakers, MusicController musicController)
        {
            this.manager = manager;
            this.voiceSource = voiceSource;
            this.speakers = speakers;
            this.musicController = musicController;
            }

        public void ResetSpeakers(Speaker[] speakers)
        {
            this.speakers = speakers;
        }

        public void ToMusicTrack(int track)
        {
            musicController.CrossFadeTo(track, false);
        }

        /// <summary>
        /// Returns this so construction and lookup can be chained; the panel and subtitle objects
        /// must exist under these names, while LoadingText is optional and is faded out over 0.2 s
        /// of unscaled time.
        /// </summary>
        public ManagerTools Start()
        {
            panel_black = GameObject.Find("Panel254").GetComponent<Image>();
            table_subtitle = GameObject.Find("subtitles65").GetComponent<show_subtitles>();
            if (GameObject.Find("LoadingText") != null)
            {
                textLoading = GameObject.Find("LoadingText").GetComponent<Text>();
                textLoading.CrossFadeAlpha(0, 0.2f, true);
            }
            return this;
        }



        public AudioSource GetAudioSourceForOneShot()
        {
            return voiceSource;
        }

        public Image GetFon()
        {
            return panel_black;
        }

        /// <summary>
        /// Forces the panel to opaque black first, then lowers alpha each frame until it reaches 0;
        /// the event id is optional and reported only when given.
        /// </summary>
        public System.Collections.IEnumerator OpenFon(int? idIvent = null)
        {
            if (panel_black != null)
            {
                panel_black.color = Color.black;

                Color fonColor = panel_black.color;
                while (fonColor.a > 0)
                {
                    yield return null;
                    fonColor.a -= fadingSpeedModificator * Time.deltaTime;
                    if (fonColor.a < 0)
                    {
                        fonColor.a = 0;
                    }
                    panel_black.color = fonColor;
                }
                if (manager != null && idIvent.HasValue)
                {
                    manager.EventAdd(idIvent.Value);
                }
            }
        }

        public System.Collections.IEnumerator ShowDialog(int idIvent, string dialog)
        {
            // The localized phrase is used for speaker matching and timing, while the subtitle
            // display receives the key itself.
            string phrase = ScriptLocalization.Get(dialog);
            table_subtitle.SetText(dialog);

            // Voice clips are found by key: "Subtitles/Intro/Line1" becomes "Intro_Line1", loaded
            // from Resources under Voices.
            string audioFileName = dialog.Replace("Subtitles/", string.Empty).Replace('/', '_');
            AudioClip audioClip = (AudioClip)Resources.Load("Voices/" + audioFileName);

            if (audioClip != null)
            {
                // Updated only when a clip is found, so GetLastTextLength can still hold the
                // length of an earlier voiced line.
                lastTextLength = audioClip.length;
                voiceSource.PlayOneShot(audioClip);
            }

            // Without a clip, duration comes from the localized text at 0.12 s per character: a
            // 50-character line waits 6 s.
            float time_sleep = audioClip != null ? audioClip.length : (ScriptLocalization.Get(dialog).Length * 0.12f);

            // Only lines containing a closing color tag look for a speaker; here the first speaker
            // whose name appears in the phrase animates for the line's duration and the search
            // stops.
            if (phrase.Contains("</color>"))
            {
                foreach (Speaker speaker in speakers)
                {
                    if(speaker == null)
                    {
                        continue;
                    }
                    if (phrase.Contains(speaker.GetName()) && !object.Equals(speaker.gameObject, null))
                    {
                        speaker.Speak(time_sleep);
                        break;
                    }
                }
            }

            yield return new WaitForSeconds(time_sleep);
            if (manager != null)
            {
                manager.EventAdd(idIvent);
            }
        }
        public System.Collections.IEnumerator ShowDialog(int idIvent, string[] dialog,float waitTime = 0.0f, float additionalSleepTime = 0.4f)
        {
            // Lines play one after another after the initial wait; each line's wait comes from its
            // own clip or text.
            yield return new WaitForSeconds(waitTime);
            foreach (string dialogItem in dialog)
            {
                string phrase = ScriptLocalization.Get(dialogItem);
                table_subtitle.SetText(dialogItem);

                string audioFileName = dialogItem.Replace("Subtitles/", string.Empty).Replace('/', '_');
                AudioClip audioClip = (AudioClip)Resources.Load("Voices/" + audioFileName);

                if (audioClip != null)
                {
                    lastTextLength = audioClip.length;
                    voiceSource.PlayOneShot(audioClip);
                }
                // The extra pause applies only to voiced lines: a 2.5 s clip with the default 0.4
                // waits 2.9 s, while unvoiced lines use 0.12 s per character alone.
                float time_sleep = audioClip != null ? audioClip.length + additionalSleepTime : (ScriptLocalization.Get(dialogItem).Length * 0.12f);

                if (phrase.Contains("</color>"))
                {
                    foreach (Speaker speaker in speakers)
                    {
                        if(speaker == null)
                            continue;
                        // Unlike the single-line version, every matching speaker is animated, not
                        // just the first.
                        if (phrase.Contains(speaker.GetName()) && !object.Equals(speaker.gameObject, null))
                        {
                            speaker.Speak(time_sleep);
                        }
                    }
                }

                yield return new WaitForSeconds(time_sleep);
            }

            // The event id is reported once, after the last line.
            if (manager != null)
            {
                manager.EventAdd(idIvent);
            }
        }

        public System.Collections.IEnumerator ShowRandomDialog(int idEvent, string[] dialog)
        {
            // Range with integer arguments excludes the upper bound, so the index covers every
            // entry; an empty array makes the lookup throw.
            int show_dialog = UnityEngine.Random.Range(0, dialog.Length);
            string phrase = ScriptLocalization.Get(dialog[show_dialog]);
            table_subtitle.SetText(dialog[show_dialog]);

            string audioFileName = dialog[show_dialog].Replace("Subtitles/", string.Empty).Replace('/', '_');
            AudioClip audioClip = (AudioClip)Resources.Load("Voices/" + audioFileName);

            if (audioClip != null)
            {
                lastTextLength = audioClip.length;
                voiceSource.PlayOneShot(audioClip);
            }
            float time_sleep = audioClip != null ? audioClip.length : (ScriptLocalization.Get(dialog[show_dialog]).Length * 0.12f);

            if (phrase.Contains("</color>"))
            {
                foreach (Speaker speaker in speakers)
                {
                    if (speaker == null)
                        continue;
                    if (phrase.Contains(speaker.GetName()) && !object.Equals(speaker.gameObject, null))
                    {
                        speaker.Speak(time_sleep);
                    }
                }
            }

            yield return new WaitForSeconds(time_sleep);
            if (manager != null)
            {
                manager.EventAdd(idEvent);
            }
        }


        /// <summary>
        /// Length in seconds of the most recent voice clip played by any dialog coroutine.
        /// </summary>
        private float lastTextLength;

        public float GetLastTextLength()
        {
            return lastTextLength;
        }

        public System.Collections.IEnumerator WaitNextEvent(int idEvent, float time_wait)
        {
            yield return new WaitForSeconds(time_wait);
            if (manager != null)
            {
                manager.EventAdd(idEvent);
            }
        }

        public System.Collections.IEnumerator HideFon(int idIvent, bool fast = false)
        {
            if (panel_black != null)
            {
                // Starts from the panel's current alpha, so a partly faded panel finishes sooner.
                Color fon_color = panel_black.color;

                if (musicController != null)
                {
                    musicController.Pause();
                }
                if (textLoading != null)
                {
                    textLoading.CrossFadeAlpha(1, 0.3f, true);
                }

                while (fon_color.a < 1f)
                {
                    yield return null;
                    // The rate is doubled here to 0.4 per second, so a full fade takes 2.5 s, or
                    // about 0.56 s when fast multiplies it by 4.5.
                    fon_color.a += (fast ? 4.5f : 1f) * fadingSpeedModificator * 2 * Time.deltaTime;
                    if (fon_color.a > 1f)
                    {
                        fon_color.a = 1;
                    }
                    panel_black.color = fon_color;
                }

                if (manager != null)
                {
                    manager.EventAdd(idIvent);
                }
            }
        }

        public System.Collections.IEnumerator HideFonDelayed(int idIvent, float delay, bool fast = false)
        {
            yield return new WaitForSeconds(delay);
            if (panel_black != null)
            {
                Color fon_color = panel_black.color;

                if (musicController != null)
                {
                    musicController.Pause();
                }
                if (textLoading != null)
                {
                    textLoading.CrossFadeAlpha(1, 0.3f, true);
                }

                while (fon_color.a < 1f)
                {
                    yield return null;
                    // Without the doubling used in HideFon, this fade runs at 0.2 per second: 5 s
                    // in full, or about 1.1 s when fast.
                    fon_color.a += (fast ? 4.5f : 1f) * fadingSpeedModificator * Time.deltaTime;
                    if (fon_color.a > 1f)
                    {
                        fon_color.a = 1;
                    }
                    panel_black.color = fon_color;
                }

                if (manager != null)
                {
                    manager.EventAdd(idIvent);
                }
            }
        }

        public System.Collections.IEnumerator StopDialogInComicsOnly()
        {
            // Sources are collected once, so any created during the fade are not affected; music
            // sources are skipped throughout.
            AudioSource[] allSources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
            // The loop ends on the voice source's volume alone; at 2 per second a source at full
            // volume drops below 0.1 in about 0.45 s.
            while (voiceSource.volume > 0.1f)
            {
                foreach (AudioSource source in allSources)
                {
                    if (musicController.IsMusicSource(source))
                        continue;

                    source.volume -= Time.deltaTime * 2f;
                }
                yield return new WaitForEndOfFrame();
            }
            foreach (AudioSource source in allSources)
            {
                if (musicController.IsMusicSource(source))
                    continue;
                // Each faded source is stopped and its volume reset to 1, so later playback starts
                // at full volume.
                source.Stop();
                source.volume = 1f;
            }
        }

        public System.Collections.IEnumerator OpenFonDelayed(int idEvent, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (panel_black != null)
            {
                // Same fade as OpenFon, but it starts after a delay and always reports its event
                // id.
                panel_black.color = Color.black;

                Color fonColor = panel_black.color;
                while (fonColor.a > 0)
                {
                    yield return null;
                    fonColor.a -= fadingSpeedModificator * Time.deltaTime;
                    if (fonColor.a < 0)
                    {
                        fonColor.a = 0;
                    }
                    panel_black.color = fonColor;
                }
                if (manager != null)
                {
                    manager.EventAdd(idEvent);
                }
            }
        }

        public void SetMusicVolume(float f)
        {
            musicController.SetVolume(f);
        }

        
    }
}
