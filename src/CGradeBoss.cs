using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 评级BOSS的一关 (GradeBoss.txt 一行, 列见 eGradeBoss): 由 CGradeBossConfig 读入 GameConfig.GradeBossDic.
/// </summary>
public class CGradeBoss
{
    public byte btID;
    public ushort usSceneID;
    public Vector3 vPos;
    public string strPic;
    public byte btLevel;
    public uint uiForce;
    /// <summary>
    /// 奖励: 物品ID=数量
    /// </summary>
    public Dictionary<ushort, ushort> RewardDic;
    public uint uiMonsterID;
    public Vector3 vUIPos;
    public float fUISize;
}
