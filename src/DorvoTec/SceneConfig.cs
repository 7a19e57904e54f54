/*
 * Maps level and scene numbers to Unity scene names using an asset loaded from Resources at
 * Configs/SceneConfig. When that asset is missing, a fresh instance is used instead, with menu
 * "MainMenu" and no scenes, so every lookup returns the menu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorvoTec
{
    [CreateAssetMenu(fileName = "SceneConfig", menuName = "Configs/SceneConfig")]
    public class SceneConfig : ScriptableObject
    {
        private static SceneConfig _instance;

        [SerializeField] private string _menu = "MainMenu";
        [SerializeField] private List<SceneInfo> _scenes = new List<SceneInfo>();
        
        public static string menu { get { return instance._menu; } }
        public static List<SceneInfo> scenes { get { return instance._scenes; } }

        public static string GetSceneName(int lvl, int scene)
        {
            // List.Find returns the first match, so a duplicate pair resolves to the earlier
            // entry. For example, with a single entry (1,1,"A"), a lookup of (1,2) returns the
            // menu name.
            var info = scenes.Find(x => x.lvl == lvl && x.scene == scene);
            return info != null ? info.name : menu;
        }

        public static SceneConfig instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = (SceneConfig)Resources.Load("Configs/SceneConfig");
                    if (!_instance)
                    {
                        _instance = CreateInstance<SceneConfig>();
                    }
                }
                return _instance;
            }
        }
    }

    [System.Serializable]
    public class SceneInfo
    {
        public int lvl = 1;
        public int scene = 1;
        public string name = string.Empty;
    }
}
