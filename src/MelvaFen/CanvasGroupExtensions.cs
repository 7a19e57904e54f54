using UnityEngine;

namespace MelvaFen
{
    public static class CanvasGroupExtensions
    {
        // Shows (alpha 1) or hides (alpha 0) the group; a null group is ignored.
        public static void Switch(this CanvasGroup canvasGroup, bool on)
        {
            if (canvasGroup != null)
                canvasGroup.alpha = on ? 1f : 0f;
        }
    }
}
