// Stand-in for the Unity engine's display settings: Screen, Resolution, QualitySettings and Cursor.
// Not Unity: a fixed set of resolutions and quality levels kept in memory; no window or cursor is touched (see README, stubs/).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Settings live in static fields that DisplaySettings.Reset sets back to the last listed
    /// resolution (1920 x 1080), quality index 2 and vSyncCount 1.
    /// </summary>
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        static readonly Resolution[] available =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        static Resolution current;

        static Screen() { Reset(); }

        public static Resolution currentResolution { get { return current; } }
        public static int width { get { return current.width; } }
        public static int height { get { return current.height; } }
        public static Resolution[] resolutions { get { return (Resolution[])available.Clone(); } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The fullscreen flag is ignored and the change is immediate, whereas Unity also
            // switches fullscreen mode and applies the change when the frame ends.
            current = new Resolution { width = width, height = height, refreshRate = 60 };
        }

        internal static void Reset() { current = available[available.Length - 1]; }
    }

    public static class QualitySettings
    {
        static readonly string[] levels = { "Low", "Medium", "High", "Ultra" };
        static int level;
        static int vSync;

        static QualitySettings() { Reset(); }

        public static string[] names { get { return (string[])levels.Clone(); } }
        public static int vSyncCount { get { return vSync; } set { vSync = Math.Max(0, Math.Min(4, value)); } }

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Math.Max(0, Math.Min(levels.Length - 1, index));
        }

        internal static void Reset()
        {
            level = 2;
            vSync = 1;
        }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;

        internal static void Reset()
        {
            lockState = CursorLockMode.None;
            visible = true;
        }
    }

    /// <summary>Puts the display, quality, cursor and listener settings back to their start (for Engine.Reset).</summary>
    internal static class DisplaySettings
    {
        internal static void Reset()
        {
            Screen.Reset();
            QualitySettings.Reset();
            Cursor.Reset();
            AudioListener.Reset();
        }
    }
}
