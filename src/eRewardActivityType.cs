/// <summary>
/// Implicit values run 0 to 19, ending at eRAT_OnlineGift; from 20 on each value is explicit.
/// </summary>
public enum eRewardActivityType
{
    eRAT_First,			//首充
    eRAT_Level,			//每日送（等级）
    eRAT_VIP,			//每日送
    eRAT_Cornucopia,	//聚宝盆
    eRAT_Mammon,		//招财猫
    eRAT_EveryTopup,	//每日进度充值
    eRAT_EveryUse,		//每日进度消耗
    eRAT_LimitTopup,	//限时进度充值
    eRAT_LimitUse,		//限时进度消耗
    eRAT_ForeverTopup,	//累计进度充值
    eRAT_ForeverUse,	//累计进度消耗
	eRAT_Physical,		//每日体力
	eRAT_Grow,			//成长基金
	eRAT_CommentGift,   //评论有礼
    eRAT_LimitPurchase, //限时抢购
    eRAT_DoubleDrop,
    eRAT_Rebate,       //返利
    eRAT_LimitAchievement,  //限时个人成就
	eRAT_TimedLottery,	//定时抽奖
	eRAT_OnlineGift,	//在线赠礼
	/// <summary>
	/// 20 is also the implicit value here, so the explicit numbers continue the count unbroken.
	/// </summary>
	eRAT_SevenDayCornucopia = 20,//七日聚宝盆
	eRAT_SevenDaySign = 21,//七日签到
	eRAT_TimedSign = 22,//定时签到
	eRAT_TomorrowGift = 23,//明日礼包
	/// <summary>
	/// The prefix changes to eBET_ but numbering keeps running, 24 to 38.
	/// </summary>
	eBET_BattleArdor = 24,//战斗激情
	eBET_BattleValueBonus = 25,//战力加成
	eBET_CRLevelGift = 26,//通关主线榜
	eBET_HeartBonus = 27,//心意大放送
	eBET_MonthCardLottery = 28,//月卡转盘
	eBET_Sign = 29,//签到送转盘
	eBET_GrowthFund = 30,//成长基金
	eBET_RMBGift = 31,//RMB礼包
	eBET_TodayRecharge = 32,//今日充值榜
	eBET_VipWelfare = 33,//VIP福利
	eBET_SeriesRecharge = 34,//连充享好礼
	eBET_WitchTest = 35,// 恶魔迅加
	eBET_TimedRate = 36,// 定时送
	eBET_Bless = 37,// 祈福
	eBET_Facebook = 38,// Facebook 分享
    /// <summary>
    /// eRAT_Max follows 38, so it is 39.
    /// </summary>
    eRAT_Max, 
}
