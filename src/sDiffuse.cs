/*
 * Scene data struct; as a value type, a copy duplicates the scalar fields but shares Rewards,
 * SceneTypeList and MonsterCountDic with the original.
 */
using System;
using System.Collections.Generic;

public struct sDiffuse
{
    public UInt16 usSceneId;
    public byte diffuseLevel;// 所在难度
    public string iconName;
    public uint SceneCombatVal;
    public UInt16 SceneEnergyVal; // 体力
    public string diffuseText;
    public List<UInt16> Rewards;
    public string strIntroduction;  // 场景介绍
    public List<ElementType> SceneTypeList;
    public Dictionary<byte, UInt16> MonsterCountDic; //怪物ID对应的怪物数量
}
