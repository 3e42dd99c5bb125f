/*
 * Plain data record for one wing, holding its name, model, display transform, attribute bonuses
 * keyed by eAttribute, sale currency type and price, and a type byte.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 翅膀表（Wing.txt）的一行，GameConfig.LoadWingConfig 按 eCfgWing 的列填入，以翅膀ID为键存在 m_WingDic。
/// </summary>
public class CWingInfo
{
    public ushort usID;
    public string strName;
    public ushort usModelID;
    public Vector3 vPos;                //展示位置
    public Vector3 vRot;                //展示旋转
    public byte btScl;                  //展示缩放
    public Dictionary<eAttribute, float> AttributeDic;
    public byte btCoinType;             //售价的货币类型
    public uint uiPrice;                //售价，表中为 NULL 时为 0
    public byte btType;
}
