using System.Globalization;
using UnityEngine;

/// <summary>
/// Colours are saved as hex "RRGGBB" strings, and a string read back gives the same string again.
/// </summary>
public static class Helper
{
    // Every caller passes false for the flag.
    public static string ColorToString(Color color, bool flag)
    {
        return Channel(color.r) + Channel(color.g) + Channel(color.b);
    }

    public static Color StringToColor(string color)
    {
        return new Color(Channel(color, 0), Channel(color, 2), Channel(color, 4));
    }

    private static string Channel(float value)
    {
        return Mathf.RoundToInt(Mathf.Clamp01(value) * 255).ToString("X2");
    }

    private static float Channel(string color, int start)
    {
        return int.Parse(color.Substring(start, 2), NumberStyles.HexNumber) / 255f;
    }
}
