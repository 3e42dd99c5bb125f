// Replaces NGUI's UIToggle (written from the game's calls): an on/off value; a toggle of a group
// (group != 0) that turns on turns the other enabled toggles of its group off. A change runs
// onChange; a click turns a grouped toggle on and flips an ungrouped one.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    static List<UIToggle> s_list = new List<UIToggle>();

    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive == value)
            {
                return;
            }
            if (value && group != 0)
            {
                foreach (UIToggle t in s_list.ToArray())
                {
                    if (t != this && t.group == group)
                    {
                        t.value = false;
                    }
                }
            }
            mIsActive = value;
            EventDelegate.Execute(onChange);
        }
    }

    void OnEnable()
    {
        s_list.Add(this);
    }

    void OnDisable()
    {
        s_list.Remove(this);
    }

    void OnClick()
    {
        if (enabled)
        {
            value = group != 0 || !value;
        }
    }
}
