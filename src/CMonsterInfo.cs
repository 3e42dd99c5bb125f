/*
 * Holds one monster's config row as public fields. The copy constructor copies each field, and
 * only skillList becomes a new list, so adding or removing skills on a battle copy leaves the
 * source row unchanged.
 */
using System.Collections.Generic;

/// <summary>
/// 怪物配置(Monster.txt 一行)
/// </summary>
public class CMonsterInfo
{
    public uint uiID;
    public ushort usModelID;
    public string PictureName;
    public string Name;
    /// <summary>
    /// eMonsterType
    /// </summary>
    public byte btType;
    /// <summary>
    /// 受击音效: 受击效果序号 -> 音效ID
    /// </summary>
    public Dictionary<byte, ushort> HurtSoundDic;
    public ushort DeathSound;
    public ushort BornSound;
    public ushort usDeadParticle;
    public float fDeadParticleLifeTime;
    public bool bDeadAnimaFlag;
    public float fScale;
    public ushort usAIID;
    public float fShadowSize;
    public float fLimitHeight;
    public float fFloatingTime;
    /// <summary>
    /// 属性表ID, 与 btLevel 一起查 MonsterAttribute
    /// </summary>
    public byte btAttribute;
    public byte btLevel;
    public float elementSize;
    public ElementType elementType;
    /// <summary>
    /// Starts as an empty list, which the copy constructor relies on because it builds its list
    /// from this one.
    /// </summary>
    public List<ushort> skillList = new List<ushort>();

    public CMonsterInfo()
    {
    }

    /// <summary>
    /// 复制一份配置, 战斗中改动不影响共用的表
    /// </summary>
    public CMonsterInfo(CMonsterInfo info)
    {
        uiID = info.uiID;
        usModelID = info.usModelID;
        PictureName = info.PictureName;
        Name = info.Name;
        btType = info.btType;
        // The same dictionary object as the source's, so a change to its entries shows in every
        // copy.
        HurtSoundDic = info.HurtSoundDic;
        DeathSound = info.DeathSound;
        BornSound = info.BornSound;
        usDeadParticle = info.usDeadParticle;
        fDeadParticleLifeTime = info.fDeadParticleLifeTime;
        bDeadAnimaFlag = info.bDeadAnimaFlag;
        fScale = info.fScale;
        usAIID = info.usAIID;
        fShadowSize = info.fShadowSize;
        fLimitHeight = info.fLimitHeight;
        fFloatingTime = info.fFloatingTime;
        btAttribute = info.btAttribute;
        btLevel = info.btLevel;
        elementSize = info.elementSize;
        elementType = info.elementType;
        // A new list with the same IDs in the same order.
        skillList = new List<ushort>(info.skillList);
    }
}
