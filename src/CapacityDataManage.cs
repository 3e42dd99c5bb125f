using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Challenge settings for one dungeon. CapacityWindow reads and displays them.
/// </summary>
public class CapacityData {
    /// <summary>
    /// 标题
    /// </summary>
    public string title;
    /// <summary>
    /// 说明
    /// </summary>
    public string text;
    /// <summary>
    /// 地下城类型
    /// </summary>
    public byte btSceneType;
    /// <summary>
    /// 解锁等级
    /// </summary>
    public byte btLevel;
    /// <summary>
    /// 可打次数
    /// </summary>
    public ushort ScenePayerCount;

    /// <summary>
    /// Holds DayOfWeek values as bytes, with Sunday as 0. When null, the dungeon can be entered on
    /// any day.
    /// </summary>
    public List<byte> OpenDaysList;
    /// <summary>
    /// 描述
    /// </summary>
    public string Desc;
    /// <summary>
    /// 玩法难易数据
    /// </summary>
    public List<sDiffuse> NestDiffuseList;
}

/// <summary>
/// Lazily created singleton without locking. m_VitalInfo is the single record that CapacityWindow
/// reads.
/// </summary>
public class CapacityDataManage {
    public CapacityData m_VitalInfo = new CapacityData();

    private static CapacityDataManage instance = null;

    public static CapacityDataManage Instance {
        get {
            if (instance == null) {
                instance = new CapacityDataManage();
            }
            return instance;
        }
    }
}
