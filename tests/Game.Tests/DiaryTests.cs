/*
 * Builds a diary pause menu from UI pieces and drives it with key taps, checking pause, the items
 * journal, settings saving and leaving the game. BuildDiary wires a Book of five papers and its
 * DiaryController with page numbers, six menu selectors and five end selectors. It also wires a
 * SettingsController page whose controls are bound to private fields by name, plus two journal
 * items. Scene loads are recorded in loaded. ProbeLevel gives the camera a ManagerLvlBase whose
 * EventAdd and LoadNextLevel do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using DorvoTec;
using DorvoTec.Scripting;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DiaryTests : LevelTest
    {
        class ProbeLevel : ManagerLvlBase
        {
            public override void EventAdd(int id) { }
            public override void LoadNextLevel() { }
        }

        DiaryController diary;
        Book book;
        Selector[] selectors;
        SettingsController settings;
        Toggle subs;
        readonly List<string> loaded = new List<string>();

        /// <summary>
        /// This uses the same inactive-then-active order as the diary object, so the control's
        /// activation runs only after AddComponent returns.
        /// </summary>
        static T Control<T>(string name, Transform parent) where T : Component
        {
            var go = Ui(name, parent);
            go.SetActive(false);
            var c = go.AddComponent<T>();
            go.SetActive(true);
            return c;
        }

        static Selector Entry(string name, Transform parent)
        {
            var go = Ui(name, parent);
            var s = go.AddComponent<Selector>();
            s.selectImage = Ui("Highlight", go.transform).AddComponent<Image>();
            return s;
        }

        // The diary: a book of 5 papers (menu, settings, items, second menu, last), its entries, the settings page and two journal items.
        ItemViewBehaviour[] BuildDiary()
        {
            Camera.main.gameObject.AddComponent<ProbeLevel>();
            var page = Ui("SettingsPage").transform;
            settings = page.gameObject.AddComponent<SettingsController>();
            var controls = new Component[] { subs = Control<Toggle>("Subtitles", page), Control<Dropdown>("Language", page), Control<Dropdown>("Resolution", page),
                Control<Toggle>("Vsync", page), Control<Slider>("Volume", page), Control<Button>("Accept", page) };
            // Each private field name is paired with its control's index in controls, so the order
            // of that array must match these indices.
            foreach (var (field, i) in new[] { ("subs", 0), ("languages", 1), ("resolutions", 2), ("vsync", 3), ("audioVolume", 4), ("accept", 5) })
                Set(settings, field, controls[i]);
            Set(settings, "quality", Control<Dropdown>("Quality", page));
            Set(settings, "volumeValue", Ui("VolumeValue", page).AddComponent<Text>());
            // Every control also gets a Selector with its own highlight Image, in the same order
            // as controls.
            Set(settings, "selectors", controls.Select(c => { var s = c.gameObject.AddComponent<Selector>(); s.selectImage = Ui("Highlight", c.transform).AddComponent<Image>(); return s; }).ToArray());
            // Toggling the subtitles control calls OnSubtitlesChanged; the first test relies on
            // this to flip and save subsOn.
            subs.onValueChanged.AddListener(on => settings.OnSubtitlesChanged());

            var items = new[] { "knife", "badge" }.Select(name =>
            {
                var item = Ui(name);
                Ui("Image", item.transform).AddComponent<_2dxFX_Color>();
                Ui("Name", item.transform).AddComponent<Localize>();
                var view = item.AddComponent<ItemViewBehaviour>();
                Set(view, "itemNameKey", name);
                return view;
            }).ToArray();

            var go = Ui("Diary");
            go.SetActive(false);
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            book = go.AddComponent<Book>();
            book.paperCount = 5;
            book.RightArraw = Ui("Right").AddComponent<Image>();
            book.LeftArraw = Ui("Left").AddComponent<Image>();
            go.AddComponent<AutoFlip>().ControledBook = book;
            diary = go.AddComponent<DiaryController>();
            // The page numbers run from MENU_PAGE 1 to LAST_PAGE 5, matching paperCount 5.
            Set(diary, "MENU_PAGE", 1);
            Set(diary, "SETTINGS_PAGE", 2);
            Set(diary, "ITEMS_PAGE", 3);
            Set(diary, "SECOND_MENU_PAGE", 4);
            Set(diary, "LAST_PAGE", 5);
            Set(diary, "background", Ui("DiaryBack").AddComponent<Image>());
            Set(diary, "settingsController", settings);
            Set(diary, "selectors", selectors = Enumerable.Range(0, 6).Select(i => Entry("Entry" + i, go.transform)).ToArray());
            Set(diary, "selectorsEnd", Enumerable.Range(0, 5).Select(i => Entry("EndEntry" + i, go.transform)).ToArray());
            Set(diary, "scrollDesc", go.AddComponent<ScrollRect>());
            Set(diary, "control", Ui("Control").AddComponent<Text>());
            Set(diary, "controlBack", Ui("ControlBack").AddComponent<Image>());
            Set(diary, "controlValue", "control");
            // Every loaded scene name is appended to loaded, so the restart check can count loads.
            Engine.SceneLoaded += loaded.Add;
            // The diary stays inactive through the first run and starts only when activated, after
            // the rest of the scene has run once.
            Run(0.1f);
            go.SetActive(true);
            Run(0.1f);
            return items;
        }

        /// <summary>
        /// Each key gets 1.2 s of run time before the next tap.
        /// </summary>
        void Keys(params KeyCode[] keys) { foreach (var k in keys) { Tap(k); Run(1.2f); } }

        [Fact]
        public void Diary_PausesShowsTheJournalSavesSettingsAndLeaves()
        {
            // Only knife is stored as owned, so badge must show the ItemsJournal/notFound term.
            PlayerPrefs.SetString(Inventory.KEY_ITEMS, "knife");
            var items = BuildDiary();
            Keys(KeyCode.Escape);
            // Escape opens the diary and pauses time to 0. The owned knife's image has its color
            // effect disabled and its name term is ItemsJournal/knife.
            Assert.Equal(0f, Time.timeScale);
            Assert.False(items[0].GetComponentInChildren<_2dxFX_Color>().enabled);
            Assert.Equal("ItemsJournal/knife", items[0].GetComponentInChildren<Localize>().Term);
            Assert.Equal("ItemsJournal/notFound", items[1].GetComponentInChildren<Localize>().Term);

            Text label = null;
            var highlighter = Spawn<ButtonTextHighlighter>("Highlighter", h => { Set(h, "m_TargetColor", Color.red); label = Ui("Label", h.transform).AddComponent<Text>(); }, selectors[0].transform);
            // Pointer enter and exit are sent as messages; after 0.3 s each, the label is red and
            // then white again.
            highlighter.SendMessage("OnPointerEnter", null);
            Run(0.3f);
            Assert.Equal(Color.red, label.color);
            highlighter.SendMessage("OnPointerExit", null);
            Run(0.3f);
            Assert.Equal(Color.white, label.color);

            Keys(KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            // This sequence lands on paper 3. The next one must return to paper 0, restore
            // timeScale 1 and hide the right arrow.
            Assert.Equal(3, book.currentPaper);
            Keys(KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.Return);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0, book.currentPaper);
            Assert.False(book.RightArraw.gameObject.activeSelf);

            bool subsOn = CoreManager.GetSubsOn();
            Keys(KeyCode.Escape, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            // Reopening and taking two downs reaches paper 2, the settings page.
            Assert.Equal(2, book.currentPaper);
            Keys(KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            Assert.Equal(!subsOn, CoreManager.GetSubsOn());
            // After the settings sequence, subsOn is inverted and the saved profile JSON holds the
            // new value as a lowercase boolean.
            Assert.Contains("\"subsOn\":" + (!subsOn).ToString().ToLower(), PlayerPrefs.GetString(CoreManager.prefsKey));

            diary.OnRestartClick();
            Run(0.1f);
            // Restart must load exactly one scene and leave time running.
            Assert.Single(loaded);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void DiaryMenu_MainMenuAndQuitLeaveTheGame()
        {
            BuildDiary();
            // Six downs from the menu reach the entry whose Return requests quit. OnMainMenuClick
            // then loads MainMenu with time running.
            Keys(KeyCode.Escape, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            Assert.True(Engine.QuitRequested);
            diary.OnMainMenuClick();
            Engine.Step(0.02f);
            Assert.Equal("MainMenu", SceneName);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
