public enum eActionCountType
{
    /// <summary>
    /// Values are counter ids shared with the server; implicit ones follow the previous entry, so
    /// inserting a line shifts every later value.
    /// </summary>
    eACT_Ectype = 0,		//副本剩余次数
	eACT_Arena,				//竞技场剩余次数
	eACT_SpiritWorld,		//精灵乐园剩余次数
	eACT_DarkDoor,		    //黑暗之门剩余次数
	eACT_Fam,		        //农场剩余次数
	eACT_FallenNest,		//堕神巢穴剩余次数
	eACT_GoldenLand,		//黄金国度剩余次数
	eACT_BossTower,		    //挑战可继续挑战次数
	eACT_SkillLevelUp,		//技能强化次数
    eACT_EquipLevelUp,		//装备强化次数
	eACT_EquipPromote,		//装备精炼次数
	eACT_PetSkillLevelUp,	//宠物技能训练次数
	eACT_PetLevelUp,   		//宠物喂养次数
	eACT_LotteryTimes,		//全民抽奖开启次数
	eACT_ArenaRank,			//竞技场昨日排名
	eACT_TotalRecharge,		//领取不同金额钻石总数购买状态	
	eACT_DailyRecharge,		//不同金额钻石当日领取状态
	eACT_LimitRecharge, 	//限时充值
	eACT_TotalConsume,		//领取消耗不同钻石总数状态
	eACT_DailyConsume,		//不同钻石消耗当日领取状态
	eACT_LimitConsume,      //限时消耗
	eACT_Cornucopia,		//是否领取随机聚宝盆
	eACT_CornucopiaType,	//随机聚宝盆类型
	eACT_Mammon,			//聚宝盆购买是否点击状态
	eACT_GrowthPlan,	    //成长计划购买状态
	eACT_FinishTask,		//当前任务完成状态
	eACT_FinishDailyTask,	//每日任务完成状态
	eACT_FinishWeeklyTask,	//每周任务完成状态
	eACT_FinishMonthlyTask,	//每月任务完成状态
	eACT_Expedition,		//英雄远征开启领取状态
	eACT_ExpeditionBonus,	//领取英雄远征累计奖励数量
	eACT_TimedLotteryFree,	//倒计时抽奖免费领取状态
	eACT_TimedLotteryChest, //倒计时抽奖开宝箱状态
	eACT_7DayCornucopiaTime,//截止到7点前领取7日聚宝盆奖励时间
	eACT_7DayCornucopiaType,//7日聚宝盆类型
	eACT_OnlineTime,		//免费福利在线领取
	eACT_7DaySign,			//7日签到
	eACT_TimedSign,		    //定时签到

    /// <summary>
    /// Explicit 50 starts a new block; the block above must stay under 50.
    /// </summary>
    eACT_TimedEctype = 50,		//定时副本剩余次数
	eACT_TimedEquipLevelUp,		//定时装备强化次数

    /// <summary>
    /// 52 follows eACT_TimedEquipLevelUp = 51, so adding between them would collide.
    /// </summary>
    eACT_TimedPetPills = 52,   		//定时宠物喂养次数
	eACT_TimedDarkDoor,		        //定时黑暗之门次数
    /// <summary>
    /// Six draw counters fill 60 to 65.
    /// </summary>
    eACT_SmallBoxSingle = 60,   	//小宝箱抽1次
	eACT_SmallBoxTens,              //小宝箱抽10次
	eACT_BigBoxSingle,              //大宝箱抽1次
	eACT_BigBoxTens,                //大宝箱抽10次
    eACT_PetSoulSingle,             //招募抽1次
	eACT_PetSoulTens,               //招募抽10次

    /// <summary>
    /// eACT_Login takes 71.
    /// </summary>
    eACT_PetSign = 70,		//宠物签到
	eACT_Login,				//服务器登入时间
	/// <summary>
	/// 80 starts the tree and rob block; the entries after it run 81 to 86.
	/// </summary>
	eACT_TreePlantTime = 80,		//种植时间窗口判断

	eACT_RobCDTime,			//打劫cd时间
	eACT_TreeFreeTimes,		//还有几次免费打劫
	eACT_TreeFeeTimes,		//还有几次收费打劫
	eACT_FreeCDTime,		//免费打劫超时后第一次必然收费

	eACT_HarvestCount,		// 今天可收取的次数
	eACT_EnergyCDTime,		//补充体力计时
    
    /// <summary>
    /// 89 to 92; the three donate counters are one per donation tier.
    /// </summary>
    eACT_GuildLeaveCD = 89,   //离开军团CD
    eACT_GuildDonate1,      //军团 每日捐献次数
    eACT_GuildDonate2,      //军团 每日捐献次数
    eACT_GuildDonate3,      //军团 每日捐献次数

    /// <summary>
    /// 93 to 95.
    /// </summary>
    eACT_TotalCon = 93,     //累计消耗
    eACT_Yestoday,          //昨日消耗
    eACT_YestodayGet,       //昨日返利
    
    /// <summary>
    /// 96 to 99; the number prefixes in the comments are not the values.
    /// </summary>
    eACT_AlchemyWelfare = 96,    //4.炼金屋消耗
    eACT_GuildBossWelfare,    //5.军团Boss消耗
    eACT_CambatWelfare,    //6.战斗力
    eACT_ConWelfare,     //7.消耗钻石
    
    /// <summary>
    /// 100 to 103, then 104 is set explicitly.
    /// </summary>
    eACT_BigBossFlag = 100,  //是否打过大boss
    eACT_BigBossChallenge,   //大bossCD
    eACT_BigBossCourage,   //今日勇士挑战次数
    eACT_ChallengeCDTime,  //勇士挑战CD

    eACT_CourageFlag = 104,   //勇敢者远征开启时间点
    eACT_WordBossAttFlag = 105,   //世界BOSS鼓舞购买次数

    /// <summary>
    /// 110 to 116.
    /// </summary>
    eACT_CityChallengeCount = 110,    //领主挑战剩余次数
    eACT_CityVoteCount,    //领主投票取剩余次数
    eACT_CityWorshipCount, //领主膜拜剩余次数
    eACT_CityBanChat,    //领主禁言剩余次数
    eACT_CitySalary,    //领主工资领取状态
    eACT_CityDailyRoll,  //天空之城每日挑战次数
    eACT_PVPRank,  //天空之城昨日排名

    /// <summary>
    /// 120 to 123.
    /// </summary>
    eACT_AttackFurnaceCount = 120,    //进攻试炼剩余次数
    eACT_AttFurnaceCD,    //进攻试炼CD时间点
    eACT_DefFurnaceCount, //防御试炼剩余次数
    eACT_DefFurnaceCD,    //防守试炼CD时间点
    
    /// <summary>
    /// 140; the implicit run after it reaches 151 at eACT_FaceBookFlag.
    /// </summary>
    eACT_SendHeartCount = 140,  //今日赠送心的次数
    
    eACT_DailyMonthCardLottery,    //月卡每日抽奖
    eACT_MammonCDTime,     //聚宝盆冷却时间点
    eACT_MammonBuyFlag,     //聚宝盆购买重生
    
    eACT_TodayRechargeBonus,   //今日累计充值奖励领取状态
    
    eACT_WeeklyVipBagFlag,     //每周重置首次充值包
    eACT_SeriesRechageFlag,    //连充活动2时是否领取过
    
    eACT_Bless,   //在线祈福
    eACT_BlessCDTime, //在线祈福冷却时间
    eACT_BlessBuyFlag,    //在线祈福购买重生
    
    eACT_FaceBookFlag,    //领取FaceBook奖励
    
    /// <summary>
    /// 171 is set explicitly, so it does not depend on the run above.
    /// </summary>
    eACT_GetExpeditionEnemies = 171,  //勇敢者的祭坛刷新对手状态
    
    eACT_RefineCount = 180,   //斗技场内领取奖励
    
    /// <summary>
    /// 190 to 192.
    /// </summary>
    eACT_ChainTaskCompleteNum = 190,   //挑战任务完成次数
    eACT_ChainTaskChapterBonusFlag,   //挑战任务总章节领取状态
    eACT_ChainTaskKillNum,    //挑战任务杀敌数    
    
    /// <summary>
    /// 200 to 202, then 203 is set explicitly.
    /// </summary>
    eACT_PVPWin = 200,   //PVP累计得分
    eACT_PVPLose,    //PVP累计战胜人数
    eACT_PVPSeriesWin,   //PVP连胜次数
    
    eACT_SeasonBeginTime = 203,   //赛季开始时间
}
