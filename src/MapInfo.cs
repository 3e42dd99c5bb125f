/*
 * Level info bar. awake finds the child labels and the buy button by name; SetUI stores the scene,
 * limits and buy options and fills power and energy, then RefreshCount works out the remaining
 * attempts from the account's play count. The buy button opens TopupWindow for this level, or for
 * its whole scene group when counts are shared.
 */
using UnityEngine;

/// <summary>
/// 关卡信息栏: 推荐战力, 消耗体力, 剩余次数 (已用完且可购买时显示购买按钮). 使用前由持有者调用 awake.
/// share 为 true 时同一场景段 (场景ID/100*100) 的各难度共用次数.
/// </summary>
public class MapInfo : MonoBehaviour
{
    private UILabel m_lbForce;
    private UILabel m_lbEnergy;
    private UILabel m_lbCount;
    private GameObject m_btnAdd;

    private ushort m_usSceneID;
    private ushort m_usTotalCount;
    private eBuyCountType m_BuyCountType;
    private bool m_bCanBuy;
    private bool m_bShare;

    public void awake()
    {
        // Children must be named lb_Force, lb_Energy, lb_Count and btn_Add.
        m_lbForce = MGUtility.GetCompt<UILabel>(gameObject, "lb_Force");
        m_lbEnergy = MGUtility.GetCompt<UILabel>(gameObject, "lb_Energy");
        m_lbCount = MGUtility.GetCompt<UILabel>(gameObject, "lb_Count");
        m_btnAdd = MGUtility.GetObj(gameObject, "btn_Add");
        UIEventListener.Get(m_btnAdd).onClick = OnBtnAddClick;
    }

    /// <summary>
    /// energy 为 0 时不显示体力
    /// </summary>
    public void SetUI(ushort sceneID, uint force, ushort totalCount, ushort energy, eBuyCountType buyCountType, bool canBuy, bool share)
    {
        m_usSceneID = sceneID;
        m_usTotalCount = totalCount;
        m_BuyCountType = buyCountType;
        m_bCanBuy = canBuy;
        m_bShare = share;
        m_lbForce.text = force.ToString();
        // The energy text is set even while hidden.
        m_lbEnergy.gameObject.SetActive(energy != 0);
        m_lbEnergy.text = energy.ToString();
        RefreshCount();
    }

    /// <summary>
    /// 剩余次数用完时标红, 例如每日 5 次已打 2 次显示 3/5
    /// </summary>
    public void RefreshCount()
    {
        byte played = Single<CAccountData>.Instance.GetEctypePlayCount(m_usSceneID, m_bShare);
        // A total of 0 always counts as used up.
        bool bEmpty = played >= m_usTotalCount;
        // With 5 of 5 played the text is "[ef0000]0[9DFF00]/5": zero in red, the slash and total
        // in green.
        m_lbCount.text = (bEmpty ? "[ef0000]" : "[9DFF00]") + (bEmpty ? 0 : m_usTotalCount - played) + "[9DFF00]/" + m_usTotalCount;
        // The buy button appears only when buying is allowed and no attempts are left.
        m_btnAdd.SetActive(m_bCanBuy && bEmpty);
    }

    private void OnBtnAddClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
        if (TopupWindow.Instance != null)
        {
            // With shared counts, scene 1203 is sent as 1200.
            TopupWindow.Instance.show(m_BuyCountType, m_bShare ? (ushort)(m_usSceneID / 100 * 100) : m_usSceneID);
        }
    }
}
