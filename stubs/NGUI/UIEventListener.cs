// Replaces NGUI's UIEventListener (written from the game's calls): a component that holds the
// handlers of an object's clicks, presses and drags and runs them when the object gets the events.
using System;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;
    /// <summary>Called when a drag on the object ends.</summary>
    public Action OnDragEndFun;

    /// <summary>The listener of go, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    /// <summary>Drops every handler of go's listener.</summary>
    public static void Remove(GameObject go)
    {
        UIEventListener listener = go != null ? go.GetComponent<UIEventListener>() : null;
        if (listener != null)
        {
            listener.onClick = null;
            listener.onPress = null;
            listener.onDrag = null;
            listener.OnDragEndFun = null;
        }
    }

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }

    void OnDragEnd()
    {
        if (OnDragEndFun != null)
        {
            OnDragEndFun();
        }
    }
}
