using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 称号 (Titleinfo 表一行, 列见 eCfgTitleinfo): 由 GameConfig.LoadTitleinfoConfig 读入.
/// </summary>
public class CTitleinfo
{
    /// <summary>
    /// 有效期类型: limit 限时, Forever 永久; never 只用于称号界面的 "全部" 分页
    /// </summary>
    public enum TimeType
    {
        limit,
        Forever,
        never,
    }

    public byte ucID;
    public string titleName;
    public eTitleType titleType;
    public uint Param1;
    public uint Param2;
    /// <summary>
    /// 有效时长 (小时)
    /// </summary>
    public uint uiTime;
    public TimeType timeType;
    public string titleDescription;
    public string obtainDescription;
    public string pictureID;
    public byte rarity;
    public Dictionary<eAttribute, float> AttributeDic = new Dictionary<eAttribute, float>();
    public Vector3 Pos;
    /// <summary>
    /// 称号列表的排序值, 由称号界面按稀有度和是否拥有设置
    /// </summary>
    public ushort btSort;
}
