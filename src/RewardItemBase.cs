/*
 * Holds the data every activity entry shares (type, sprite name, label, path) plus a default
 * red-dot check. ShowRed picks one of six achievement dictionaries on RewardActivityAll by type,
 * converts each entry to a task and asks MGUtility for its bonus state. The first claimable entry
 * lights the home-window button and returns true; otherwise the dot is cleared and false is
 * returned. Subclasses set the fields in their constructors and may override ShowRed.
 */
using System.Collections.Generic;
using UnityEngine;
public abstract class RewardItemBase
{
    public eRewardActivityType type;
    public string sptName;
    public string lblName;
    public string path;
    public virtual bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        Dictionary<ushort, CLimitAchievement> data = new Dictionary<ushort, CLimitAchievement>();
        // Types without a case keep the fresh empty dictionary, so the loop does nothing and the
        // dot is cleared.
        switch (this.type)
        {
            case eRewardActivityType.eBET_CRLevelGift:
                data = Single<RewardActivityAll>.Instance.LevelDic;
                break;
            case eRewardActivityType.eBET_BattleArdor:
                data = Single<RewardActivityAll>.Instance.FightPassionDic;
                break;
            case eRewardActivityType.eBET_BattleValueBonus:
                data = Single<RewardActivityAll>.Instance.FightabilityDic;
                break;
            case eRewardActivityType.eBET_WitchTest:
                data = Single<RewardActivityAll>.Instance.WitchTestDic;
                break;
            case eRewardActivityType.eBET_HeartBonus:
                data = Single<RewardActivityAll>.Instance.EnergyDic;
                break;
            case eRewardActivityType.eBET_MonthCardLottery:
                data = Single<RewardActivityAll>.Instance.MonthCardDic;
                break;
        }

        foreach (KeyValuePair<ushort, CLimitAchievement> item in data)
        {
            CTaskBase task = Single<RewardActivityAll>.Instance.ConvertToTaskBase(item.Value);
            uint current = 0;
            uint max = 0;

            if (MGUtility.GetBonusState(task, ref current, ref max, this.type, item.Key) == eTaskState.CanGet)
            {
                if (HomeWindow.Instance != null && btn != null)
                {
                    HomeWindow.Instance.ShowRedPoint(true, btn);
                }
                return true;
            }
        }

        if (HomeWindow.Instance != null && btn != null)
        {
            HomeWindow.Instance.ShowRedPoint(false, btn);
        }
        return false;
    }
}
