/*
 * Colour helpers: WithAlpha returns a copy with a new alpha, and ToHex turns (255, 128, 0) into
 * "#FF8000" and drops alpha.
 */
using UnityEngine;

public static class ColorExtensions
{
    public static Color WithAlpha(this Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }

    public static string ToHex(this Color32 color)
    {
        return "#" + color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
    }
}
