using System.Collections.Generic;

/// <summary>
/// 新手剧情中每个职业使用的英雄配置 (GuideData.txt 一行, 列见 eGuideData): 由 CGuideDataConfig 读入, 按职业取.
/// </summary>
public class CGuideData
{
    public byte btHeroType;
    public byte btLevel;
    /// <summary>
    /// 各装备位的装备ID
    /// </summary>
    public List<ushort> EquipArray;
    public ushort usFashion;
    public ushort usWing;
    public List<ushort> SkillArray;
    public ushort usArtifact;
    public ushort usHeroID;
}
