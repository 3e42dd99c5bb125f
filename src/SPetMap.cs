using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row per pet stage; v2Pos is its position on the map.
/// </summary>
public struct SPetMap
{
    public ushort usID;
    public ushort usSceneID;
    public Vector2 v2Pos;
    public string mapIcon;    // 宠物关卡图标
    /// <summary>
    /// usNeedLevel, usNeedPhysical and uiNeedBattle are entry requirements checked against the
    /// hero.
    /// </summary>
    public ushort usNeedLevel;   // 需要英雄等级
    public ushort usNeedPhysical; // 需要体力
    public uint uiNeedBattle;   // 需要战斗力
    /// <summary>
    /// Holds item id and count pairs; null in a default struct.
    /// </summary>
    public List<SItemCountInfo> usRewardIDList; // 奖励物品
    public ushort usPlayCount;   // 抢夺次数
    public string desc;    // 描述 
    /// <summary>
    /// Used only when the stage drops no items.
    /// </summary>
    public ushort usGiftID;    //没有副本物品掉落的情况下会掉落礼包id
    /// <summary>
    /// Lists element types used to group stages.
    /// </summary>
    public List<ElementType> SceneTypeList;   //为分类宠物关卡 this表 4 珠宝 3 经典 2彩蛋关卡
    public bool bShow;
    /// <summary>
    /// Picks which buy-count row governs this stage's extra attempts.
    /// </summary>
    public eBuyCountType buyCountType;
}
