/*
 * Holds per-level presentation data (act sprite, text, video, audio clip), loaded from Resources
 * at Configs/LevelConfig on first access.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

namespace DorvoTec {
    [CreateAssetMenu(fileName = "LevelConfig", menuName = "Configs/LevelConfig")]
    public class LevelConfig : ScriptableObject {
        private static LevelConfig _instance;

        [SerializeField] private List<LevelInfo> _levels = new List<LevelInfo>();
        
        public static List<LevelInfo> levels { get { return instance._levels; } }

        public static LevelConfig instance {
            get {
                // If the asset is missing, an empty in-memory instance is created instead, so
                // levels returns an empty list rather than failing.
                if (!_instance) {
                    _instance = (LevelConfig) Resources.Load("Configs/LevelConfig");
                    if (!_instance) {
                        _instance = CreateInstance<LevelConfig>();
                    }
                }
                return _instance;
            }
        }
    }

    [System.Serializable]
    public class LevelInfo {
        public int lvl;
        public Sprite actSprite;
        [TextArea(3, 10)] public string text;
        public VideoClip movie;
        public AudioClip description;
    }
}
