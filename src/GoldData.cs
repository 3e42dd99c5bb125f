using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 抢夺关卡
/// </summary>
public class GoldData
{
    /// <summary>
    /// 图片ID路径
    /// </summary>
    public string PictureId;
    /// <summary>
    /// 关卡名字
    /// </summary>
    public string Name;
    /// <summary>
    /// 关卡类型
    /// </summary>
    public byte btSceneType;
    /// <summary>
    /// 等级
    /// </summary>
    public byte btLevel;
    /// <summary>
    /// 挑战次数
    /// </summary>
    public ushort ScenePayerCount;
    /// <summary>
    /// 子关卡
    /// </summary>
    public List<GoldLandlevelData> NestGoldLevelList;
}

/// <summary>
/// One sub-stage of a gold stage. GoldWindow only ever reads the first entry of the list.
/// </summary>
public class GoldLandlevelData
{
    /// <summary>
    /// 关卡ID
    /// </summary>
    public ushort ID;
    /// <summary>
    /// 图片
    /// </summary>
    public string PictureId;
    /// <summary>
    /// 关卡的颜色 (1白 2绿 3蓝 4紫 5金)
    /// </summary>
    public string Color;
    /// <summary>
    /// 关卡介绍
    /// </summary>
    public string Introduction;
    /// <summary>
    /// 等级
    /// </summary>
    public uint Level;
    public uint Activity;
    /// <summary>
    /// 推荐战力
    /// </summary>
    public ushort Force;
    /// <summary>
    /// 奖励物品
    /// </summary>
    public List<ushort> Rewards;
    /// <summary>
    /// boss 最小等级
    /// </summary>
    public uint uiMinBossLv;
    /// <summary>
    /// boss 最大等级
    /// </summary>
    public uint uiMaxBossLv;
    /// <summary>
    /// boss 怪物ID
    /// </summary>
    public uint uiMosterId;

    /// <summary>
    /// 怪物五行
    /// </summary>
    public List<ElementType> SceneTypeList;
}

/// <summary>
/// Created on first access and never replaced, so every caller shares one GoldData.
/// </summary>
public class GoldDataManage 
{
    /// <summary>
    /// Starts empty, so NestGoldLevelList is null until it is filled. GoldWindow.Init checks for
    /// that and returns early.
    /// </summary>
    public GoldData m_GoldData = new GoldData();

    private static GoldDataManage instance = null;
    public static GoldDataManage Instance
    {
        get
        {
            if (instance == null) instance = new GoldDataManage();
            return instance;
        }
    }
}
