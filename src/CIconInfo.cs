using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主界面一组功能按钮 (LevelLock.xml 一行): 由 GameConfig.LoadLevelLock 读入, 子节点是组内各按钮的解锁信息.
/// Pos, iStartAngle, fOffset, fRadius 按按钮的 group 取.
/// </summary>
public class CIconInfo
{
    public byte btId;
    public byte btLineNum;
    public Vector3[] Pos;
    public int[] iStartAngle;
    public float[] fOffset;
    public float[] fRadius;
    public float fMoveTime;
    public float fIntervalTime;
    public string strIcon;
    public Vector3 OpenRotation;
    public Vector3 CloseRotation;
    public string strParent;
    public string[] strPrefabArr;
    /// <summary>
    /// 按钮: 界面状态=解锁信息
    /// </summary>
    public Dictionary<ushort, CLevelLock> IconDic = new Dictionary<ushort, CLevelLock>();
}
