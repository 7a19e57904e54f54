/*
 * Converts colours to and from six-digit RRGGBB hex, dropping alpha on the way out and making it
 * opaque on the way in.
 */
using UnityEngine;

public static class ColorExtensions
{
    public static string ToHex(this Color color)
    {
        Color32 myColor32 = color;
        return myColor32.r.ToString("X2") + myColor32.g.ToString("X2") + myColor32.b.ToString("X2");
    }

    /// <summary>
    /// The receiver's value is ignored; the string needs at least six hex digits and no leading #.
    /// </summary>
    public static Color FromHEX(this Color color, string hex)
    {
        float r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        float g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        float b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

        Color32 myColor32 = new Color32((byte)r, (byte)g, (byte)b, 255);
        color = myColor32;
        return color;
    }
}
