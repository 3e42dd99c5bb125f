/*
 * Fills one equipment entry: icon, quality frame, name, main and secondary attribute lines, item
 * level and enhancement level. The components are found by child name in awake, which has to be
 * called before SetUI.
 */
using System;
using UnityEngine;

public class EquipItem : MonoBehaviour
{

    private UISprite m_spIcon;
    private UISprite m_spQuality;
    private UILabel m_lbName;
    private GameObject m_goRecommond;
    private EquipAttributeItem m_AttItemVice;
    private EquipAttributeItem m_AttItemMain;
    private UILabel m_lbLevel;
    private UILabel m_lbIntensifyLevel;

    /// <summary>
    /// SetUI writes into these cached components, so this must run before the first SetUI call.
    /// </summary>
    public void awake()
    {
        m_spIcon = MGUtility.GetCompt<UISprite>(gameObject, "sp_Icon");
        m_spIcon.atlas = IConManager.Instance.ItemAtlas;
        m_spQuality = MGUtility.GetCompt<UISprite>(gameObject, "sp_Quality");
        m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
        m_goRecommond = MGUtility.GetObj(gameObject, "lb_Recommend");
        m_AttItemMain = MGUtility.GetCompt<EquipAttributeItem>(gameObject, "lb_MainAttribute");
        m_AttItemVice = MGUtility.GetCompt<EquipAttributeItem>(gameObject, "lb_ViceAttribute");
        m_lbLevel = MGUtility.GetCompt<UILabel>(gameObject, "lb_Level");
        m_lbIntensifyLevel = MGUtility.GetCompt<UILabel>(gameObject, "lb_IntensifyLevel");
    }
    /// <summary>
    /// 填充
    /// </summary>
    /// <param name="data"></param>
    public void SetUI(CEquipData data)
    {
        // If either the item or its level entry is missing from GameConfig, the method returns
        // before any widget changes, and the previous display stays.
        CItem item = Single<GameConfig>.Instance.GetItemInfo(data.usEquipID);
        if (item == null)
        {
            return;
        }

        CEquipLevel info = Single<GameConfig>.Instance.GetEquipLevelInfo(data.usEquipID, data.ucEquipLevel);
        if (info == null)
        {
            return;
        }

        m_spIcon.spriteName = item.PictureName;
        m_spQuality.spriteName = "quality" + item.btQuality;
        m_lbName.text = StringX.GetStringX(item.sName);

        // Both attribute lines pass eAT_Attack. Only the attribute type argument differs between
        // them.
        m_AttItemMain.SetUI(eEquipArrtType.Main, data, eAttribute.eAT_Attack);
        m_AttItemVice.SetUI(eEquipArrtType.Assistant, data, eAttribute.eAT_Attack);
        m_lbLevel.text = string.Format(Language.Get("20195"), item.btLevel);
        // Enhancement level 0 leaves the label blank instead of showing "0".
        m_lbIntensifyLevel.text = data.ucEquipLevel == 0 ? string.Empty : data.ucEquipLevel.ToString();
    }
}
