/*
 * Holds one pet's settings as read by CPetsManager.LoadPetInfo. ExpFormula, NeedItemNum and
 * NeedGold each take four values from pipe-separated columns, and m_Attribute holds four values
 * for each eAttribute.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CPetsInfo
{
    public ushort usPetsID;
    public string PetName;
    public ushort usModelID;

    public byte type;			//eMonsterType
    public bool bDeadAnimaFlag;
    public ushort usDeadParticle;
    public float fDeadParticleLifeTime;
    /// <summary>
    /// HurtSoundDic stays null when its column reads 0 or NULL.
    /// </summary>
    public Dictionary<byte, ushort> HurtSoundDic;
    public ushort DeathSound;

    //遇敌设定
    public ushort usAIID;
    public float fHeight;
    public float fFloatingTime;

    public ushort usMonsterID;

    public float usNameHeight;

	public string PlayerEndTransActionName;
    public string PetTransActionName;
    public string PetEndActionName;

    public List<ushort> SkillChain = new List<ushort>();
    public Dictionary<UInt16, byte> SkillVec = new Dictionary<ushort, byte>();
    public byte btSkillNum;    //学习本命技时转换

    public ushort usTransXPValue;

    public ushort usCostItemID;

    public float fUISize;
    public float fModelSize;
    public float fTransSize;
    public Vector3 transPos;
    public Vector3 pos;

    public string PictureID;

    public ushort usUniSkillID;
    public List<ushort> RandSkillList = new List<ushort>();

    public ushort usPreview;

    public byte btQuality;  //额性资质

    public float[] ExpFormula = new float[4];

    public Vector3 UIRotation;

    public Vector3 TransUIRotation;

    public float[,] m_Attribute = new float[(int)eAttribute.eAT_Max, 4];		//各类属性

    public ushort NeedItemID;

    public uint[] NeedItemNum = new uint[4];

    public uint[] NeedGold = new uint[4];

    public byte StarCap;

    public ushort sort;

    public byte LevelLock;
    public CPetsInfo()
    {
    }
    /// <summary>
    /// Adds the death particle ID to the P load list only when it is non-zero and not already in
    /// the list. The dictionary must already contain a P entry, otherwise the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    public void GetResult(ref Dictionary<eLoadType, List<ushort>> dic)
    {
        if (usDeadParticle != 0 && !dic[eLoadType.P].Contains(usDeadParticle))
            dic[eLoadType.P].Add(usDeadParticle);
    }
}
