/*
 * Drives the whole program from its start through the main menu, using text commands and the
 * engine clock. The tests check the screen description, the files in the SteamCloud folder, player
 * prefs and engine settings. StartMenu waits long enough for the splash and intro to finish.
 * SaveGameAt records a level start and restarts, so the next start reads that profile as a later
 * launch would. Tap asserts that every command is accepted, so a command the program rejects fails
 * the test at that point.
 */
using System.IO;
using System.Linq;
using DorvoTec;
using Player;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Game.Tests
{
    public class MainMenuTests : GameTest
    {
        void StartMenu()
        {
            // 25 s covers the 5 s splash and the further 20 s that the first test waits before the
            // menu is ready.
            Program.Start(dataPath, 480);
            Engine.Run(25f);
        }

        static void Tap(string line) { Assert.True(Program.Do(line)); }

        static T Find<T>(string name) where T : Component
        {
            // Single throws when no component, or more than one, has the name, so a missing or
            // duplicated object fails the test.
            return Object.FindObjectsOfType<T>().Single(c => c.name == name);
        }

        void SaveGameAt(int lvl, int scene)
        {
            CoreManager.OnStartLevel(lvl, scene);
            Restart();
        }

        [Fact]
        public void Start_ShowsSplashThenIntroThenTheMenuWithNewGameSelected()
        {
            Program.Start(dataPath, 480);
            Engine.Run(1f);
            Assert.True(GameObject.Find("Splash").activeSelf);
            Engine.Run(4f);
            Assert.Null(GameObject.Find("Splash"));
            Engine.Run(20f);

            // With no saved game the cursor starts on New game, Continue is absent and the intro
            // video has played exactly once.
            Assert.Equal("MainMenu: main, New game", Program.Screen());
            Assert.Null(GameObject.Find("Continue"));
            Assert.Equal(1, Find<VideoPlayer>("Intro").playCount);
        }

        [Fact]
        public void Keys_MoveOverTheVisibleEntriesAndWrapAround()
        {
            StartMenu();
            // Up from New game wraps to Exit and down wraps back. A further down and enter open
            // the chapters.
            Tap("up");
            Assert.Equal("MainMenu: main, Exit", Program.Screen());
            Tap("down");
            Assert.Equal("MainMenu: main, New game", Program.Screen());
            Tap("down");
            Tap("enter");
            Assert.Equal("MainMenu: chapters, Chapter 0", Program.Screen());
        }

        [Fact]
        public void MouseClick_SelectsAndActsOnTheEntry()
        {
            StartMenu();
            // A single click both selects the credits entry and acts on it.
            Tap("click credits");

            Assert.Equal("MainMenu: credits", Program.Screen());
        }

        [Fact]
        public void NewGame_OnAFirstLaunchPlaysTheActCardThenLoadsThePrologue()
        {
            StartMenu();
            Tap("enter");
            Assert.Equal("MainMenu: level", Program.Screen());
            Tap("space");
            // Three seconds after space on the level screen, Prologue is the current scene and the
            // cloud Items file exists.
            Engine.Run(3f);

            Assert.Equal("Prologue", SceneName);
            Assert.True(File.Exists(Path.Combine(dataPath, "SteamCloud", "Items")));
        }

        [Fact]
        public void NewGame_OverASavedGameAsksFirstThenStartsAnew()
        {
            // A saved level 3, scene 2 makes New game ask for confirmation first. Esc returns to
            // the menu with New game still selected.
            SaveGameAt(3, 2);
            PlayerPrefs.SetString("items", "badge");
            StartMenu();
            Tap("enter");
            Assert.Equal("MainMenu: confirmation", Program.Screen());
            Tap("esc");
            Assert.Equal("MainMenu: main, New game", Program.Screen());

            Tap("enter");
            // The second enter confirms. Starting anew grants EngineOn and leaves the cloud Items
            // file empty, even though prefs held an item.
            Tap("enter");
            Tap("space");
            Engine.Run(3f);

            Assert.Contains("EngineOn", Achievements());
            Assert.Equal("", File.ReadAllText(Path.Combine(dataPath, "SteamCloud", "Items")));
            Assert.Equal("Prologue", SceneName);
        }

        [Fact]
        public void Continue_LoadsTheSavedLevelAndScene()
        {
            SaveGameAt(3, 2);
            StartMenu();
            // With a save present, Continue sits just above New game, so one up reaches it.
            Tap("up");
            Assert.Equal("MainMenu: main, Continue", Program.Screen());
            Tap("enter");
            Tap("space");
            Engine.Run(3f);

            Assert.Equal("Lvl3Scene2", SceneName);
        }

        [Fact]
        public void Chapters_ShowOnlyOpenedLevelsAndStartTheChosenOne()
        {
            StartMenu();
            Tap("down");
            Tap("enter");
            // Only Chapters 0 to 2 exist on a first launch. Two rights from Chapter 0 reach
            // Chapter 2.
            Assert.True(GameObject.Find("Chapter 2") != null);
            Assert.Null(GameObject.Find("Chapter 3"));
            Tap("right");
            Tap("right");
            Assert.Equal("MainMenu: chapters, Chapter 2", Program.Screen());
            Tap("enter");
            Assert.Equal("MainMenu: level", Program.Screen());
            Tap("space");
            Engine.Run(3f);

            Assert.Equal("Lvl2Scene1", SceneName);
        }

        [Fact]
        public void Settings_AcceptSavesAndAppliesThem()
        {
            StartMenu();
            Tap("down");
            Tap("down");
            Tap("enter");
            Tap("down");
            Assert.Equal("MainMenu: settings, Subtitles", Program.Screen());
            // Enter on Subtitles turns them off. The next enter opens the language dropdown, and
            // down moves it to Russian.
            Tap("enter");
            Tap("down");
            Tap("enter");
            Tap("down");
            Assert.Equal("MainMenu: settings, Language: Russian (open)", Program.Screen());
            Tap("enter");
            Tap("down");
            Tap("down");
            // The enter two rows below the language and the two lefts on the next row are what
            // leave vsync off and the volume at 90 in the saved profile.
            Tap("enter");
            Tap("down");
            Tap("left");
            Tap("left");
            // The quality dropdown is set by value, not by keys.
            Find<Dropdown>("Quality").value = 0;
            Tap("down");
            Tap("enter");

            Assert.Equal("MainMenu: main, Settings", Program.Screen());
            // The cloud Save file holds the profile as JSON, identical to the prefs string under
            // prefsKey. The engine's vsync count, quality level, listener volume (90 → 0.9) and
            // language all follow it.
            Profile saved = JsonUtility.FromJson<Profile>(File.ReadAllText(Path.Combine(dataPath, "SteamCloud", "Save")));
            Assert.False(saved.subsOn);
            Assert.False(saved.vsync);
            Assert.Equal(90f, saved.volume);
            Assert.Equal(PlayerPrefs.GetString(CoreManager.prefsKey), File.ReadAllText(Path.Combine(dataPath, "SteamCloud", "Save")));
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Equal(0.9f, AudioListener.volume, 3);
            Assert.Equal("Russian", I2.Loc.LocalizationManager.CurrentLanguage);

            // After a restart the language row shows Russian with the dropdown closed, so the
            // choice was read back from the saved profile.
            Restart();
            StartMenu();
            Tap("down");
            Tap("down");
            Tap("enter");
            Tap("down");
            Tap("down");
            Assert.Equal("MainMenu: settings, Language: Russian", Program.Screen());
        }

        [Fact]
        public void Credits_ScrollAndReturnToTheMenu_EscReturnsEarly()
        {
            StartMenu();
            Tap("up");
            Tap("up");
            Tap("enter");
            Assert.Equal("MainMenu: credits", Program.Screen());
            // Esc leaves the credits at once with Credits still selected. Left alone, the credits
            // end by themselves within 12 s.
            Tap("esc");
            Assert.Equal("MainMenu: main, Credits", Program.Screen());

            Tap("enter");
            Engine.Run(12f);
            Assert.Equal("MainMenu: main, Credits", Program.Screen());
        }

        [Fact]
        public void Exit_EndsTheProgram()
        {
            StartMenu();
            Tap("up");
            // A single up from New game wraps to Exit.
            Tap("enter");

            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void SecondStart_FindsTheSavedProfileAndShowsContinue()
        {
            StartMenu();
            CoreManager.OnStartLevel(4, 1);
            Restart();
            StartMenu();

            // Continue is visible and lastLevel is 4 only because of the profile written before
            // the restart.
            Assert.True(Find<Toggle>("Continue").gameObject.activeSelf);
            Assert.Equal(4, CoreManager.profile.lastLevel);
        }
    
        [Fact]
        public void ChaptersMove_WrapsAtTheEdgesOfTheOpenedLevels()
        {
            StartMenu();
            Tap("down");
            Tap("enter");
            // Left from Chapter 0 wraps to Chapter 2, and right from 2 wraps back to 0. Down
            // reaches Chapter 2 from both 0 and 1, and up from 0 stays put.
            Tap("left");
            Assert.Equal("MainMenu: chapters, Chapter 2", Program.Screen());
            Tap("right");
            Assert.Equal("MainMenu: chapters, Chapter 0", Program.Screen());
            Tap("down");
            Assert.Equal("MainMenu: chapters, Chapter 2", Program.Screen());
            Tap("up");
            Assert.Equal("MainMenu: chapters, Chapter 0", Program.Screen());
            Tap("up");
            Assert.Equal("MainMenu: chapters, Chapter 0", Program.Screen());
            Tap("right");
            Tap("down");
            Assert.Equal("MainMenu: chapters, Chapter 2", Program.Screen());
        }

        [Fact]
        public void SettingsCursor_StopsAtTheEndsAndAnOpenDropdownTakesTheArrows()
        {
            StartMenu();
            Tap("down");
            Tap("down");
            Tap("enter");
            Tap("down");
            // Up from Subtitles does not move the cursor, so the settings list stops at its top
            // rather than wrapping.
            Tap("up");
            Assert.Equal("MainMenu: settings, Subtitles", Program.Screen());
            Tap("down");
            Tap("enter");
            Tap("up");
            // While the dropdown is open the arrows change its value: up gives English and two
            // downs give Russian.
            Assert.Equal("MainMenu: settings, Language: English (open)", Program.Screen());
            Tap("down");
            Tap("down");
            Assert.Equal("MainMenu: settings, Language: Russian (open)", Program.Screen());
            Tap("enter");
            for (int i = 0; i < 6; i++) Tap("down");
            // Six downs stop on Accept without wrapping. Esc then leaves settings with Settings
            // selected.
            Assert.Equal("MainMenu: settings, Accept", Program.Screen());
            Tap("esc");
            Assert.Equal("MainMenu: main, Settings", Program.Screen());
        }
    }
}
