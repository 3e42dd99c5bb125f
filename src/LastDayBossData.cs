using System.Collections.Generic;

/// <summary>
/// 末日决战的一个 boss 关卡 (ArmageddonInfo.xml 子节点): 由 GameConfig.LoadLastDayBattleConfig 读入, 按场景ID取.
/// </summary>
public class LastDayBossData
{
    public ushort uiSceneId;
    public ushort usSceneLevel;
    public string strScenePic;
    public string strIntrodution;
    /// <summary>
    /// 通关得到的勇气值
    /// </summary>
    public uint uiScore;
    public uint uiCostActivity;
    public uint uiMosterId;
    public uint uiMinBossLv;
    public uint uiMaxBossLv;
    /// <summary>
    /// 怪物五行
    /// </summary>
    public List<ElementType> SceneTypeList;
    /// <summary>
    /// 职业=AI
    /// </summary>
    public Dictionary<int, int> m_dicHeroId = new Dictionary<int, int>();
    /// <summary>
    /// VIP等级=每日次数
    /// </summary>
    public Dictionary<int, int> m_dicVipCount = new Dictionary<int, int>();
}
