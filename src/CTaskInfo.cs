using System.Collections.Generic;

/// <summary>
/// 任务 (Task 表一行, 列见 eCfgTask): 由 GameConfig.LoadTaskInfo 读入.
/// </summary>
public class CTaskInfo
{
    public ushort usID;
    public string strName;
    public string strDes;
    public byte btTaskType;
    public uint uiGold;
    public uint uiGem;
    public uint uiExp;
    /// <summary>
    /// 奖励物品: 物品ID=数量
    /// </summary>
    public Dictionary<ushort, ushort> ItemDic;
    public ushort usCompleteType;
    public uint Param1;
    public uint Param2;
    /// <summary>
    /// 前往的界面 (eUIState), 0 表示没有
    /// </summary>
    public byte btOpenUI;
    /// <summary>
    /// 完成后加的活跃度
    /// </summary>
    public ushort usActive;
    public string strIconName;
    public ushort usSort;
    /// <summary>
    /// 背景图, 按任务类型设置
    /// </summary>
    public string strBGName;
}
