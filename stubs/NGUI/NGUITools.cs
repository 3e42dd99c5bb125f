// Replaces NGUI's NGUITools (written from the game's calls): adding a child from a prefab, activating
// an object, marking an object changed.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A copy of prefab placed under parent at its origin, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    /// <summary>Marks an object changed for the editor to save; there is no editor here.</summary>
    public static void SetDirty(Object obj)
    {
    }
}
