/*
 * Defines one int-backed enum of message codes, split into numbered bands (0, 50, 51, 100, 150, up
 * to 50100) that each cover one feature area such as login, items, guilds or 1v1 battle. Each band
 * opens with an explicitly numbered member, and the members after it take consecutive values by
 * implicit increment until the next explicit number. Some bands are declared out of numeric order
 * (900 before 650, 100 before 51), which changes nothing because only the resulting integers
 * matter. The enum holds no state and has no methods; its whole contract is the fixed mapping from
 * each name to its integer.
 */
using UnityEngine;
using System.Net.Sockets;



/// <summary>
/// No underlying type is given, so the enum is int. Values are sparse and not in source order, so
/// code must not assume members are contiguous or that declaration order matches numeric order.
/// </summary>
public enum eServerPrivate
{
	#region 平台私有消息
    /// <summary>
    /// Value 0, so default(eServerPrivate) and an uninitialised field of this type both equal this
    /// member. The members after it run implicitly from 1 to 8.
    /// </summary>
    MSG__SERVERPRIVATE__BEGIN = 0, //服务器平台通信
    /// <summary>
    /// Implicit value 1. Inserting a member above it would shift this and every later member of the
    /// run up by one, changing any stored or exchanged number.
    /// </summary>
    MSG_GT2GS_REGIST_GATE, //注册网关
    MSG_M2GT_GAMESERVER_LIST, // 游戏服务器列表
    MSG_GT2M_REGIST_GATESERVER, // 注册网关
    MSG_GM2M_REGIST_GAMESERVER, // 注册游戏服务器
    MSG_GT2PT_REGIST_GATESERVER, //GT 主动注册PT中
	MSG_SHOW_STRING,//服务器输出信息
	MSG_MB_REGIST_PERMIT_LIST,//白名单
	/// <summary>
	/// Implicit value 8, the last of the 0 band; nothing else is numbered below 50.
	/// </summary>
	MSG_WG_WEBSERVER_LOGIN,
    #endregion


    #region 娉ㄥ唽娓告垙鏈嶅姟鍣ㄦ秷鎭紙50~149锛


    /// <summary>
    /// Pinned to 50. The next band starts at an explicit 51, so this single member does not collide
    /// with it.
    /// </summary>
    MSG_START_SERVER = 50,//class MsgStartServer_SC:MsgBase
    #endregion

    #region 关服消息
    //发送此消息后，强制所有在线用户退出，并终止所有新的连接，并保存当前Redis中所有的数据到MySql
	MSG_SHUTDOWN_SERVER = 100,
    #endregion

    #region 摩登服务器交换数据
    /// <summary>
    /// The numbers from 51 to 60 are each written out, in request/reply pairs where the request is
    /// odd and its reply the next even number, e.g. 51 and 52.
    /// </summary>
    MSG_MD_REQ_ALL_ARENAINFO = 51,//请求所有玩家竞技场信息
	MSG_DM_ACK_ALL_ARENAINFO = 52,//返回所有玩家竞技场信息
	MSG_MD_REQ_LEVELRANKINFO = 53,//请求玩家等级排行信息
	MSG_DM_ACK_LEVELRANKINFO = 54,//返回玩家等级排行信息
	MSG_MD_REQ_BATTLERANKINFO = 55,//请求战斗力排行信息
	MSG_DM_ACK_BATTLERANKINFO = 56,//返回战斗力排行信息
	MSG_MD_REQ_POINTRANK_INFO = 57,//请求积分排行榜信息
	MSG_DM_ACK_POINTRANK_INFO = 58,//返回积分排行榜信息
	MSG_MD_REQ_TREASURE_COUNT_INFO = 59,//请求玩家偷取次数信息
	MSG_DM_ACK_TREASURE_COUNT_INFO = 60,//返回玩家偷取次数信息

    /// <summary>
    /// Explicit 101, one above MSG_SHUTDOWN_SERVER (100) even though that member is declared
    /// earlier in the file.
    /// </summary>
    MSG_MD_REQ_SAVE_ARENAINFO = 101,//保存竞技场
    MSG_DM_ACK_SAVE_ARENAINFO = 102,// 保存竞技场返回
    /// <summary>
    /// Value 103; the gate-exit member that follows has no number and so becomes 104.
    /// </summary>
    MSG_MD_REQ_SAVE_OPRATIONDATA = 103,//打开关闭下线数据
    //多网关切换
    MSG_TMB_REQ_EXIT_ALLGATES,//退出所有网关


    #endregion



    #region WebServer通信消息
    /// <summary>
    /// Band starts at 150; the seven members after it take 151 to 157.
    /// </summary>
    MSG__WEBMSG__BEGIN = 150,     // web消息标识
    MSG_WM_PAY_SUCCESS,      //充值成功
    MSG_MW_ACK_PAY_SUCCESS,  //返回充值成功
    MSG_CBMH_IOS_CHECK_PAY,			//苹果充值验证
    MSG_CBMH_TECENT_LOGIN,			//腾讯登陆
    MSG_CBMH_TECENT_PAY,			//腾讯充值
    MSG_MH_TENCENT_CONSUME,			//腾讯消费
    MSG_MH_TENCENT_PRESENT,			//腾讯赠与
    #endregion

    #region 外部工具通信消息
    /// <summary>
    /// Band starts at 200; the fourteen members after it take 201 to 214.
    /// </summary>
    MSG__GMTOOLS__BEGIN = 200,     //工具标识
    MSG_TMD_GMT_REQ_LOGIN,  //GM登陆
    MSG_MT_GMT_ACK_LOGIN, //返回登陆信息
    MSG_TMD_GMT_REQ_ROLE_INFO,  //请求角色基本信息
    MSG_DMT_GMT_ACK_ROLE_INFO,  //返回角色基本信息
    MSG_TMD_GMT_REQ_ROLE_DATA, //请求角色详细信息
    MSG_DMT_GMT_ACK_ROLE_DATA, //返回角色详细信息
    MSG_TMD_GMT_REQ_SAVE_ROLEINFO_MODIFY, //保存信息修改
    MSG_TMD_GMT_REQ_SAVE_EQUIP_MODIFY, //请求保存装备修改
    MSG_TMD_GMT_REQ_SAVE_ITEM_MODIFY, //请求保存道具修改
    MSG_TMD_GMT_REQ_SAVE_PET_MODIFY, //请求保存宠物修改
    MSG_DMT_GMT_ACK_SAVE_SUCCESS,
    MSG_DMT_GMT_ACK_SAVE_FAILED,
    MSG_TMD_GMT_REQ_SAVE_EMAIL,//请求发送邮件
    MSG_DMT_GMT_ACK_SAVEEMAIL_RESULT,//保存邮件结果
    #endregion

    #region 平台通信消息
    /// <summary>
    /// Band starts at 250; the seventeen members after it take 251 to 267, e.g. the login request
    /// is 253 and its reply 254.
    /// </summary>
    MSG__LOGIN__BEGIN = 250,      //登陆消息标识
    MSG_CBD_REGIST_ACCOUNT,       //注册账号
    MSG_DBC_REGIST_RESULT,        //返回注册信息
    MSG_CBD_REQ_LOGIN,            //请求Login登陆信息
    MSG_DBC_ACK_LOGIN,		//返回Login信息
    MSG_CBMD_REQ_ROLEINFO,     //请求角色信息
    MSG_DMBC_ACK_ROLEINFO,		  //返回角色信息
    MSG_CBMD_REQ_CREATEROLE,   //请求创建角色
    MSG_DM_REQ_CREATEROLE,        //创建角色
    MSG_CBMD_REQ_SELECTROLE,      //选择角色
    MSG_DMBC_ACK_ROLE_DATA,		  //返回角色数据
    MSG_MD_SAVEROLE,				//保存角色数据
    MSG_MD_REQ_CHECK_RECHARGE,      //请求充值
    MSG_DM_ACK_CHECK_RECHARGE,  //返回充值结果
    MSG_MD_REQ_UPDATE_PAYRECORD, //请求保存充值记录
    MSG_MBC_ACK_GUILDNAME,		//返回公会简要信息
    MSG_MBC_ACK_DAILYUPDATE,	 //返回每天更新信息
    MSG_CBM_REQ_BAN_PLAYER,		//禁言
    #endregion

    #region 机器人消息
    /// <summary>
    /// Band starts at 300; the friend-apply member after it is 301.
    /// </summary>
    MSG_ROBOT_BEGIN = 300,
    MSG_GM2GT_ROBOT_APPLY_FRIEND,
    #endregion


    #region 网关世界服务器通信消息
    /// <summary>
    /// Band starts at 350; the seventeen members after it take 351 to 367.
    /// </summary>
    MSG_GAMEWORLD_BEGIN = 350,    //业务消息标识
    MSG_CBG_MOVE,          //移动
    MSG_GBC_MOVE,          //服务器广播移到消息    
    MSG_SV2C_ENTER_ECTYPE, //进入副本
    MSG_M2GT_KICK_CLIENT, //踢人
    MSG_M2GM_START_GAME,//角色创建成功，进入游戏
    MSG_M2GM_DESTORY_ECTYPE,//销毁副本
    MSG_M2GM_ENTER_CITY,//进入城镇
    MSG_GM2GT_ENTER_CITY,//进入城镇
    MSG_M2GM_LEAVE_CITY,//离开城镇
    MSG_M2GM_LEAVE_ARENA,
    MSG_GM2M_FINISH_ECTYPE,//副本完成
    MSG_M2GT_FINISH_ECTYPE,
    MSG_M2GM_REMOVE_PLAYER,//从地图退出
    MSG_SV2C_ENTER_EYESHOT, //广播进入视野
    MSG_SV2C_LEAVE_EYESHOT, //广播离开视野
    MSG_GT2M_ENTER_CITY,//进入城镇
    MSG_GT2M_GO_HOME,//进入家园
    #endregion

    #region Level数据存取
    /// <summary>
    /// Band starts at 400; the members after it, blank lines ignored, take 401 to 420 (the
    /// guild-war report save is 420).
    /// </summary>
    MSG_REDIS_RANKSERVER_BEGIN = 400,   //层级消息
    MSG_MR_ACK_UPDATE_RANKINFO, //更新排行信息
    MSG_CBMR_REQ_CHECK_ROLEDATA,  //验证角色数据
    MSG_RMBC_ACK_CHECK_ROLEDATA,
    MSG_MR_REQ_SERVERBOSS_LEVEL,
    MSG_RM_ACK_SERVERBOSS_LEVEL,

    MSG_MR_REQ_CLEAR_DAMAGERANK,

    MSG_MR_REQ_TOP3_INFO,
    MSG_RM_ACK_TOP3_INFO,

    MSG_MR_REQ_DAMAGERANK_REWARD,
    MSG_RM_ACK_DAMAGERANK_REWARD,

    MSG_MRM_REQ_SAVE_CITYMASTER,

    MSG_MR_REQ_UPDATE_ROLE_GUILDDATA,

    MSG_MRM_REQ_PLAYER_REDISDATA,//需要更新的玩家数据
    MSG_MRM_REQ_SAVE_GUILD_WELLFARE_RANK, //存储公会福利排行榜

    MSG_MR_REQ_UPDATE_ENERGY,//摩登更新修炼能量信息

    MSG_MRM_REQ_SERVER_CITYMASTER,//服务器端保存城主
    MSG_MRM_REQ_SAVE_RANKMASTER, //保存排行榜数据
    MSG_MRM_REQ_SERVER_RANKMASTER, //服务器端保存排行榜数据

    MSG_MRM_REQ_SAVE_GUILD_WARRANK, //存储公会战数据
    MSG_MRM_SAVE_GUILDWAR_REPORT,//存储公会战的报道
    #endregion

    #region 进入游戏世界
    /// <summary>
    /// Single member pinned to 500; the next band starts at 550.
    /// </summary>
    MSG_IN_CITY = 500,      //已经进入游戏世界
    #endregion

    #region 角色技能
    /// <summary>
    /// Band starts at 550; the five members after it take 551 to 555.
    /// </summary>
    MSG_SKILL_BEGIN = 550,    //技能开始
    MSG_C2SV_REQ_SKILL_LEVELUP,//技能升级
    MSG_SV2C_ACK_SKILL_LEVELUP, //技能升级返回消息
    MSG_MBC_ACK_UPDATE_SKILLSET,
    MSG_MBC_REQ_ONEKEY_SKILLUP, //一键技能升级    
    MSG_CBM_ACK_ONEKEY_SKILLUP, //一键技能升级返回
    #endregion

    #region 道具
    /// <summary>
    /// Band starts at 600; the members after it take 601 to 626, staying below the 650 band.
    /// </summary>
    MSG_ITEM_BEGIN = 600,  // 道具
    MSG_C2SV_REQ_COMPOSE,//请求合成道具
    MSG_SV2C_ACK_COMPOSE,//返回合成道具

    /// <summary>
    /// Blank lines do not affect numbering: the small gift-box request is 603 because it follows
    /// 602 directly.
    /// </summary>
    MSG_C2SV_REQ_SMALL_GIFTBOX, //请求打开小礼包
    MSG_SV2C_ACK_SMALL_GIFTBOX, //返回打开小礼包

    MSG_SV2C_ACK_FIRST_SMALLBOX,//广播第一次取得小礼包
    MSG_C2SV_REQ_BIG_GIFTBOX, //请求打开大礼包
    MSG_SV2C_ACK_BIG_GIFTBOX, //请求打开大礼包

    MSG_SV2C_ACK_FIRST_BIGBOX,//广播第一次取得大礼包

    MSG_C2SV_REQ_USE_ITEM,//使用道具
    MSG_SV2C_ACK_USE_ITEM,//返回使用道具

    MSG_C2SV_REQ_EQUIP_LEVELUP,//装备升级
    MSG_SV2C_ACK_EQUIP_LEVELUP,//返回装备升级结果
    MSG_C2SV_REQ_EQUIP_PROMOTE,//装备进阶
    MSG_SV2C_ACK_EQUIP_PROMOTE,//装备进阶返回
    MSG_C2SV_REQ_GET_STARCHEST,//领取装备星级奖励
    MSG_SV2C_ACK_GET_STARCHEST,//领取装备星级奖励返回
    MSG_C2SV_REQ_INLAY_GEMS,//镶嵌宝石
    MSG_SV2C_ACK_INLAY_GEMS,//镶嵌宝石返回
    MSG_C2SV_REQ_REMOVE_GEMS,//移除宝石
    MSG_SV2C_ACK_REMOVE_GEMS,//移除宝石返回
    MSG_CBM_REQ_ONEKEY_EQUIP_UP,//一键装备升级
    MSG_MBC_ACK_ONEKEY_EQUIP_UP,//一键装备升级结果
    MSG_CBM_REQ_USE_EXP_PILLS,//吃经验丹
    MSG_MBC_ACK_USE_EXP_PILLS,//吃经验丹返回
    MSG_CBM_REQ_BREAK_CHIPS,//合成经验碎片
    MSG_MBC_ACK_BREAK_CHIPS,//合成经验碎片
    #endregion

    #region 装备
    /// <summary>
    /// Band starts at 900 though it is declared before the 650 and 700 bands; its twenty-one
    /// members take 901 to 921.
    /// </summary>
    MSG_EQUIP_BEGIN = 900,//装备
    /// <summary>
    /// Value 901. Its name pattern resembles the item band's equipment level-up members (613 and
    /// 614), but those have different numbers, so a handler matching on one does not catch the
    /// other.
    /// </summary>
    MSG_CBM_REQ_EQUIP_LEVELUP,//请求装备升级
    MSG_MBC_ACK_EQUIP_LEVELUP,//升级操作结果
    MSG_CBM_REQ_EQUIP_LOCK_ATTR,//锁定附加属性
    MSG_MBC_ACK_EQUIP_LOCK_ATTR,//锁定属性结果
    MSG_CBM_REQ_EQUIP_REFINE,//精练装备
    MSG_MBC_ACK_EQUIP_REFINE,//精练装备结果
    MSG_CBM_REQ_EQUIP_REFINE_CONFIRM,//装备精练属性替换确认
    MSG_MBC_ACK_EQUIP_REFINE_CONFIRM,
    MSG_CBM_REQ_EQUIP_PUT_ON,//穿装备
    MSG_MBC_ACK_EQUIP_PUT_ON,//穿装备返回 
    MSG_CBM_REQ_EQUIP_THROUGH,//装备贯通
    MSG_MBC_ACK_EQUIP_THROUGH,//装备贯通返回
    MSG_CBM_REQ_EQUIP_BREAK,//装备分解
    MSG_MBC_ACK_EQUIP_BREAK,// 装备分解返回
    MSG_CBM_REQ_EQUIP_ONEKEY_BREAK,
    MSG_MBC_ACK_EQUIP_ONEKEY_BREAK,
    MSG_MBC_ACK_GET_EQUIP,//获得装备
    MSG_CBM_REQ_EQUIP_DEVOUR,//装备吞噬
    MSG_MBC_ACK_EQUIP_DEVOUR, // 装备吞噬返回
    MSG_CBM_REQ_EQUIP_PROMOTE,//装备进阶
    MSG_MBC_ACK_EQUIP_PROMOTE,//装备进阶返回

    #endregion

    #region 血脉
    /// <summary>
    /// Band starts at 650; the four members after it take 651 to 654.
    /// </summary>
    MSG_BLOOD_BEGIN = 650,  //血脉
    MSG_CBM_REQ_ACTIVE_BLOOD, //请求血脉激活
    MSG_MBC_ACK_ACTIVE_BLOOD, //请求血脉激活
    MSG_CBM_REQ_PERFUSION_BLOOD, //请求血脉灌注
    MSG_MBC_ACK_PERFUSION_BLOOD,  //请求血脉灌注
    #endregion

    #region 商店
    /// <summary>
    /// Band starts at 700; the twelve members after it take 701 to 712.
    /// </summary>
    MSG_SHOP_BEGIN = 700,               // 商店切片用
    MSG_C2SV_REQ_OPEN_SHOPMENU,        // 开店
    MSG_SV2C_ACK_OPEN_SHOPMENU,        // 服务器返回消息1
    MSG_C2SV_REQ_BUY_ITEM,             // 买东西
    MSG_SV2C_ACK_BUY_ITEM,             // 服务器返回消息2
    MSG_C2SV_REQ_SELL_ITEM,            // 卖东西
    MSG_SV2C_ACK_SELL_ITEM,            // 服务器返回消息3        
    MSG_CBM_REQ_BUYCOUNTS,//请求购买次数
    MSG_MBC_ACK_BUYCOUNTS,//返回购买次数
    MSG_CBM_REQ_PET_SOULBOX,//购买宠物魂箱
    MSG_MBC_ACK_PET_SOULBOX,//宠物魂箱返回
    MSG_CBM_REQ_VIPSHOP_BUY,//VIP商店购买
    MSG_MBC_ACK_VIPSHOP_BUY,//VIP商店购买返回    
    #endregion

    #region 城主战
    /// <summary>
    /// Band starts at 800; the members after it take 801 to 817, ending with the roll reply.
    /// </summary>
    MSG_CITYMASTER_BEGIN = 800,
    MSG_CBMR_REQ_CITYMASTER_DATA, //请求城主战数据
    MSG_RMBC_ACK_CITYMASTER_DATA,

    MSG_CBMR_REQ_CITYMASTER_RANKINFO,
    MSG_RMBC_ACK_CITYMASTER_RANKINFO,

    MSG_CBM_REQ_CITY_CHALLENGE,//城主战城主城墙下观战
    MSG_MBC_ACK_CITY_CHALLENGE,

    MSG_CBMR_REQ_CHALLENGE_RESULT,//城主战挑战结果
    MSG_MBC_ACK_CHALLENGE_RESULT,

    MSG_CBMR_REQ_CITY_VOTE,//城主战投票
    MSG_RMBC_ACK_CITY_VOTE,
    
    MSG_CBM_REQ_CITY_WORSHIP,//城主觐见
    MSG_MBC_ACK_CITY_WORSHIP,

    MSG_CBM_REQ_CITY_SALARY,
    MSG_MBC_ACK_CITY_SALARY,

    /// <summary>
    /// Value 815; it has no paired reply, so the next member, the roll request, is 816.
    /// </summary>
    MSG_CBM_REQ_BAN_CHAT,

    MSG_CBM_REQ_CITY_ROLL,
    MSG_MBC_ACK_CITY_ROLL,
    #endregion

    #region 宠物
    /// <summary>
    /// Band starts at 1000; the twenty members after it take 1001 to 1020.
    /// </summary>
    MSG_PET_BEGIN = 1000,//宠物
    MSG_C2SV_REQ_ADD_PET,//请求添加宠物
    MSG_SV2C_ACK_ADD_PET,//返回添加宠物结果
    MSG_C2SV_REQ_USE_PETCARD,//使用宠物卡
    MSG_SV2C_ACK_USE_PETCARD,//返回使用宠物卡结果
    MSG_C2SV_REQ_CHANGE_PET,//切换宠物
    MSG_SV2C_ACK_CHANGE_PET,//返回切换宠物结果
    MSG_C2SV_REQ_PET_STARUP,//宠物星级提升
    MSG_SV2C_ACK_PET_STARUP,//返回宠物星级提升结果
    MSG_C2SV_REQ_PET_CHANGESKILL,//宠物技能转化
    MSG_SV2C_ACK_PET_CHANGESKILL,//返回转化结果
    /// <summary>
    /// Value 1009; its reply follows at 1010 in the same pattern as the request/reply pairs around
    /// it.
    /// </summary>
    MSG_BM_REQ_USE_PETPILL, //吞噬经验丹
    MSG_MB_ACK_USE_PETPILL, //返回吞噬经验丹
    MSG_CBM_REQ_PET_TALENT_UP,//宠物天赋升级
    MSG_MBC_ACK_PET_TALENT_UP,//宠物天赋升级返回
    MSG_CBM_REQ_PET_PROMOTE,//宠物进阶
    MSG_MBC_ACK_PET_PROMOTE,//宠物进阶返回    
    MSG_CBM_REQ_CHANGE_PET_PASSIVE_SKILL,
    MSG_MBC_ACK_CHANGE_PET_PASSIVE_SKILL,
    MSG_CBM_REQ_LOCK_PET_PASSIVE_SKILL,
    MSG_MBC_ACK_LOCK_PET_PASSIVE_SKILL,
    #endregion
    #region 魔法阵MagicCircle
    /// <summary>
    /// Band starts at 1100; the seven members after it take 1101 to 1107.
    /// </summary>
    MSG_MAGICCIRCLE_BEGIN = 1100,
    MSG_CBM_REQ_ACTIVE_MAGIC,     // 激活魔法阵
    MSG_MBC_ACK_ACTIVE_MAGIC,     // 激活魔法阵
    MSG_CBM_REQ_MAGIC_UPGRADE,    // 魔法阵升级
    MSG_MBC_ACK_MAGIC_UPGRADE,    // 魔法阵升级
    /// <summary>
    /// Value 1105; it has no request before it, so the mark level-up request and reply become 1106
    /// and 1107.
    /// </summary>
    MSG_MBC_ACK_ACTIVE_MARK,//激活签印
    MSG_CBM_REQ_MARK_LEVELUP,//请求签印升级
    MSG_MBC_ACK_MARK_LEVELUP,//返回签印升级结果
    
    #endregion

    #region 仙羽(翅膀)
    /// <summary>
    /// Band starts at 1200; the nine members after it take 1201 to 1209.
    /// </summary>
    MSG_WINGS_BEGIN = 1200,//翅膀
    MSG_CBM_REQ_WING_LEVELUP,//请求升级
    MSG_MBC_ACK_WING_LEVELUP,//请求升级结果
    MSG_CBM_REQ_CHANGE_WING,//请求切换翅膀
    MSG_MBC_ACK_CHANGE_WING,//请求切换翅膀
    MSG_MBC_ACK_USE_WING_CARD,//使用卡片获得翅膀
    MSG_CBM_REQ_BUY_WING,//花仙桃购买翅膀
    MSG_MBC_ACK_BUY_WING,//花仙桃购买翅膀返回
    MSG_CBM_REQ_ACTIVE_WING,//请求激活翅膀
    MSG_MBC_ACK_ACTIVE_WING,//激活翅膀
    #endregion

    #region 契约卡(契约神将)
    /// <summary>
    /// Band starts at 1300; the thirteen members after it take 1301 to 1313. The next explicit band
    /// is 1500.
    /// </summary>
    MSG_CONTRACT_BEGIN = 1300,
    MSG_MBC_ACK_USE_CONTRACT_CARD,//使用卡片添加契约卡
    MSG_CBM_REQ_CHANGE_CONTRACT_CARD, //请求切换契约卡
    MSG_MBC_ACK_CHANGE_CONTRACT_CARD, //请求切换契约卡
    MSG_CBM_REQ_LOCK_CONTRACT_CARD,   //请求锁定契约卡
    MSG_MBC_ACK_LOCK_CONTRACT_CARD,   //请求锁定契约卡
    MSG_CBM_REQ_UPGRADE_CONTRACT_CARD,//请求契约卡升级
    MSG_MBC_ACK_UPGRADE_CONTRACT_CARD,//请求契约卡升级
    MSG_CBM_REQ_SHOW_CONTRACT_CARD,//请求契约卡展示
    MSG_MBC_ACK_SHOW_CONTRACT_CARD,//请求契约卡展示
    MSG_CBM_REQ_MOD_CONTRACT_CARD_CD,//请求修改契约卡冷却
    MSG_MBC_ACK_MOD_CONTRACT_CARD_CD,//请求修改契约卡冷却
    MSG_CBM_REQ_SELL_CONTRACT_CARD,  //请求出售契约卡
    MSG_MBC_ACK_SELL_CONTRACT_CARD,  //请求出售契约卡
    #endregion

    #region 时装
    /// <summary>
    /// Band starts at 1500; the nineteen members after it take 1501 to 1519.
    /// </summary>
    MSG_FASHION_BEGIN = 1500,//时装
    MSG_C2SV_REQ_CHANGE_FASHIONWEAPON,//更改时装武器
    MSG_SV2C_ACK_CHANGE_FASHIONWEAPON,//更改时装武器
    /// <summary>
    /// Here the reply is declared before its request, so the armour reply is 1503 and the armour
    /// request 1504; matching by name is unaffected, but a rule like reply = request + 1 does not
    /// hold here.
    /// </summary>
    MSG_SV2C_ACK_CHANGE_FASHIONARMOR,//更改时装衣服
    MSG_C2SV_REQ_CHANGE_FASHIONARMOR,//更改时装衣服
    MSG_SV2C_ACK_CHANGE_FASHIONWINGS,//更改时装翅膀
    MSG_C2SV_REQ_CHANGE_FASHIONWINGS,//更改时装翅膀
    MSG_C2SV_REQ_FASHION_PROMOTE,//时装进阶
    MSG_SV2C_ACK_FASHION_PROMOTE,//时装进阶
    MSG_CBM_REQ_ADD_FASHION,//增加一套时装套装
    MSG_MBC_ACK_ADD_FASHION,//增加时装套装回复
    MSG_CBM_REQ_FASHION_LEVELUP,//请求时装升级
    MSG_MBC_ACK_FASHION_LEVELUP,//请求时装升级结果
    MSG_CBM_REQ_CHANGE_FASHION_SUIT,//请求切换时装
    MSG_MBC_ACK_CHANGE_FASHION_SUIT,
    MSG_CBM_REQ_ADD_FASHION_SUIT_SKIN,//请求增加时装套装随机皮肤
    MSG_MBC_ACK_ADD_FASHION_SUIT_SKIN,
    MSG_MBC_ACK_USE_FASHION_CARD,//使用时装卡
    MSG_CBM_REQ_BUY_FASHION_SUIT,//购买时装
    MSG_MBC_ACK_BUY_FASHION_SUIT,//购买时装返回
    #endregion

    #region 神器
    /// <summary>
    /// Band starts at 1600; the seventeen members after it take 1601 to 1617.
    /// </summary>
    MSG_ARTIFACT_BEGIN = 1600,//神器
    MSG_CBM_REQ_ACTIVE_ARTIFACT,//请求激活神器
    MSG_MBC_ACK_ACTIVE_ARTIFACT,
    MSG_CBM_REQ_UPGRADE_ARTIFACT,//请求神器升级
    MSG_MBC_ACK_UPGRADE_ARTIFACT,//请求神器升级结果
    MSG_CBM_REQ_CHANGE_ARTIFACT,//请求切换神器
    MSG_MBC_ACK_CHANGE_ARTIFACT,//请求切换神器结果
    MSG_CBM_REQ_ARTIFACT_SKILL_UPGRADE,//请求神器技能升级
    MSG_MBC_ACK_ARTIFACT_SKILL_UPGRADE,//请求神器技能升级结果
    MSG_CBM_REQ_ENERGY_UPDATE,//请求更新修炼能量
    MSG_MBC_ACK_ENERGY_UPDATE,//请求更新修炼能量结果
    MSG_MBC_ACK_USE_ARTIFACT_CARD,//增加神器
    MSG_CBM_REQ_FORGE_ARTIFACT,//请求打造神器
    MSG_MBC_ACK_FORGE_ARTIFACT, //请求打造神器结果
    MSG_CBM_REQ_PROMOTE_ARTIFACT,//请求神器进阶
    MSG_MBC_ACK_PROMOTE_ARTIFACT,//请求神器进阶结果
    MSG_CBM_REQ_RESET_ARTIFACT,//请求重生神器
    MSG_MBC_ACK_RESET_ARTIFACT,//请求重生神器结果
    #endregion

    #region 摇钱树
    /// <summary>
    /// Band starts at 1700; the six members after it take 1701 to 1706.
    /// </summary>
    MSG_PLANT_BEGIN = 1700,//摇钱树
    MSG_CBMR_REQ_HARVEST_AND_PLANT_TREE,
    MSG_RMBC_ACK_HARVEST_AND_PLANT_TREE,
    MSG_CBM_REQ_REDUCE_HARVEST_TIME_FREE,
    MSG_MBC_ACK_REDUCE_HARVEST_TIME_FREE,
    MSG_CBM_REQ_REDUCE_HARVEST_TIME_FEE,
    MSG_MBC_ACK_REDUCE_HARVEST_TIME_FEE,
    #endregion

    #region 抢夺
    /// <summary>
    /// Band starts at 1800; the members after it take 1801 to 1817, skipping no numbers for the
    /// blank lines.
    /// </summary>
    MSG_ROB_BEGIN = 1800,//抢夺消息
    MSG_CBMR_REQ_ENTER_ROB, //进入抢夺
    MSG_RMBC_ACK_ENTER_ROB,
    MSG_CBMR_REQ_START_ROB_BATTLE,//开始抢夺
    MSG_RMBC_ACK_START_ROB_BATTLE,
    MSG_CBMR_REQ_ROB_BATTLE_RESULT,
    MSG_RMBC_ACK_ROB_BATTLE_RESULT,
    MSG_CBMR_REQ_ROB_REPORTS,//请求抢夺报告
    MSG_RMBC_ACK_ROB_REPORTS,

    MSG_CBMR_REQ_START_REVENGE_BATTLE, //开始复仇战
    MSG_RMBC_ACK_START_REVENGE_BATTLE,
    MSG_CBMR_REQ_REVENGE_BATTLE_RESULT,//复仇战结果
    MSG_RMBC_ACK_REVENGE_BATTLE_RESULT,

    MSG_CBMR_REQ_ROB_DEFEND_REWARD,
    MSG_RMBC_ACK_ROB_DEFEND_REWARD,

    /// <summary>
    /// Value 1815; although it sits in this band, its name follows the server-to-server naming used
    /// in the 51 band.
    /// </summary>
    MSG_MD_SAVE_ENERGY,//摩登存储修炼能量

    MSG_CBMR_REQ_ROB_RANKLIST,
    MSG_RMBC_ACK_ROB_RANKLIST,
    #endregion

    #region 竞技场
    /// <summary>
    /// Band starts at 1900; the ten members after it take 1901 to 1910, e.g. the arena entry
    /// request is 1901 and its reply 1902.
    /// </summary>
    MSG_ARENA_BEGIN = 1900,
    MSG_CBM_REQ_ENTER_ARENA,      // 进入竞技场
    MSG_SV2C_ACK_ENTER_ARENA,     // 进入竞技场返回
    MSG_CBM_REQ_START_BATTLE,     // 挑战竞技场
    MSG_SV2C_ACK_START_BATTLE,    // 挑战竞技场返回
    MSG_CBM_REQ_ARENA_RESULT,     // 结束竞技场
    MSG_M2GT_FINISH_ARENA,       // 完成竞技场
    MSG_BM_REQ_ARENA_REPORT,//请求竞技场战报
    MSG_MB_ACK_ARENA_REPORT,//返回竞技场战报
    MSG_CBM_REQ_ARENA_CLEARCD,
    MSG_MBC_ACK_ARENA_CLEARCD,
    #endregion

    #region 剧情系统
    /// <summary>
    /// Band starts at 2008 rather than a round hundred; its seventy-six members run up to 2084,
    /// below the 2100 band.
    /// </summary>
    MSG_CAMPAIGN_BEGIN = 2008,            // 战斗开始
    MSG_C2SV_REQ_START_CAMPAIGN,  // 客户端请求开始战役
    MSG_GT2M_REQ_MAIN_TASK,
    MSG_SV2C_ACK_ENTER_BOSSTOWER,//进入BOSS塔
    MSG_SV2C_ACK_ENTER_SPIRITWORLD,//进入精灵界
    MSG_SV2C_ACK_ENTER_DARKDOOR,//进入暗之神殿
    MSG_MBC_ACK_ENTER_FALLENNEST,//进入雷神遗址
    MSG_MBC_ACK_ENTER_GOLDENLAND,//进入黄金领域

    /// <summary>
    /// Value 2016; it follows the golden-land entry reply at 2015 directly because the blank line
    /// adds nothing.
    /// </summary>
    MSG_C2SV_MISSION_COMPLETE, //过关消息

    MSG_C2SV_REQ_BOSSTOWER_RESULT, //BOSS战结果
    MSG_SV2C_ACK_BOSSTOWER_RESULT,
    MSG_CBM_REQ_GOTO_NEXT_TOWERLEVEL,
    MSG_MBC_ACK_GOTO_NEXT_TOWERLEVEL,

    MSG_CBM_REQ_SPIRITWORLD_RESULT,
    MSG_SV2C_ACK_SPIRITWORLD_RESULT,

    MSG_CBM_REQ_DARKDOOR_RESULT,
    MSG_SV2C_ACK_DARKDOOR_RESULT,

    MSG_BM_REQ_SWEEP_ECTYPE,  //扫荡副本
    MSG_MB_ACK_SWEEP_ECTYPE,
    
    MSG_CBM_REQ_SWEEP_PROTECTBASE,
    MSG_MBC_ACK_SWEEP_PROTECTBASE,

    MSG_BM_REQ_SWEEP_BOSSTOWER,  //扫荡
    MSG_MB_ACK_SWEEP_BOSSTOWER,

    MSG_CBM_REQ_BOSSTOWER_LEVEL_BONUS,
    MSG_MBC_ACK_BOSSTOWER_LEVEL_BONUS,

    MSG_CBM_REQ_SWEEP_SPIRITWORLD,
    MSG_MBC_ACK_SWEEP_SPIRITWORLD,

    MSG_CBM_REQ_ENTER_FAM,//进入家园战
    MSG_MBC_ACK_ENTER_FAM,//进入家园战

    MSG_CBM_REQ_START_PETMINING,//开始挖矿
    MSG_MBC_ACK_START_PETMINING,

    MSG_CBM_REQ_FINISH_PETMINING,//完成挖矿
    /// <summary>
    /// The cancel reply is 2040, placed between the finish request (2039) and the finish reply,
    /// which becomes 2041.
    /// </summary>
    MSG_MBC_ACK_CANCEL_PETMINING,
    MSG_MBC_ACK_FINISH_PETMINING,
    
    MSG_CBM_REQ_FALLENNEST_RESULT,//结束雷神遗址结果
    MSG_MBC_ACK_FALLENNEST_RESULT,

    MSG_CBM_REQ_GOLDENLAND_RESULT,//结束黄金领域结果
    MSG_MBC_ACK_GOLDENLAND_RESULT,

    MSG_CBM_REQ_START_BIGBOSS,//开始世界BOSS
    MSG_MBC_ACK_START_BIGBOSS,

    MSG_CBM_REQ_BIGBOSS_RESULT,//结束世界BOSS
    MSG_MBC_ACK_BIGBOSS_RESULT,
    
    //神秘契约
    MSG_MBC_ACK_ENTER_STORY,//进入
    /// <summary>
    /// The story entry member on the line above has value 2050, so this is 2051.
    /// </summary>
    MSG_MBC_ACK_ENTER_ELEMENTDOOR,//进入元素之门
    MSG_CBM_REQ_ELEMENTDOOR_RESULT,//结束元素之门
    MSG_MBC_ACK_ELEMENTDOOR_RESULT,


    //远征迷宫
    MSG_CBM_REQ_ENTER_EXPEDITION_MENU,//进入远征迷宫界面
    /// <summary>
    /// The expedition menu request above this line is 2054, so this reply is 2055 and the
    /// expedition group ends at 2065.
    /// </summary>
    MSG_MBC_ACK_ENTER_EXPEDITION_MENU,
    MSG_CBM_REQ_START_EXPEDITION,//开始远征
    MSG_MBC_ACK_START_EXPEDITION,
    MSG_CBM_REQ_EXPEDITION_RESULT,//结束远征
    MSG_MBC_ACK_EXPEDITION_RESULT,
    MSG_CBM_REQ_RESET_EXPEDITION,//重置远征
    MSG_MBC_ACK_RESET_EXPEDITION,
    MSG_CBM_REQ_SWEEP_EXPEDITION,//扫荡远征
    MSG_MBC_ACK_SWEEP_EXPEDITION,
    MSG_CBM_REQ_EXPEDITION_BONUS,//领取远征奖励
    MSG_MBC_ACK_EXPEDITION_BONUS,


    /// <summary>
    /// Value 2066; it has no reply member, so the next request is 2067.
    /// </summary>
    MSG_CBM_REQ_FINISH_STORY,//完成剧情地图
    MSG_CBM_REQ_FINISH_PROTECT_BASE,
    MSG_MBC_ACK_FINISH_PROTECT_BASE,
    MSG_MBC_ACK_FINISH_SENIOR_ECTYPE,
    
    //生命之泉
    MSG_MBC_ACK_ENTER_LIFEWELL,//进入
    /// <summary>
    /// The life-well entry member above is 2070, so this is 2071 and its reply 2072.
    /// </summary>
    MSG_CBM_REQ_LIFEWELL_RESULT,//客户端胜败
    MSG_MBC_ACK_LIFEWELL_RESULT,//最近的剧情副本结果发送给客户端

    //埋雷副本
    MSG_MBC_ACK_ENTER_TRAP,//进入
    /// <summary>
    /// The trap entry member above is 2073, so this is 2074 and its reply 2075.
    /// </summary>
    MSG_CBM_REQ_TRAP_RESULT,//结束
    MSG_MBC_ACK_TRAP_RESULT,

    //暴风眼
    MSG_MBC_ACK_ENTER_STORMEYE,//进入
    /// <summary>
    /// The storm-eye entry member above is 2076, so this is 2077 and its reply 2078.
    /// </summary>
    MSG_CBM_REQ_STORMEYE_RESULT,//结束
    MSG_MBC_ACK_STORMEYE_RESULT,

    //玩家远征
    MSG_CBM_REQ_EXPEDTION_INFO,//获得玩家的远征信息
    /// <summary>
    /// The expedition info request above is 2079, so this reply is 2080 and the save member below
    /// is 2081.
    /// </summary>
    MSG_MRMBC_ACK_EXPEDTION_INFO, //返回玩家的远征信息
    MSG_CBMR_REQ_SAVE_EXPEDTION_ENEMIES,//保存远征信息到摩登


    /// <summary>
    /// Value 2082; with the two members after it the band ends at 2084.
    /// </summary>
    MSG_MBC_ACK_ENTER_LEVELBOSS,//进入极限挑战副本
    MSG_CBM_REQ_LEVELBOSS_RESULT,
    MSG_MBC_ACK_LEVELBOSS_RESULT,
    #endregion

    #region 世界BOSS
    /// <summary>
    /// Band starts at 2100; the seven members after it take 2101 to 2107.
    /// </summary>
    MSG_WORLDBOSS_BEGIN = 2100,
    MSG_CBMR_REQ_BIGBOSS_INFO,
    MSG_RMBC_ACK_BIGBOSS_INFO,
    MSG_CBM_REQ_ENCOURAGE,
    MSG_MBC_ACK_ENCOURAGE,
    MSG_MR_REQ_DAMAGERANK_UPDATE,
    MSG_CBM_REQ_BUY_WORLDBOSS_CD,
    MSG_MBC_ACK_BUY_WORLDBOSS_CD,
    #endregion

    #region 战中操作
    /// <summary>
    /// Band starts at 2500; the four members after it take 2501 to 2504.
    /// </summary>
    MSG_IN_FIGHTING_BEGIN = 2500,//战中操作
    MSG_CBM_REQ_RESURRECTION,   //请求复活
    MSG_MBC_ACK_RESURRECTION,   //请求复活
    MSG_CBM_REQ_WAVE_REWARD,
    MSG_MBC_ACK_WAVE_REWARD,
    #endregion

    #region 主线支线信息

    /// <summary>
    /// Band starts at 2900; the five members after it take 2901 to 2905.
    /// </summary>
    MSG_CHAIN_TASK_BEGIN = 2900,//主支线任务

    MSG_CBM_REQ_CHAIN_TASK_BONUS,
    MSG_MBC_ACK_CHAIN_TASK_BONUS,

    MSG_CBM_REQ_CHAPTER_TASK_BONUS,
    MSG_MBC_ACK_CHAPTER_TASK_BONUS,

    MSG_MBC_REQ_SAVE_KILL_MONSTER_NUM,
    #endregion

    #region 任务

    /// <summary>
    /// Band starts at 3000; the twelve members after it take 3001 to 3012.
    /// </summary>
    MSG_TASK_BEGIN = 3000,//任务
    MSG_CBM_REQ_SAVE_NEWBIEINFO,//请求保存新手信息
    MSG_MB_ACK_BATTLEVALUE_UPDATE,//主城走路 或者切换场景 有战斗力变化时发送
    MSG_M2GT_ACK_TASKLIST_UPDATE,//每天更新
    MSG_CBM_REQ_TASK_PROCESS,//请求获得任务列表
    MSG_MBC_ACK_TASK_PROCESS,
    MSG_C2SV_REQ_APPLY_AWARD,//客户端申请奖励 1代表领取奖励
    MSG_SV2C_ACK_APPLY_AWARD,//服务器审核奖励 1代表领取奖励
    MSG_CBM_REQ_RANDTASK_BONUS,//请求领取奖励
    MSG_MBC_ACK_RANDTASK_BONUS,
    MSG_CBM_REQ_GOTO_NEXT_NEWBIE_EVENT,
    MSG_CBM_REQ_NEWBIEINFO,
    MSG_MBC_ACK_NEWBIEINFO,
    #endregion

    #region 活动
    /// <summary>
    /// Band starts at 3100; its sixty-two members take 3101 to 3162, below the 3200 band.
    /// </summary>
    MSG_EVENT_BEGIN = 3100,//活动
    MSG_CBM_REQ_ALL_BONUSEVENT_INFO,
    MSG_MBC_ACK_ALL_BONUSEVENT_INFO,
    MSG_MBC_ACK_TOTALCOUNT_UPDATE,

    MSG_CBM_REQ_FIRST_SEVEN,//七日签到活动
    MSG_MBC_ACK_FIRST_SEVEN,
    MSG_MBC_ACK_FIRST_SEVEN_UPDATE,

    MSG_CBM_REQ_FRIST_SEVEN_BONUS,
    MSG_MBC_ACK_FIRST_SEVEN_BONUS,

    MSG_CBM_REQ_FIRST_PAY,//首充信息请求
    MSG_MBC_ACK_FIRST_PAY,

    MSG_CBM_REQ_FIRST_PAY_BONUS,//首充礼包
    MSG_MBC_ACK_FIRST_PAY_BONUS,


    MSG_CBM_REQ_LEVEL_EVENT,//七日达标
    MSG_MBC_ACK_LEVEL_EVENT,

    MSG_CBM_REQ_LEVEL_BONUS,
    MSG_MBC_ACK_LEVEL_BONUS,

    MSG_CBM_REQ_VIPLEVEL_EVENT, //VIP礼包
    MSG_MBC_ACK_VIPLEVEL_EVENT,

    MSG_CBM_REQ_VIPLEVEL_BONUS,
    MSG_MBC_ACK_VIPLEVEL_BONUS,
    
    MSG_CBM_REQ_ACTIVITY_EVENT_BONUS,//活动领奖接口
    MSG_MBC_ACK_ACTIVITY_EVENT_BONUS,

    MSG_CBM_REQ_FOREVER_RECHARGE,//永久充值活动
    MSG_MBC_ACK_FOREVER_RECHARGE,

    MSG_CBM_REQ_FOREVER_RECHARGE_BONUS,
    MSG_MBC_ACK_FOREVER_RECHARGE_BONUS,

    MSG_CBM_REQ_FOREVER_CONSUME,//永久消费活动
    MSG_MBC_ACK_FOREVER_CONSUME,

    MSG_CBM_REQ_FOREVER_CONSUME_BONUS,
    MSG_MBC_ACK_FOREVER_CONSUME_BONUS,

    MSG_CBM_REQ_DAILY_RECHARGE,//每日充值活动
    MSG_MBC_ACK_DAILY_RECHARGE,

    MSG_CBM_REQ_DAILY_RECHARGE_BONUS,
    MSG_MBC_ACK_DAILY_RECHARGE_BONUS,

    MSG_CBM_REQ_DAILY_CONSUME,//每日消费活动
    MSG_MBC_ACK_DAILY_CONSUME,

    MSG_CBM_REQ_DAILY_CONSUME_BONUS,
    MSG_MBC_ACK_DAILY_CONSUME_BONUS,

    MSG_CBM_REQ_LIMIT_RECHARGE,//限时充值活动
    MSG_MBC_ACK_LIMIT_RECHARGE,

    MSG_CBM_REQ_LIMIT_RECHARGE_BONUS,
    MSG_MBC_ACK_LIMIT_RECHARGE_BONUS,

    MSG_CBM_REQ_LIMIT_CONSUME,//限时消费活动
    MSG_MBC_ACK_LIMIT_CONSUME,

    MSG_CBM_REQ_LIMIT_CONSUME_BONUS,
    MSG_MBC_ACK_LIMIT_CONSUME_BONUS,

    MSG_CBM_REQ_CORNUCOPIA_INFO,//开服聚宝盆请求信息
    MSG_MBC_ACK_CORNUCOPIA_INFO,//返回信息

    MSG_CBM_REQ_ACTIVE_CORNUCOPIA,//激活聚宝盆
    MSG_MBC_ACK_ACTIVE_CORNUCOPIA,

    MSG_CBM_REQ_CORNUCOPIA_BONUS,//领奖
    MSG_MBC_ACK_CORNUCOPIA_BONUS,
    
    MSG_CBM_REQ_MAMMON_INFO, //请求摇钱活动信息
    MSG_MBC_ACK_MAMMON_INFO, //返回摇钱活动信息

    MSG_CBM_REQ_MAMMON_BONUS,//摇钱
    MSG_MBC_ACK_MAMMON_BONUS,

    MSG_CBM_REQ_GROWTHPLAN_INFO,//请求成长计划信息
    MSG_MBC_ACK_GROWTHPLAN_INFO,//返回请求成长计划信息

    MSG_CBM_REQ_BUY_GROWTHPLAN,//购买成长计划
    MSG_MBC_ACK_BUY_GROWTHPLAN,

    MSG_CBM_REQ_GROWTHPLAN_BONUS,//请求成长计划领奖
    /// <summary>
    /// Value 3162, the highest in the 3100 band.
    /// </summary>
    MSG_MBC_ACK_GROWTHPLAN_BONUS,
    
    #endregion

    #region 运营活动
    /// <summary>
    /// Band starts at 3200; its forty-two members take 3201 to 3242.
    /// </summary>
    MSG_OPEVENT_BEGIN = 3200,//运营活动
    MSG_CBM_REQ_OPINION_INFO,//提交意见
    MSG_MBC_ACK_OPINION_INFO,//返回提交意见

    MSG_CBM_REQ_OPINION_BONUS,
    MSG_MBC_ACK_OPINION_BONUS,

    MSG_CBM_REQ_TIMED_SHOPINFO,//限时商店
    MSG_MBC_ACK_TIMED_SHOPINFO,

    MSG_CBM_REQ_TIMED_SHOP_BONUS,
    MSG_MBC_ACK_TIMED_SHOP_BONUS,

    MSG_CBM_REQ_DOUBLEDROP_INFO,//双倍掉落
    MSG_MBC_ACK_DOUBLEDROP_INFO,

    MSG_CBM_REQ_PAYBACK_INFO,//返利活动
    MSG_MBC_ACK_PAYBACK_INFO,

    MSG_CBM_REQ_TIMED_ACHIEVEMENT_INFO,//限时成就
    MSG_MBC_ACK_TIMED_ACHIEVEMENT_INFO,

    MSG_CBM_REQ_TIMED_ACHIEVEMENT_BONUS,
    MSG_MBC_ACK_TIMED_ACHIEVEMENT_BONUS,

    MSG_CBM_REQ_TIMED_LOTTERY_INFO,//开服鸿运
    MSG_MBC_ACK_TIMED_LOTTERY_INFO,

    MSG_CBM_REQ_TIMED_LOTTERY_BOX,
    MSG_MBC_ACK_TIMED_LOTTERY_BOX,

    MSG_CBM_REQ_TIMED_LOTTERY_POINTCHEST,
    MSG_MBC_ACK_TIMED_LOTTERY_POINTCHEST,

    MSG_CBM_REQ_ONLINE_GIFT_INFO,//开服连续登陆
    MSG_MBC_ACK_ONLINE_GIFT_INFO,

    MSG_CBM_REQ_ONLINE_GIFT_BONUS,
    MSG_MBC_ACK_ONLINE_GIFT_BONUS,

    MSG_CBM_REQ_SEVENDAY_CORNUCOPIA_INFO,//七日聚宝盆请求信息
    MSG_MBC_ACK_SEVENDAY_CORNUCOPIA_INFO,//返回信息

    MSG_CBM_REQ_ACTIVE_SEVENDAY_CORNUCOPIA,//激活聚宝盆
    MSG_MBC_ACK_ACTIVE_SEVENDAY_CORNUCOPIA,

    MSG_CBM_REQ_SEVENDAY_CORNUCOPIA_BONUS,//领奖
    MSG_MBC_ACK_SEVENDAY_CORNUCOPIA_BONUS,

    MSG_CBM_REQ_SEVENDAY_SIGN_INFO,//七日连续登陆
    MSG_MBC_ACK_SEVENDAY_SIGN_INFO,

    MSG_CBM_REQ_SEVENDAY_SIGN_BONUS,
    MSG_MBC_ACK_SEVENDAY_SIGN_BONUS,

    MSG_CBM_REQ_TIMED_SIGN_INFO,//累计签到
    MSG_MBC_ACK_TIMED_SIGN_INFO,

    MSG_CBM_REQ_TIMED_SIGN_BONUS,
    MSG_MBC_ACK_TIMED_SIGN_BONUS,

    //新手7天登陆送rmb
    MSG_CBM_REQ_LOGIN_GIFT,
    /// <summary>
    /// The login-gift request above has value 3241, so this reply is 3242, the last of the band.
    /// </summary>
    MSG_MBC_ACK_LOGIN_GIFT,

    #endregion

    #region 新运营活动
    /// <summary>
    /// Band starts at 3500; its sixty-four members take 3501 to 3564.
    /// </summary>
    MSG_NEW_EVENT_BEGIN = 3500,//运营活动
    

    MSG_CBM_REQ_BATTLEARDOR_INFO,//豪迈奖杯
    MSG_MBC_ACK_BATTLEARDOR_INFO,

    MSG_CBM_REQ_BATTLEARDOR_BONUS,
    MSG_MBC_ACK_BATTLEARDOR_BONUS,

    MSG_CBM_REQ_BATTLEVALUE_EVENT, //战斗力事件通知
    MSG_MBC_ACK_BATTLEVALUE_EVENT,//通知前端刷新

    MSG_CBM_REQ_BATTLEVALUE_BONUS,//点击领取第几名奖励
    MSG_MBC_ACK_BATTLEVALUE_BONUS,

    MSG_CBM_REQ_7DAY_LEVEL_EVENT,//七日达标活动通知
    MSG_MBC_ACK_7DAY_LEVEL_EVENT,

    MSG_CBM_REQ_7DAY_LEVEL_BONUS,//收取奖励
    MSG_MBC_ACK_7DAY_LEVEL_BONUS,
    
    MSG_CBM_REQ_HEART_EVENT_INFO,  //爱的真谛
    MSG_MBC_ACK_HEART_EVENT_INFO,

    MSG_CBM_REQ_HEART_EVENT_BONUS,
    MSG_MBC_ACK_HEART_EVENT_BONUS,

    MSG_CBM_REQ_MONTHCARD_LOTTERY_INFO,//月卡抽奖
    MSG_MBC_ACK_MONTHCARD_LOTTERY_INFO,

    MSG_CBM_REQ_MONTHCARD_LOTTERY_BONUS,
    MSG_MBC_ACK_MONTHCARD_LOTTERY_BONUS,

    MSG_CBM_REQ_GROWTHFUND_INFO,  //成长基金
    MSG_MBC_ACK_GROWTHFUND_INFO,

    MSG_CBM_REQ_GROWTHFUND_BONUS,
    MSG_MBC_ACK_GROWTHFUND_BONUS,

    MSG_CBM_REQ_CASHGIFT_INFO,//现金豪礼
    MSG_MBC_ACK_CASHGIFT_INFO,

    MSG_CBM_REQ_CASHGIFT_BONUS,
    MSG_MBC_ACK_CASHGIFT_BONUS,

    //限时祝福
    MSG_CBM_REQ_BLESS_INFO,//请求
    MSG_MBC_ACK_BLESS_INFO,

    MSG_CBM_REQ_BUY_BLESS,//购买
    MSG_MBC_ACK_BUY_BLESS,

    MSG_CBM_REQ_BLESS_BONUS,//领取
    MSG_MBC_ACK_BLESS_BONUS,

    MSG_CBM_REQ_TODAYRECHARGE_INFO,  //今日充值
    MSG_MBC_ACK_TODAYRECHARGE_INFO,

    MSG_CBM_REQ_TODAYRECHARGE_BONUS,
    MSG_MBC_ACK_TODAYRECHARGE_BONUS,

    MSG_CBM_REQ_VIPBAG_INFO,//超值大礼包
    MSG_MBC_ACK_VIPBAG_INFO,

    MSG_CBM_REQ_VIPBAG_BONUS,
    MSG_MBC_ACK_VIPBAG_BONUS,

    MSG_CBM_REQ_SERIES_RECHARGE_INFO,//连续充值
    MSG_MBC_ACK_SERIES_RECHARGE_INFO,

    MSG_CBM_REQ_SERIES_RECHARGE_BONUS,
    MSG_MBC_ACK_SERIES_RECHARGE_BONUS,

    MSG_CBM_REQ_WITCHTEST_INFO,  //魔女考验
    MSG_MBC_ACK_WITCHTEST_INFO,

    MSG_CBM_REQ_WITCHTEST_BONUS,
    MSG_MBC_ACK_WITCHTEST_BONUS,

    MSG_CBM_REQ_TIMEDRATE_INFO,//限定概率王国
    MSG_MBC_ACK_TIMEDRATE_INFO,

    //祝福排行豪礼
    MSG_CBM_REQ_TIMED_BLESS_INFO,
    MSG_MBC_ACK_TIMED_BLESS_INFO,

    MSG_CBM_REQ_BUY_TIMED_BLESS,
    MSG_MBC_ACK_BUY_TIMED_BLESS,

    MSG_CBM_REQ_TIMED_BLESS_BONUS,
    MSG_MBC_ACK_TIMED_BLESS_BONUS,

    //facebook
    MSG_CBM_REQ_FACEBOOK_INFO,//分享信息
    MSG_MBC_ACK_FACEBOOK_INFO,

    MSG_CBM_REQ_FACEBOOK_BONUS,
    MSG_MBC_ACK_FACEBOOK_BONUS,

    MSG_CBM_REQ_UPDATE_FACEBOOK,//更新分享信息
    MSG_MBC_ACK_UPDATE_FACEBOOK,

    #endregion

    #region 聊天系统
    /// <summary>
    /// Band starts at 4000; the seven members after it take 4001 to 4007.
    /// </summary>
    MSG_CHAT_BEGIN = 4000,        //聊天相关消息
    MSG_C2SV_CHAT,               //聊天消息
    MSG_SV2C_CHAT,               //返回聊天消息
    MSG_CBM_REQ_CHATMEMBERINFO,//请求查看聊天成员信息
    MSG_MBC_ACK_CHATMEMBERINFO,//查看聊天成员信息
    MSG_MBC_ACK_BANCHAT,//设置禁言

    MSG_CBM_REQ_USE_SPEAKER,//使用小喇叭
    MSG_MBC_ACK_USE_SPEAKER,//使用小喇叭结果
    #endregion

    #region 邮件系统
    /// <summary>
    /// Band starts at 4500; the six members after it take 4501 to 4506.
    /// </summary>
    MSG_EMAIL_BEGIN = 4500,       //邮件系统相关消息
    MSG_MD_REQ_CREATE_EMAIL,      //创建邮件
    MSG_DM_ACK_CREATE_EMAIL,      //返回邮件
    MSG_CBMD_REQ_EMAIL,           //请求邮件
    MSG_DMBC_ACK_EMAIL,           //返回邮件
    MSG_CBMD_REQ_EMAIL_ITEM,      //请求领取邮件道具
    MSG_DMBC_ACK_EMAIL_ITEM,      //返回领取邮件结果
    #endregion

    #region 礼品码
    /// <summary>
    /// Band starts at 4600; the two members after it take 4601 and 4602.
    /// </summary>
    MSG_GIFTCODE_BEGIN = 4600,
    MSG_CBM_REQ_USE_GIFTCODE,//请求领取礼品码奖励
    MSG_MBC_ACK_USE_GIFTCODE,//返回领取礼品码结果

    #endregion

    #region 好友
    /// <summary>
    /// Band starts at 4700; the seventeen members after it take 4701 to 4717.
    /// </summary>
    MSG_FRIEND_BEGIN = 4700,      //好友系统相关消息
    MSG_BM_REQ_APPLY_FRIEND,//请求添加好友
    MSG_MB_ACK_APPLY_FRIEND_RESULT,//猎取添加好友请求结果
    MSG_MB_ACK_ADDINTO_FRIENDAPPLYLIST,//添加好友请求
    MSG_BM_REQ_CANCEL_FRIENDAPPLY,//请求取消好友申请
    MSG_MB_ACK_CANCEL_FRIENDAPPLY,//返回取消好友申请结果
    MSG_BM_REQ_ADD_FRIEND,//请求添加好友
    MSG_MB_ACK_ADDFRIEND_RESULT,//添加好友结果
    MSG_MB_ACK_ADD_FRIEND,//添加好友
    MSG_BMD_REQ_SEND_HEART,//赠送友情
    MSG_DM_ACK_SEND_HEART,
    MSG_MB_ACK_SEND_HEART,//赠送友情结果
    MSG_BM_REQ_ACCEPT_HEART,//领取友情
    MSG_MB_ACK_ACCEPT_HEART,//领取友情结果
    MSG_BM_REQ_DELETE_FRIEND,//删除好友
    MSG_MB_ACK_DELETE_FRIEND,//删除好友结果
    MSG_CBM_REQ_FRIENDLIST,//请求好友列表
    MSG_MBC_ACK_FRIENDLIST,//返回好友列表
    #endregion

    #region 排行榜
    /// <summary>
    /// Band starts at 4800; the two members after it take 4801 and 4802.
    /// </summary>
    MSG_RANK_BEGIN = 4800,            //排行榜相关
    MSG_CBM_REQ_RANKLIST,        //客户端请求排行榜
    MSG_MBC_ACK_RANKLIST,        //返回排行榜
    #endregion


    #region 支付类消息
    /// <summary>
    /// Band starts at 4900; the five members after it take 4901 to 4905.
    /// </summary>
    MSG_PAY_BEGIN = 4900,         //支付相关消息
    MSG_CBM_REQ_SHOPPING,//请求购买
    MSG_MBC_ACCEPT_ORDER,//接受订单
    MSG_CBM_PAY_RESULT,//请求充值状态
    MSG_MBC_ACK_SHOPPING,//实际充值记录

    MSG_MD_REQ_SAVE_PAYRECORD, //保存充值记录
    #endregion

    #region 签到系统
    /// <summary>
    /// Band starts at 5000; the eight members after it take 5001 to 5008.
    /// </summary>
    MSG_SIGN_BEGIN = 5000,  //签到
    MSG_CBM_REQ_ENTER_SIGN,  //请求签到奖励信息
    MSG_MBC_ACK_ENTER_SIGN,  //请求签到奖励信息返回
    MSG_CBM_REQ_DAILY_SIGN,  //请求领取本日签到奖励
    MSG_MBC_ACK_DAILY_SIGN,  //领取本日签到奖励返回

    MSG_CBM_REQ_ENTER_PET_SIGN,  //请求签到奖励信息
    MSG_MBC_ACK_ENTER_PET_SIGN,  //请求签到奖励信息返回
    MSG_CBM_REQ_PET_SIGN,  //请求领取本日签到奖励
    MSG_MBC_ACK_PET_SIGN,  //领取本日签到奖励返回
    #endregion
    #region 公会
    /// <summary>
    /// Band starts at 6000; its thirty-one members take 6001 to 6031.
    /// </summary>
    MSG_GUILD_BEGIN = 6000,          //公会
    MSG_MD_REQ_GUILD,            //请求公会基本信息
    MSG_DM_ACK_GUILD,            //返回公会信息
    MSG_MD_REQ_SAVEGUILD,          //请求保存公会信息
    MSG_CBM_REQ_GUILDLIST,        //请求工会列表
    MSG_MBC_ACK_GUILDLIST,        //返回公会列表
    MSG_CBM_REQ_GUILDINFO,        //请求公会信息
    MSG_MBC_ACK_GUILDINFO,        //返回公会信息
    MSG_CBM_REQ_CREATEGUILD,      //创建公会
    MSG_CBM_REQ_APPLY_GUILD,      //申请加入公会
    MSG_MBC_ACK_APPLY_GUILD,      //返回申请加入公会
    MSG_CBM_REQ_LEAVEGUILD,      //离开公会
    MSG_MBC_ACK_LEAVEGUILD,      //返回离开公会
    MSG_CBM_REQ_TRANSFERGUILD,   //转让公会
    MSG_CBM_REQ_EDIT_NOTICE,     //编辑公告
    MSG_CBM_REQ_CONTRIBUTION,     //公会贡献
    MSG_MBC_ACK_CONTRIBUTION,     //公会贡献
    MSG_CBM_REQ_GUILD_SKILL,       //公会技能
    MSG_MBC_ACK_GUILD_SKILL,       //公会技能
    MSG_CBM_REQ_EDIT_MEMBER,     //编辑成员
    MSG_MBC_ACK_EDIT_MEMBER,     //编辑成员
    MSG_CBM_REQ_VIEW_MEMBER,     //编辑成员请求
    MSG_RMBC_ACK_VIEW_MEMBER,     //编辑成员请求返回
    MSG_CBMR_REQ_APPLYLIST,  //请求公会申请列表
    MSG_RMBC_ACK_APPLYLIST,  //请求公会申请列表返回
    MSG_MBC_ACK_APPLYLIST_UPDATE,    //更新公会申请列表返回
    MSG_CBMR_REQ_ACCPET_APPLY,   //接受申请
    MSG_RMBC_ACK_ACCPET_APPLY,   //接受申请返回

    MSG_CBMR_REQ_GUILDMEMBERS,      //公会成员
    MSG_RMBC_ACK_GUILDMEMBERS,      //公会成员返回

    MSG_CBM_REQ_DISSLOVED_GUILD,  //解散公会
    MSG_MBC_ACK_DISSLOVED_GUILD,//解散公会返回
    #endregion

    #region 公会战
    /// <summary>
    /// Band starts at 6100; the fourteen members after it take 6101 to 6114.
    /// </summary>
    MSG_GUILDWAR_BEGIN = 6100, //公会战消息开始
    MSG_CBMR_REQ_SEARCH_GUILD,//搜索公会
    MSG_RMBC_ACK_SEARCH_GUILD,//搜索公会

    MSG_CBMR_REQ_SET_GUARD,//公会战设置守卫
    MSG_RMBC_ACK_SET_GUARD,//公会战守卫设置返回
    
    MSG_CBMR_REQ_DECLARE_GUILDWAR,//请求搜索公会
    MSG_RMBC_ACK_DECLARE_GUILDWAR,//返回宣战结果

    MSG_CBM_REQ_HOSTILE_GUILD_INFO,  //客户端请求仇敌公会信息
    MSG_MBC_ACK_HOSTILE_GUILD_INFO,  //返回宣战

    MSG_CBM_REQ_ATTACK_FURNACE,  //请求攻击炼炉,output_reward为true表示是奖励结果
    MSG_MBC_ACK_ATTACK_FURNACE,  //返回攻击炼炉结果

    MSG_CBM_REQ_RESEIZE_FURNACE,  //重置炼炉数据
    MSG_MBC_ACK_RESEIZE_FURNACE,  //重置炼炉数据返回
    
    MSG_CBMR_REQ_GUILDWAR_REPORTS,//公会战报告
    MSG_RMBC_ACK_GUILDWAR_REPORTS,//公会战报告返回
    #endregion
    #region 公会事件
    /// <summary>
    /// Band starts at 6200; the twelve members after it take 6201 to 6212.
    /// </summary>
    MSG_GUILD_EVENT_BEGIN = 6200,//公会事件
    MSG_CBM_REQ_ENTER_SUPPRESS,  //请求进入降魔塔
    MSG_MBC_ACK_ENTER_SUPPRESS,  //请求进入降魔塔
    MSG_CBM_REQ_START_SUPPRESS,  //请求开始降魔塔
    MSG_MBC_ACK_START_SUPPRESS,  //返回开始降魔塔
    MSG_CBM_REQ_SUPPRESS_RESULT,  //请求降魔塔战斗结果
    MSG_MBC_ACK_SUPPRESS_RESULT,  //返回降魔塔战斗结果

    MSG_CBM_REQ_START_EXPLORE,   //请求开始探索
    MSG_MBC_ACK_START_EXPLORE,   //请求开始探索
    MSG_CBM_REQ_EXPLORE_RESULT,  //请求探索事件结果
    MSG_MBC_ACK_EXPLORE_RESULT,  //返回探索事件结果
    MSG_CBM_REQ_DONATE,          //客户端请求捐献
    MSG_MBC_ACK_DONATE,          //返回捐献
    #endregion

    #region 公会福利
    /// <summary>
    /// Band starts at 6300; the twelve members after it take 6301 to 6312.
    /// </summary>
    MSG_GUILD_WELLFARE_BEGIN = 6300,//公会福利
    MSG_CBM_REQ_ALCHEMY_WELLFARE,//请求炼丹福利
    MSG_MBC_ACK_ALCHEMY_WELLFARE,//返回炼丹福利
    MSG_CBMR_REQ_SUPPRESS_WELLFARE,//请求降魔福利
    MSG_RMBC_ACK_SUPPRESS_WELLFARE,//返回降魔福利

    MSG_CBMR_REQ_WELLFARE_INFO,//请求福利信息,摩登服务器处理
    MSG_RMBC_ACK_WELLFARE_INFO,

    MSG_CBMR_REQ_GUILD_WELLFARE,//请求公会福利
    MSG_RMBC_ACK_GUILD_WELLFARE,

    MSG_CBM_REQ_OPEN_EXPLORE_SHOP, //请求探索商店
    MSG_MBC_ACK_OPEN_EXPLORE_SHOP,

    MSG_CBM_REQ_BUY_EXPLORE_SHOP,
    MSG_MBC_ACK_BUY_EXPLORE_SHOP,

    #endregion
    #region 公会拍卖
    /// <summary>
    /// Band starts at 6400; the four members after it take 6401 to 6404.
    /// </summary>
    MSG_GUILD_AUCTION_BEGIN = 6400,//公会拍卖

    MSG_CBM_REQ_AUCTION_INFO,//请求拍卖信息
    MSG_MBC_ACK_AUCTION_INFO,

    MSG_CBM_REQ_BID,    //请求竞价
    MSG_MBC_ACK_BID,

    #endregion
    #region 称号
    /// <summary>
    /// Band starts at 6500; the four members after it take 6501 to 6504.
    /// </summary>
    MSG_TITLE_BEGIN = 6500,     //称号
    MSG_MBC_ACK_TITLE_UPDATE,   //返回称号更新
    MSG_CBM_REQ_CHANGE_TITLE,   //请求修改称号
    MSG_MBC_ACK_CHANGE_TITLE,   //返回修改称号
    MSG_MBC_REQ_REFRESH_TITLE,//一些操作如果需要刷新称号，则发送此消息，比如自动变更时效称号

    #endregion
    #region 击破仙结晶(7000~7099)
    /// <summary>
    /// Band starts at 7000; the four members after it take 7001 to 7004.
    /// </summary>
    MSG_MAGICCONTAINER_BEGIN = 7000, //击破仙结晶消息开始
    MSG_CBM_REQ_ATTRIBUTE_RANDOM, //请求属性随机
    MSG_MBC_ACK_ATTRIBUTE_RANDOM, //返回属性随机
    MSG_CBM_REQ_SAVE_MAGICCONTAINER, //请求存储击破结果
    MSG_MBC_ACK_SAVE_MAGICCONTAINER, //请求存储击破结果返回
    #endregion

    #region 元素之心
    /// <summary>
    /// Band starts at 7500; the two members after it take 7501 and 7502.
    /// </summary>
    MSG_ELEMENT_BEGIN = 7500,
    MSG_CBM_REQ_ELEMENT_OPER, //元素之心请求
    MSG_MBC_ACK_ELEMENT_RESULT, //元素之心修改结果
    #endregion

	#region 测试(10000~19999)
	/// <summary>
	/// Pinned to 10000; the member after it is 10001.
	/// </summary>
	MSG_REQ_TEST=10000,//class MsgTestSC : MsgBase
	MSG_ACK_TEST,//class MsgTestSC : MsgBase
	#endregion


    #region 即时战斗MSG_ONLINE_BATTLE(50000~51999)
    /// <summary>
    /// Band starts at 50000, well above every other band except the 50100 one.
    /// </summary>
    MSG_BATTLE_ONLINE_BEGIN = 50000,//即时战斗

    /// <summary>
    /// The explicit 50001 equals what the implicit increment would give, so removing it would not
    /// change the value; keeping it fixes this member's number even if members are inserted above
    /// it.
    /// </summary>
    MSG_CBM_REQ_BATTLE_1V1 = 50001,//请求开始战斗
    /// <summary>
    /// Value 50002; the members after it run on to 50011.
    /// </summary>
    MSG_MGBC_REQ_CREATE_BATTLE_ROOM_1V1,//请求创建战斗房间
    
    MSG_GBC_ACK_BATTLE_MOVE_1V1,//玩家移动
    MSG_GBC_ACK_BATTLE_SKILL_1V1,//玩家释放技能
    MSG_GBC_ACK_BATTLE_HP_1V1,//当前玩家hp和boss hp
    MSG_GM_ACK_BATTLE_RESULT_1V1,//战斗结果


    MSG_CBM_REQ_CANCEL_BATTLE_1V1,//游戏结束
    MSG_GBC_ACK_BATTLE_PET_MOVE_1V1,
    MSG_GBC_ACK_BATTLE_PET_SKILL_1V1,
    MSG_GBC_ACK_BATTLE_PET_HP_1V1,
    /// <summary>
    /// Value 50011, the last of the 50000 band.
    /// </summary>
    MSG_BMG_ACK_OFFLINE_LOSE,//玩家掉线
    #endregion
    #region  PVP排行

    /// <summary>
    /// Band starts at 50100; its eight members take 50101 to 50108.
    /// </summary>
    MSG_PVPRANK_BEGIN = 50100,
    MSG_MR_REQ_SAVE_PVPRANK, //保存排行到摩登
    MSG_MR_REQ_RESET_PVPRANK, //重置pvp排名

    MSG_CBMR_REQ_PVP_RANKLIST,
    MSG_RMBC_ACK_PVP_RANKLIST,
    
    MSG_MR_REQ_SAVE_PVPREPORT,//保存pvp排名报告
    MSG_CBMR_REQ_PVPREPORT,
    MSG_RMBC_ACK_PVPREPORT,

    /// <summary>
    /// Value 50108, the highest in the enum; as the final member it needs no trailing comma.
    /// </summary>
    MSG_MRM_REQ_PVPREWARD
    #endregion
}
