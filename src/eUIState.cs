/// <summary>
/// Values are implicit up to eUI_PetGoBattle, so inserting a screen shifts every later value up to
/// it.
/// </summary>
public enum eUIState
{
    /// <summary>
    /// eUI_None is 0.
    /// </summary>
    eUI_None,
    eUI_VersionCheck, // 版本检测.
    eUI_Login,  // 登陆
    eUI_CreateRole, // 创建角色
    eUI_Home, // 主界面
    eUI_Chat, // 聊天界面
    eUI_Athletics,// 竞技场界面
    eUI_SkillUp,  // 技能界面
    eUI_Chapter,  // 章节界面
    eUI_Store,  // 商店界面
    eUI_Storehouse, // 仓库界面
    eUI_BossTower,  // BOSS试练
    eUI_Game,  //游戏界面
    eUI_Package, //背包
    eUI_Task,  //任务界面
    eUI_TaskAwardView, //任务完成领取物品界面
    eUI_ChestAwardView, //星级宝箱奖励界面
    eUI_Pet,	// 宠物阵容
    eUI_PetInfo,   // 宠物详情
    eUI_Promote,   // 装备升级
    eUI_TaskWin,   //任务胜利界面
    eUI_TaskLose,  //任务失败界面
    eUI_Lottery,  //扭蛋界面
    eUI_AthleticsWin,  //竞技场胜利界面
    eUI_AthleticsLose,  //竞技场失败界面
    eUI_BossTowerWin,  //BOSS试炼胜利界面
    eUI_BossTowerLose,  //BOSS试炼失败界面
    eUI_PlayerInfo,//角色身体部位
    eUI_Sweeping,//主界面扫荡界面
    eUI_PetSummon,//宠物召唤
    eUI_PetUpgrade,//宠物强化
    eUI_PetStarUp,//宠物升星界面
    eUI_Friend,//好友界面
    eUI_Mail,//邮箱界面
    eUI_PetMap, // 宠物图鉴界面
    eUI_DarkPortal,//幻之门界面
    eUI_Pay,//充值界面
    eUI_Mining,//挖矿界面
    eUI_Sigin,//签到界面
    eUI_Fashion,//时装界面
    eUI_PetLockInfo,
    eUI_NickName,	//输入名称界面
    eUI_Ranking,	//排行榜界面
    eUI_ArmyGroupView, //公会界面
    eUI_MyArmyGroup, //玩家主界面公会
    eUI_FallenNestInfo,//堕天巢详细界面
    eUI_GoldLand,//黄金之地
    eUI_Topup,//充值详细界
    eUI_PlayerModel,//玩家3D模型
    eUI_Message, //公告界面
    eUI_Guide,
    eUI_PlayerLevelUP,//玩家升级界面
    eUI_SevenDays, //7日登陆界面
    eUI_RewardActivity,           //活动界面
    eUI_FirstGift,               //豪华新手礼包
    eUI_TempNotice,//每日签到，等级达到，app评论的界面缓存   
    eUI_LayoutGuild,//军团公告
    eUI_LayoutLastDayBattle,//大战倒计时
    eUI_LayoutMagicEquip,//祝福虚拟道具界面
    eUI_RuneGroove,//符文槽界面
    eUI_Worldofwar,//不处于军团 查看军团Boss的界面
    eUI_Expedition,//猛犸远征界面
    eUI_LimitLottery,//限时扭蛋
    eUI_TeamerInfo, // 组员信息
    eUI_SevenReward, //七日奖励    
    eUI_OnlineGift, //在线礼包
    eUI_Advance,   //进阶界面

    eUI_MaterialOrigin,//材料来源
    eUI_Book,  //图鉴界面    
    eUI_YZSweep, //扫荡界面

    eUI_Energy,//体力界面
    eUI_TomorrowGift,  // 明日领取界面

    eUI_GodLocality, // 神域
    eUI_Artifact,//神器
    eUI_Pitfall,//勇者的试炼界面
    eUI_Capacity, //容量界面
    eUI_Gold ,   //金币的应用说明界面
    eUI_LimitActivity, //限时活动界面
    eUI_OneBtnTips, //公告
    eUI_City,//主城
    eUI_MagicArray,//魔法阵界面
    eUI_MagicEctype,//守卫魔阵
    eUI_AbattoirWindow, //自动任务战斗界面
    eUI_Wing,   //  翅膀界面
    eUI_Forge,  // 覆灭环界面
    eUI_SkyCity,//天空城
    eUI_Blood,//血战沙场
    eUI_Equip,  //装备界面
    eUI_ChangeCard,//换牌
    eUI_PetLvItem,//宠物priKeyId
    eUI_PetGoBattle,//宠物上阵


    /// <summary>
    /// eUI_Role is fixed at 100, so implicit values above it must stay below 100.
    /// </summary>
    eUI_Role =100,     // 角色界面



    //-------------------子界面-------------------//
    eUI_Trial = 200,//成长体系界面


    /// <summary>
    /// eUI_AdvanceShop is 201.
    /// </summary>
    eUI_AdvanceShop, //进阶商店
    eUI_MorePayWay, //多种支付界面
	/// <summary>
	/// GradeBoss and PlotEctype lack the eUI_ prefix but belong to this sequence, as 203 and 204.
	/// </summary>
	GradeBoss,//评级BOSS
    PlotEctype,//剧情副本
    eUI_Languag,//语言
}
