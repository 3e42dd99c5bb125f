// Replaces NGUI's UIBasicSprite, UISprite, UI2DSprite and UITexture (written from the game's calls):
// widgets that keep their sprite name, atlas, texture, flip and fill amount. Nothing is drawn here.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
    }

    public Flip flip = Flip.Nothing;
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UI2DSprite : UIBasicSprite
{
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    /// <summary>Takes the texture's own size.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mainTexture != null)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
    }
}
