// Replaces NGUI's UICamera (written from the game's calls): the interface camera and the object the
// pointer is over. There is no touch screen here: Click is how the start program taps an object,
// sending the same messages that NGUI sends to it and to all of its components (UIEventListener,
// UIButton, UIToggle and the game's own OnClick/OnPress).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static List<UICamera> s_list = new List<UICamera>();

    /// <summary>The object the pointer is over (the object last clicked or pressed).</summary>
    public static GameObject hoveredObject;

    /// <summary>The camera of the first enabled UICamera.</summary>
    public static Camera mainCamera
    {
        get { return s_list.Count > 0 ? s_list[0].GetComponent<Camera>() : null; }
    }

    void OnEnable()
    {
        s_list.Add(this);
    }

    void OnDisable()
    {
        s_list.Remove(this);
    }

    /// <summary>
    /// A tap on go, as NGUI makes it: OnPress(true), OnPress(false), then OnClick. This runs its
    /// UIEventListener's onPress and onClick, its UIButton's pressed state and onClick
    /// EventDelegates, turns its UIToggle, and calls the OnPress/OnClick methods of the game's own
    /// components on go. False, and nothing sent, when go is not active in the scene.
    /// </summary>
    public static bool Click(GameObject go)
    {
        if (!Press(go, true))
        {
            return false;
        }
        Press(go, false);
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        return true;
    }

    /// <summary>Presses (true) or releases (false) go: sends OnPress(pressed).</summary>
    public static bool Press(GameObject go, bool pressed)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        // A disabled collider takes no touch (the game greys a button out by turning its collider off).
        Collider collider = go.GetComponent<Collider>();
        if (collider != null && !collider.enabled)
        {
            return false;
        }
        hoveredObject = go;
        go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}
