/*
 * Drives a settings panel that works both with Unity UI events and with directional and confirm
 * input. A cursor index walks a fixed array of selectors. While a dropdown is open, up and down
 * change its value instead, and confirm closes it. Widget change handlers only record pending
 * changes, Update enables the accept button whenever any change is pending, and Accept writes
 * language, volume, resolution, quality, vsync and subtitles in one pass. Refresh fills the
 * widgets from the current settings the first time it runs for a menu or diary owner, and
 * afterwards only clears the pending state.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using Gui;
using I2.Loc;
using System;
using System.Linq;

namespace DorvoTec
{
    public class SettingsController : MonoBehaviour
    {

        [SerializeField] private Toggle subs;
        [SerializeField] private Dropdown languages;
        [SerializeField] private Dropdown resolutions;
        [SerializeField] private Toggle vsync;
        [SerializeField] private Dropdown quality;
        [SerializeField] private Slider audioVolume;
        [SerializeField] private Button accept;
        /// <summary>
        /// Order matters here. OnDown stops the cursor at index 5, so navigation needs at least six
        /// entries, and OnHorizontal treats the second-to-last entry as the volume slider.
        /// </summary>
        [SerializeField] private Selector[] selectors;
        [Space(10), SerializeField] private Text volumeValue;

        private MainMenuManager manager;
        private DiaryController controller;

        /// <summary>
        /// Pending-change state read by Update. Each bool means changed since the last refresh or
        /// accept, lang holds a chosen language or null, and the two indexes stay -1 until their
        /// dropdown is moved.
        /// </summary>
        private bool subsChanged;
        private string lang;
        /// <summary>
        /// Kept parallel to the resolution dropdown's options, so a dropdown index is also an index
        /// into this list.
        /// </summary>
        private List<Resolution> resolutionsList = new List<Resolution>();
        private int resolutionIndex = -1;
        private bool vsyncChanged;
        private int qualityIndex = -1;

        private EventSystem eventSystem;

        /// <summary>
        /// -1 means nothing is selected yet. The first OnDown moves it to 0, and OnEnter does
        /// nothing until then.
        /// </summary>
        private int cursorPosition = -1;

        /// <summary>
        /// Non-null while a dropdown opened through OnEnter is showing; it then captures up, down
        /// and confirm input.
        /// </summary>
        private Dropdown openedDropdown = null;
        private bool volumeChanged;


        public void OnDown()
        {
            if (openedDropdown != null) {
                // Steps the open list and clamps to its option range; with 4 options, a value of 3
                // stays 3.
                openedDropdown.value = Mathf.Clamp(openedDropdown.value + 1, 0, openedDropdown.options.Count - 1);
                return;
            }
            // These two checks bound the cursor to 0..5, and moves past either end are ignored.
            if (cursorPosition < 5) {
                cursorPosition++;
                SelectObject();
            }

        }

        public void OnUp()
        {
            if (openedDropdown != null) {
                openedDropdown.value = Mathf.Clamp(openedDropdown.value - 1, 0, openedDropdown.options.Count - 1);
                return;            
            }
            if (cursorPosition > 0) {
                cursorPosition--;
                SelectObject();
            }
        }

        public void OnEnter()
        {
            if (openedDropdown != null) {
                openedDropdown.Hide();
                openedDropdown = null;
                return;
            }
            if (cursorPosition < 0) {
                return;
            }
            // Dispatches on the component found on the selector at the cursor. A toggle is
            // flipped, a dropdown is opened, a slider is left to OnHorizontal, and anything else
            // acts as the confirm button.
            Toggle toggle = selectors[cursorPosition].GetComponent<Toggle>();
            if (toggle) {
                // Any toggle or dropdown used this way sets subsChanged, which is enough for
                // Update to enable the accept button.
                subsChanged = true;
                toggle.isOn = !toggle.isOn;
                return;
            }
            Dropdown dropdown = selectors[cursorPosition].GetComponent<Dropdown>();
            if (dropdown) {
                subsChanged = true;
                dropdown.Show();
                openedDropdown = dropdown;
                return;
            }
            Slider slider = selectors[cursorPosition].GetComponent<Slider>();
            if (slider)
            {
                return;
            }

            // When nothing is pending the button is not interactable, so confirming on it leaves
            // through the menu manager instead.
            if (accept.interactable) {
                Accept();

            } else {

                manager.ReturnToMain();
            }

        }

        private void SelectObject()
        {
            // Clears the event system's own selection, then deselects every selector, so only the
            // one at the cursor remains selected.
            eventSystem.SetSelectedGameObject(null);
            foreach (Selector sel in selectors) {
                sel.DeSelect();
            }
            selectors[cursorPosition].Select();
        }

        private void Update() {
            
            // Evaluated every frame, so the button follows the pending state without each handler
            // having to set it.
            if (volumeChanged || subsChanged || !string.IsNullOrEmpty(lang) || vsyncChanged || resolutionIndex >= 0 || qualityIndex >= 0) {
                accept.interactable = true;
            } else {
                accept.interactable = false;
            }

        }

        public void Refresh(MainMenuManager m)
        {
            eventSystem = FindObjectOfType<EventSystem>();

            // A later call for an already-bound menu keeps the filled widgets and only discards
            // unaccepted changes.
            if (manager != null) {
                accept.interactable = false;
                subsChanged = false;
                lang = null;
                vsyncChanged = false;
                resolutionIndex = -1;
                qualityIndex = -1;
                volumeChanged = false;
                return;
            }
            volumeValue.text = CoreManager.profile.volume.ToString();

            manager = m;
            accept.interactable = false;
            subs.isOn = CoreManager.GetSubsOn();
            languages.ClearOptions();

            foreach (string language in LocalizationManager.GetAllLanguages()) {
                languages.options.Add(new Dropdown.OptionData(language));
            }
            // Selects the current language by its position in the same list the options were built
            // from.
            languages.value = LocalizationManager.GetAllLanguages().FindIndex(s => s.Equals(LocalizationManager.CurrentLanguage));

            languages.RefreshShownValue();
            vsync.isOn = QualitySettings.vSyncCount > 0;
            resolutions.ClearOptions();
            int index = 0;
            resolutionsList.Clear();

            // Only modes at least 768 pixels high are offered. With 1280x720, 1366x768 and
            // 1920x1080 available, the dropdown gets 1366x768 at 0 and 1920x1080 at 1. The index
            // stays 0 if the current mode, compared by value, is not among them.
            for (int i = 0; i < Screen.resolutions.Length; i++) {
                if (Screen.resolutions[i].height < 768) continue;

                resolutions.options.Add(new Dropdown.OptionData(Screen.resolutions[i].width + "x" + Screen.resolutions[i].height + " " + Screen.resolutions[i].refreshRate + "Hz"));
                resolutionsList.Add(Screen.resolutions[i]);

                if (Screen.resolutions[i].Equals(Screen.currentResolution))
                {
                    index = resolutions.options.Count - 1;
                }

            }
            resolutions.value = index;
            quality.ClearOptions();

            foreach (string s in QualitySettings.names) {
                quality.options.Add(new Dropdown.OptionData(s));
            }
            // Picks the current quality level by matching its name against the option texts.
            quality.value = quality.options.FindIndex(s => s.text.Equals(QualitySettings.names[QualitySettings.GetQualityLevel()]));

            // Cleared after the widgets are set, so flags raised by their change callbacks while
            // filling do not count as user changes.
            accept.interactable = false;
            subsChanged = false;
            lang = null;
            vsyncChanged = false;
            resolutionIndex = -1;
            qualityIndex = -1;
            volumeChanged = false;

            audioVolume.value = CoreManager.profile.volume;
        }

        public void Refresh(DiaryController c)
        {
            eventSystem = FindObjectOfType<EventSystem>();

            // If a dropdown is still open, this call only closes it and changes nothing else.
            if (openedDropdown != null) {
                openedDropdown.Hide();
                openedDropdown = null;
                return;
            }

            // Works like the menu overload: once bound to a diary controller, later calls just
            // drop pending changes.
            if (controller != null) {
                accept.interactable = false;
                subsChanged = false;
                lang = null;
                vsyncChanged = false;
                resolutionIndex = -1;
                qualityIndex = -1;
                volumeChanged = false;
                return;
            }
            
            volumeValue.text = CoreManager.profile.volume.ToString();

            controller = c;
            accept.interactable = false;
            subs.isOn = CoreManager.GetSubsOn();
            languages.ClearOptions();

            foreach (string language in LocalizationManager.GetAllLanguages()) {
                languages.options.Add(new Dropdown.OptionData(language));
            }
            languages.value = LocalizationManager.GetAllLanguages().FindIndex(s => s.Equals(LocalizationManager.CurrentLanguage));

            languages.RefreshShownValue();
            vsync.isOn = QualitySettings.vSyncCount > 0;
            resolutions.ClearOptions();
            int index = 0;

            for (int i = 0; i < Screen.resolutions.Length; i++) {
                if (Screen.resolutions[i].height < 768) continue;

                resolutions.options.Add(new Dropdown.OptionData(Screen.resolutions[i].width + "x" + Screen.resolutions[i].height + " " + Screen.resolutions[i].refreshRate + "Hz"));
                resolutionsList.Add(Screen.resolutions[i]);
                if (Screen.resolutions[i].Equals(Screen.currentResolution))
                {
                    index = resolutions.options.Count - 1;
                }

            }
            resolutions.value = index;
            quality.ClearOptions();

            foreach (string s in QualitySettings.names) {
                quality.options.Add(new Dropdown.OptionData(s));
            }
            quality.value = quality.options.FindIndex(s => s.text.Equals(QualitySettings.names[QualitySettings.GetQualityLevel()]));

            accept.interactable = false;
            subsChanged = false;
            lang = null;
            vsyncChanged = false;
            resolutionIndex = -1;
            volumeChanged = false;
            qualityIndex = -1;

            audioVolume.value = CoreManager.profile.volume;
        }

        public void OnSubtitlesChanged()
        {
            subsChanged = true;
        }

        public void OnLanguageChanged(int index)
        {            
            // Reads the dropdown's current value, not the index argument. It maps onto
            // GetAllLanguages because the options were added in that list's order.
            lang = LocalizationManager.GetAllLanguages()[languages.value];
        }

        public void OnScreenResolutionChanged(int index)
        {
            // Stored as a dropdown index, which Accept looks up in resolutionsList.
            resolutionIndex = resolutions.value;
        }

        public void OnVsyncChanged()
        {
            vsyncChanged = true;
        }

        public void OnVolumeChanged()
        {
            volumeChanged = true;
            // Applied at once as a preview, with the slider's 0..100 scaled to the listener's
            // 0..1, so 75 gives 0.75. The profile keeps the old value until Accept.
            volumeValue.text = audioVolume.value.ToString();
            AudioListener.volume = audioVolume.value * 0.01f;
        }

        public void OnQualityChanged(int index)
        {
            // The dropdown index equals the quality level because the options come straight from
            // QualitySettings.names.
            qualityIndex = quality.value;
        }

        public void Accept()
        {
            LocalizationManager.CurrentLanguage = lang;
            // Only a moved slider is copied into the profile and reapplied.
            if (volumeChanged) {
                CoreManager.profile.volume = audioVolume.value;
                AudioListener.volume = CoreManager.profile.volume * 0.01f;
            }

            if (controller != null) {
                controller.ChangeTextControl();
            }
            lang = null;
            // The chosen mode is always applied fullscreen, and only its width and height are
            // passed.
            if (resolutionIndex != -1) {
                Screen.SetResolution(resolutionsList[resolutionIndex].width, resolutionsList[resolutionIndex].height, true);
            }
            if (qualityIndex != -1) {
                QualitySettings.SetQualityLevel(qualityIndex, true);
            }
            // Vsync and subtitles are written on every accept from the current widget state,
            // changed or not. A vSyncCount of 1 syncs every frame, and 0 turns syncing off.
            CoreManager.SetVsyncOn(vsync.isOn);
            QualitySettings.vSyncCount = vsync.isOn ? 1 : 0;
            CoreManager.SetSubsOn(subs.isOn);

            // Only the menu owner is sent back to the main screen.
            if (manager != null) {
                manager.ReturnToMain();
            }
            accept.interactable = false;
        }

        public bool OnHorizontal(int input)
        {           
            // Only the second-to-last selector reacts, and each input unit moves the volume by 5
            // within 0..100. For example, 40 with input 1 gives 45 and a listener volume of 0.45,
            // while 98 with input 1 stops at 100.
            if (cursorPosition == selectors.Length - 2) {
                audioVolume.value = Mathf.Clamp(audioVolume.value + input * 5, 0, 100);
                volumeValue.text = audioVolume.value.ToString();
                volumeChanged = true;
                AudioListener.volume = audioVolume.value * 0.01f;
                return true;
            }

            // False tells the caller this horizontal input was not used here.
            return false;
        }
    }
}
