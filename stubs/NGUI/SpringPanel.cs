// Replaces NGUI's SpringPanel (written from the game's calls): eases a scroll panel's position to
// `target` over the frames (faster with a higher strength), keeping its clip region in place, and
// switches itself off on arrival.
using System;
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - (float)Math.Exp(-strength * Time.deltaTime));
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null)
        {
            p.clipOffset = new Vector2(p.clipOffset.x - (after.x - before.x), p.clipOffset.y - (after.y - before.y));
        }
    }
}
