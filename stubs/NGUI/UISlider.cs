// Replaces NGUI's UISlider (written from the game's calls): keeps a value from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    float mValue;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
