/*
 * Works out, for each configured artifact, whether its skill can be upgraded, the artifact
 * levelled up or activated, reading player state from CAccountData and table rows from GameConfig.
 * The All* methods scan every configured artifact and return true at the first one reporting the
 * "can" state. The class also drives energy regeneration: SetCDTime must run first to create the
 * countdown, after which each UpdateArtifactEnergy call advances it and, on a call where it is not
 * running, adds one cycle's energy and raises m_bUpdateEnergy. The regen row is chosen by the
 * highest level among owned artifacts.
 */
using UnityEngine;
using System;

public class ArtifactUtility
{
    public static ArtifactUtility Instance { get { return Single<ArtifactUtility>.Instance; } }
    public bool m_bUpdateSecond = false;
    /// <summary>
    /// True only after a call that added energy; the next call that finds the timer running clears
    /// it again.
    /// </summary>
    public bool m_bUpdateEnergy = false;
    /// <summary>
    /// Created by SetCDTime; while it is null, UpdateArtifactEnergy does nothing.
    /// </summary>
    public CCalculagraph m_ArtifactCD = null;

    public bool AllCanSkillLvUp()
    {
        foreach (var V in Single<GameConfig>.Instance.m_ArtifactDic)
        {
            if (GetSkillLvUpState(V.Value) == eLevelUpState.can)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks run in this order: missing skill, artifact level below the skill's required level,
    /// cost not covered, no next skill id, then can. Because of this order, a top-tier skill whose
    /// cost isn't covered reports material rather than maxLv.
    /// </summary>
    public eLevelUpState GetSkillLvUpState(CArtifactInfo info)
    {
        CSkillInfo Skill = GetRealSkill(info);
        if (null == Skill)
        {
            return eLevelUpState.none;
        }
        if (Skill.btNeedLv > Single<CAccountData>.Instance.GetArtifactLevel(info.usID))
        {
            return eLevelUpState.level;
        }
        // Both costs must be covered: the gold cost from the gold coin slot and the gem cost from
        // artifact energy.
        if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] < Skill.iGold || Single<CAccountData>.Instance.ArtifactEnergy < Skill.iGem)
        {
            return eLevelUpState.material;
        }
        if (Skill.usLevelupSkill == 0)
        {
            return eLevelUpState.maxLv;
        }
        return eLevelUpState.can;
    }

    /// <summary>
    /// An unowned artifact gets its base skill. An owned one gets the first learned skill in the
    /// same group, i.e. its current tier. The result is null if the base skill is unknown or no
    /// learned skill matches.
    /// </summary>
    public CSkillInfo GetRealSkill(CArtifactInfo info)
    {
        CSkillInfo Info = Single<CSkillManager>.Instance.GetSkillInfo(info.usSkillID);
        if (null == Info)
        {
            return null;
        }
        if (!Single<CAccountData>.Instance.m_ArtifactDataDic.ContainsKey(info.usID))
            return Info;
        foreach (ushort iID in Single<CAccountData>.Instance.m_SkillArray)
        {
            CSkillInfo skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(iID);
            if (null == skillInfo)
            {
                continue;
            }
            if (skillInfo.btGroup == Info.btGroup)
            {
                return skillInfo;
            }
        }
        return null;
    }

    public bool AllCanLevelUp()
    {
        foreach (var V in Single<GameConfig>.Instance.m_ArtifactDic)
        {
            if (GetArtifactLvUpState(V.Value) == eLevelUpState.can)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A level of 0 yields none. The required player level and the energy cost come from the
    /// formula arrays evaluated at the current level.
    /// </summary>
    public eLevelUpState GetArtifactLvUpState(CArtifactInfo info)
    {
        byte Level = Single<CAccountData>.Instance.GetArtifactLevel(info.usID);
        if (0 == Level)
        {
            return eLevelUpState.none;
        }
        if (Level == info.btMaxLv)
        {
            return eLevelUpState.maxLv;
        }
        if (Single<CAccountData>.Instance.m_ucLevel < MGUtility.GetFormulaResult(info.fLevelArr, Level))
        {
            return eLevelUpState.level;
        }
        if (Single<CAccountData>.Instance.ArtifactEnergy < MGUtility.GetFormulaResult(info.fEnergyArr, Level))
        {
            return eLevelUpState.material;
        }
        return eLevelUpState.can;
    }

    public bool AllCanActivate()
    {
        foreach (var V in Single<GameConfig>.Instance.m_ArtifactDic)
        {
            if (GetUseState(V.Value) == eItemState.CanActivate)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gives the highest ucLevel among owned artifacts, or 0 when none are owned. It selects the
    /// energy regen row.
    /// </summary>
    public byte GetMaxLevel()
    {
        byte Value = 0;
        foreach (var V in Single<CAccountData>.Instance.m_ArtifactDataDic)
        {
            if (Value < V.Value.ucLevel)
            {
                Value = V.Value.ucLevel;
            }
        }
        return Value;
    }

    /// <summary>
    /// Priority runs equipped, then owned, then whether materials suffice; the three ids that
    /// GetMaterialInfo fills are discarded.
    /// </summary>
    public eItemState GetUseState(CArtifactInfo info)
    {
        if (Single<CAccountData>.Instance.m_ArtifactId == info.usID)
        {
            return eItemState.use;
        }
        if (Single<CAccountData>.Instance.m_ArtifactDataDic.ContainsKey(info.usID))
        {
            return eItemState.activate;
        }
        ushort usId1 = 0;
        ushort usId2 = 0;
        ushort usId3 = 0;
        return MGUtility.GetMaterialInfo(info.usID, ref usId1, ref usId2, ref usId3) ? eItemState.CanActivate : eItemState.CanNotActicate;
    }

    public void UpdateArtifactEnergy()
    {
        // Energy at or above the uint maximum stops regeneration, matching the Math.Min clamp
        // below.
        if (Single<CAccountData>.Instance.ArtifactEnergy >= 0xFFFFFFFF)
        {
            return;
        }
        // With no equipped artifact (id 0), no energy accrues.
        if (0 == Single<CAccountData>.Instance.m_ArtifactId)
        {
            return;
        }
        if (null == m_ArtifactCD)
        {
            return;
        }
        if (m_ArtifactCD.RUN)
        {
            m_bUpdateEnergy = false;
            m_bUpdateSecond = m_ArtifactCD.Update();
        }
        else
        {
            CArtifactEnergyInfo info = Single<GameConfig>.Instance.GetArtifactEnergyInfo(GetMaxLevel());
            if (null == info)
            {
                return;
            }
            m_bUpdateEnergy = true;
            Single<CAccountData>.Instance.SetArtifactEnergy(Math.Min(0xFFFFFFFF, Single<CAccountData>.Instance.ArtifactEnergy + info.usEnergy));
        }
    }

    public CArtifactEnergyInfo SetCDTime()
    {
        CArtifactEnergyInfo info = Single<GameConfig>.Instance.GetArtifactEnergyInfo(GetMaxLevel());
        if (null == info)
            return null;
        if (null == m_ArtifactCD)
        {
            m_ArtifactCD = new CCalculagraph(true);
        }
        // Gives the seconds left in the current cycle. Example: usTime 300 and 1000 elapsed since
        // the recorded start gives 1000 % 300 = 100, so the timer is set to 200; an exact multiple
        // gives a full 300.
        float Time = (float)(info.usTime - (GameGlobal.Since1970 - Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_EnergyCDTime)) % info.usTime);
        m_ArtifactCD.SetTime(Time);
        return info;
    }

    /// <summary>
    /// Gives an empty string until SetCDTime has created the timer.
    /// </summary>
    public string GetEnergyCD()
    {
        if (null == m_ArtifactCD)
            return string.Empty;
        return m_ArtifactCD.FormatTimeMS();
    }

    /// <summary>
    /// This is the same energy cost GetArtifactLvUpState checks against.
    /// </summary>
    public float GetNeedEnergy(CArtifactInfo info)
    {
        byte Level = Single<CAccountData>.Instance.GetArtifactLevel(info.usID);
        return MGUtility.GetFormulaResult(info.fEnergyArr, Level);
    }

    public bool MaxLevel(CArtifactInfo info)
    {
        byte Level = Single<CAccountData>.Instance.GetArtifactLevel(info.usID);
        return Level == info.btMaxLv;
    }
}
