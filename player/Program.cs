using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using DorvoTec;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The start: does the Unity player's part (data folder, the first scene, frames, keys) and prints
    /// the game's own log lines and a line on the screen it shows. Typed lines become key presses.
    /// </summary>
    public static class Program
    {
        const float FrameTime = 0.02f;
        const float SettleTime = 0.5f;

        static readonly (string word, KeyCode key)[] keys =
        {
            ("up", KeyCode.UpArrow), ("down", KeyCode.DownArrow), ("left", KeyCode.LeftArrow), ("right", KeyCode.RightArrow),
            ("enter", KeyCode.Return), ("esc", KeyCode.Escape), ("c", KeyCode.C), ("e", KeyCode.E), ("r", KeyCode.R),
            ("space", KeyCode.Space), ("z", KeyCode.Z), ("x", KeyCode.X), ("w", KeyCode.W), ("a", KeyCode.A),
            ("s", KeyCode.S), ("d", KeyCode.D),
        };

        public static int Main(string[] args)
        {
            string data = args.Length > 1 && args[0] == "--data" ? args[1]
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "story-game");
            Directory.CreateDirectory(data);
            Start(data, ReadAppId());
            Print();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim().ToLowerInvariant();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (!Do(line)) Console.WriteLine("Keys: " + string.Join(", ", keys.Select(k => k.word)) + "; wait <seconds>; click <menu entry>; quit");
                Print();
            }
            return 0;
        }

        static uint ReadAppId()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "settings.json");
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
                return doc.RootElement.GetProperty("SteamAppId").GetUInt32();
        }

        /// <summary>What the Unity player does at launch: the data folder, then the first scene.</summary>
        public static void Start(string dataPath, uint steamAppId)
        {
            Engine.Reset(dataPath);
            MainMenuScene.SteamAppId = steamAppId;
            Engine.SceneBuilders[MainMenuScene.Name] = MainMenuScene.Build;
            SceneManager.LoadScene(MainMenuScene.Name);
            Engine.Step(0f);
        }

        /// <summary>One typed line: a key pressed and released, time let pass, a click on a menu entry, or quit.</summary>
        public static bool Do(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words[0] == "quit") { Application.Quit(); return true; }
            if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
            {
                Engine.Run(seconds, FrameTime);
                return true;
            }
            if (words[0] == "click" && words.Length > 1)
            {
                var entry = UnityEngine.Object.FindObjectsOfType<OnToggleClickListener>().FirstOrDefault(o => o.name.ToLowerInvariant() == string.Join(" ", words.Skip(1)));
                if (entry == null) return false;
                entry.SendMessage("OnPointerClick", new PointerEventData(UnityEngine.Object.FindObjectOfType<EventSystem>()));
                Engine.Run(SettleTime, FrameTime);
                return true;
            }
            foreach (var (word, key) in keys)
            {
                if (word != line) continue;
                Press(key);
                Engine.Run(SettleTime, FrameTime);
                return true;
            }
            return false;
        }

        /// <summary>A key goes down for one frame and comes up in the next, as a quick tap does.</summary>
        public static void Press(KeyCode key)
        {
            Input.Press(key);
            Engine.Step(FrameTime);
            Input.Release(key);
            Engine.Step(FrameTime);
        }

        static void Print()
        {
            foreach (string log in Engine.Logs) Console.WriteLine("  " + log);
            Engine.Logs.Clear();
            Console.WriteLine("[" + Screen() + "]");
        }

        /// <summary>The screen shown and the entry selected, read from the game's own objects.</summary>
        public static string Screen()
        {
            if (Engine.QuitRequested) return "quit";
            var menu = UnityEngine.Object.FindObjectOfType<MainMenuManager>();
            if (menu == null) return "scene " + SceneManager.GetActiveScene().name;
            if (UnityEngine.Object.FindObjectsOfType<Image>().Any(i => i.name == "Fon" && i.color.a > 0.01f)) return "MainMenu: intro";
            string state = MainMenuScene.Get<object>(menu, "_state").ToString();
            string selected = "";
            if (state == "main")
                selected = UnityEngine.Object.FindObjectsOfType<Toggle>().FirstOrDefault(t => t.isOn && t.GetComponent<OnToggleClickListener>() != null)?.name;
            else if (state == "chapters")
                selected = UnityEngine.Object.FindObjectsOfType<ChapterButton>().FirstOrDefault(c => c.active)?.name;
            else if (state == "settings")
            {
                var selector = UnityEngine.Object.FindObjectsOfType<Selector>().FirstOrDefault(s => s.selectImage.canvasRenderer.GetAlpha() > 0.5f);
                var dropdown = selector?.GetComponent<Dropdown>();
                selected = selector == null ? "" : selector.name + (dropdown != null ? ": " + dropdown.options[dropdown.value].text + (dropdown.isShown ? " (open)" : "") : "");
            }
            return "MainMenu: " + state + (string.IsNullOrEmpty(selected) ? "" : ", " + selected);
        }
    }
}
