/// <summary>
/// Implicit members count up from the last explicit value, so CityWorship is 2 and GuildCreate is
/// 201.
/// </summary>
public enum eTestType
{
    CityHome = 1,       //主城
    CityWorship,    //膜拜界面
    CityVote,       //投票界面

    GuildSuppressStartGame = 200, //军团收服游戏开始
    GuildCreate,   //军团界面
    GuildExplorationStartGame,//军团探索开始游戏
    GuildShopExploration, //军团商店里的探索入口
    GuildSearch,   //搜索界面
    GuildDef,   //搜索到目标对象后的防守界面
    GuildAtk,    //搜索到目标对象后的进攻界面

    /// <summary>
    /// These continue after GuildAtk, so EquipDress is 207.
    /// </summary>
    EquipDress, //装备穿戴
    EquipIntensify, //装备强化
    EquipThrough, //戒指打孔界面

}
