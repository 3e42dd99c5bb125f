/*
 * Shows the sign-in reward tiers for either seven-day or timed sign-in, chosen by rewardType. Send
 * requests the tier data from the server only while the matching dictionary is empty; otherwise it
 * draws at once through SetUI. m_ObjDic maps each tier key to its row, so later SetUI calls update
 * existing rows instead of creating duplicates. OnDestroy destroys all rows.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 七日签到与定时签到的面板 (UI_SevenDayGift, RewardItem_DailyLogin 与 RewardItem_AccumulatedLogin 共用): 每一档一行
/// (Activity_SevenDayItem), 签到满天数的可领. 第一次显示时向服务器要这一类的档位, 回复 (ActivityMsg.LoginInfo) 经
/// ActivityUtility.RefreshUI 再调 Send 画出来.
/// </summary>
public class SevenDayGiftWindow : RewardActivityBase
{
    private UIGrid m_Grid;

    private UIScrollView m_ScrollView;

    /// <summary>
    /// Maps a tier key to its row. A row is created the first time its key appears and reused
    /// afterwards.
    /// </summary>
    private Dictionary<byte, Activity_SevenDayItem> m_ObjDic = new Dictionary<byte, Activity_SevenDayItem>();

    private void Awake()
    {
        m_Grid = MGUtility.GetCompt<UIGrid>(gameObject, "Scroll View/UIStretch/Grid");
        // 行按名字排序, Activity_SevenDayItem 把已领的行改名为 90 + 索引, 排到后面
        m_Grid.onCustomSort = new System.Comparison<Transform>(new SortByGameObjName().Compare);
        m_ScrollView = MGUtility.GetCompt<UIScrollView>(gameObject, "Scroll View");
    }

    /// <summary>
    /// 七日签到读 SevenDaySignDic, 定时签到读 accumulateSignDic.
    /// </summary>
    private Dictionary<byte, CAccumulateSign> GetInfoDic()
    {
        // Any type other than eRAT_TimedSign falls back to SevenDaySignDic.
        return rewardType == eRewardActivityType.eRAT_TimedSign ? Single<RewardActivityAll>.Instance.accumulateSignDic : Single<RewardActivityAll>.Instance.SevenDaySignDic;
    }

    /// <summary>
    /// base.Send runs first. The request choice then uses the type argument, while GetInfoDic reads
    /// rewardType.
    /// </summary>
    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        // An empty dictionary means the tiers have not arrived yet, so they are requested.
        // Otherwise the cached data is drawn immediately.
        if (GetInfoDic().Count == 0)
        {
            CMsgPacket msg = new CMsgPacket(type == eRewardActivityType.eRAT_TimedSign ? eServerPrivate.MSG_CBM_REQ_TIMED_SIGN_INFO : eServerPrivate.MSG_CBM_REQ_SEVENDAY_SIGN_INFO);
            msg.SendMsgToServer(true, 10f);
        }
        else
        {
            SetUI();
        }
    }

    public void SetUI()
    {
        // Scrolls back to the start before rows are added or updated.
        m_ScrollView.ResetPosition();
        GameObject itemPrefab = Resources.Load("Activity/SevenDayItem") as GameObject;
        // Rows are only added or updated here, never removed.
        foreach (KeyValuePair<byte, CAccumulateSign> item in GetInfoDic())
        {
            if (!m_ObjDic.ContainsKey(item.Key))
            {
                GameObject o = Instantiate(itemPrefab) as GameObject;
                MGUtility.Attach(m_Grid.gameObject, o);
                m_ObjDic.Add(item.Key, o.GetComponent<Activity_SevenDayItem>());
            }
            m_ObjDic[item.Key].SetUI(item.Value, rewardType);
        }
        // Applies the name-based custom sort set in Awake after all rows are updated.
        m_Grid.Reposition();
    }

    private void OnDestroy()
    {
        foreach (KeyValuePair<byte, Activity_SevenDayItem> item in m_ObjDic)
        {
            Destroy(item.Value.gameObject);
        }
        m_ObjDic.Clear();
        // The dictionary is cleared and then dropped once its rows are destroyed.
        m_ObjDic = null;
    }
}
