public enum eBuyCountType
{
    /// <summary>
    /// Starts at 1; ids 1 to 25 are contiguous.
    /// </summary>
    eBCT_Gold = 1,  //金币购买
    eBCT_Activity , //活动购买
    eBCT_Ectype , //副本
    eBCT_Arena  , //竞技场
    eBCT_BossTower  , //BossTower
    eBCT_SpiritWorld  , //SpiritWorld
    eBCT_DarkDoor , //DarkDoor
    eBCT_ArenaShopRefresh, // 竞技场商店刷新
    eBCT_GemShopRefresh, // 钻石商店刷新
    eBCT_GoldShopRefresh,   //金币商店刷新
    eBCT_FallenNest,        //堕神巢穴刷新
    eBCT_GoldenLand,        //黄金国度购买
    eBCT_GuildShopRefresh, // 军团商店刷新
    eBCT_CourageShopRefresh,    //勇敢者远征商店刷新
    eBCT_Armageddon, //密保战场
    eBCT_Expedition,    // 英雄远征刷新
    eBCT_RobCount,      //掠夺购买
    eBCT_ProtectBase,   //基地保护购买
    eBCT_MagicEctype, // 魔灵副本
	eBCT_Pitfall, // 陷阱副本
	eBCT_SkyCity, // 天空之城副本
	eBCT_PvP, // PVP副本
	eBCT_Elite, // 精英副本
	eBCT_Crystal,// 结晶
	eBCT_Feather,// 羽毛
    /// <summary>
    /// Ten per-purchase rows, 50 to 59, one for each successive buy.
    /// </summary>
    eBCT_SpiritWorld0 = 50,        //精灵乐园第一次购买次数
    eBCT_SpiritWorld1,        //精灵乐园第二次购买次数
    eBCT_SpiritWorld2,        //精灵乐园第三次购买次数
    eBCT_SpiritWorld3,        //精灵乐园第四次购买次数
    eBCT_SpiritWorld4,        //精灵乐园第五次购买次数
    eBCT_SpiritWorld5,        //精灵乐园第六次购买次数
    eBCT_SpiritWorld6,        //精灵乐园第七次购买次数
    eBCT_SpiritWorld7,        //精灵乐园第八次购买次数
    eBCT_SpiritWorld8,        //精灵乐园第九次购买次数
    eBCT_SpiritWorld9,        //精灵乐园第十次购买次数
    /// <summary>
    /// SkyCity rows run 100 to 109, filling the range up to eBCT_MAX.
    /// </summary>
    eBCT_SkyCity1 = 100,        //天空之城第一次购买次数
    eBCT_SkyCity2,        //天空之城第二次购买次数
    eBCT_SkyCity3,        //天空之城第三次购买次数
    eBCT_SkyCity4,        //天空之城第四次购买次数
    eBCT_SkyCity5,        //天空之城第五次购买次数
    eBCT_SkyCity6,        //天空之城第六次购买次数
    eBCT_SkyCity7,        //天空之城第七次购买次数
    eBCT_SkyCity8,        //天空之城第八次购买次数
    eBCT_SkyCity9,        //天空之城第九次购买次数
    eBCT_SkyCity10,        //天空之城第十次购买次数
    
    /// <summary>
    /// Set explicitly to 110, so it stays one past eBCT_SkyCity10 only while that block holds ten
    /// entries.
    /// </summary>
    eBCT_MAX	=	110,
}
