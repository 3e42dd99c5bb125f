using UnityEngine;

/// <summary>
/// 剿匪数据
/// </summary>
public class FightChapterData
{
    /// <summary>
    /// 每次剿匪摧毁数量
    /// </summary> 
    public uint PlunderNumber;

    /// <summary>
    /// 获得能量比例
    /// </summary> 
    public float EnergyRatio;
}
