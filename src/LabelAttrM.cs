/*
 * Wraps one attribute label loaded from the LabelAttr prefab. Its methods set the text, the font
 * size and an outline effect.
 */
using UnityEngine;

public class LabelAttrM : MBase
{
    private UILabel lblAttr;

    public LabelAttrM()
    {
        resPath = "Back/Attr/LabelAttr";
        Show();
    }

    protected override void InitUI()
    {
        lblAttr = m_ts.Find("LabelAttr").GetComponent<UILabel>();
    }

    public void SetLabel(string str)
    {
        lblAttr.text = str;
    }

    public void SetEffect()
    {
        lblAttr.effectStyle = UILabel.Effect.Outline;
    }

    public void SetLabelSize(int size)
    {
        lblAttr.fontSize = size;
    }
}
