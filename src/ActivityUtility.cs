/*
 * Works out claim states for the reward activities and drives the red dot on the home-screen
 * activity button. It combines per-account counters and bonus bit flags from CAccountData with
 * activity definitions from RewardActivityAll. Most state methods check a claimed flag first and
 * then a progress or purchase condition, so a claimed reward never reports as claimable.
 * ActivityOpen decides which activity types count at all, ShowRed walks the open types through
 * RewardFactory items, and RefreshUI uses RewardActivityWindow's button and root dictionaries to
 * refresh or hide one activity. Update rearms a timer at the energy hour boundaries so the dot is
 * recomputed when an energy window opens or closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityUtility
{
    /// <summary>
    /// Shared instance, the same object that Single&lt;ActivityUtility&gt;.Instance returns.
    /// </summary>
    public static ActivityUtility Instance { get { return Single<ActivityUtility>.Instance; } }
    /// <summary>
    /// Countdown to the next hour boundary in m_EnergyTimeArray. It stays null until
    /// SetEnergyCDTime first runs, and Update ignores it while it is null.
    /// </summary>
    private CCalculagraph m_EnergyCD;

    /// <summary>
    /// The claimed flag is checked before the share flag bit, so a reward that was both shared and
    /// claimed reports AlreadyGet.
    /// </summary>
    public eTaskState GetShareState(CShareInfo info)
    {
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eBET_Facebook, info.btIndex))
        {
            return eTaskState.AlreadyGet;
        }
        if (Single<CAccountData>.Instance.TotalCountBitOn(eActionCountType.eACT_FaceBookFlag, info.btIndex))
        {
            return eTaskState.CanGet;
        }
        return eTaskState.CanNotGet;
    }

    public bool m_bShowVipWealfareRed = true;
    public bool m_bShowLimitPurchaseRed = true;
    public bool m_bShowTimedRateRed = true;
    /// <summary>
    /// Checks only the first TimedRateDic entry in enumeration order, because the break ends the
    /// loop after one pass; an empty dictionary gives false. Both ends of the window are inclusive.
    /// </summary>
    public bool GetTimedRateState()
    {
        foreach (KeyValuePair<byte, CTimedRate> kvp in Single<RewardActivityAll>.Instance.TimedRateDic)
        {
            if(GameGlobal.Now >= GameGlobal.ConvertDateTime(kvp.Value.uiOpenTime) && GameGlobal.Now <= GameGlobal.ConvertDateTime(kvp.Value.uiOpenTime + kvp.Value.uiKeepTime) )
            {
                return true;
            }
            break;
        }
        return false;
    }
    /// <summary>
    /// Checks the claimed flag first, then the bit numbered by uiParam2 in the series-recharge flag
    /// map. This method leaves have and need untouched.
    /// </summary>
    public eTaskState GetSeriesRechargeState(CLimitAchievement info, ref uint have, ref uint need)
    {
        uint canGetFlag = Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eBET_SeriesRecharge];
        uint currentFlag = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_SeriesRechageFlag);
         
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eBET_SeriesRecharge, info.usIndex))
        {
            return eTaskState.AlreadyGet;
        }
        if (Single<CAccountData>.Instance.TotalCountBitOn(eActionCountType.eACT_SeriesRechageFlag, (ushort)info.uiParam2))
        {
            return eTaskState.CanGet;
        }
        return eTaskState.CanNotGet;
    }

    public eTaskState GetVipWelfareState(CVIPWelfare info, ref uint have, ref uint need)
    {
        // The task is evaluated before the claimed check, so have and need are filled even when
        // the result is AlreadyGet.
        CTaskBase task = new CTaskBase(eTaskCompleteType.eCT_VIPReward, (eUIState)info.usOpenUI, info.btVipIndex,0,0,0,0);
        bool complete = Single<TaskUtility>.Instance.TaskComplete(task, ref have, ref need);

        // A set weekly VIP bag flag bit for this VIP index marks the bag as claimed.
        if (Single<CAccountData>.Instance.TotalCountBitOn(eActionCountType.eACT_WeeklyVipBagFlag, info.btVipIndex))
        {
            return eTaskState.AlreadyGet;
        }
        return complete ? eTaskState.CanGet : eTaskState.CanNotGet;
    }
    /// <summary>
    /// Any non-zero bonus count means claimed; otherwise any non-zero daily recharge count means
    /// claimable.
    /// </summary>
    public eTaskState GetTodayRechargeState()
    {
        if (Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_TodayRechargeBonus) != 0)
        {
            return eTaskState.AlreadyGet;
        }
        if (Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_DailyRecharge) != 0)
        {
            return eTaskState.CanGet;
        }
        return eTaskState.CanNotGet;
    }

    /// <summary>
    /// Read as start and end hour pairs, one pair per energy index: index 0 is 12 to 14, index 1 is
    /// 18 to 20, index 2 is 21 to 23. SetEnergyCDTime treats all six values as timer boundaries.
    /// </summary>
    byte[] m_EnergyTimeArray = { 12, 14, 18, 20, 21, 23 };
    /// <summary>
    /// index must be 0 to 2, because index * 2 + 1 indexes the six-entry array. Example: index 1 at
    /// 19:00 gives CanGet (18 &lt;= 19 &lt; 20), at 20:00 or later gives Close, and before 18:00
    /// gives CanNotGet.
    /// </summary>
    public eTaskState GetEnergyState(byte index)
    {
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_Physical, index))
        {
            return eTaskState.AlreadyGet;
        }
        // Hour offsets are added to the value MGUtility.ZeroOclock returns for now, which serves
        // as the start of the day.
        DateTime TenclockThisDay = MGUtility.ZeroOclock(GameGlobal.Now);
        if (GameGlobal.Now >= TenclockThisDay.AddHours(m_EnergyTimeArray[index * 2]) &&
            GameGlobal.Now < TenclockThisDay.AddHours(m_EnergyTimeArray[index * 2 + 1]))
        {
            return eTaskState.CanGet;
        }
        else if (GameGlobal.Now >= TenclockThisDay.AddHours(m_EnergyTimeArray[index * 2 + 1]))
        {
            return eTaskState.Close;
        }
        return eTaskState.CanNotGet;
    }

    public eTaskState GetSevenDayState(CAccumulateSign Info, ref uint have, ref uint need)
    {
        uint bitmap = Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eRAT_SevenDaySign];
        DateTime firstLoginTime = Single<CAccountData>.Instance.FirstLoginDateTime;
        DateTime firstLoginTimeNoTime = new DateTime(firstLoginTime.Year, firstLoginTime.Month, firstLoginTime.Day, 0, 0, 0);
        byte beginFlagNum = (byte)GameGlobal.BitOnCount(bitmap);
        byte endFlagNum = (byte)((GameGlobal.Now - firstLoginTimeNoTime).TotalDays + 1);
        UInt32 signBitmap = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_7DaySign);
        byte signCount = (byte)GameGlobal.BitOnCount(signBitmap);
        // have is the number of set bits in the 7-day sign map and need is the entry's btOpenDay.
        // Example: three signed days give have 3, so every unclaimed entry with btOpenDay up to 3
        // is CanGet.
        have = (uint)signCount;
        need = (uint)Info.btOpenDay;
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_SevenDaySign, Info.btIndex))
        {
            return eTaskState.AlreadyGet;
        }
        else if (Info.btOpenDay <= signCount)
        {
            return eTaskState.CanGet;
        }
        else
        {
            return eTaskState.CanNotGet;
        }
    }
    public eTaskState GetAccumulatedLoginState(CAccumulateSign Info, ref uint have, ref uint need)
    {

        DateTime start = GameGlobal.ConvertDateTime(Info.uiStartTime);
        
        // Takes the TimedSign counter value itself, cast to a byte so values above 255 wrap, as
        // the number of signed days; this is not a bit count.
        byte bitCount = (byte)Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_TimedSign);
        need = Info.btOpenDay;
        have = bitCount;
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_TimedSign, Info.btIndex))
        {
            return eTaskState.AlreadyGet;
        }
        else
        {
            if (bitCount < Info.btOpenDay)
            {
                return eTaskState.CanNotGet;
            }
            else
            {
                return eTaskState.CanGet;
            }
        }
    }

    public bool ShowRechargeRed(eRewardActivityType Type)
    {
        // Types outside the four topup and use kinds leave dic empty, so the result is false. The
        // loop returns on the first CanGet entry.
        Dictionary<byte, CTopupBonus> dic = new Dictionary<byte, CTopupBonus>();
        switch (Type)
        {
            case eRewardActivityType.eRAT_EveryTopup:
                dic = Single<RewardActivityAll>.Instance.everyTopupBonusDic;
                break;
            case eRewardActivityType.eRAT_LimitTopup:
                dic = Single<RewardActivityAll>.Instance.limitTopupBonusDic;
                break;
            case eRewardActivityType.eRAT_LimitUse:
                dic = Single<RewardActivityAll>.Instance.limitUseBonusDic;
                break;
            case eRewardActivityType.eRAT_EveryUse:
                dic = Single<RewardActivityAll>.Instance.everyUseBonusDic;
                break;
        }
        UInt32 hava = 0; UInt32 need = 0;
        foreach (KeyValuePair<byte, CTopupBonus> pair in dic)
        {
            if (GetRechargeState(Type, pair.Value, ref hava, ref need) == eTaskState.CanGet)
            {
                return true;
            }
        }
        return false;
    }
    public eTaskState GetRechargeState(eRewardActivityType Type, CTopupBonus Info, ref UInt32 hava, ref UInt32 need)
    {
        // eACT_Ectype is the fallback counter for types outside the switch.
        eActionCountType countType = eActionCountType.eACT_Ectype;
        switch (Type)
        {
            case eRewardActivityType.eRAT_EveryTopup:
                countType = eActionCountType.eACT_DailyRecharge;
                break;
            case eRewardActivityType.eRAT_LimitTopup:
                countType = eActionCountType.eACT_LimitRecharge;
                break;
            case eRewardActivityType.eRAT_LimitUse:
                countType = eActionCountType.eACT_LimitConsume;
                break;
            case eRewardActivityType.eRAT_EveryUse:
                countType = eActionCountType.eACT_DailyConsume;
                break;
        }
        // have is the running total of the chosen counter and need is the entry's ucNeedLevel.
        // Example: a total of 300 against ucNeedLevel 200 gives CanGet unless the entry's bonus
        // bit is set.
        hava = Single<CAccountData>.Instance.GetTotalCountMap(countType);
        need = Info.ucNeedLevel;
        if (Single<CAccountData>.Instance.GetBonusState(Type, Info.ucIndex))
        {
            return eTaskState.AlreadyGet;
        }
        
        if (hava >= need)
        {
            return eTaskState.CanGet;
        }
        else
        {
            return eTaskState.CanNotGet;
        }
    }

    /// <summary>
    /// An unfinished event flag is reported as close before any claim check, and Activity_Grow
    /// reads close as not yet bought. Otherwise the reward becomes claimable once a level-up task
    /// with btLevel completes.
    /// </summary>
    public eGrowState GetGrowState(CGrowBonus info, ref UInt32 have, ref UInt32 need)
    {
        if (!Single<CAccountData>.Instance.IsEventFinished((EventFlag)info.btEventFlag))
        {
            return eGrowState.close;
        }
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eBET_GrowthFund, info.btBonusID))
        {
            return eGrowState.alreadyGet;
        }
        CTaskBase task = new CTaskBase(eTaskCompleteType.eCT_LevelUP, eUIState.eUI_Book, info.btLevel, 0, 0, 0, 0);
        return Single<TaskUtility>.Instance.TaskComplete(task, ref have, ref need) ? eGrowState.canGet : eGrowState.canNotGet;
    }

    /// <summary>
    /// Can only return close, alreadyGet or canGet, since there is no progress condition.
    /// </summary>
    public eGrowState GetRMBState(CRMBBonus info)
    {
        if (!Single<CAccountData>.Instance.IsEventFinished((EventFlag)info.btEventFlag))
        {
            return eGrowState.close;
        }
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eBET_RMBGift, info.btBonusID))
        {
            return eGrowState.alreadyGet;
        }
        return eGrowState.canGet;
    }

    /// <summary>
    /// The checks run in order. A claimed entry gives alreadyGet. If the purchase bit for ucIndex
    /// is off, the entry can be bought only if the eACT_Bless counter points at it and that index
    /// exists in BlessDic (CanBuy or canNotBuy by gem balance); otherwise it is close. Once bought,
    /// it is canGet at or after the cooldown time in eACT_BlessCDTime and canNotGet before it.
    /// Example: counter 2, entry 2 unbought, 50 gems against uiCostGem 80 gives canNotBuy.
    /// </summary>
    public eGrowState GetBlessState(CBless info)
    {
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eBET_Bless, info.ucIndex))
        {
            return eGrowState.alreadyGet;
        }
        if (!GameGlobal.BitIsOn(Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_BlessBuyFlag), info.ucIndex))
        {
            if (!Single<RewardActivityAll>.Instance.BlessDic.ContainsKey((byte)Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Bless)))
            {
                return eGrowState.close;
            }
            if ((byte)Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Bless) == info.ucIndex)
            {
                return Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] < info.uiCostGem ?  eGrowState.canNotBuy : eGrowState.CanBuy;
            }
            return eGrowState.close;
        }
        if (GameGlobal.Now >= GameGlobal.ConvertDateTime(Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_BlessCDTime)))
        {
            return eGrowState.canGet;
        }

        return eGrowState.canNotGet;
    }

    /// <summary>
    /// The activity ends ucKeepDays after midnight of its open day. After that, an entry that was
    /// bought but not claimed (canGet or canNotGet) stays available until btBonusKeepDays after the
    /// same midnight. Example: with 3 keep days and 7 bonus days, on day 5 the end is day 7 if
    /// bought and day 3 if not.
    /// </summary>
    public DateTime GetBlessEndTime(CBless info)
    {
        DateTime firstTime = MGUtility.ZeroOclock(GameGlobal.ConvertDateTime(info.uiOpenTime)).AddDays(info.ucKeepDays);
        if (GameGlobal.Now < firstTime)
        {
            return firstTime;
        }
        eGrowState state = GetBlessState(info);
        if (state == eGrowState.canGet || state == eGrowState.canNotGet)
        {
            return MGUtility.ZeroOclock(GameGlobal.ConvertDateTime(info.uiOpenTime)).AddDays(info.btBonusKeepDays);
        }
        else
        {
            return firstTime;
        }
    }

    /// <summary>
    /// Uses the same decision order as GetBlessState, with the Mammon counters, purchase flag and
    /// mammonBonusDic.
    /// </summary>
    public eGrowState GetMammonState(CMammon info)
    {
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_Mammon, info.ucIndex))
        {
            return eGrowState.alreadyGet;
        }
        if (!GameGlobal.BitIsOn(Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_MammonBuyFlag), info.ucIndex))
        {
            if (!Single<RewardActivityAll>.Instance.mammonBonusDic.ContainsKey((byte)Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Mammon)))
            {
                return eGrowState.close;
            }
            if ((byte)Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Mammon) == info.ucIndex)
            {
                return Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] < info.uiCostGem ? eGrowState.canNotBuy : eGrowState.CanBuy;
            }
            return eGrowState.close;
        }
        if (GameGlobal.Now >= GameGlobal.ConvertDateTime(Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_MammonCDTime)))
        {
            return eGrowState.canGet;
        }
        return eGrowState.canNotGet;
    }

    /// <summary>
    /// Works like GetBlessEndTime, but both periods count from midnight of the account's first
    /// login instead of an open time.
    /// </summary>
    public DateTime GetMammonEndTime(CMammon info)
    {
        DateTime firstTime = MGUtility.ZeroOclock(Single<CAccountData>.Instance.FirstLoginDateTime).AddDays(info.ucKeepDays);
        if (GameGlobal.Now < firstTime)
        {
            return firstTime;
        }
        eGrowState state = GetMammonState(info);
        if (state == eGrowState.canGet || state == eGrowState.canNotGet)
        {
            return MGUtility.ZeroOclock(Single<CAccountData>.Instance.FirstLoginDateTime).AddDays(info.btBonusKeepDays);
        }
        else
        {
            return firstTime;
        }
    }

    /// <summary>
    /// Clears the activity button dot, then sets it again if any open activity type reports a dot.
    /// Every defined value of eRewardActivityType is walked.
    /// </summary>
    public void ShowRed()
    {
        // Returns without clearing the dot when the home window or activity button is missing, or
        // when the button's level info is absent or not open.
        if (HomeWindow.Instance == null || HomeWindow.Instance.rewardAcvityButton == null || HomeWindow.Instance.rewardAcvityButton.GetComponent<BtnItem>().m_levelInfo == null || !HomeWindow.Instance.rewardAcvityButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
        {
            return;
        }
        // The dot is cleared first so that a dot left from an earlier pass disappears when no open
        // type qualifies now.
        HomeWindow.Instance.ShowRedPoint(false, new GameObject[] { HomeWindow.Instance.rewardAcvityButton });
        foreach (eRewardActivityType activityType in Enum.GetValues(typeof(eRewardActivityType)))
        {
            int i = (int)activityType;
            if (!ActivityOpen((eRewardActivityType)i))
            {
                continue;
            }
            // Each type gets a fresh item from the factory; types for which the factory returns
            // null are skipped.
            RewardItemBase item = Single<RewardFactory>.Instance.Create((eRewardActivityType)i);
            
            if (item == null)
            {
                continue;
            }
            if (item.ShowRed())
            {
                HomeWindow.Instance.ShowRedPoint(true, new GameObject[] { HomeWindow.Instance.rewardAcvityButton });
            }
            
        }
    }

    public GameObject GetBtn(eRewardActivityType type)
    {
        // Returns null when the activity window is absent or has no button for the type; GetInfo
        // and RefreshUI depend on that null.
        if (RewardActivityWindow.Instance != null && RewardActivityWindow.Instance.m_BtnDic.ContainsKey(type))
        {
            return RewardActivityWindow.Instance.m_BtnDic[type].gameObject;
        }
        return null;
    }
    public RewardItemBase GetInfo(eRewardActivityType type)
    {
        GameObject btn = GetBtn(type);
        if (btn != null)
        {
            return btn.GetComponent<RewardActivityItem>().m_rewardItemBase;
        }
        return null;
    }
    public RewardActivityBase GetRoot(eRewardActivityType type)
    {
        if (RewardActivityWindow.Instance != null && RewardActivityWindow.Instance.m_RootDic.ContainsKey(type))
        {
            return RewardActivityWindow.Instance.m_RootDic[type];
        }
        return null;
    }

    public bool ActivityOpen(eRewardActivityType type)
    {
        // A type missing from m_BonusDic, or whose bonus map is all ones (uint.MaxValue), counts
        // as closed before any per-type rule applies.
        if (!Single<CAccountData>.Instance.m_BonusDic.InDic((uint)type) ||
            Single<CAccountData>.Instance.m_BonusDic[(uint)type] == uint.MaxValue)
        {
            return false;
        }
        switch (type)
        {
            // Today recharge disappears once claimed, and VIP welfare stays open while any level
            // is unclaimed.
            case eRewardActivityType.eBET_TodayRecharge:
                return GetTodayRechargeState() != eTaskState.AlreadyGet;
            case eRewardActivityType.eBET_VipWelfare:
                uint a = 0; uint b = 0;
                foreach (KeyValuePair<byte, CVIPWelfare> pair in Single<RewardActivityAll>.Instance.VipWelfareDic)
                {
                    if (GetVipWelfareState(pair.Value, ref a, ref b) != eTaskState.AlreadyGet)
                    {
                        return true;
                    }
                }
                return false;
            case eRewardActivityType.eBET_Facebook:
                {
                    // Facebook requires MGUtility.IsDNY() on every platform, plus the
                    // platform-specific unlock on Android and iOS.
                    bool res = MGUtility.IsDNY();
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        return UnlockManager.CheckLock(LockType.FacebookAndroid) && res;
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        return UnlockManager.CheckLock(LockType.FacebookIOS) && res;
                    }
                    return res;
                }
            // These types are never open.
            case eRewardActivityType.eRAT_First:
            case eRewardActivityType.eRAT_VIP:
            case eRewardActivityType.eRAT_TimedLottery:
                return false;
            // The growth fund opens only on Android, and only when its unlock check passes.
            case eRewardActivityType.eBET_GrowthFund:
                return UnlockManager.CheckLock(LockType.GrowthFund) && Application.platform == RuntimePlatform.Android;
            default:
                return true;
        }
    }
    public void RefreshUI(eRewardActivityType type)
    {
        RewardItemBase item = GetInfo(type);
        RewardActivityBase root = GetRoot(type);
        // When open, the button item recomputes its red state and the root redraws or requests
        // data through Send. When closed, the root and button are hidden and the window is told to
        // handle the closed activity.
        if (ActivityOpen(type))
        {
            if (item != null)
            {
                item.ShowRed();
            }
            if (root != null)
            {
                root.Send(type);
            }
        }
        else
        {
            if (root != null)
            {
                root.gameObject.SetActive(false);
            }
            GameObject btn = GetBtn(type);
            if (btn != null)
            {
                btn.SetActive(false);
            }
            if (RewardActivityWindow.Instance != null)
            {
                RewardActivityWindow.Instance.RefreshCloseActivity();
            }
        }
    }

    /// <summary>
    /// Example: with bCreateRole and lastDay 7, the result is midnight of the first-login day plus
    /// 7 days. Otherwise it is startTime converted as is, not rounded to midnight, plus lastDay
    /// days.
    /// </summary>
    public DateTime GetEndTime(bool bCreateRole, uint startTime, byte lastDay)
    {
        DateTime firstTime = (bCreateRole ?
            MGUtility.ZeroOclock(Single<CAccountData>.Instance.FirstLoginDateTime) :
            GameGlobal.ConvertDateTime(startTime)).AddDays(lastDay);
        return firstTime;
    }


    public void ListenRedPoint(eTaskCompleteType type)
    {
        // Does nothing until the home window exists. After that it recomputes the dot and redraws
        // the activity window only while that window is active.
        if (HomeWindow.Instance == null)
        {
            return;
        }
        ShowRed();
        if (RewardActivityWindow.Instance != null && RewardActivityWindow.Instance.gameObject.activeInHierarchy)
        {
            RewardActivityWindow.Instance.RefreshCurrentUI();
        }
    }

    /// <summary>
    /// Arms the timer for the next of the six hours still ahead today. Example: at 15:30 the first
    /// hour above 15 is 18, so the timer gets 9000 seconds. The comparison uses whole hours, so at
    /// 14:59 the next boundary is 18, not 14.
    /// </summary>
    public void SetEnergyCDTime()
    {
        if (m_EnergyCD == null)
        {
            m_EnergyCD = new CCalculagraph(true);
        }
        for (int i = 0; i < m_EnergyTimeArray.Length; i++)
        {
            if (GameGlobal.Now.Hour < m_EnergyTimeArray[i])
            {
                m_EnergyCD.SetTime((float)(MGUtility.ZeroOclock(GameGlobal.Now).AddHours(m_EnergyTimeArray[i]) - GameGlobal.Now).TotalSeconds);
                return;
            }
        }
        // 跨天后就设置当天的第一个时间点
        m_EnergyCD.SetTime((float)(MGUtility.ZeroOclock(GameGlobal.Now).AddHours(24 + m_EnergyTimeArray[0]) - GameGlobal.Now).TotalSeconds);
    }

    public void Update()
    {
        // Once the timer has run out, it is rearmed for the next boundary and the dot is
        // recomputed. Nothing happens until SetEnergyCDTime has created the timer.
        if (m_EnergyCD != null && !m_EnergyCD.RUN)
        {
            SetEnergyCDTime();
            ShowRed();
        }
    }

    public void SetCoinBar()
    {
        // Places the home window's mask panel one depth below the activity window's panel while
        // that window is active.
        if (HomeWindow.Instance != null && RewardActivityWindow.Instance != null && RewardActivityWindow.Instance.gameObject.activeInHierarchy)
        {
            HomeWindow.Instance.maskPanel.depth = RewardActivityWindow.Instance.gameObject.GetComponent<UIPanel>().depth - 1;
        }
    }
}
