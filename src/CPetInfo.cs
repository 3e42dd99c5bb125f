/*
 * Holds one pet's static table data and forwards death-effect and hurt-sound queries to the battle
 * record with the same ID in CPetsManager. That record is looked up again on every property read,
 * so the values follow whatever CPetsManager holds at that moment.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宠物表（PetInfo.txt）的一行，CPetInfoConfig 按 ePetInfo 的列填入 GameConfig.PetInfoDic（键为宠物ID，与物品ID相同）。
/// </summary>
public class CPetInfo
{
    public ushort usPetID;
    public string strPetName;
    public ushort usModelID;
    public byte btStar;                 //星级
    public ushort usActiveSkill;        //主动技能
    public ushort usTalentSkill;        //天赋技能
    public ushort usPassiveSkill;       //被动技能
    /// <summary>
    /// 品质，界面按它显示星星，取表中的星级。
    /// </summary>
    public byte btQuality;
    public ushort usAIID;
    public float fUISize;               //界面展示的缩放
    public Vector3 vecUIPos;            //界面展示的位置
    public Vector3 vecUIRotation;       //界面展示的旋转
    /// <summary>
    /// 升级经验公式的四个系数：a·lv³ + b·lv² + c·lv + d。
    /// </summary>
    public float[] fExpArray;

    /// <summary>
    /// 死亡表现和受击音效取同一ID在宠物战斗表（Pet.txt，CPetsManager.m_PetsPropDic）中的配置，没有时为默认值。
    /// </summary>
    public ushort usDeadParticle
    {
        get
        {
            CPetsInfo info = GetPetsInfo();
            // With no battle record this gives 0, meaning no death particle.
            return info != null ? info.usDeadParticle : (ushort)0;
        }
    }

    public float fDeadParticleLifeTime
    {
        get
        {
            CPetsInfo info = GetPetsInfo();
            return info != null ? info.fDeadParticleLifeTime : 0f;
        }
    }

    public bool bDeadAnimaFlag
    {
        get
        {
            CPetsInfo info = GetPetsInfo();
            // False when there is no battle record, so no death animation plays.
            return info != null && info.bDeadAnimaFlag;
        }
    }

    public Dictionary<byte, ushort> HurtSoundDic
    {
        get
        {
            CPetsInfo info = GetPetsInfo();
            // Null when there is no battle record, so callers must check before iterating.
            return info != null ? info.HurtSoundDic : null;
        }
    }

    private CPetsInfo GetPetsInfo()
    {
        CPetsInfo info;
        // TryGetValue leaves info null when the ID is absent, which is exactly what the properties
        // above test for.
        Single<CPetsManager>.Instance.m_PetsPropDic.TryGetValue(usPetID, out info);
        return info;
    }
}
