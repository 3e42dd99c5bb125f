/*
 * Material info popup. SetInof fills it from an item and stores that item. The source button
 * closes the popup and then opens the material source list for the stored item.
 */
using UnityEngine;

/// <summary>
/// 材料详情弹框：图标、名字、拥有数量和说明，获取按钮打开材料来源
/// </summary>
public class EquipPlaceWindows : MonoBehaviour
{
    public AwardIcon m_Icon;
    public UILabel m_lbName;
    public UILabel m_lbCount;
    public UILabel m_lbDesc;
    public GameObject m_btnOrigin;
    public GameObject m_btnClose;

    private CItem m_Item;

    void Awake()
    {
        UIEventListener.Get(m_btnOrigin).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            gameObject.SetActive(false);
            // Depends on SetInof having run, since m_Item is the last item shown.
            MGUtility.ShowMaterialOrigin(m_Item.uiID);
        };
        UIEventListener.Get(m_btnClose).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            gameObject.SetActive(false);
        };
    }

    public void SetInof(CItem item)
    {
        m_Item = item;
        m_Icon.InitICon(item, false);
        m_lbName.text = StringX.GetStringX(item.sName);
        // The owned count is read only when SetInof runs, so it does not update while the popup
        // stays open.
        m_lbCount.text = Single<CAccountData>.Instance.GetItemCount(item.uiID).ToString();
        m_lbDesc.text = MGUtility.GetItemTips(item);
    }
}
