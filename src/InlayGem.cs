/*
 * Shows one gem slot in the inlay panel from the InlayGemBar prefab. For a set gem it shows the
 * icon, the name and each attribute line from the shared IDiamond and ISelectEquip helpers; for
 * gem ID 0 it shows only an empty-slot label.
 */
using UnityEngine;

public class InlayGem : MBase
{
    private UILabel desc;
    private UILabel name;
    private UISprite icon;
    private ushort gemID;
    private IDiamond diamond;
    private ISelectEquip selectEquip;

    public InlayGem(ushort gemId)
    {
        gemID = gemId;
        resPath = "Back/Inlay/InlayGemBar";
        diamond = BackFactory.diamond;
        selectEquip = BackFactory.selectEquip;
        Show();
    }

    protected override void InitUI()
    {
        icon = m_ts.Find("Icon").GetComponent<UISprite>();
        desc = m_ts.Find("LabelAttr").GetComponent<UILabel>();
        name = m_ts.Find("Label").GetComponent<UILabel>();
    }

    public override void OnEnable()
    {
        // ID 0 is an empty slot: the icon and attribute text are hidden, and the name label stays
        // visible.
        icon.gameObject.SetActive(!(gemID == 0));
        desc.gameObject.SetActive(!(gemID == 0));
        name.gameObject.SetActive(true);
        // The text is cleared first because the loop below appends to it.
        desc.text = string.Empty;

        if (gemID != 0)
        {
            icon.atlas = IConManager.Instance.ItemAtlas;
            icon.spriteName = diamond.GetIconName(gemID);
            
            name.text = diamond.GetNameByID(gemID);

            foreach (var v in diamond.GetGemAttr(gemID))
            {
                // One description is appended per attribute in the gem's map, in the dictionary's
                // enumeration order.
                desc.text += selectEquip.GetAttrDesc(v.Key, v.Value);
            }
            
        }
        else
        {
            name.text = Language.Get(21036);
        }
    }
}
