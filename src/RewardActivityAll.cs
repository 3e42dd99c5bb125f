/*
 * Holds, for each reward activity, a dictionary of its entries, with one shared instance reached
 * through Single. Most activities are keyed by a byte index, while the limit-purchase table and
 * the CLimitAchievement tables use a ushort index. ConvertToTaskBase lets an entry from any
 * CLimitAchievement dictionary be judged by the task completion rules. showFirstRed sets the home
 * first-recharge red point from the account's VIP fields.
 */
using System.Collections.Generic;

/// <summary>
/// 各奖励活动从服务器取得的数据，活动面板和红点检查从这里读取
/// </summary>
public class RewardActivityAll
{
    /// <summary>
    /// Delegates to Single, so every caller sees the same object and the same dictionaries.
    /// </summary>
    public static RewardActivityAll Instance { get { return Single<RewardActivityAll>.Instance; } }

    public Dictionary<byte, CLevelBonus> levelBonusDic = new Dictionary<byte, CLevelBonus>();
    public Dictionary<byte, CVIPBonus> vipBonusDic = new Dictionary<byte, CVIPBonus>();
    public Dictionary<byte, CCornucopiaBonus> cornucopiaBonusDic = new Dictionary<byte, CCornucopiaBonus>();
    /// <summary>
    /// Uses the same entry type as cornucopiaBonusDic but is kept in a separate dictionary.
    /// </summary>
    public Dictionary<byte, CCornucopiaBonus> sevenDayCornucopiaDic = new Dictionary<byte, CCornucopiaBonus>();
    public Dictionary<byte, CTopupBonus> everyTopupBonusDic = new Dictionary<byte, CTopupBonus>();
    /// <summary>
    /// The every-topup, limit-topup, limit-use and every-use tables all hold CTopupBonus and differ
    /// only in which dictionary holds them.
    /// </summary>
    public Dictionary<byte, CTopupBonus> limitTopupBonusDic = new Dictionary<byte, CTopupBonus>();
    public Dictionary<byte, CTopupBonus> limitUseBonusDic = new Dictionary<byte, CTopupBonus>();
    public Dictionary<byte, CTopupBonus> everyUseBonusDic = new Dictionary<byte, CTopupBonus>();
    public Dictionary<ushort, CLimitPurchaseBonus> limitPurchaseBonusDic = new Dictionary<ushort, CLimitPurchaseBonus>();
    public Dictionary<ushort, CLimitAchievement> limitAchievementDic = new Dictionary<ushort, CLimitAchievement>();
    /// <summary>
    /// 评价奖励：物品ID - 数量
    /// </summary>
    public Dictionary<ushort, uint> commentBonusDic = new Dictionary<ushort, uint>();
    public Dictionary<byte, CDoubleDropBonus> doubleDropBonusDic = new Dictionary<byte, CDoubleDropBonus>();
    public Dictionary<byte, CRebateBonus> rebateBonusDic = new Dictionary<byte, CRebateBonus>();
    public Dictionary<byte, CMammon> mammonBonusDic = new Dictionary<byte, CMammon>();
    public Dictionary<byte, CBless> BlessDic = new Dictionary<byte, CBless>();
    public Dictionary<byte, CGrowBonus> GrowDic = new Dictionary<byte, CGrowBonus>();
    public Dictionary<byte, CRMBBonus> RMBDic = new Dictionary<byte, CRMBBonus>();
    public Dictionary<byte, CVIPWelfare> VipWelfareDic = new Dictionary<byte, CVIPWelfare>();
    public Dictionary<byte, CAccumulateSign> SevenDaySignDic = new Dictionary<byte, CAccumulateSign>();
    public Dictionary<byte, CAccumulateSign> accumulateSignDic = new Dictionary<byte, CAccumulateSign>();
    public Dictionary<byte, CTimedRate> TimedRateDic = new Dictionary<byte, CTimedRate>();
    public Dictionary<byte, CShareInfo> ShareInfoDic = new Dictionary<byte, CShareInfo>();
    /// <summary>
    /// This and the dictionaries after it reuse CLimitAchievement, so their entries can go through
    /// ConvertToTaskBase.
    /// </summary>
    public Dictionary<ushort, CLimitAchievement> SeriesRechargeDic = new Dictionary<ushort, CLimitAchievement>();
    public Dictionary<ushort, CLimitAchievement> FightPassionDic = new Dictionary<ushort, CLimitAchievement>();
    public Dictionary<ushort, CLimitAchievement> FightabilityDic = new Dictionary<ushort, CLimitAchievement>();
    public Dictionary<ushort, CLimitAchievement> LevelDic = new Dictionary<ushort, CLimitAchievement>();
    public Dictionary<ushort, CLimitAchievement> EnergyDic = new Dictionary<ushort, CLimitAchievement>();
    public Dictionary<ushort, CLimitAchievement> MonthCardDic = new Dictionary<ushort, CLimitAchievement>();
    public Dictionary<ushort, CLimitAchievement> WitchTestDic = new Dictionary<ushort, CLimitAchievement>();
    /// <summary>
    /// 今日充值，未取得时为 null
    /// </summary>
    public CTodayRecharge TodayRechargeInfo;

    /// <summary>
    /// 首充按钮红点：已充值且首充礼包未领取（领取后首充按钮换成充值）时显示，与首充面板的领取条件相同
    /// </summary>
    public void showFirstRed()
    {
        // The red point shows only when both m_ulVIPFlag and m_uiVIPPoints are above zero.
        HomeWindow.Instance.ShowRedPoint(Single<CAccountData>.Instance.m_ulVIPFlag > 0 && Single<CAccountData>.Instance.m_uiVIPPoints > 0, HomeWindow.Instance.firstGiftButton);
    }

    /// <summary>
    /// 把活动条目转成任务条件，用任务的完成判断和前往界面
    /// </summary>
    public CTaskBase ConvertToTaskBase(CLimitAchievement info)
    {
        // The numeric fields are cast straight to eTaskCompleteType and eUIState with no range
        // check; uiParam1 and uiParam2 pass through unchanged.
        return new CTaskBase((eTaskCompleteType)info.usCompleteType, (eUIState)info.usOpenUI, info.uiParam1, info.uiParam2);
    }
}
