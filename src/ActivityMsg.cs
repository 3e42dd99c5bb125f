/*
 * Handles server messages for reward activities. When CAccountData.m_BonusDic lists an activity as
 * open (an entry is present and it is not uint.MaxValue), most *Info handlers parse a
 * count-prefixed list of records into a dictionary keyed by record index and hand that dictionary
 * to RewardActivityAll. Most claim handlers apply coins, items or counters to CAccountData and
 * pass the returned time to SetBonusState. Every handler pops fields from the CMsg in a fixed
 * order, so the read sequence must match the sender's layout. The UI is refreshed through
 * ActivityUtility.RefreshUI for the activity type, and through windows such as HomeWindow only
 * when they exist.
 */
using System.Collections.Generic;

public class ActivityMsg
{
    /// <summary>
    /// Parses the limit-achievement list for one of six activity types and stores it in that type's
    /// RewardActivityAll dictionary. A type outside the switch is parsed but not stored. When the
    /// activity is closed, nothing is popped from Msg at all.
    /// </summary>
    public void ActivityInfo(CMsg Msg,bool refresh, eRewardActivityType type)
    {
        // Open check shared by the info handlers: the type must have an m_BonusDic entry, and that
        // entry must differ from uint.MaxValue. With no entry, or an entry of 4294967295, the
        // handler does nothing.
        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)type) && Single<CAccountData>.Instance.m_BonusDic[(uint)type] != uint.MaxValue)
        {
            Dictionary<ushort, CLimitAchievement> temp = new Dictionary<ushort, CLimitAchievement>();
            // The month-card lottery payload carries a single record with no count prefix, so
            // count is 1 for that type. Every other type begins with a 16-bit count.
            ushort count = type == eRewardActivityType.eBET_MonthCardLottery ? (ushort)1 : Msg.PopU16();
            CLimitAchievement achievement = null;
            for (int i = 0; i < count; i++)
            {
                achievement = new CLimitAchievement(Msg);
                // With duplicate usIndex values the first record wins. Later records with the same
                // index are still constructed from Msg but are dropped.
                if (!temp.ContainsKey(achievement.usIndex))
                {
                    temp.Add(achievement.usIndex, achievement);
                }
            }

            switch (type)
            {
                case eRewardActivityType.eBET_BattleArdor:
                    {
                        Single<RewardActivityAll>.Instance.FightPassionDic = temp;
                    }
                    break;
                case eRewardActivityType.eBET_BattleValueBonus:
                    {
                        Single<RewardActivityAll>.Instance.FightabilityDic = temp;
                    }
                    break;
                case eRewardActivityType.eBET_CRLevelGift:
                    {
                        Single<RewardActivityAll>.Instance.LevelDic = temp;
                    }
                    break;
                case eRewardActivityType.eBET_HeartBonus:
                    {
                        Single<RewardActivityAll>.Instance.EnergyDic = temp;
                    }
                    break;
                case eRewardActivityType.eBET_MonthCardLottery:
                    {
                        Single<RewardActivityAll>.Instance.MonthCardDic = temp;
                    }
                    break;
                case eRewardActivityType.eBET_WitchTest:
                    {
                        Single<RewardActivityAll>.Instance.WitchTestDic = temp;
                    }
                    break;
                default:
                    break;
            }
                

            // The stored dictionary is replaced even when it is empty. The UI refreshes only when
            // at least one record arrived and the caller asked for a refresh; for example, count 3
            // with refresh false stores three entries without redrawing.
            if (temp.Count == 0 || !refresh)
            {
                return;
            }
          
            Single<ActivityUtility>.Instance.RefreshUI(type);
        }
    }

    /// <summary>
    /// Generic claim result. The 16-bit id and the CBonus block are read first, in message order,
    /// and are followed by the time that SetBonusState records for type before the UI refresh.
    /// </summary>
    public void GetBonusMsg(CMsg Msg, eRewardActivityType type)
    {
        ushort id = Msg.PopU16();
        CBonus bonus = new CBonus(Msg,true);
        uint time = Msg.PopU32();
        Single<CAccountData>.Instance.SetBonusState(type, time);
        Single<ActivityUtility>.Instance.RefreshUI(type);
    }

    /// <summary>
    /// Month-card lottery draw result. The daily draw counter and the bonus state are updated
    /// first. The open check then decides between refreshing the draw display and hiding the
    /// activity.
    /// </summary>
    public void GetMonthCardBonusMsg(CMsg Msg)
    {
        ushort id = Msg.PopU16();
        ushort bonusid = Msg.PopU16();
        uint f = Msg.PopU32();
        uint mCount = Msg.PopU32();
        // mCount overwrites the daily month-card lottery entry in m_TotalCountMap; it is not added
        // to the old value.
        Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_DailyMonthCardLottery] = mCount;

        Single<CAccountData>.Instance.SetBonusState(eRewardActivityType.eBET_MonthCardLottery, f);
        RewardItemBase b = Single<ActivityUtility>.Instance.GetInfo(eRewardActivityType.eBET_MonthCardLottery);
        // This check runs after SetBonusState, so it sees whatever m_BonusDic holds once f has
        // been applied. While the activity is still open, the list entry gets its red mark and an
        // open month-card panel redraws the draw for id and bonusid.
        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)eRewardActivityType.eBET_MonthCardLottery) && Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eBET_MonthCardLottery] != uint.MaxValue)
        {
            if (b != null)
            {
                b.ShowRed();
            }
            if (Activity_MonthCard.Instance != null)
            {
                Activity_MonthCard.Instance.RefreshDraw(id, bonusid);
            }
        }
        else
        {
            // Otherwise the activity counts as closed. Its root panel and its button are
            // deactivated if found, and an open RewardActivityWindow is told to refresh its closed
            // activities.
            RewardActivityBase a = Single<ActivityUtility>.Instance.GetRoot(eRewardActivityType.eBET_MonthCardLottery);
            if(a != null)
            {
                a.gameObject.SetActive(false);
            }
            UnityEngine.GameObject go = Single<ActivityUtility>.Instance.GetBtn(eRewardActivityType.eBET_MonthCardLottery);
            if (go != null)
            {
                go.SetActive(false);
            }
            if (RewardActivityWindow.Instance != null)
            {
                RewardActivityWindow.Instance.RefreshCloseActivity();
            }
        }
    }

    /// <summary>
    /// Growth-fund record list keyed by btBonusID, with the first record winning on duplicates. It
    /// uses the same open check and the same replace-then-refresh rule as ActivityInfo.
    /// </summary>
    public void GrowInfo(CMsg Msg, bool refresh)
    {
        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)eRewardActivityType.eBET_GrowthFund) && Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eBET_GrowthFund] != uint.MaxValue)
        {
            Dictionary<byte, CGrowBonus> temp = new Dictionary<byte, CGrowBonus>();
            ushort count = Msg.PopU16();
            CGrowBonus growBonus = null;
            for (int i = 0; i < count; i++)
            {
                growBonus = new CGrowBonus(Msg);
                if (!temp.ContainsKey(growBonus.btBonusID))
                {
                    temp.Add(growBonus.btBonusID, growBonus);
                }
            }

            Single<RewardActivityAll>.Instance.GrowDic = temp;

            if (temp.Count == 0 || !refresh)
            {
                return;
            }
            Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_GrowthFund);
        }
    }

    /// <summary>
    /// Growth-fund claim. price is credited to the gem slot of m_CoinArray and shown through text
    /// 20312 formatted with that amount. The trailing time field then sets the growth-fund bonus
    /// state.
    /// </summary>
    public void GrowBonus(CMsg Msg)
    {
        byte btIndex = Msg.PopU8();
        uint price = Msg.PopU32();
        Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] += price;
        MGUtility.Message(string.Format(Language.Get("20312"), price));

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
        // The time comes after btIndex and price in the message, so it can only be popped here,
        // after the gem update.
        uint time1 = Msg.PopU32();
        Single<CAccountData>.Instance.SetBonusState(eRewardActivityType.eBET_GrowthFund, time1);
        Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_GrowthFund);
    }

    /// <summary>
    /// Gift list keyed by btBonusID. It follows the same open check, first-wins duplicate rule and
    /// refresh condition as GrowInfo.
    /// </summary>
    public void RMBInfo(CMsg Msg, bool refresh)
    {
        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)eRewardActivityType.eBET_RMBGift) && Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eBET_RMBGift] != uint.MaxValue)
        {
            Dictionary<byte, CRMBBonus> temp = new Dictionary<byte, CRMBBonus>();
            ushort count = Msg.PopU16();
            CRMBBonus rmb = null;
            for (int i = 0; i < count; i++)
            {
                rmb = new CRMBBonus(Msg);
                if (!temp.ContainsKey(rmb.btBonusID))
                {
                    temp.Add(rmb.btBonusID, rmb);
                }
            }

            Single<RewardActivityAll>.Instance.RMBDic = temp;

            if (temp.Count == 0 || !refresh)
            {
                return;
            }
            Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_RMBGift);
        }
    }

    /// <summary>
    /// Gift claim. It adds itemCount of itemId to the account and shows the pending item popup,
    /// then records the trailing time as the gift's bonus state.
    /// </summary>
    public void RMBBonus(CMsg Msg)
    {
        byte btIndex = Msg.PopU8();
        ushort itemId = Msg.PopU16();
        ushort itemCount = Msg.PopU16();
        Single<CAccountData>.Instance.AddItem(itemId, itemCount, true,true);
        Single<CAccountData>.Instance.PopUpAddItemMsg();
        uint time = Msg.PopU32();
        Single<CAccountData>.Instance.SetBonusState(eRewardActivityType.eBET_RMBGift, time);
        Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_RMBGift);
    }

    /// <summary>
    /// Records are keyed by ucIndex, with the first one winning on duplicates, and stored in
    /// mammonBonusDic under the usual open check and refresh rule.
    /// </summary>
    public void MammonInfo(CMsg Msg, bool refresh)
    {
        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)eRewardActivityType.eRAT_Mammon) && Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eRAT_Mammon] != uint.MaxValue)
        {
            Dictionary<byte, CMammon> temp = new Dictionary<byte, CMammon>();
            ushort count = Msg.PopU16();
            CMammon mammonObj = null;
            for (int i = 0; i < count; i++)
            {
                mammonObj = new CMammon(Msg);
                if (!temp.ContainsKey(mammonObj.ucIndex))
                {
                    temp.Add(mammonObj.ucIndex, mammonObj);
                }
            }

            Single<RewardActivityAll>.Instance.mammonBonusDic = temp;

            if (temp.Count == 0 || !refresh)
            {
                return;
            }
            Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eRAT_Mammon);
        }
    }

    /// <summary>
    /// Same flow as GrowBonus, but for the type passed in. sIronCnt is credited to the gem slot of
    /// m_CoinArray, and the time sets that type's bonus state.
    /// </summary>
    public void MammonBonus(CMsg Msg,eRewardActivityType type)
    {
        byte btIndex = Msg.PopU8();
        uint sIronCnt = Msg.PopU32();
        Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] += sIronCnt;
        MGUtility.Message(string.Format(Language.Get("20312"), sIronCnt));

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
        uint time = Msg.PopU32();
        Single<CAccountData>.Instance.SetBonusState(type, time);
        Single<ActivityUtility>.Instance.RefreshUI(type);
    }

    /// <summary>
    /// Purchase result shared by eRAT_Mammon and eBET_Bless. After the SMsgGetCoin block, the buy
    /// count and buy total overwrite fixed m_TotalCountMap slots: 142/143 for Mammon and 148/149
    /// for Bless.
    /// </summary>
    public void BuyMammon(CMsg Msg, eRewardActivityType type)
    {
        SMsgGetCoin sCoin = new SMsgGetCoin(Msg);
        uint buyTimes = Msg.PopU32();
        uint buyTotalSum = Msg.PopU32();
        switch(type)
        {
            case eRewardActivityType.eRAT_Mammon:
                {
                    Single<CAccountData>.Instance.m_TotalCountMap[(ushort)142] = buyTimes;
                    Single<CAccountData>.Instance.m_TotalCountMap[(ushort)143] = buyTotalSum;
                }
                break;
            case eRewardActivityType.eBET_Bless:
                {
                    Single<CAccountData>.Instance.m_TotalCountMap[(ushort)148] = buyTimes;
                    Single<CAccountData>.Instance.m_TotalCountMap[(ushort)149] = buyTotalSum;
                }
                break;
            // Any other type returns here after the three reads, without refreshing HomeWindow or
            // the activity UI.
            default:
                return;
        }
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
        Single<ActivityUtility>.Instance.RefreshUI(type);
    }

    /// <summary>
    /// Bless records are keyed by ucIndex with the first one winning, stored in BlessDic, and
    /// refreshed only when non-empty and refresh is set.
    /// </summary>
    public void BlessInfo(CMsg Msg, bool refresh)
    {
        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)eRewardActivityType.eBET_Bless) && Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eBET_Bless] != uint.MaxValue)
        {
            Dictionary<byte, CBless> temp = new Dictionary<byte, CBless>();
            ushort count = Msg.PopU16();
            CBless bless = null;
            for (int i = 0; i < count; i++)
            {
                bless = new CBless(Msg);
                if (!temp.ContainsKey(bless.ucIndex))
                {
                    temp.Add(bless.ucIndex, bless);
                }
            }

            Single<RewardActivityAll>.Instance.BlessDic = temp;

            if (temp.Count == 0 || !refresh)
            {
                return;
            }
            Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_Bless);
        }
    }

    /// <summary>
    /// Recharge claim. The byte index and the CBonus block come before the time that becomes the
    /// bonus state for type.
    /// </summary>
    public void RechargeBonus(CMsg Msg, eRewardActivityType type)
    {
        byte index = Msg.PopU8();
        CBonus bonus = new CBonus(Msg,true);
        uint time = Msg.PopU32();
        Single<CAccountData>.Instance.SetBonusState(type, time);
        Single<ActivityUtility>.Instance.RefreshUI(type);
    }

    /// <summary>
    /// Shared by the four top-up and spend activities. Records are keyed by ucIndex and stored in
    /// the dictionary chosen by type; a type outside those four is parsed but not stored.
    /// </summary>
    public void RechargeInfo(CMsg Msg, bool refresh,eRewardActivityType type)
    {
        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)type) && Single<CAccountData>.Instance.m_BonusDic[(uint)type] != uint.MaxValue)
        {
            Dictionary<byte, CTopupBonus> temp = new Dictionary<byte, CTopupBonus>();
            ushort count = Msg.PopU16();
            CTopupBonus rmb = null;

            for (byte i = 0; i < count; i++)
            {
                // Every record is built with the same (0, false) arguments, whatever the activity
                // type.
                rmb = new CTopupBonus(Msg, (byte)0, false);
                if (temp.ContainsKey(rmb.ucIndex))
                {
                    UnityEngine.Debug.LogError("find bonus id :" + rmb.ucIndex);
                }
                temp.Add(rmb.ucIndex, rmb);
            }

            switch (type)
            {
                case eRewardActivityType.eRAT_EveryTopup:
                    {
                        Single<RewardActivityAll>.Instance.everyTopupBonusDic = temp;
                    }
                    break;
                case eRewardActivityType.eRAT_LimitTopup:
                    {
                        Single<RewardActivityAll>.Instance.limitTopupBonusDic = temp;
                    }
                    break;
                case eRewardActivityType.eRAT_LimitUse:
                    {
                        Single<RewardActivityAll>.Instance.limitUseBonusDic = temp;
                    }
                    break;
                case eRewardActivityType.eRAT_EveryUse:
                    {
                        Single<RewardActivityAll>.Instance.everyUseBonusDic = temp;
                    }
                    break;
            }
            
            if (temp.Count == 0 || !refresh)
            {
                return;
            }
            Single<ActivityUtility>.Instance.RefreshUI(type);
        }
    }
    
    /// <summary>
    /// Energy claim. value is the new absolute activity value, not an increment. If it equals the
    /// current value and is not GameGlobal.ActivityMAX, text 20031 is shown and the handler returns
    /// before the time is read or the bonus state changes. For example, current 40 with value 40
    /// returns early, while current and value both at ActivityMAX carry on.
    /// </summary>
    public void EnergyBonus(CMsg Msg)
    {
        ushort value = Msg.PopU16();
        if (Single<CAccountData>.Instance.m_usActivityValue == value && value != GameGlobal.ActivityMAX)
        {
            MGUtility.Message(Language.Get("20031"));
            return;
        }
        Single<CAccountData>.Instance.m_usActivityValue = value;

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
        // Localized text 1507 with argument 60 is shown after every accepted update.
        MGUtility.Message(Single<CUIManager>.Instance.localText((ushort)1507, 60));

        uint time = Msg.PopU32();
        Single<CAccountData>.Instance.SetBonusState(eRewardActivityType.eRAT_Physical, time);
        Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eRAT_Physical);
    }

    /// <summary>
    /// Next-day gift claim. Every item in the deserialized id-to-count map is added, and one popup
    /// covers them all. Two times follow: the bonus state, then the next gift time, which is stored
    /// in m_TotalCountMap slot 71 before GameMain.SetTomorrowGiftTime is called.
    /// </summary>
    public void TomorrowBonus(CMsg Msg)
    {
        Dictionary<ushort, ushort> Items = new Dictionary<ushort, ushort>();
        Msg.Deserialize(ref Items);
        foreach (var reward in Items)
        {
            Single<CAccountData>.Instance.AddItem(reward.Key, reward.Value, true,true);
        }
        Single<CAccountData>.Instance.PopUpAddItemMsg();

        uint time = Msg.PopU32();
        Single<CAccountData>.Instance.SetBonusState(eRewardActivityType.eRAT_TomorrowGift,time);

        uint nextTime = Msg.PopU32();
        Single<CAccountData>.Instance.m_TotalCountMap[(ushort)71] = nextTime;
        GameMain.Instance.SetTomorrowGiftTime();
        Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eRAT_TomorrowGift);
    }

    /// <summary>
    /// The online-gift claim writes the time straight into m_BonusDic instead of going through
    /// SetBonusState. The local start time and the home countdown are reset only while HomeWindow
    /// is open.
    /// </summary>
    public void OnlineBonus(CMsg Msg)
    {
        CBonus bonus = new CBonus(Msg, true);
        uint time = Msg.PopU32(); 
        Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eRAT_OnlineGift] = time;

        if(HomeWindow.Instance != null)
        {
            // realtimeSinceStartup is not affected by Time.timeScale, so the countdown start is
            // measured in real seconds.
            Single<CAccountData>.Instance.m_OnlineGiftStartTime = UnityEngine.Time.realtimeSinceStartup;
            HomeWindow.Instance.SetOnlineGiftTime();
        }
        Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eRAT_OnlineGift);
    }

    /// <summary>
    /// Unlike the other info handlers, the payload starts with a time only when refresh is true.
    /// That time is written to m_BonusDic before the open check, so a time of uint.MaxValue closes
    /// the activity and leaves its record unread.
    /// </summary>
    public void TodayRechargeInfo(CMsg Msg, bool refresh)
    {
        if (refresh)
        {
            uint time = Msg.PopU32();
            Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eBET_TodayRecharge] = time;
        }

        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)eRewardActivityType.eBET_TodayRecharge) && Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eBET_TodayRecharge] != uint.MaxValue)
        {
            // This payload is a single CTodayRecharge record, not a list. On refresh the UI
            // updates without the empty-list test that the other handlers use.
            CTodayRecharge rmb = new CTodayRecharge(Msg);
            Single<RewardActivityAll>.Instance.TodayRechargeInfo = rmb;

            if (!refresh)
            {
                return;
            }

            Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_TodayRecharge);
        }
    }

    /// <summary>
    /// After the CBonus block, buyTimes overwrites the today-recharge counter. No bonus-state time
    /// is read here.
    /// </summary>
    public void TodayRechargeBonus(CMsg Msg)
    {
        CBonus bonus = new CBonus(Msg, true);
        uint buyTimes = Msg.PopU32();
        Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TodayRechargeBonus] = buyTimes;
        Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_TodayRecharge);
    }

    /// <summary>
    /// VIP welfare records are keyed by btVipIndex, stored in VipWelfareDic, and refreshed only
    /// when the list is non-empty and refresh is set.
    /// </summary>
    public void VipWelFareInfo(CMsg Msg, bool refresh)
    {
        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)eRewardActivityType.eBET_VipWelfare) && Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eBET_VipWelfare] != uint.MaxValue)
        {
            Dictionary<byte, CVIPWelfare> temp = new Dictionary<byte, CVIPWelfare>();
            ushort count = Msg.PopU16();
            CVIPWelfare vip = null;

            for (byte i = 0; i < count; i++)
            {
                vip = new CVIPWelfare(Msg);
                if (temp.ContainsKey(vip.btVipIndex))
                {
                    UnityEngine.Debug.LogError("find bonus id :" + vip.btVipIndex);
                }
                temp.Add(vip.btVipIndex, vip);
            }

            Single<RewardActivityAll>.Instance.VipWelfareDic = temp;

            if (temp.Count == 0 || !refresh)
            {
                return;
            }
            Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_VipWelfare);
        }
    }

    /// <summary>
    /// VIP welfare claim. The CBonus and SMsgGetCoin blocks are read in that order, then the home
    /// player info and the welfare UI are refreshed; no time field is read.
    /// </summary>
    public void VipWelfareBonus(CMsg Msg)
    {
        CBonus bonus = new CBonus(Msg, true);
        SMsgGetCoin sCoin = new SMsgGetCoin(Msg);

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
        Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_VipWelfare);
    }

    /// <summary>
    /// Series recharge uses the same CLimitAchievement records as ActivityInfo, keyed by usIndex
    /// into SeriesRechargeDic.
    /// </summary>
    public void SeriesRechargeInfo(CMsg Msg, bool refresh)
    {
        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)eRewardActivityType.eBET_SeriesRecharge) && Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eBET_SeriesRecharge] != uint.MaxValue)
        {
            Dictionary<ushort, CLimitAchievement> temp = new Dictionary<ushort,CLimitAchievement>();
            ushort count = Msg.PopU16();
            CLimitAchievement sv = null;

            for (byte i = 0; i < count; i++)
            {
                sv = new CLimitAchievement(Msg);
                if (temp.ContainsKey(sv.usIndex))
                {
                    UnityEngine.Debug.LogError("find bonus id :" + sv.usIndex);
                }
                temp.Add(sv.usIndex, sv);
            }

            Single<RewardActivityAll>.Instance.SeriesRechargeDic = temp;

            if (temp.Count == 0 || !refresh)
            {
                return;
            }
            Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_SeriesRecharge);
        }
    }

    /// <summary>
    /// The id and the CBonus block come before the time that becomes the series-recharge bonus
    /// state.
    /// </summary>
    public void SeriesBonus(CMsg Msg)
    {
        ushort id = Msg.PopU16();
        CBonus temp = new CBonus(Msg, true);
        uint time = Msg.PopU32();
        Single<CAccountData>.Instance.SetBonusState(eRewardActivityType.eBET_SeriesRecharge, time);
        Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_SeriesRecharge);
    }

    /// <summary>
    /// Limit-purchase offers keyed by usIndex, with the first one winning on duplicates.
    /// LimitPurchaseBonus later reads uiCurrentCost from this dictionary.
    /// </summary>
    public void LimitPurchaseInfo(CMsg Msg, bool refresh)
    {
        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)eRewardActivityType.eRAT_LimitPurchase) && Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eRAT_LimitPurchase] != uint.MaxValue)
        {
            Dictionary<ushort, CLimitPurchaseBonus> temp = new Dictionary<ushort, CLimitPurchaseBonus>();
            ushort count = Msg.PopU16();
            CLimitPurchaseBonus temp2 = null;

            for (int i = 0; i < count; i++)
            {
                temp2 = new CLimitPurchaseBonus(Msg);
                if (!temp.ContainsKey(temp2.usIndex))
                {
                    temp.Add(temp2.usIndex, temp2);
                }
            }

            Single<RewardActivityAll>.Instance.limitPurchaseBonusDic = temp;

            if (temp.Count == 0 || !refresh)
            {
                return;
            }
            Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eRAT_LimitPurchase);
        }
    }

    /// <summary>
    /// Purchase result, popped in this order: award id, item id, item count, a float, an
    /// id-to-value map, then the time. The map becomes the account's m_OperateEventDic entry for
    /// limit purchase.
    /// </summary>
    public void LimitPurchaseBonus(CMsg Msg)
    {
        ushort awardId = Msg.PopU16();
        ushort itemId = Msg.PopU16();
        ushort itemCount = Msg.PopU16();
        float f = Msg.PopFloat();
        Dictionary<ushort, uint> temp = new Dictionary<ushort, uint>();
        Msg.Deserialize(ref temp);
        if (Single<CAccountData>.Instance.m_OperateEventDic.ContainsKey((ushort)eRewardActivityType.eRAT_LimitPurchase))
        {
            // The previous dictionary is emptied before it is replaced, so any other holder of
            // that same instance sees it cleared.
            Single<CAccountData>.Instance.m_OperateEventDic[(ushort)eRewardActivityType.eRAT_LimitPurchase].Clear();
        }
        Single<CAccountData>.Instance.m_OperateEventDic[(ushort)eRewardActivityType.eRAT_LimitPurchase] = temp;

        if (RewardActivity_LimitPurchase.Instance != null)
        {
            // The panel refresh for awardId runs before the time is read and before gems are
            // deducted.
            RewardActivity_LimitPurchase.Instance.RefreshUI(awardId);
        }

        uint time = Msg.PopU32();
        Single<CAccountData>.Instance.SetBonusState(eRewardActivityType.eRAT_LimitPurchase, time);
        RewardItemBase a = Single<ActivityUtility>.Instance.GetInfo(eRewardActivityType.eRAT_LimitPurchase);
        if (a != null)
        {
            a.ShowRed();
        }
        

        // Precondition: LimitPurchaseInfo must have stored an offer for awardId, because the
        // indexer throws KeyNotFoundException otherwise. Gems drop by that offer's current cost;
        // for example, 500 gems with cost 120 leave 380.
        Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] -= Single<RewardActivityAll>.Instance.limitPurchaseBonusDic[awardId].uiCurrentCost;

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
        Single<CAccountData>.Instance.AddItem(itemId, itemCount, true,true);
        Single<CAccountData>.Instance.PopUpAddItemMsg();
    }

    /// <summary>
    /// Sign-in records keyed by btIndex, stored for eRAT_SevenDaySign or eRAT_TimedSign. Any other
    /// type is parsed but not stored.
    /// </summary>
    public void LoginInfo(CMsg Msg, bool refresh, eRewardActivityType type)
    {
        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)type) && Single<CAccountData>.Instance.m_BonusDic[(uint)type] != uint.MaxValue)
        {
            Dictionary<byte, CAccumulateSign> temp = new Dictionary<byte, CAccumulateSign>();
            ushort count = Msg.PopU16();
            CAccumulateSign rmb = null;

            for (byte i = 0; i < count; i++)
            {
                rmb = new CAccumulateSign(Msg);
                if (temp.ContainsKey(rmb.btIndex))
                {
                    UnityEngine.Debug.LogError("find bonus id :" + rmb.btIndex);
                }
                temp.Add(rmb.btIndex, rmb);
            }

            switch (type)
            {
                case eRewardActivityType.eRAT_SevenDaySign:
                {
                    Single<RewardActivityAll>.Instance.SevenDaySignDic = temp;
                }
                break;
                case eRewardActivityType.eRAT_TimedSign:
                {
                    Single<RewardActivityAll>.Instance.accumulateSignDic = temp;
                }
                break;
            }

            if (temp.Count == 0 || !refresh)
            {
                return;
            }
            Single<ActivityUtility>.Instance.RefreshUI(type);
        }
    }

    /// <summary>
    /// Timed-rate records are keyed by btType rather than by an index field, and stored in
    /// TimedRateDic.
    /// </summary>
    public void TimedRateInfo(CMsg Msg, bool refresh)
    {
        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)eRewardActivityType.eBET_TimedRate) && Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eBET_TimedRate] != uint.MaxValue)
        {
            Dictionary<byte, CTimedRate> temp = new Dictionary<byte, CTimedRate>();
            ushort count = Msg.PopU16();
            CTimedRate rmb = null;

            for (byte i = 0; i < count; i++)
            {
                rmb = new CTimedRate(Msg);
                if (temp.ContainsKey(rmb.btType))
                {
                    UnityEngine.Debug.LogError("find bonus id :" + rmb.btType);
                }
                temp.Add(rmb.btType, rmb);
            }

            Single<RewardActivityAll>.Instance.TimedRateDic = temp;

            if (temp.Count == 0 || !refresh)
            {
                return;
            }
            Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_TimedRate);
        }
    }

    /// <summary>
    /// Share records keyed by btIndex for the eBET_Facebook activity, stored in ShareInfoDic.
    /// </summary>
    public void ShareInfo(CMsg Msg, bool refresh)
    {
        if (Single<CAccountData>.Instance.m_BonusDic.InDic((uint)eRewardActivityType.eBET_Facebook) && Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eBET_Facebook] != uint.MaxValue)
        {
            Dictionary<byte, CShareInfo> temp = new Dictionary<byte, CShareInfo>();
            ushort count = Msg.PopU16();
            CShareInfo rmb = null;

            for (byte i = 0; i < count; i++)
            {
                rmb = new CShareInfo(Msg);
                if (temp.ContainsKey(rmb.btIndex))
                {
                    UnityEngine.Debug.LogError("find bonus id :" + rmb.btIndex);
                }
                temp.Add(rmb.btIndex, rmb);
            }

            Single<RewardActivityAll>.Instance.ShareInfoDic = temp;

            if (temp.Count == 0 || !refresh)
            {
                return;
            }
            Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_Facebook);
        }
    }

    /// <summary>
    /// Share claim. It uses the same item loop and single popup as TomorrowBonus, then the time
    /// sets the share activity's bonus state.
    /// </summary>
    public void ShareBonus(CMsg Msg)
    {
        Dictionary<ushort, ushort> Items = new Dictionary<ushort, ushort>();
        Msg.Deserialize(ref Items);
        foreach (var reward in Items)
        {
            Single<CAccountData>.Instance.AddItem(reward.Key, reward.Value, true,true);
        }
        Single<CAccountData>.Instance.PopUpAddItemMsg();
        uint time = Msg.PopU32();
        Single<CAccountData>.Instance.SetBonusState(eRewardActivityType.eBET_Facebook, time);
        Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_Facebook);
    }

    /// <summary>
    /// The share-click reply carries only a time, which is stored in m_TotalCountMap slot 150
    /// before the share UI refreshes.
    /// </summary>
    public void ShareClick(CMsg Msg)
    {
        uint nextTime = Msg.PopU32();
        Single<CAccountData>.Instance.m_TotalCountMap[(ushort)150] = nextTime;
        Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_Facebook);
    }
}
