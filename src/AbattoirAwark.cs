using System.Collections.Generic;
using System;

/// <summary>
/// 波数奖励配置数据
/// </summary>
public class AbattoirAwark
{
    /// <summary>
    /// 波数下限
    /// </summary>
    public uint Limit1;

    /// <summary>
    /// 波数上限
    /// </summary>
    public uint Limit2;

    /// <summary>
    /// 金币数
    /// </summary>
    public uint Gold; 

    /// <summary>
    /// 元宝数
    /// </summary>
    public uint Gem;

    /// <summary>
    /// 客户端创建时使用的临时数据
    /// 物品ＩＤ、数量
    /// </summary>
   public Dictionary<UInt16, UInt16> ItemDic;
}
