/*
 * Fills the detail panel for one sky city stage. Awake finds the child widgets under UIStretchX
 * and calls each one's awake. This must happen before SetUI fills them from a CSkyCityInfo.
 * StartGame receives OnEnter as its callback, so entering hides the sky city window. Refresh
 * updates only the count shown by MapInfo.
 */
using UnityEngine;

/// <summary>
/// 天空之城关卡的详情面板: 描述, 关卡信息栏, 掉落, 开始按钮. 开始后关闭天空之城界面.
/// </summary>
public class CommonEctypeInfo : MonoBehaviour
{
    private UILabel m_lbDesc;
    private MapInfo m_MapInfo;
    private DropInfo m_DropInfo;
    private StartGame m_StartGame;

    void Awake()
    {
        m_lbDesc = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Desc");
        m_MapInfo = MGUtility.GetCompt<MapInfo>(gameObject, "UIStretchX/MapInfo");
        // The child widgets are initialized by hand here, so their references are ready before the
        // first SetUI call.
        m_MapInfo.awake();
        m_DropInfo = MGUtility.GetCompt<DropInfo>(gameObject, "UIStretchX/DropInfo");
        m_DropInfo.awake();
        m_StartGame = MGUtility.GetCompt<StartGame>(gameObject, "UIStretchX/btn_Start");
        m_StartGame.awake();
    }

    public void SetUI(CSkyCityInfo info)
    {
        m_lbDesc.text = StringX.GetStringX(info.strDes);
        m_MapInfo.SetUI(info.usSceneID, info.uiFightability, info.usCount, info.usEnergy, info.BuyCountType, true, true);
        m_DropInfo.SetUI(info.AwardList);
        // Passes the sky city campaign type and hands OnEnter to StartGame as its start callback.
        m_StartGame.SetUI(true, info.usSceneID, info.usEnergy, info.usCount, (byte)eCampaignType.eCT_SKYCITY, 0, OnEnter, info.usGiftID, null);
    }

    /// <summary>
    /// 次数变化后 (购买或打完) 刷新剩余次数
    /// </summary>
    public void Refresh()
    {
        m_MapInfo.RefreshCount();
    }

    private void OnEnter()
    {
        if (SkyCityWindow.Instance != null)
        {
            SkyCityWindow.Instance.gameObject.SetActive(false);
        }
    }
}
