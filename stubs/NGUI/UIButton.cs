// Replaces NGUI's UIButtonColor and UIButton (written from the game's calls): the button's pressed
// state, and the EventDelegates a click runs while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Pressed,
    }

    public State state = State.Normal;

    protected virtual void OnPress(bool isPressed)
    {
        if (enabled)
        {
            state = isPressed ? State.Pressed : State.Normal;
        }
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    protected virtual void OnClick()
    {
        if (enabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}
