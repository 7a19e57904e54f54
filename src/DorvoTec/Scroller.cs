/*
 * Scrolls a RectTransform upward at a fixed speed. Play puts the content one parent height below
 * its anchor and moves it up by speed units per second until its y position reaches its own
 * height, then invokes onFinish. Calling Play again restarts from the bottom.
 */
using System;
using System.Collections;
using UnityEngine;

namespace DorvoTec
{
    public class Scroller : MonoBehaviour
    {
        [SerializeField]
        private float speed = 1f;
        [SerializeField]
        private RectTransform parentRect;

        private RectTransform rectTransform;

        public Action onFinish;
        // Use this for initialization
        void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
        }

        public void Play()
        {
            StopAllCoroutines();
            StartCoroutine(PlayCor());
        }

        IEnumerator PlayCor()
        {
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, -(parentRect.rect.height));

            // With speed 100, 900-tall content and a 1080-tall parent, the scroll takes (1080 +
            // 900) / 100 = 19.8 s.
            while (rectTransform.anchoredPosition.y < rectTransform.rect.height)
            {
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x,
                    rectTransform.anchoredPosition.y + speed * Time.deltaTime);

                yield return new WaitForEndOfFrame();
            }

            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
}
