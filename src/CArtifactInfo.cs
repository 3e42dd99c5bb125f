/*
 * Holds static table data for one artifact. ArtifactUtility evaluates fLevelArr and fEnergyArr at
 * the current level through MGUtility.GetFormulaResult and compares the level with btMaxLv.
 */
using System.Collections.Generic;
using UnityEngine;

public class CArtifactInfo
{
    public ushort usID;
    public string strName;
    public ushort usModelId;
    public string strIntroduction;
    public string strIcon;
    public ushort usSkillID;
    public Vector3 Pos;
    public Vector3 Rot;
    public Dictionary<eAttribute, float[]> AttDic = new Dictionary<eAttribute, float[]>();
    public eTaskCompleteType eUnlockType;
    public uint uiParam1;
    public uint uiParam2;
    public float[] fLevelArr;
    public float[] fEnergyArr;
    public byte btMaxLv;
    public ushort usPartId;
    public byte btDisplayStatus;
}
