/*
 * Holds one hero's config row as public fields. The copy constructor gives a battle character its
 * own AttributesMap, so attribute changes on it leave the table row alone. The skill lists, the
 * next-job array and the hurt-sound dictionary stay the same objects as the row's, so changing
 * their contents through a copy changes the table and every other copy.
 */
using System.Collections.Generic;

/// <summary>
/// 英雄表（Hero.txt）的一行，GameConfig.LoadHeroInfo 填入，以英雄ID为键存在 m_HeroInfoDic。
/// 战斗中的角色用复制构造得到自己的一份。
/// </summary>
public class CHeroInfo
{
    public ushort usHeroID;
    public ushort usModleID;
    public string PictureName;
    public string Name;
    public byte btHeroType;
    public ushort usWeaponID;
    /// <summary>
    /// 受击特效序号 = 音效ID；表中为 0 或 NULL 时为 null。
    /// </summary>
    public Dictionary<byte, ushort> HurtSoundDic;
    public ushort DeathSound;
    public byte btLevel;
    public ushort usActivityMax;
    public float fFloatingTime;
    public List<ushort> m_SkillArray;
    public List<ushort> m_SkillArraySix;
    public ushort[] NextJobStartupHeroID;
    /// <summary>
    /// 升级后的英雄ID，0 表示已到最高等级。
    /// </summary>
    public ushort LevelUpToHero;
    public float fLevelUpExp;
    public byte ucHoleNum;
    public float fSize;
    public float fHeight;
    /// <summary>
    /// 非零的属性值，按属性名列读入。
    /// </summary>
    public Dictionary<eAttribute, float> AttributesMap = new Dictionary<eAttribute, float>();

    public CHeroInfo()
    {
    }

    /// <summary>
    /// 复制一份配置，属性表另建一份，其余与原配置共用。
    /// </summary>
    public CHeroInfo(CHeroInfo info)
    {
        usHeroID = info.usHeroID;
        usModleID = info.usModleID;
        PictureName = info.PictureName;
        Name = info.Name;
        btHeroType = info.btHeroType;
        usWeaponID = info.usWeaponID;
        HurtSoundDic = info.HurtSoundDic;
        DeathSound = info.DeathSound;
        btLevel = info.btLevel;
        usActivityMax = info.usActivityMax;
        fFloatingTime = info.fFloatingTime;
        m_SkillArray = info.m_SkillArray;
        m_SkillArraySix = info.m_SkillArraySix;
        NextJobStartupHeroID = info.NextJobStartupHeroID;
        LevelUpToHero = info.LevelUpToHero;
        fLevelUpExp = info.fLevelUpExp;
        ucHoleNum = info.ucHoleNum;
        fSize = info.fSize;
        fHeight = info.fHeight;
        // Copies the entries into a new dictionary, so adding, removing or changing an attribute
        // here never touches the source.
        AttributesMap = new Dictionary<eAttribute, float>(info.AttributesMap);
    }
}
