using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 公会冶炼
/// </summary>
public class CMetallurgy
{
    /// <summary>
    /// 冶炼等级名字
    /// Key: 冶炼等级
    /// Value:名字
    /// </summary>
    public Dictionary<byte, string> nameDic;

    /// <summary>
    /// 冶炼数据
    /// Key: 冶炼等级
    /// Value: 冶炼数据
    /// </summary>
    public Dictionary<byte, CMetallurgyData> dataDic;
}
