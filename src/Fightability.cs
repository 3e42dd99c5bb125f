/*
 * One panel class serves four reward activities (battle value, level gift, heart and witch test),
 * each shown as a scrollable list of AwardItem rows. Send picks the request, data dictionary, row
 * prefab and end-time flag for the type. It then either asks the server for data or, when the
 * dictionary already has entries, builds the list. SetUI keeps one row per key through CreateCell,
 * refreshes every row and the shared labels, and re-sorts the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Fightability : RewardActivityBase
{
    private UILabel m_lbEndTime;
    private UILabel m_lbDes;

    private UIGrid m_Grid;
    private UIScrollView m_ScrollView;

    /// <summary>
    /// Rows are keyed by the same ushort keys as m_InfoDic, and CreateCell keeps the two key sets
    /// equal.
    /// </summary>
    private Dictionary<ushort, AwardItem> m_ObjDic = new Dictionary<ushort, AwardItem>();
    private Dictionary<ushort, CLimitAchievement> m_InfoDic = new Dictionary<ushort, CLimitAchievement>();
    private string m_strPath;
    /// <summary>
    /// Passed as the first argument of GetEndTime when the end time is printed.
    /// </summary>
    private bool m_bCreateRole;

    private void Awake()
    {
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_Des");
        m_lbEndTime = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_EndTime");
        m_Grid = MGUtility.GetCompt<UIGrid>(gameObject, "Scroll View/UIStretch/Grid");
        // The custom sort sees the names that AwardItem.SetUI gives its rows, which change with
        // claim state.
        m_Grid.onCustomSort = new System.Comparison<Transform>(new SortByGameObjName().Compare);
        m_ScrollView = MGUtility.GetCompt<UIScrollView>(gameObject, "Scroll View");
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        eServerPrivate circle;
        switch (type)
        {
            case eRewardActivityType.eBET_BattleValueBonus:
                circle = eServerPrivate.MSG_CBM_REQ_BATTLEVALUE_EVENT;
                m_InfoDic = Single<RewardActivityAll>.Instance.FightabilityDic;
                m_strPath = "Activity/FightabilityItem";
                m_bCreateRole = true;
                break;
            case eRewardActivityType.eBET_CRLevelGift:
                circle = eServerPrivate.MSG_CBM_REQ_7DAY_LEVEL_EVENT;
                m_InfoDic = Single<RewardActivityAll>.Instance.LevelDic;
                m_strPath = "Activity/FightabilityItem";
                m_bCreateRole = true;
                break;
            case eRewardActivityType.eBET_HeartBonus:
                circle = eServerPrivate.MSG_CBM_REQ_HEART_EVENT_INFO;
                m_InfoDic = Single<RewardActivityAll>.Instance.EnergyDic;
                m_strPath = "Activity/FightabilityItem";
                m_bCreateRole = false;
                break;
            case eRewardActivityType.eBET_WitchTest:
                circle = eServerPrivate.MSG_CBM_REQ_WITCHTEST_INFO;
                m_InfoDic = Single<RewardActivityAll>.Instance.WitchTestDic;
                m_strPath = "Activity/FightabilityItem";
                m_bCreateRole = false;
                break;
            // Other types return before any request, leaving the previous dictionary and path in
            // place.
            default:
                return;
        }

        if (m_InfoDic.Count == 0)
        {
            CMsgPacket msg = new CMsgPacket(circle);
            msg.SendMsgToServer();
        }
        else
        {
            SetUI();
        }
    }
    private void CreateCell()
    {
        // Rows are kept per key: rows whose keys are no longer in the data are removed, and rows
        // are made for keys that have none, so SetUI finds a row for every key it looks up.
        if (m_ObjDic.Count != 0)
        {
            List<ushort> staleKeys = new List<ushort>();
            foreach (KeyValuePair<ushort, AwardItem> row in m_ObjDic)
            {
                if (!m_InfoDic.ContainsKey(row.Key))
                {
                    staleKeys.Add(row.Key);
                }
            }
            foreach (ushort key in staleKeys)
            {
                // DestroyImmediate removes the row at once, so the Reposition later in the same
                // SetUI no longer counts it; Destroy would defer removal to the end of the frame.
                GameObject.DestroyImmediate(m_ObjDic[key].gameObject);
                m_ObjDic.Remove(key);
            }
        }

        // The prefab is loaded on every call and must carry an AwardItem component, which is what
        // gets stored per key.
        GameObject itemprefab = Resources.Load(m_strPath) as GameObject;

        foreach (KeyValuePair<ushort, CLimitAchievement> item in m_InfoDic)
        {
            if (m_ObjDic.ContainsKey(item.Key))
            {
                continue;
            }
            GameObject tempObj = GameObject.Instantiate(itemprefab) as GameObject;
            MGUtility.Attach(m_Grid.gameObject, tempObj);
            m_ObjDic.Add(item.Key, tempObj.GetComponent<AwardItem>());
        }

    }

    public void SetUI()
    {
        // The scroll view is reset to its start before rows are added or removed.
        m_ScrollView.ResetPosition();
        CreateCell();

        foreach (KeyValuePair<ushort, CLimitAchievement> item in m_InfoDic)
        {
            m_ObjDic[item.Key].SetUI(item.Value, rewardType);
            // The description and end time are rewritten for every entry, so the last entry in
            // enumeration order decides both labels.
            m_lbDes.text = StringX.GetStringX(item.Value.strActivityInfo);
            m_lbEndTime.text = Single<ActivityUtility>.Instance.GetEndTime(m_bCreateRole, item.Value.uiStartTime, item.Value.btLastDay).ToString("yyyy-MM-dd HH:mm:ss");
        }

        // Repositioning after all rows are set lets the sort use each row's updated name.
        m_Grid.Reposition();

    }

    private void OnDestroy()
    {
        foreach (KeyValuePair<ushort, AwardItem> item in m_ObjDic)
        {
            GameObject.Destroy(item.Value.gameObject);
        }

        m_ObjDic.Clear();
        m_ObjDic = null;
        m_InfoDic.Clear();
        m_InfoDic = null;
    }

}
