using System.Collections.Generic;

/// <summary>
/// 末日决战 (ArmageddonInfo.xml): 由 GameConfig.LoadLastDayBattleConfig 读入.
/// </summary>
public class LastDayBattleData
{
    public string strName;
    public ushort usBattleType;
    public ushort usLevel;
    public string strIcon;
    /// <summary>
    /// 场景ID=boss关卡
    /// </summary>
    public Dictionary<ushort, LastDayBossData> dicLastDayBossData;
}
