using System;
using DorvoTec;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// What every level's scene holds, built as the scene would: the Steam client as the start creates it,
    /// the black panel, the subtitle table, the loading text, the main camera and the event system.
    /// </summary>
    public abstract class LevelTest : GameTest
    {
        protected readonly Image blackPanel;
        protected readonly show_subtitles subtitles;

        protected LevelTest()
        {
            Spawn<SteamClient>("SteamClient", c => c.AppId = 480);
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.AddComponent<AudioListener>();
            blackPanel = Ui("Panel254").AddComponent<Image>();
            Ui("LoadingText").AddComponent<Text>();
            subtitles = Spawn<show_subtitles>("subtitles65", s =>
            {
                Set(s, "text_line1", Ui("line1", s.transform).AddComponent<Text>());
                Set(s, "text_line2", Ui("line2", s.transform).AddComponent<Text>());
            });
        }

        /// <summary>An object with a component whose serialized fields are set before it wakes, as a scene loads it.</summary>
        protected static T Spawn<T>(string name, Action<T> fields = null, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent);
            var component = go.AddComponent<T>();
            fields?.Invoke(component);
            go.SetActive(true);
            return component;
        }

        protected static GameObject Ui(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            if (parent != null) go.transform.SetParent(parent);
            return go;
        }

        /// <summary>A key tapped: down for one frame, up the next.</summary>
        protected static void Tap(KeyCode key) { Program.Press(key); }

        protected static void Run(float seconds) { Engine.Run(seconds); }

        /// <summary>The first line of the subtitle table.</summary>
        protected string Subtitle { get { return MainMenuScene.Get<Text>(subtitles, "text_line1").text; } }
    }
}
