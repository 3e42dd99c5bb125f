/// <summary>
/// 场景分段枚举类
/// </summary>
public enum eSceneSegmen
{
    /// <summary>
    /// Values are lower bounds of id ranges; a scene's kind is read from which bound its id falls
    /// at or above, so keep members in ascending order.
    /// </summary>
    eCity = 1,                              //主城
    eEctypeIDStart = 10000,         //普通副本起始
    eSeniorEctypeIDStart = 10500,       //精英副本起始
    eArenaIDStart = 11001,          //二级战场起始
    eSpiritWorld = 11100,                  //精神世界
    eDevil = 11200,                  //魔界
    eZombie = 11210,                 //妖界
    eSkull = 11220,                 //骷髅界
    eFamIDStart = 11400,
    eFallenNestStart = 11500,       //陨落神巢
    eGoldenLandIDStart = 11600,       //黄金圣域
    eBossTowerIDStart = 11700,
    eProtectBase = 12701,           //守护基地
    eGuardIDStart = 12801,
    eStory = 12901,                 //剧情
    eExpedition = 13000,            //远征
    eExpeditionFail = 13001,           //远征失败
    /// <summary>
    /// Adjacent to eExpedition and eExpeditionFail, so no room for more expedition ids.
    /// </summary>
    eExpeditionCount = 13002,
    eRobIDStart = 14001,            //掠夺关卡
    eBackHitIDStart = 15000,        //反击
    eLifeWellStart = 15100,         //生命之泉
    eTrapStart = 15200,             //陷阱
    eStormEyes = 15300,
    eCityMaster = 15400,
    eBigBossIDStart = 15500,
    /// <summary>
    /// Inclusive upper end of the big boss range, 15500 to 15599, below eGuildBoss at 15600.
    /// </summary>
    eBigBossIDEnd = 15599,
    eGuildBoss = 15600,             //公会boss
    eGuildExplore = 15700,
    eSkyCity = 15800,
    ePvp = 15900,
}
