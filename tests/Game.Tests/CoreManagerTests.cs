/*
 * Checks how CoreManager keeps the player's profile. OnStartLevel records a level and scene and
 * stores the profile as JSON under CoreManager.prefsKey in PlayerPrefs. ReadSave reads that
 * profile back after Restart, or writes a first-launch profile when nothing is stored. LoadLevel
 * picks either a comics scene or the configured level scene. The last test starts a SteamClient,
 * which makes CoreManager.instance available, mirrors the save to SteamCloud/Save under dataPath,
 * and reads it back in a fresh run.
 */
using System.IO;
using DorvoTec;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CoreManagerTests : GameTest
    {
        /// <summary>
        /// The component is added while its GameObject is inactive, so AppId is already set when
        /// SetActive(true) runs the component's activation callbacks.
        /// </summary>
        static SteamClient StartSteam(uint appId = 480)
        {
            var go = new GameObject("SteamClient");
            go.SetActive(false);
            go.AddComponent<SteamClient>().AppId = appId;
            go.SetActive(true);
            return go.GetComponent<SteamClient>();
        }

        [Fact]
        public void OnStartLevel_OpensTheLevelAndSavesTheProfile()
        {
            CoreManager.OnStartLevel(4, 2);

            Profile saved = JsonUtility.FromJson<Profile>(PlayerPrefs.GetString(CoreManager.prefsKey));
            Assert.Contains(4, saved.openLevels);
            Assert.Equal(4, saved.lastLevel);
            Assert.Equal(2, saved.lastScene);
            Assert.False(saved.firstLaunch);
        }

        [Fact]
        public void OnStartLevel_RecordsThePrologueAsLevelZero()
        {
            // Level 20 is the prologue: it is added to openLevels, but lastLevel is stored as 0.
            CoreManager.OnStartLevel(20, 1);

            Assert.Equal(0, CoreManager.profile.lastLevel);
            Assert.Contains(20, CoreManager.profile.openLevels);
        }

        /// <summary>
        /// The expected names show that the comics index is not the level number (level 2 gives
        /// Comics1, level 10 gives Comics8), and that scene 2 of level 9 loads its own scene even
        /// with withComics true.
        /// </summary>
        [Theory]
        [InlineData(2, 1, true, "Comics1")]
        [InlineData(10, 1, true, "Comics8")]
        [InlineData(2, 1, false, "Lvl2Scene1")]
        [InlineData(9, 2, true, "Lvl9Scene2")]
        [InlineData(20, 1, false, "Prologue")]
        public void LoadLevel_LoadsTheComicsOrTheConfiguredScene(int lvl, int scene, bool withComics, string expected)
        {
            CoreManager.LoadLevel(lvl, scene, withComics);
            // The scene load shows up only after a step, so SceneName is read after one 0.02 s
            // frame.
            Engine.Step(0.02f);

            Assert.Equal(expected, SceneName);
        }

        [Fact]
        public void GetSceneName_GivesTheMenuForAPairItLacks()
        {
            // The pair (12, 7) has no entry, so the fallback name MainMenu is expected.
            Assert.Equal("MainMenu", SceneConfig.GetSceneName(12, 7));
        }

        [Fact]
        public void ReadSave_WithNoSaveWritesTheNewProfile()
        {
            CoreManager.ReadSave();

            Assert.True(JsonUtility.FromJson<Profile>(PlayerPrefs.GetString(CoreManager.prefsKey)).firstLaunch);
        }

        [Fact]
        public void ReadSave_ReadsTheSavedProfile()
        {
            CoreManager.OnStartLevel(6, 1);
            // The profile written by OnStartLevel must outlast Restart for ReadSave to find
            // lastLevel 6.
            Restart();

            CoreManager.ReadSave();

            Assert.Equal(6, CoreManager.profile.lastLevel);
            Assert.False(CoreManager.profile.firstLaunch);
        }

        [Fact]
        public void SteamClient_SavesTheProfileToTheCloudAndLoadsItBack()
        {
            StartSteam();
            Assert.NotNull(CoreManager.instance);
            CoreManager.OnStartLevel(5, 1);
            Assert.Contains("\"lastLevel\":5", File.ReadAllText(Path.Combine(dataPath, "SteamCloud", "Save")));

            Restart();
            // The local save is overwritten with the JSON text null, so lastLevel 5 after
            // SaveItems checks the cloud copy rather than PlayerPrefs.
            PlayerPrefs.SetString(CoreManager.prefsKey, "null");
            StartSteam().SaveItems();
            Assert.NotNull(CoreManager.instance);

            Assert.Equal(5, CoreManager.profile.lastLevel);
        }
    }
}
