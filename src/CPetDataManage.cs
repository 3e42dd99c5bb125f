/*
 * Turns server pet records into CPetData and answers the pet UI's questions: whether the account
 * owns a pet, its aptitudes and computed attribute values, and whether it can star up, promote or
 * level its skill. Owned pets are read from CAccountData.m_PetDataDic with their current quality
 * and level. Unowned pets fall back to the config's quality-1 table at level 1. Each state query
 * returns the first blocking reason it meets, and ShowRed combines those queries to turn the home
 * window's pet button red dot on or off. PetDataManage keeps no pet state of its own; everything
 * is read from the account and config singletons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CPetData
{
    public ushort usPetID;//宠物id
    public byte btQuality;
    public byte btLevel;
    public uint uiExp;
    public uint uiState;
    /// <summary>
    /// key eAttribute
    /// value 天赋值 
    /// </summary>
    public Dictionary<byte, ushort> AptitudeDic = new Dictionary<byte, ushort>();
    /// <summary>
    /// 技能id唯一
    /// </summary>
    public ushort[] usSkillArray = new ushort[10];

    /// <summary>
    /// Fields are read one after another from the message, so the chain order fixes the layout: id,
    /// quality, level, exp, state, skill array, aptitude dictionary. Swapping two calls would
    /// misread every later field.
    /// </summary>
    public CPetData(CMsg Msg)
    {
        Msg.Deserialize(ref usPetID).Deserialize(ref btQuality).Deserialize(ref btLevel).Deserialize(ref uiExp)
        .Deserialize(ref uiState).Deserialize(ref usSkillArray).Deserialize(ref AptitudeDic);
    }
}

public class PetDataManage
{
    /// <summary>
    /// Created on the first read of Instance and reused after that.
    /// </summary>
    private static PetDataManage instance = null;
    public static PetDataManage Instance
    {
        get
        {
            if (instance == null)
                instance = new PetDataManage();
            return instance;
        }
    }

    /// <summary>
    /// key eAttribute value value
    /// </summary>
    public Dictionary<eAttribute, ushort> GetPetAptitude(ushort id)
    {
        // Owned pets return their own stored aptitudes. Any other id gets the config's quality-1
        // minimum aptitudes. A missing record or config entry returns an empty dictionary, never
        // null.
        Dictionary<eAttribute, ushort> tmpDic = new Dictionary<eAttribute, ushort>();
        if (IsPetType(id)) //可以判断id 是否已激活或升级
        {
            CPetData pdata = Single<CAccountData>.Instance.GetPetData(id);
            if (pdata == null) return tmpDic;
            foreach (KeyValuePair<byte, ushort> att in pdata.AptitudeDic)
            {
                tmpDic.Add((eAttribute)att.Key, att.Value);
            }
        }
        else
        {
            CPetAttribute attdata = Single<GameConfig>.Instance.GetPetAttribute(id, 1);//宠物属性最小品质
            if (attdata == null) return tmpDic;
            foreach (KeyValuePair<byte, ushort> item in attdata.MinAptitudeDic) //最小值
            {
                tmpDic.Add((eAttribute)item.Key, item.Value);
            }
        }
        return tmpDic;
    }

    /// <summary>
    /// key eAttribute value value
    /// </summary>
    public Dictionary<eAttribute, float> GetPetAttribute(ushort id)
    {
        Dictionary<eAttribute, float> tmpDic = new Dictionary<eAttribute, float>();
        // The ownership test uses id itself, but the account and attribute lookups below use
        // petinfo.usPetID.
        CPetInfo petinfo = Single<GameConfig>.Instance.GetPetInfo(id);
        if (petinfo == null) return tmpDic;

        if (IsPetType(id))
        {
            CPetData pdata = Single<CAccountData>.Instance.GetPetData(petinfo.usPetID);
            if (pdata == null) return tmpDic;

            CPetAttribute attdata = Single<GameConfig>.Instance.GetPetAttribute(petinfo.usPetID, pdata.btQuality);
            if (attdata == null) return tmpDic;
            foreach (KeyValuePair<byte, ushort> item in pdata.AptitudeDic)
            {
                // The value is the config curve at the pet's level, scaled by (1 + aptitude/500).
                // For example, aptitude 250 gives a factor of 1.5, so a curve value of 100 becomes
                // 150. An aptitude key with no AttributeDic entry yields 0. Only keys in the
                // aptitude dictionary appear in the result.
                float result = attdata.AttributeDic.ContainsKey((eAttribute)item.Key) ? MGUtility.GetFormulaResult(attdata.AttributeDic[(eAttribute)item.Key], pdata.btLevel) * (1 + item.Value / 500.0f) : 0;
                tmpDic.Add((eAttribute)item.Key, result);
            }
        }
        else
        {
            CPetAttribute attdata = Single<GameConfig>.Instance.GetPetAttribute(petinfo.usPetID, 1);
            if (attdata == null) return tmpDic;
            foreach (KeyValuePair<byte, ushort> item in attdata.MinAptitudeDic)
            {
                // Same formula as the owned branch, but with the level fixed at 1 and the minimum
                // aptitudes of quality 1.
                float result = attdata.AttributeDic.ContainsKey((eAttribute)item.Key) ? MGUtility.GetFormulaResult(attdata.AttributeDic[(eAttribute)item.Key], 1) * (1 + item.Value / 500.0f) : 0;
                tmpDic.Add((eAttribute)item.Key, result);
            }
        }
        return tmpDic;
    }

    /// <summary>
    /// 获取宠物状态
    /// </summary>
    /// <param name="id">宠物id</param>
    /// <returns>返回宠物状态</returns>
    public eItemState GetPetState(ushort id)
    {
        // Checked in priority order: in the battle lineup (use), then owned (activate), then
        // enough materials to activate (CanActivate), otherwise CanNotActicate.
        if (Single<CAccountData>.Instance.currentPetID.Contains(id))
        {
            return eItemState.use;
        }
        else if (Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(id))
        {
            return eItemState.activate;
        }
        else
        {
            ushort matId = 0, matValue = 0, money = 0;
            // Only the bool result matters here; the material outputs are thrown away.
            if (MGUtility.GetMaterialInfo(id, ref matId, ref matValue, ref money))
            {
                return eItemState.CanActivate;
            }
        }
        return eItemState.CanNotActicate;
    }

    /// <summary>
    /// 判断宠物是够是已召唤的类型
    /// true 已召唤
    /// false 未召唤
    /// </summary>
    public bool IsPetType(ushort allPetId)
    {
        // Ownership means only that the id is a key in the account's pet dictionary.
        return Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(allPetId);
    }
    /// <summary>
    /// 获取宠物升星状态
    /// </summary>
    /// <param name="id">宠物id</param>
    /// <returns>返回状态</returns>
    public eLevelUpState GetStarUpState(ushort id)
    {
        if (!IsPetType(id))
        {
            return eLevelUpState.none;
        }
        // The next item tier comes from config. If there is none, the pet is already at its top
        // star.
        CItem item = Single<GameConfig>.Instance.GetNextItemInfo(id);
        if (item == null)
        {
            return eLevelUpState.maxLv;
        }
        ushort matId = 0, matValue = 0, money = 0;
        // Materials are checked against the next tier's item id, not the pet's own id.
        bool state = MGUtility.GetMaterialInfo(item.uiID, ref matId, ref matValue, ref money);
        if (!state)
        {
            return eLevelUpState.material;
        }
        return eLevelUpState.can;
    }
    /// <summary>
    /// 获取技能升级状态
    /// </summary>
    public eLevelUpState GetSkillLvUpState(ushort id)
    {
        if (!IsPetType(id))
        {
            return eLevelUpState.none;
        }
        CPetData pdata = Single<CAccountData>.Instance.GetPetData(id);
        if (pdata == null)
        {
            return eLevelUpState.none;
        }

        // Only skill slot 0 is considered for the skill level-up state.
        CSkillInfo skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(pdata.usSkillArray[0]);
        if (skillInfo == null)
        {
            return eLevelUpState.none;
        }
        // A usLevelupSkill of 0 means this skill has no next level.
        if (skillInfo.usLevelupSkill == 0)
        {
            return eLevelUpState.maxLv;
        }
        // Pet level is divided by 5 with integer division. For example, pet level 14 gives 2,
        // which is below a skill btLevel of 3, so it returns level. Pet level 15 gives 3 and moves
        // on to the gold check.
        if ((uint)(pdata.btLevel / 5) < skillInfo.btLevel)
        {
            return eLevelUpState.level;
        }
        // Gold is checked before materials, so a pet short of both reports gold.
        if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] < skillInfo.iGold)
        {
            return eLevelUpState.gold;
        }
        if (Single<CAccountData>.Instance.GetItemCount(skillInfo.NeedMP) < skillInfo.iGem)
        {
            return eLevelUpState.material;
        }
        return eLevelUpState.can;
    }

    /// <summary>
    /// 获取宠物突破状态
    /// </summary>
    /// <param name="id">宠物Item数据ID</param>
    /// <returns>返回突破状态</returns>
    public eLevelUpState GetPromoteState(ushort id)
    {
        if (!IsPetType(id))
        {
            return eLevelUpState.none;
        }
        CPetData pd = Single<CAccountData>.Instance.GetPetData(id);
        if (pd == null)
        {
            return eLevelUpState.none;
        }
        CPetAttribute att = Single<GameConfig>.Instance.GetPetAttribute(pd.usPetID, pd.btQuality);
        if (att == null)
        {
            return eLevelUpState.none;
        }
        // Promotion needs every stored aptitude to reach the max for the current quality. Keys
        // missing from MaxAptitudeDic count as max 0 and never block. An empty aptitude dictionary
        // leaves maxState true.
        bool maxState = true;
        foreach (var item in pd.AptitudeDic)
        {
            ushort valMax = att.MaxAptitudeDic.ContainsKey(item.Key) ? att.MaxAptitudeDic[item.Key] : (ushort)0;
            if (item.Value < valMax)
            {
                maxState = false;
                break;
            }
        }
        // Aptitudes below max return none, not a distinct reason, so callers cannot tell this case
        // apart from an unowned pet.
        if (!maxState)
        {
            return eLevelUpState.none;
        }
        // Quality 5 or higher is treated as the top quality.
        if (pd.btQuality >= 5)
        {
            return eLevelUpState.maxLv;
        }
        return eLevelUpState.can;
    }

    public void ShowRed()
    {
        // Without a home window there is nothing to update.
        if (HomeWindow.Instance == null) { return; }
        // The new-pet flag forces the dot on and skips all other checks. Otherwise the dot is
        // cleared first and only turned back on if some pet qualifies.
        if (GameMain.Instance.m_bGetNewPet == true)
        {
            HomeWindow.Instance.ShowRedPoint(true, HomeWindow.Instance.petButton);
            return;
        }
        else
        {
            HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.petButton);
        }
        // Holds model IDs already seen. The second loop skips config pets that share a model with
        // an owned pet or with a config pet already checked, so only the first pet per model is
        // tested for activation.
        List<ushort> templist = new List<ushort>();
        foreach (KeyValuePair<ushort, CPetData> keyValue in Single<CAccountData>.Instance.m_PetDataDic)
        {
            CPetInfo petinfo = Single<GameConfig>.Instance.GetPetInfo(keyValue.Key);
            if (petinfo == null)
            {
                continue;
            }
            templist.Add(petinfo.usModelID);
            // The || short-circuits in this order, so the promote and skill checks run only when
            // star-up is not possible.
            if (Instance.GetStarUpState(keyValue.Key) == eLevelUpState.can ||
                Instance.GetPromoteState(keyValue.Key) == eLevelUpState.can ||
                Instance.GetSkillLvUpState(keyValue.Key) == eLevelUpState.can)
            {
                HomeWindow.Instance.ShowRedPoint(true, HomeWindow.Instance.petButton);
                return;
            }
        }
        foreach (KeyValuePair<ushort, CPetInfo> keyValue in Single<GameConfig>.Instance.PetInfoDic)
        {
            if (templist.Contains(keyValue.Value.usModelID))
            {
                continue;
            }
            templist.Add(keyValue.Value.usModelID);
            if (Instance.GetPetState(keyValue.Key) == eItemState.CanActivate)
            {
                HomeWindow.Instance.ShowRedPoint(true, HomeWindow.Instance.petButton);
                return;
            }
        }
    }

    public CPetData GetItemData(ushort k)
    {
        CPetData c = null;
        // A missing key logs an error and returns null.
        if (!Single<CAccountData>.Instance.m_PetDataDic.TryGetValue(k, out c))
        {
            Debug.LogError("Key is null: " + k);
        }
        return c;
    }
}
