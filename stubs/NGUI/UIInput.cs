// Replaces NGUI's UIInput (written from the game's calls): a text field whose value is shown by its
// label; a changed value runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mValue = "";

    void Awake()
    {
        FindLabel();
    }

    /// <summary>Without a label of its own, the input shows its value on the label below it.</summary>
    void FindLabel()
    {
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>();
        }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (mValue == value)
            {
                return;
            }
            mValue = value;
            FindLabel();
            if (label != null)
            {
                label.text = value;
            }
            EventDelegate.Execute(onChange);
        }
    }
}
