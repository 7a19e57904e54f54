using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from a clean engine, fresh game statics and its own persistentDataPath, as a new start of the player would.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Directory.CreateDirectory(dataPath);
            Restart();
        }

        /// <summary>Ends the running game and starts a new one on the same data folder.</summary>
        protected void Restart()
        {
            Engine.Reset(dataPath);
            foreach (var pair in initialStatics)
                pair.Key.SetValue(null, Fresh(pair.Value));
        }

        // The game's static fields as the program starts, so that each test starts the game anew.
        static readonly Dictionary<FieldInfo, object> initialStatics = GameStatics().ToDictionary(f => f, f => f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null));

        static IEnumerable<FieldInfo> GameStatics()
        {
            var game = typeof(DorvoTec.CoreManager).Assembly.GetTypes();
            return game.Concat(game.Select(t => t.BaseType).Where(b => b != null && b.IsConstructedGenericType))
                .Where(t => !t.ContainsGenericParameters).Distinct()
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly);
        }

        static object Fresh(object initial)
        {
            if (initial == null || initial is string || initial is Delegate || initial.GetType().IsValueType || initial is UnityEngine.Object) return initial;
            if (initial is Array array) return array.Clone();
            return Activator.CreateInstance(initial.GetType());
        }

        public void Dispose()
        {
            Engine.Reset(dataPath);
            Directory.Delete(dataPath, true);
        }

        /// <summary>Sets a serialized field by name, as a scene does.</summary>
        protected static void Set(object target, string field, object value) { Player.MainMenuScene.Set(target, field, value); }

        protected string[] Achievements()
        {
            string file = Path.Combine(dataPath, "SteamAchievements.txt");
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        protected static string SceneName { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
    }
}
