// Replaces NGUI's UILabel (written from the game's calls): a text widget that keeps its text, font,
// size, effect and gradient. A label that resizes to its text measures it plainly: a full font size
// per wide (CJK) character, half of it per narrow one, colour tags left out.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Outline,
    }

    public enum Overflow
    {
        ShrinkContent,
        ResizeFreely,
        ResizeHeight,
    }

    public string text = "";
    public int fontSize = 16;
    public int spacingY;
    public Font trueTypeFont;
    public UIFont bitmapFont;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

    static readonly Regex s_tags = new Regex(@"\[([0-9a-fA-F]{6}|-|/?[bius]|/?sub|/?sup)\]");

    public override int width
    {
        get
        {
            if (overflowMethod == Overflow.ResizeFreely)
            {
                int w = 0;
                foreach (string line in Lines())
                {
                    w = Mathf.Max(w, LineWidth(line));
                }
                return w;
            }
            return mWidth;
        }
        set { mWidth = value; }
    }

    public override int height
    {
        get
        {
            if (overflowMethod == Overflow.ResizeFreely || overflowMethod == Overflow.ResizeHeight)
            {
                int rows = 0;
                foreach (string line in Lines())
                {
                    int w = LineWidth(line);
                    rows += overflowMethod == Overflow.ResizeHeight && mWidth > 0 && w > mWidth ? (w + mWidth - 1) / mWidth : 1;
                }
                return rows * fontSize + (rows - 1) * spacingY;
            }
            return mHeight;
        }
        set { mHeight = value; }
    }

    string[] Lines()
    {
        return s_tags.Replace(text ?? "", "").Split('\n');
    }

    int LineWidth(string line)
    {
        int w = 0;
        foreach (char c in line)
        {
            w += c < 0x2E80 ? fontSize / 2 : fontSize;
        }
        return w;
    }
}
