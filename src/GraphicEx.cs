/*
 * Reads and changes the alpha of UI graphics, keeping their colour.
 */
using UnityEngine;
using UnityEngine.UI;

public static class GraphicEx
{
    public static bool IsShowed(this Graphic graph)
    {
        return System.Math.Abs(graph.color.a - 1f) < 0.00001f;
    }
    public static bool IsHidden(this Graphic graph)
    {
        // True when alpha is below 0.00001, or above 1.99999.
        return System.Math.Abs(graph.color.a - 1f) > 0.99999f;
    }

    public static void ShiftAlpha(this Graphic graph, float offset)
    {
        // Clamps to 0..1, so alpha 0.9 shifted by 0.3 becomes 1.
        graph.SetAlpha(Mathf.Clamp01(graph.color.a + offset));
    }

    public static void SetAlpha(this Graphic graph, float alpha)
    {
        Color color = graph.color;
        graph.color = new Color(color.r, color.g, color.b, alpha);
    }
}
