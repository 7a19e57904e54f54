/*
 * Cross-fades a slideshow of textures between two stacked RawImages, with one image visible at a
 * time. A coroutine waits refreshPeriod, loads the next texture into the hidden image and fades
 * the two images in opposite directions over fadeTime. It then waits fadeTime before the next
 * cycle. activeFirst records which image is visible, and currentIndex records which texture it
 * shows, wrapping to 0 after the last. Initialize makes both images transparent and loads the
 * first texture; SetActive then fades in and starts cycling, or fades out and stops.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DorvoTec
{
    public class ImageFadeSwitcher : MonoBehaviour
    {
        #region Declarations

        /// <summary>
        /// When set, Start initializes and begins cycling; otherwise SetImages and SetActive must
        /// be called from outside.
        /// </summary>
        [SerializeField]
        private bool autoStart = true;
        [SerializeField]
        private float refreshPeriod;
        [SerializeField]
        private float fadeTime;
        [SerializeField]
        private float appearTime;
        [SerializeField]
        private RawImage forwardImage;
        [SerializeField]
        private RawImage backImage;
        [SerializeField]
        private Texture placeholder;
        [SerializeField]
        private Texture[] images;

        /// <summary>
        /// Index into images of the texture on the currently visible image.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// True while forwardImage is the visible one, so the next Switch loads its texture into
        /// backImage.
        /// </summary>
        private bool activeFirst = true;

        /// <summary>
        /// Cached yields built by SetWaiters from refreshPeriod and fadeTime; they must be rebuilt
        /// whenever either value changes.
        /// </summary>
        private WaitForSeconds wait;
        private WaitForSeconds waitAnim;
        #endregion

        /// <summary>
        /// Runs when inspector values change. It raises periods below 0.001 to 0.1 so no wait is
        /// effectively zero, rebuilds the waiters, and previews the first two textures with the
        /// forward image opaque and the back image hidden.
        /// </summary>
        private void OnValidate()
        {
            if (refreshPeriod < 0.001f)
            {
                refreshPeriod = 0.1f;
            }

            if (fadeTime < 0.001f)
            {
                fadeTime = 0.1f;
            }

            SetWaiters();

            if (images.Length >= 1 && forwardImage != null)
            {
                forwardImage.texture = images[0];
            }
            if (images.Length >= 2 && backImage != null)
            {
                backImage.texture = images[1];
            }

            if (forwardImage != null)
            {
                // A duration of 0 applies the alpha immediately instead of fading.
                forwardImage.CrossFadeAlpha(1f, 0, true);
            }
            if (backImage != null)
            {
                backImage.CrossFadeAlpha(0, 0, true);
            }
        }

        private void SetWaiters()
        {
            wait = new WaitForSeconds(refreshPeriod);
            waitAnim = new WaitForSeconds(fadeTime);
        }

        private void Initialize()
        {
            // Both images start fully transparent; SetActive fades the visible one in afterwards.
            if (forwardImage != null)
            {
                forwardImage.CrossFadeAlpha(0, 0, true);
            }
            if (backImage != null)
            {
                backImage.CrossFadeAlpha(0, 0, true);
            }

            SetWaiters();

            if (images != null && images.Length > 0)
            {
                if (forwardImage != null)
                {
                    forwardImage.texture = images[0];
                    // Marks the forward image as the visible one, matching the texture just
                    // assigned to it.
                    activeFirst = true;
                }
                else
                {
                    Debug.LogWarning("Non-attached forward-image!");
                }
            }
            else
            {
                forwardImage.texture = placeholder;
            }
        }


        /// <summary>
        /// Back-to-forward switching
        /// </summary>
        private void Switch()
        {
            // Advances with wrap-around: with 3 images the index runs 0, 1, 2, 0.
            if (currentIndex + 1 < images.Length)
            {
                currentIndex++;
            }
            else
            {
                currentIndex = 0;
            }

            // The new texture goes into whichever image is hidden. The visible image then fades
            // out while the hidden one fades in, and activeFirst flips.
            if (activeFirst)
            {
                backImage.texture = images[currentIndex];
                forwardImage.CrossFadeAlpha(0, fadeTime, false);
                backImage.CrossFadeAlpha(1, fadeTime, false);
                activeFirst = false;
            }
            else
            {
                forwardImage.texture = images[currentIndex];
                backImage.CrossFadeAlpha(0, fadeTime, false);
                forwardImage.CrossFadeAlpha(1, fadeTime, false);
                activeFirst = true;
            }
        }

        /// <summary>
        /// Cycles only with at least two textures and both images assigned; otherwise it ends at
        /// once. Each cycle takes refreshPeriod plus fadeTime, so 3 s and 1 s give a new image
        /// every 4 s.
        /// </summary>
        private IEnumerator Autoswitch()
        {
            if (images.Length > 1)
            {
                if (forwardImage != null && backImage != null)
                {
                    while (true)
                    {
                        yield return wait;
                        Switch();
                        yield return waitAnim;
                    }
                }
                else
                {
                    Debug.LogWarning("Non-attached image components");
                }
            }
        }

        private void Start()
        {
            if (autoStart)
            {
                Initialize();
                // autoStart is already known to be true here, so this call always activates.
                SetActive(autoStart);
            }
        }

        /// <summary>
        /// Stores the caller's array reference as is; Initialize resets the images, but cycling
        /// resumes only on SetActive(true).
        /// </summary>
        public void SetImages(ref Texture[] newImages)
        {
            images = newImages;
            Initialize();
        }

        public void SetActive(bool value)
        {
            if (images != null && images.Length > 0)
            {
                if (value)
                {
                    if (activeFirst)
                    {
                        forwardImage.CrossFadeAlpha(1f, appearTime, false);
                    }
                    else
                    {
                        // With a single texture the back image is faded to transparent rather than
                        // shown.
                        backImage.CrossFadeAlpha(images.Length == 1 ? 0f : 1f, appearTime, false);
                    }
                    // Stopping first keeps a repeated SetActive(true) from running two switch
                    // loops at the same time.
                    StopAllCoroutines();
                    StartCoroutine(Autoswitch());
                }
                else
                {
                    StopAllCoroutines();
                    forwardImage.CrossFadeAlpha(0, appearTime, false);
                    backImage.CrossFadeAlpha(0, appearTime, false);
                }
            }
            else
            {
                // With no textures, the placeholder is shown on the forward image.
                forwardImage.CrossFadeAlpha(1, appearTime, false);
                forwardImage.texture = placeholder;
            }
        }
    }
}
