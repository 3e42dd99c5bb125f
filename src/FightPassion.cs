/*
 * Panel for the battle-ardor activity with two fixed reward slots, senior and common, chosen from
 * the entries in FightPassionDic. Send requests the data from the server when the dictionary is
 * empty, and otherwise builds the panel straight away.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FightPassion : RewardActivityBase
{
    private UILabel m_lbEndTime;
    private UILabel m_lbDes;

    private FightPassionItem m_SeniorItem;
    private FightPassionItem m_CommonItem;

    private void Awake()
    {
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_Des");
        m_lbEndTime = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_EndTime");

        m_SeniorItem = MGUtility.GetCompt<FightPassionItem>(gameObject, "StretchX/SeniorItem");
        m_SeniorItem.awake();
        m_CommonItem = MGUtility.GetCompt<FightPassionItem>(gameObject, "StretchX/commonItem");
        m_CommonItem.awake();
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if (Single<RewardActivityAll>.Instance.FightPassionDic.Count == 0)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BATTLEARDOR_INFO);
            msg.SendMsgToServer();
        }
        else
        {
            SetUI();
        }
    }

    private void SetUI()
    {
        // Each slot takes the first unclaimed entry of its complete type in enumeration order: 44
        // for senior and 1 for common.
        bool seniorSeted = false, commonSeted = false;
        int i = 0;
        CLimitAchievement lastLimitAchievement = null;

        foreach (KeyValuePair<ushort, CLimitAchievement> item in Single<RewardActivityAll>.Instance.FightPassionDic)
        {
            i++;

            m_lbDes.text = StringX.GetStringX(item.Value.strActivityInfo);
            m_lbEndTime.text = Single<ActivityUtility>.Instance.GetEndTime(true, item.Value.uiStartTime, item.Value.btLastDay).ToString("yyyy-MM-dd HH:mm:ss");

            // Fallback for common: when the complete type changes between consecutive entries and
            // no unclaimed common entry has been found yet, the previous entry is shown. For
            // example, if A and B of type 1 are both claimed and C of type 44 follows, common
            // shows B when C is reached.
            if (lastLimitAchievement != null && lastLimitAchievement.usCompleteType != item.Value.usCompleteType && !commonSeted)
            {
                m_CommonItem.SetUI(lastLimitAchievement);
            }

            // Fallback for senior: the last entry is shown unless an unclaimed type-44 entry has
            // already filled the slot.
            if (i == Single<RewardActivityAll>.Instance.FightPassionDic.Count && !seniorSeted)
            {
                m_SeniorItem.SetUI(item.Value);
            }

            lastLimitAchievement = item.Value;
            if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eBET_BattleArdor, item.Key))
            {
                continue;
            }

            if (item.Value.usCompleteType == 44 && !seniorSeted)
            {
                m_SeniorItem.SetUI(item.Value);
                seniorSeted = true;

            }
            else if (item.Value.usCompleteType == 1 && !commonSeted)
            {
                m_CommonItem.SetUI(item.Value);
                commonSeted = true;
            }

        }
    }
}
