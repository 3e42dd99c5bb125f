/// <summary>
/// Returns a new reward entry object for the given activity type, a fresh one on every call, so
/// callers that need one shared entry per type must keep it themselves. Any type without a case
/// returns null, so callers must check the result. Class names do not always echo the enum name.
/// For example, eRAT_TimedSign gives RewardItem_AccumulatedLogin, eRAT_LimitUse gives
/// RewardItem_AccumulatedConsume, and eRAT_Physical gives RewardItem_Energy while eBET_HeartBonus
/// gives RewardItem_Heart. Adding a type therefore needs both a case here and a class for it.
/// </summary>
public class RewardFactory
{

    public RewardItemBase Create(eRewardActivityType type)
    {
        switch (type)
        {
            //等级礼包
            case eRewardActivityType.eBET_CRLevelGift:
                return new RewardItem_Level();
            //明日之礼
            case eRewardActivityType.eRAT_TomorrowGift:
                return new RewardItem_Tomorrow();
            //每日登陆
            case eRewardActivityType.eRAT_SevenDaySign:
                return new RewardItem_DailyLogin();
            //定时签到
            case eRewardActivityType.eRAT_TimedSign:
                return new RewardItem_AccumulatedLogin();
            //累计充值
            case eRewardActivityType.eRAT_LimitTopup:
                return new RewardItem_AccumulatedRecharge();
            //每日充值
            case eRewardActivityType.eRAT_EveryTopup:
                return new RewardItem_DailyRecharge();
            //累计消费
            case eRewardActivityType.eRAT_LimitUse:
                return new RewardItem_AccumulatedConsume();
            //每日消费
            case eRewardActivityType.eRAT_EveryUse:
                return new RewardItem_DailyConsume();
            //签到
            case eRewardActivityType.eBET_Sign:
                return new RewardItem_Sign();
            //在线礼包
            case eRewardActivityType.eRAT_OnlineGift:
                return new RewardItem_Online();
            //战斗热情
            case eRewardActivityType.eBET_BattleArdor:
                return new RewardItem_FightPassion();
            //成长基金
            case eRewardActivityType.eBET_GrowthFund:
                return new RewardItem_Grow();
            //战力奖励
            case eRewardActivityType.eBET_BattleValueBonus:
                return new RewardItem_Fightability();
            //魔女挑战
            case eRewardActivityType.eBET_WitchTest:
                return new RewardItem_WitchTest();
            //体力奖励
            case eRewardActivityType.eBET_HeartBonus:
                return new RewardItem_Heart();
            //月卡
            case eRewardActivityType.eBET_MonthCardLottery:
                return new RewardItem_MonthCard();
            //开服礼包
            case eRewardActivityType.eBET_RMBGift:
                return new RewardItem_RMB();
            case eRewardActivityType.eBET_Bless:
                return new RewardItem_Bless();
            //招财
            case eRewardActivityType.eRAT_Mammon:
                return new RewardItem_Mammon();
            //体力奖励
            case eRewardActivityType.eRAT_Physical:
                return new RewardItem_Energy();
            //今日充值
            case eRewardActivityType.eBET_TodayRecharge:
                return new RewardItem_TodayCharge();
            //VIP福利
            case eRewardActivityType.eBET_VipWelfare:
                return new RewardItem_VIPWelfare();
            //连续充值
            case eRewardActivityType.eBET_SeriesRecharge:
                return new RewardItem_SeriesRecharge();
            //限时购买
            case eRewardActivityType.eRAT_LimitPurchase:
                return new RewardItem_LimitPurchase();
            //限时活动
            case eRewardActivityType.eBET_TimedRate:
                return new RewardItem_TimedRate();
            case eRewardActivityType.eBET_Facebook:
                return new RewardItem_Facebook();

            default:
                return null;
        }


    }




}
