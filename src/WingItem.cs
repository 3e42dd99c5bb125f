/*
 * Shows one wing in the list and forwards clicks to WingWindow. SetUI must run before any click,
 * because the click handler reads m_ItemInfo.uiID.
 */
using UnityEngine;

/// <summary>
/// 翅膀列表中的一格：图标、品质、名字、装备中标记，未拥有时置灰；点击选中
/// </summary>
public class WingItem : MonoBehaviour
{
    public UISprite m_spIcon;
    public UISprite m_spQuality;
    public UILabel m_lbName;
    public GameObject m_goEquip;

    public CItem m_ItemInfo;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            WingWindow.Instance.OnSelect(m_ItemInfo.uiID);
        };
    }

    public void SetUI(CItem info)
    {
        m_ItemInfo = info;
        m_spIcon.atlas = IConManager.Instance.ItemAtlas;
        m_spIcon.spriteName = info.PictureName;
        m_spQuality.spriteName = "quality" + info.btQuality;
        m_lbName.text = StringX.GetStringX(info.sName);
        eItemState state = Single<WingUtility>.Instance.GetItemState(info.uiID);
        m_goEquip.SetActive(state == eItemState.use);
        // Only worn (use) or activated wings keep full colour. CanActivate and CanNotActicate both
        // draw grey, so an exchangeable wing still looks unowned here.
        ColorEffect.changeGrey(m_spIcon, state != eItemState.use && state != eItemState.activate);
    }
}
