using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 冶炼数据
/// </summary>
public class CMetallurgyData
{
    /// <summary>
    /// 公会统计等级
    /// </summary>
    public byte btLevel;

    /// <summary>
    /// 升级所需要精通经验
    /// </summary>
    public uint uiNeedExp;

    /// <summary>
    /// 数据
    /// </summary>
    public List<CMetallurgyDataInfo> dataList;
}

/// <summary>
/// 冶炼数据信息
/// </summary>
public class CMetallurgyDataInfo
{
    /// <summary>
    /// ID
    /// </summary>
    public ushort usID;

    /// <summary>
    /// 类型
    /// </summary>
    public byte btType;

    /// <summary>
    /// 描述
    /// </summary>
    public string sDesc;

    /// <summary>
    /// 图标
    /// </summary>
    public string sIcon;

    /// <summary>
    /// 虚拟币奖励
    /// </summary>
    public SCoin coinReward;

    /// <summary>
    /// 道具奖励
    /// </summary>
    public SCoin itemReward;

    /// <summary>
    /// true:虚拟币
    /// false:道具
    /// </summary>
    public bool bCoinReward;
}
