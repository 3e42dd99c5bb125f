// Replaces NGUI's TweenAlpha (written from the game's calls): fades the object's widget from `from`
// to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
        {
            w.alpha = from * (1f - factor) + to * factor;
        }
    }
}
