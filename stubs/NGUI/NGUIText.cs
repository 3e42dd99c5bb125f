// Replaces NGUI's NGUIText (written from the game's calls): reads a colour written as six hex digits.
using System.Globalization;
using UnityEngine;

public static class NGUIText
{
    /// <summary>The colour "RRGGBB" that starts at offset in text.</summary>
    public static Color ParseColor(string text, int offset)
    {
        int r = int.Parse(text.Substring(offset, 2), NumberStyles.HexNumber);
        int g = int.Parse(text.Substring(offset + 2, 2), NumberStyles.HexNumber);
        int b = int.Parse(text.Substring(offset + 4, 2), NumberStyles.HexNumber);
        return new Color(r / 255f, g / 255f, b / 255f);
    }
}
