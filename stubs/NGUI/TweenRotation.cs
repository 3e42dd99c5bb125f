// Replaces NGUI's TweenRotation (written from the game's calls): turns the object from the Euler
// angles `from` to `to`.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = go.transform.localEulerAngles;
        comp.to = rot.eulerAngles;
        comp.FinishAtOnce();
        return comp;
    }
}
