/*
 * Plays the act intro shown before a level loads. Anim fills in the act picture, the localized
 * title and the Roman act number from a LevelInfo, and starts a random music clip. It also puts
 * the level's description clip on this object's AudioSource, resets the blur and marks the intro
 * as playing. While the intro plays, the first key press starts a fade that lowers both audio
 * sources and darkens the hide overlay, then invokes the onFinish callback passed to Anim. Blur
 * eases the blur material's _Size toward a target.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using TMPro;
using UnityEngine.Video;
using System;

namespace DorvoTec
{
    public class LevelAnimator : MonoBehaviour
    {
        [SerializeField, Header("References")]
        private Image image;

        [SerializeField]
        private Image delimiter;
        [SerializeField]
        private Image blur;
        [SerializeField]
        private Text text;
        [SerializeField]
        private TextMeshProUGUI textPro;
        [SerializeField]
        private Text numberActText;
        [SerializeField]
        private Text labelActText;
        [SerializeField]
        private VideoPlayer movie;
        [SerializeField]
        private RawImage movieImage;
        [SerializeField]
        private Image hide;
        [SerializeField]
        private AudioSource musicPlayer;
        [SerializeField]
        private AudioClip[] music;

        private LevelInfo lvl;
        /// <summary>
        /// Callback run once the fade-out ends; MainMenuManager passes the actual level load here.
        /// </summary>
        private Action onFinish;

        [Space(), Header("Settings")]
        [SerializeField]
        private float delayBeforeBlur = 2f;

        public void Anim(LevelInfo lvl, Action onFinish = null)
        {
            this.lvl = lvl;
            // From here on, any key press in Update ends the intro.
            playing = true;
            this.onFinish = onFinish;

            GetComponent<Animator>().enabled = true;

            image.sprite = lvl.actSprite;
            // The title uses the localization term "Acts/l" plus the level number, for example
            // "Acts/l3" for level 3.
            text.text = ScriptLocalization.Get("Acts/l" + lvl.lvl);

            // Integer Random.Range excludes the upper bound, so any index from 0 to music.Length -
            // 1 can be picked; music must not be empty.
            musicPlayer.clip = music[UnityEngine.Random.Range(0, music.Length)];
            musicPlayer.Play();
            GetComponent<AudioSource>().clip = lvl.description;

            numberActText.text = ArabicToLatin(lvl.lvl);

            // Blur is reset to zero so that later Blur calls ease up from an unblurred image.
            blur.material.SetFloat("_Size", 0);
        }

        private bool isAnimating;

        private Coroutine animCor;
        private Coroutine playCor;

        private IEnumerator DelayedSetData()
        {
            yield return new WaitForSeconds(1f);

            image.sprite = lvl.actSprite;
            text.text = ScriptLocalization.Get("Acts/l" + lvl.lvl);
        }


        private bool waitingText;
        private bool playing;

        private void Update()
        {
            if (playing)
            {
                // playing is cleared on the first key press, so the fade coroutine starts only
                // once per Anim call.
                if (Input.anyKeyDown)
                {
                    playing = false;
                    StartCoroutine(AudioFadeOff());
                }
            }
        }

        /// <summary>
        /// Gives Roman numerals for 1 to 10; 0 also gives "I", and any other value gives an empty
        /// string.
        /// </summary>
        private string ArabicToLatin(int i)
        {
            switch (i)
            {
                case 0:
                    return "I";
                case 1:
                    return "I";
                case 2:
                    return "II";
                case 3:
                    return "III";
                case 4:
                    return "IV";
                case 5:
                    return "V";
                case 6:
                    return "VI";
                case 7:
                    return "VII";
                case 8:
                    return "VIII";
                case 9:
                    return "IX";
                case 10:
                    return "X";
                default:
                    return string.Empty;
            }
        }

        public void Blur(float value)
        {
            StartCoroutine(BlurCoroutine(value));
        }

        IEnumerator AudioFadeOff()
        {
            AudioSource source = GetComponent<AudioSource>();
            // Runs until the description volume drops to 0.1. From 1.0 at half a unit per second
            // this takes 1.8 s, during which the music loses 0.6 and the overlay lerps toward
            // black. onFinish runs then, without waiting for full silence.
            while (source.volume > 0.1f)
            {
                source.volume -= Time.deltaTime / 2f;
                musicPlayer.volume -= Time.deltaTime / 3f;
                hide.color = Color.Lerp(hide.color, Color.black, Time.deltaTime * 1.5f);
                yield return new WaitForEndOfFrame();
            }

            if (onFinish != null)
            {
                onFinish();
            }
        }

        IEnumerator BlurCoroutine(float value)
        {
            // Loops until Mathf.Approximately treats _Size as equal to the target; Lerp by
            // deltaTime * 2 shrinks the gap every frame.
            while (!Mathf.Approximately(blur.material.GetFloat("_Size"), value))
            {
                blur.material.SetFloat("_Size", Mathf.Lerp(blur.material.GetFloat("_Size"), value, Time.deltaTime * 2f));
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
