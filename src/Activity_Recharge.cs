/*
 * Shows one of four accumulated recharge or consumption activities in a scrolling grid. The type
 * passed to Send picks the server request, the shared bonus dictionary and the cell prefab path.
 * Send requests the data when that dictionary is empty. Otherwise SetUI resets the scroll view,
 * syncs one cell per dictionary key, fills each cell and repositions the grid. Cells survive a
 * switch between types: keys found in both tables keep their cells, and the rest are destroyed or
 * created.
 */
using UnityEngine;
using System.Collections.Generic;

public class Activity_Recharge : RewardActivityBase
{
    UILabel m_lbEndTime;
    UIGrid m_Grid;
    UIScrollView m_ScrollView;

    Dictionary<byte, Activity_RechargeItem> m_ObjDic = new Dictionary<byte, Activity_RechargeItem>();
    Dictionary<byte, CTopupBonus> m_InfoDic = new Dictionary<byte, CTopupBonus>();
    string m_strPath;
    /// <summary>
    /// Always false in this class; it is passed to GetEndTime when the end date is worked out.
    /// </summary>
    bool m_bCreateRole;

    void Awake()
    {
        m_lbEndTime = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_EndTime");
        m_Grid = MGUtility.GetCompt<UIGrid>(gameObject, "Scroll View/UIStretch/Grid");
        m_Grid.onCustomSort = (new SortByGameObjName()).Compare;
        m_ScrollView = MGUtility.GetCompt<UIScrollView>(gameObject, "Scroll View");
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        eServerPrivate eMsgType;
        switch (type)
        {
            case eRewardActivityType.eRAT_EveryTopup:
                eMsgType = eServerPrivate.MSG_CBM_REQ_DAILY_RECHARGE;
                m_InfoDic = Single<RewardActivityAll>.Instance.everyTopupBonusDic;
                m_strPath = "Activity/AccumulateRechargeItem";
                m_bCreateRole = false;
                break;
            case eRewardActivityType.eRAT_LimitTopup:
                eMsgType = eServerPrivate.MSG_CBM_REQ_LIMIT_RECHARGE;
                m_InfoDic = Single<RewardActivityAll>.Instance.limitTopupBonusDic;
                m_strPath = "Activity/AccumulateRechargeItem";
                m_bCreateRole = false;
                break;
            case eRewardActivityType.eRAT_LimitUse:
                eMsgType = eServerPrivate.MSG_CBM_REQ_LIMIT_CONSUME;
                m_InfoDic = Single<RewardActivityAll>.Instance.limitUseBonusDic;
                m_strPath = "Activity/AccumulateRechargeItem";
                m_bCreateRole = false;
                break;
            case eRewardActivityType.eRAT_EveryUse:
                eMsgType = eServerPrivate.MSG_CBM_REQ_DAILY_CONSUME;
                m_InfoDic = Single<RewardActivityAll>.Instance.everyUseBonusDic;
                m_strPath = "Activity/AccumulateRechargeItem";
                m_bCreateRole = false;
                break;
            default:
                // Other activity types return here after base.Send has run, with no request and no
                // UI change.
                return;
        }
        
        if (m_InfoDic.Count == 0)
        {
            CMsgPacket kMsg = new CMsgPacket(eMsgType);
            kMsg.SendMsgToServer();
        }
        else
        {
            SetUI();
        }
    }

    void CreateCell()
    {
        // Cells whose keys are not in the current table are removed, and missing ones are built;
        // cells for keys already present are reused.
        List<byte> kStaleKeys = new List<byte>();
        // Stale keys are collected first because a Dictionary cannot be changed while it is being
        // enumerated.
        foreach (KeyValuePair<byte, Activity_RechargeItem> kPair in m_ObjDic)
        {
            if (!m_InfoDic.ContainsKey(kPair.Key))
            {
                kStaleKeys.Add(kPair.Key);
            }
        }
        foreach (byte key in kStaleKeys)
        {
            // Destroy takes effect only at the end of the frame, so the cell is detached first to
            // keep this frame's grid Reposition from laying it out.
            m_ObjDic[key].transform.parent = null;
            GameObject.Destroy(m_ObjDic[key].gameObject);
            m_ObjDic.Remove(key);
        }
        GameObject kResObj = Resources.Load(m_strPath) as GameObject;
        foreach (KeyValuePair<byte, CTopupBonus> kPair in m_InfoDic)
        {
            if (m_ObjDic.ContainsKey(kPair.Key))
            {
                continue;
            }
            GameObject kObj = GameObject.Instantiate(kResObj) as GameObject;
            MGUtility.Attach(m_Grid.gameObject, kObj);
            m_ObjDic.Add(kPair.Key, kObj.GetComponent<Activity_RechargeItem>());
        }
    }

    public void SetUI()
    {
        m_ScrollView.ResetPosition();
        CreateCell();
        foreach (KeyValuePair<byte, CTopupBonus> kPair in m_InfoDic)
        {
            m_ObjDic[kPair.Key].SetUI(kPair.Value, rewardType);
            // Each entry overwrites the end date, so the label shows the date of the last entry
            // iterated.
            m_lbEndTime.text = Single<ActivityUtility>.Instance.GetEndTime(m_bCreateRole, kPair.Value.startTime, kPair.Value.lastDay).ToString("yyyy-MM-dd HH:mm:ss");
        }
        // Reposition orders the grid's children with the comparer assigned in Awake.
        m_Grid.Reposition();
    }

    void OnDestroy()
    {
        // When this panel is destroyed its cells are destroyed too, and both dictionaries are
        // emptied and dropped.
        foreach (KeyValuePair<byte, Activity_RechargeItem> kPair in m_ObjDic)
        {
            GameObject.Destroy(kPair.Value.gameObject);
        }
        m_ObjDic.Clear();
        m_ObjDic = null;
        m_InfoDic.Clear();
        m_InfoDic = null;
    }

}
