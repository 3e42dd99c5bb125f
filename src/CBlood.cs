/*
 * Plain data for one row of the blood table, stored by type, point and level in
 * GameConfig.m_Blood. BloodRed reads MaterialsID, MaterialsNum, IsLastPoint and MaxLevel to decide
 * whether a point can still level up.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 血统表（Blood.txt）的一行：某血统某点位在某等级的属性与升级材料。
/// CBloodConfig 按 eBlood 的列填入 GameConfig.m_Blood（血统类型 → 点位 → 等级）。
/// </summary>
public class CBlood
{
    public string PointName;            //点位名字
    public Dictionary<byte, ushort> PointAttribute;     //点位属性（eAttribute = 值）
    public ushort MaterialsID;          //升级材料ID
    public ushort MaterialsNum;         //升级材料数量
    public byte IsLastPoint;            //1 为血统的终点
    public string PointDesc;            //点位描述
    public byte MaxLevel;               //点位最高等级
    public Vector3 PointPos;            //点位在界面上的位置
}
