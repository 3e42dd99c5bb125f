using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗场景的一个区域: 出生点, 好友位置, 出口, 事件和怪物波次(SceneCfg.xml)
/// </summary>
public class CArea
{
    public Vector3 roleBirthPos;
    public List<Vector3> FriendPosList = new List<Vector3>();
    public float fFaceAngle;
    public Vector3 vExitPos;
    /// <summary>
    /// 剧情里要显示的敌人模型ID
    /// </summary>
    public List<ushort> StoryEnemyList = new List<ushort>();
    public List<AreaEvent> EventList = new List<AreaEvent>();
    public List<CWave> WaveList = new List<CWave>();
}
