/*
 * Drives one chapter-selection button. Pointer enter and exit set active, which toggles the select
 * outline at once, and Update then eases the outline's _2dxFX_GrayScale amount, the button's scale
 * and its tilt toward the active or idle pose. Refresh shows the button only when _level is in
 * CoreManager.profile.openLevels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DorvoTec
{
    public class ChapterButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private Outline select;
        [SerializeField]
        private int _level;

        private bool _active;
        private _2dxFX_GrayScale grayScale;

        /// <summary>
        /// Reads the grayscale component from the outline's object; Update looks it up again while
        /// it is still null.
        /// </summary>
        void Awake()
        {
            grayScale = select.GetComponent<_2dxFX_GrayScale>();
        }

        void Update()
        {
            if (grayScale != null)
            {
                // Each frame moves Time.deltaTime * 4 of the remaining gap, about 6.7% at 60 fps:
                // toward 0 (full colour) when active and toward 1 (full grey) otherwise.
                grayScale._EffectAmount = Mathf.Lerp(grayScale._EffectAmount, active ? 0 : 1, Time.deltaTime * 4);
            }
            else
            {
                grayScale = select.GetComponent<_2dxFX_GrayScale>();
                grayScale._EffectAmount = Mathf.Lerp(grayScale._EffectAmount, active ? 0 : 1, Time.deltaTime * 4);
            }
            // An active button grows to 1.1 and tilts 4 degrees around Z at the same easing rate.
            transform.localScale = Vector3.Lerp(transform.localScale,
                active ? new Vector3(1.1f, 1.1f, 1.1f) : Vector3.one, Time.deltaTime * 4);
            transform.localRotation = Quaternion.Lerp(transform.localRotation,
                active ? Quaternion.Euler(0, 0, 4) : Quaternion.identity, Time.deltaTime * 4);
        }

        public int level
        {
            get { return _level; }
        }

        public bool active
        {
            get { return _active; }
            set
            {
                _active = value;
                select.enabled = active;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            active = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            active = false;
        }

        public bool enable
        {
            get
            {
                return CoreManager.profile.openLevels.Contains(_level);
            }
        }

        /// <summary>
        /// Deactivates the whole GameObject for locked levels, which also stops its Update.
        /// </summary>
        public void Refresh()
        {
            gameObject.SetActive(enable);
        }
    }
}
