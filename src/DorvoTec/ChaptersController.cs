/*
 * Drives a grid of chapter buttons for keyboard and mouse. It keeps one selected index and flags
 * that button active. Move steps the selection by one index horizontally or two vertically,
 * landing only on buttons that are active in the hierarchy. While input is cursor-key driven,
 * Update eases the scroll view toward a target position. Profile updates refresh every button
 * while the component is enabled, and Select reports the chosen button's level through onSelect.
 * Start must run first so that the flags are cleared before the setter begins tracking the
 * selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;

namespace DorvoTec
{
    public class ChaptersController : MonoBehaviour
    {
        [SerializeField]
        private List<ChapterButton> chapters;

        [SerializeField]
        private ScrollRect scroll;

        [SerializeField]
        private ParticleSystem particleSystem;

        /// <summary>
        /// Target for the scroll view's vertical normalized position; Move shifts it by 0.22 per
        /// two-index step and Update clamps and eases toward it.
        /// </summary>
        private float desiredScrollPos;

        private int _selectIndex;

        /// <summary>
        /// The setter unflags the previously selected button before flagging the new one, so the
        /// value must be a valid index into chapters; Move checks bounds before assigning.
        /// </summary>
        private int selectIndex
        {
            get
            {
                return _selectIndex;
            }
            set
            {
                chapters[selectIndex].active = false;
                _selectIndex = value;
                chapters[selectIndex].active = true;
            }
        }

        /// <summary>
        /// Paired with OnDisable, so a disabled controller receives no profile refreshes.
        /// </summary>
        private void OnEnable()
        {
            CoreManager.onProfileUpdate += Refresh;
        }

        private void OnDisable()
        {
            CoreManager.onProfileUpdate -= Refresh;
        }

        public void PlayParticles(bool play)
        {
            if (play)
            {
                particleSystem.Play(true);
            }
            else
            {
                particleSystem.Stop(true);
            }
        }

        private void Start()
        {
            // The selectIndex setter only unflags the previous selection, so every flag is cleared
            // here first; otherwise flags set beforehand would stay on.
            for (int i = 0; i < chapters.Count; i++)
            {
                chapters[i].active = false;
            }
            selectIndex = 0;
            // Start from the current scroll position so the first eased Update does not jump the
            // view.
            desiredScrollPos = scroll.verticalNormalizedPosition;
            Refresh();
        }

        private ChapterButton GetSelect()
        {
            return chapters[selectIndex];
        }

        public void Refresh()
        {
            for (int i = 0; i < chapters.Count; i++)
            {
                chapters[i].Refresh();
            }
        }

        /// <summary>
        /// Used for mouse picks: it changes the selection and reports it at once, whereas Move only
        /// changes the selection.
        /// </summary>
        public void SelectMouse(int num)
        {
            selectIndex = num;
            Select();
        }

        /// <summary>
        /// Buttons sit two per row: Left and Right step by one index, Up and Down by two, each only
        /// onto a button active in the hierarchy. Right past the end or onto an inactive button
        /// wraps to index 0 if that button is active. Left from index 0 or onto an inactive button
        /// jumps to the last button of the leading active run.
        /// </summary>
        public void Move(Direction dir)
        {
            switch (dir)
            {
                case Direction.Right:
                    if (selectIndex + 1 < chapters.Count && chapters[selectIndex + 1].gameObject.activeInHierarchy)
                    {
                        selectIndex = Mathf.Clamp(selectIndex + 1, 0, chapters.Count - 1);
                    }
                    else if (chapters[0].gameObject.activeInHierarchy)
                    {
                        selectIndex = 0;
                    }
                    break;
                case Direction.Left:
                    if (selectIndex - 1 >= 0 && chapters[selectIndex - 1].gameObject.activeInHierarchy)
                    {
                        selectIndex = Mathf.Clamp(selectIndex - 1, 0, chapters.Count - 1);
                    }
                    else
                    {
                        selectIndex = LastEnable();
                    }
                    break;
                case Direction.Up:
                    if (selectIndex - 2 >= 0 && chapters[selectIndex - 2].gameObject.activeInHierarchy)
                    {
                        selectIndex = Mathf.Clamp(selectIndex - 2, 0, chapters.Count - 1);
                        // Moving up a row raises the scroll target by 0.22; from 0.5 it becomes
                        // 0.72, and Update clamps and eases toward it.
                        desiredScrollPos = desiredScrollPos + 0.22f;
                    }
                    break;
                case Direction.Down:
                    // If the row below is missing or inactive, Down jumps to the last button of
                    // the leading active run, and the scroll target stays unchanged.
                    if (selectIndex + 2 < chapters.Count && chapters[selectIndex + 2].gameObject.activeInHierarchy)
                    {
                        selectIndex = Mathf.Clamp(selectIndex + 2, 0, chapters.Count - 1);
                        desiredScrollPos = desiredScrollPos - 0.22f;
                    }
                    else
                    {
                        selectIndex = LastEnable();
                    }
                    break;
            }
        }

        private void Update()
        {
            if (InputManager.cursorKeysDriven)
            {
                // Clamping the stored target keeps repeated Up or Down presses past the ends from
                // pushing it outside the scroll range.
                desiredScrollPos = Mathf.Clamp(desiredScrollPos, 0f, 1f);
                // Lerp by deltaTime * 2 covers about 3.3% of the remaining distance per frame at
                // 60 fps, giving an eased approach. When input is not cursor-key driven, the
                // scroll position is left alone.
                scroll.verticalNormalizedPosition = Mathf.Lerp(scroll.verticalNormalizedPosition, desiredScrollPos, Time.deltaTime * 2f);
            }
        }

        /// <summary>
        /// Returns the last index of the unbroken run of active buttons that starts at index 0; for
        /// active states [yes, yes, yes, no, yes] it returns 2. It returns 0 if index 0 is inactive
        /// or the list is empty.
        /// </summary>
        private int LastEnable()
        {
            int toReturn = 0;
            for (int i = 0; i < chapters.Count; i++)
            {
                if (chapters[i].gameObject.activeInHierarchy)
                {
                    toReturn = i;
                }
                else
                {
                    break;
                }
            }
            return toReturn;
        }

        public Action<int> onSelect;

        public void Select()
        {
            // Nothing is reported when no listener is attached or the selected button is hidden in
            // the hierarchy.
            if (onSelect != null && GetSelect().gameObject.activeInHierarchy)
            {
                onSelect(GetSelect().level);
            }
        }
    }
}
