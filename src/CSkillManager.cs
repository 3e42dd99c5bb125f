/*
 * Loads Skill.xml into two maps keyed by skill ID, one for UI info and one for battle config, and
 * loads damage settlements from a tab-separated table into a third map. Lookups return null for
 * unknown IDs. LoadConfig2 fills both skill maps, while LoadConfig3 rebuilds only the battle
 * configs and leaves any info already loaded. ReadStage reads each skill element into a top-level
 * config whose TickList holds its stages: Tick stages inherit a few flags from the top level, and
 * a skill without Tick gets a separate copy of itself as its single stage. Optional attributes
 * fall back to fixed defaults through Num and Str.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能管理: Skill.xml 里每个技能的界面信息(CSkillInfo)和战斗配置(CSkillConfig), DmgSttleFml.txt 的伤害公式.
/// Skill.xml: 根下每个 Skill 元素一个技能, 属性为信息与战斗参数, 子元素为各部分(AOE, Offset, Action, RoleParticle ...);
/// Tick 子元素是分段释放的各段, 没有 Tick 时整个技能就是唯一的一段.
/// </summary>
public class CSkillManager
{
    /// <summary>
    /// Shortcut to the shared Single instance, so every caller sees the same three maps.
    /// </summary>
    public static CSkillManager Instance { get { return Single<CSkillManager>.Instance; } }

    /// <summary>
    /// Written only when bInfo is true, i.e. by LoadConfig2; LoadConfig3 leaves it untouched.
    /// </summary>
    private Dictionary<ushort, CSkillInfo> m_dicSkillInfo = new Dictionary<ushort, CSkillInfo>();
    /// <summary>
    /// Assigned through the indexer, so a later skill element with the same ID replaces an earlier
    /// one.
    /// </summary>
    private Dictionary<ushort, CSkillConfig> m_dicSkillConfig = new Dictionary<ushort, CSkillConfig>();
    /// <summary>
    /// Keyed by the SettlementID column of DmgSttleFml.txt, not by the row's FormulaID column.
    /// </summary>
    private Dictionary<ushort, CSkillConfig.CFormula> m_dicFormula = new Dictionary<ushort, CSkillConfig.CFormula>();

    /// <summary>
    /// Returns null when the ID was never loaded, since TryGetValue leaves the out value at its
    /// default.
    /// </summary>
    public CSkillInfo GetSkillInfo(ushort usSkillID)
    {
        CSkillInfo info;
        m_dicSkillInfo.TryGetValue(usSkillID, out info);
        return info;
    }

    /// <summary>
    /// Follows the same null-on-miss rule as GetSkillInfo.
    /// </summary>
    public CSkillConfig GetConfig(ushort usSkillID)
    {
        CSkillConfig cfg;
        m_dicSkillConfig.TryGetValue(usSkillID, out cfg);
        return cfg;
    }

    /// <summary>
    /// Null when no settlement row has this ID, e.g. a HitEffect whose FormulaID is missing asks
    /// for 0, and no row may use 0.
    /// </summary>
    public CSkillConfig.CFormula GetFormula(ushort usFormulaID)
    {
        CSkillConfig.CFormula formula;
        m_dicFormula.TryGetValue(usFormulaID, out formula);
        return formula;
    }

    /// <summary>
    /// 读 Skill.xml: 技能信息和战斗配置
    /// </summary>
    public void LoadConfig2(string text)
    {
        Load(text, true);
    }

    /// <summary>
    /// 读 Skill.xml: 只读战斗配置(进场景时用)
    /// </summary>
    public void LoadConfig3(string text)
    {
        Load(text, false);
    }

    /// <summary>
    /// bInfo decides only whether the UI info map is written; the battle config is rebuilt for
    /// every skill element either way.
    /// </summary>
    private void Load(string text, bool bInfo)
    {
        CXMLReaderWrapper reader = new CXMLReaderWrapper(text, "Skill.xml");
        CXMLItemChild item = null;
        // Each child of the root is one skill, and its ID attribute is required.
        while (reader.TryGetChild(out item))
        {
            ushort usSkillID = item.asUShort("ID");
            if (bInfo)
            {
                m_dicSkillInfo[usSkillID] = ReadInfo(item, usSkillID);
            }
            // This top-level read has no parent, so it uses the skill's own attributes and the
            // null-parent defaults.
            CSkillConfig cfg = ReadStage(item, usSkillID, null);
            // ReadStage never sets TickList, so the list is created here before any stage is
            // added.
            cfg.TickList = new List<CSkillConfig>();
            CXMLItemChild child = null;
            // This scan starts at the first child only because ReadStage reset the child index to
            // 0 before returning; otherwise it would begin past the last child and find no Tick.
            while (item.TryGetChild(out child))
            {
                if (child.Tag == "Tick")
                {
                    // Each Tick stage gets the top-level config as its parent, so a missing
                    // CommonSkill, ButtonIndex or CutFlag copies the skill's value.
                    cfg.TickList.Add(ReadStage(child, usSkillID, cfg));
                }
            }
            if (cfg.TickList.Count == 0)
            {
                // A second ReadStage of the same element gives a separate object with equal
                // values, so changing the stage leaves the top-level config unchanged; the stage's
                // own TickList is empty.
                CSkillConfig stage = ReadStage(item, usSkillID, null);
                stage.TickList = new List<CSkillConfig>();
                cfg.TickList.Add(stage);
            }
            // Stored only after its stages are complete, so a config found in the map always has a
            // non-empty TickList.
            m_dicSkillConfig[usSkillID] = cfg;
        }
    }

    /// <summary>
    /// 读 DmgSttleFml.txt: 每行一条结算, 列见 eCfgDmgSttleFml, 按结算ID(技能受击配置的 stmID)存
    /// </summary>
    public void LoadFormula(string text)
    {
        // Each data row is one settlement; rows go in through the indexer, so a repeated
        // settlement ID keeps the last row.
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            CSkillConfig.CFormula formula = new CSkillConfig.CFormula();
            // FormulaID is kept on the object, but the map key is the SettlementID column read at
            // the end of the row.
            formula.FormulaID = csvReader[(int)eCfgDmgSttleFml.FormulaID].asByte();
            formula.AddATK = csvReader[(int)eCfgDmgSttleFml.AddATK].asShort();
            formula.AddATKR = csvReader[(int)eCfgDmgSttleFml.AddATKR].asFloat();
            formula.AddCRV = csvReader[(int)eCfgDmgSttleFml.AddCRV].asShort();
            formula.AddCRD = csvReader[(int)eCfgDmgSttleFml.AddCRD].asFloat();
            formula.AddIAV = csvReader[(int)eCfgDmgSttleFml.AddIAV].asShort();
            formula.AddBL = csvReader[(int)eCfgDmgSttleFml.AddBL].asShort();
            formula.AddDMR = csvReader[(int)eCfgDmgSttleFml.AddDMR].asShort();
            formula.AddFE = csvReader[(int)eCfgDmgSttleFml.AddFE].asShort();
            formula.AddIE = csvReader[(int)eCfgDmgSttleFml.AddIE].asShort();
            formula.AddLE = csvReader[(int)eCfgDmgSttleFml.AddLE].asShort();
            formula.AddAR = csvReader[(int)eCfgDmgSttleFml.AddAR].asShort();
            formula.AddDR = csvReader[(int)eCfgDmgSttleFml.AddDR].asShort();
            formula.AddFR = csvReader[(int)eCfgDmgSttleFml.AddFR].asShort();
            formula.AddIR = csvReader[(int)eCfgDmgSttleFml.AddIR].asShort();
            formula.AddLR = csvReader[(int)eCfgDmgSttleFml.AddLR].asShort();
            formula.AddCR = csvReader[(int)eCfgDmgSttleFml.AddCR].asShort();
            // The AddTD field is filled from the AddTE column.
            formula.AddTD = csvReader[(int)eCfgDmgSttleFml.AddTE].asShort();
            // Any non-zero byte enables it, e.g. 1 or 2 give true and 0 gives false.
            formula.DeadEnable = csvReader[(int)eCfgDmgSttleFml.IsDead].asByte() != 0;
            m_dicFormula[csvReader[(int)eCfgDmgSttleFml.SettlementID].asUShort()] = formula;
        }
    }

    /// <summary>
    /// Missing text attributes become empty strings and missing numbers become 0, so every field
    /// has a value.
    /// </summary>
    private static CSkillInfo ReadInfo(CXMLItemChild item, ushort usSkillID)
    {
        CSkillInfo info = new CSkillInfo();
        info.usSkillID = usSkillID;
        info.PictureName = Str(item, "Picture");
        info.Name = Str(item, "Name");
        info.Condition = Str(item, "Condition");
        info.Introduction = Str(item, "Introduction");
        // Num returns a float that is cast to byte, so "3" becomes 3 and any fraction is
        // truncated.
        info.btLevel = (byte)Num(item, "Level", 0f);
        info.btNeedLv = (byte)Num(item, "NeedLv", 0f);
        info.btGroup = (byte)Num(item, "Group", 0f);
        info.NeedMP = (ushort)Num(item, "NeedMP", 0f);
        info.fEffectTime = Num(item, "EffectTime", 0f);
        // These three are read directly as unsigned integers rather than through Num, because a
        // float carries only 24 bits of mantissa and a value such as 16777217 would be rounded.
        info.uiBattleValue = item.Exist("BattleValue") ? item.asUInt("BattleValue") : 0u;
        info.iGold = item.Exist("Gold") ? item.asUInt("Gold") : 0u;
        info.iGem = item.Exist("Gem") ? item.asUInt("Gem") : 0u;
        info.usLevelupSkill = (ushort)Num(item, "LevelupSkill", 0f);
        info.btIndex = (byte)Num(item, "Index", 0f);
        return info;
    }

    /// <summary>
    /// 读一段技能配置; Tick 段没写的技能ID, 按钮位, 普攻标记和打断标记沿用技能本身
    /// </summary>
    private static CSkillConfig ReadStage(CXMLItemChild item, ushort usSkillID, CSkillConfig parent)
    {
        // A new object is made on every call, so stages never share sub-objects; usSkillID is
        // always the owning skill's ID, even for Tick stages.
        CSkillConfig cfg = new CSkillConfig();
        cfg.usSkillID = usSkillID;
        // With the attribute absent, the top level counts as a common skill because a null parent
        // gives true, and a Tick copies its parent's flag.
        cfg.IsCommonSkill = item.Exist("CommonSkill") ? item.asBool("CommonSkill") : (parent == null || parent.IsCommonSkill);
        // With the attribute absent and no parent, the value stays at the new object's own
        // default.
        cfg.byButtonIndex = item.Exist("ButtonIndex") ? item.asByte("ButtonIndex") : (parent != null ? parent.byButtonIndex : cfg.byButtonIndex);
        // CutFlag falls back to the parent's value, or to 0 at the top level.
        cfg.m_iCutFlag = item.Exist("CutFlag") ? item.asInt("CutFlag") : (parent != null ? parent.m_iCutFlag : 0);
        // None of the attributes from here on are inherited: a Tick that omits CostXP costs 0 even
        // if the skill sets it; "12.7" becomes 12 after the int cast.
        cfg.iCostXP = (int)Num(item, "CostXP", 0f);
        cfg.iCostMP = (int)Num(item, "CostMP", 0f);
        cfg.m_Quality = (byte)Num(item, "Quality", 0f);
        cfg.usCostValue = (ushort)Num(item, "CostValue", 0f);
        cfg.usTransSkillID = (ushort)Num(item, "TransSkill", 0f);
        // A non-zero TransSkill marks the stage as having a transform skill; 0 or a missing
        // attribute means it has none.
        cfg.bHaveTransSkill = cfg.usTransSkillID != 0;
        // Using the field itself as the default keeps CSkillConfig's initial value when the
        // attribute is absent; FramePause below works the same way.
        cfg.btTransSkillAtrrIndex = (byte)Num(item, "TransSkillAttrIndex", cfg.btTransSkillAtrrIndex);
        cfg.fDeltaTime = Num(item, "DeltaTime", 0f);
        cfg.fFrequency = Num(item, "Frequency", 0f);
        cfg.fCoolDown = Num(item, "CoolDown", 0f);
        cfg.fCommCD = Num(item, "CommCD", 0f);
        cfg.usShiftSkillID = (ushort)Num(item, "ShiftSkill", 0f);
        cfg.fShiftVaildTime = Num(item, "ShiftValidTime", 0f);
        cfg.fFramePause = Num(item, "FramePause", cfg.fFramePause);
        cfg.bIsSpecialType = item.Exist("SpecialType") && item.asBool("SpecialType");
        cfg.fSuperStateTime = Num(item, "SuperStateTime", 0f);
        // Sound lists stay unset when the attribute is missing, rather than becoming empty lists;
        // "3|7" gives [3, 7].
        if (item.Exist("Sound"))
        {
            cfg.SoundList = item.asUShortList("Sound", '|');
        }
        if (item.Exist("HitSound"))
        {
            cfg.HitSoundList = item.asUShortList("HitSound", '|');
        }

        // The index is reset before scanning so every sub-element is seen, however far an earlier
        // scan of this element got.
        item.ReSetIndex(0);
        CXMLItemChild child = null;
        while (item.TryGetChild(out child))
        {
            // Tags not named here, Tick included, are ignored; Tick stages are read separately in
            // Load.
            switch (child.Tag)
            {
                case "AOE":
                    // A later sub-element of the same single kind replaces the earlier one, and
                    // only the list and dictionary kinds accumulate; a missing Angel gives 180.
                    cfg.AOE = new CSkillConfig.CAOE
                    {
                        fAngel = Num(child, "Angel", 180f),
                        fDistance = Num(child, "Distance", 0f),
                        fAOERange = Num(child, "Range", 0f),
                        bRotate = child.Exist("Rotate") && child.asBool("Rotate"),
                        bRectAngle = child.Exist("RectAngle") && child.asBool("RectAngle"),
                    };
                    break;
                case "Offset":
                    cfg.Offset = new CSkillConfig.COffset
                    {
                        bHaveNextSkill = child.Exist("NextSkill") && child.asBool("NextSkill"),
                        fSpeed = Num(child, "Speed", 0f),
                        fAngle = Num(child, "Angle", 0f),
                    };
                    break;
                case "Action":
                    // Defaults are speed 1, FixedTime -1 and an empty action name.
                    cfg.SkillAction = new CSkillConfig.CSkillAction
                    {
                        ActionName = Str(child, "Name"),
                        fActionSpeed = Num(child, "Speed", 1f),
                        fFixedTime = Num(child, "FixedTime", -1f),
                        MoveEnable = child.Exist("MoveEnable") && child.asBool("MoveEnable"),
                        bHaveTail = child.Exist("Tail") && child.asBool("Tail"),
                    };
                    break;
                case "RoleParticle":
                    // Lists are created on first use, so a stage without these elements keeps them
                    // null.
                    if (cfg.RoleParticleList == null)
                    {
                        cfg.RoleParticleList = new List<CSkillConfig.CSkillParticle>();
                    }
                    cfg.RoleParticleList.Add(ReadParticle(child));
                    break;
                case "TargetParticle":
                    if (cfg.TargetParticleList == null)
                    {
                        cfg.TargetParticleList = new List<CSkillConfig.CSkillParticle>();
                    }
                    cfg.TargetParticleList.Add(ReadParticle(child));
                    break;
                case "Totem":
                    if (cfg.TotemList == null)
                    {
                        cfg.TotemList = new List<CSkillConfig.CTotem>();
                    }
                    // A missing Num gives one totem.
                    cfg.TotemList.Add(new CSkillConfig.CTotem
                    {
                        bUseCharModel = child.Exist("UseCharModel") && child.asBool("UseCharModel"),
                        fDistance = Num(child, "Distance", 0f),
                        usMonsterID = (ushort)Num(child, "MonsterID", 0f),
                        usModelID = (ushort)Num(child, "ModelID", 0f),
                        fAngle = Num(child, "Angle", 0f),
                        uiNum = (uint)Num(child, "Num", 1f),
                        fLifeTime = Num(child, "LifeTime", 0f),
                    });
                    break;
                case "TransHero":
                    cfg.TransHero = new CSkillConfig.CTransHero
                    {
                        usHeroID = (ushort)Num(child, "HeroID", 0f),
                        usModelID = (ushort)Num(child, "ModelID", 0f),
                        fLifeTime = Num(child, "LifeTime", 0f),
                        usAutoSkillID = (ushort)Num(child, "AutoSkill", 0f),
                    };
                    break;
                case "Camera":
                    cfg.CameraSetting = new CSkillConfig.CCameraSetting
                    {
                        bIsLockSkill = child.Exist("LockSkill") && child.asBool("LockSkill"),
                        bIsResetCamera = child.Exist("ResetCamera") && child.asBool("ResetCamera"),
                        fDistance = Num(child, "Distance", 0f),
                        fXAngle = Num(child, "XAngle", 0f),
                        fRotateAngle = Num(child, "RotateAngle", 0f),
                        fSmoothSpeed = Num(child, "SmoothSpeed", 0f),
                    };
                    break;
                case "Shake":
                    cfg.ShakeScreen = new CSkillConfig.CShakeScreen
                    {
                        ShakeTime = Num(child, "Time", 0f),
                        Start = child.Exist("Start") ? child.GetVector3("Start") : Vector3.zero,
                        Finish = child.Exist("Finish") ? child.GetVector3("Finish") : Vector3.zero,
                    };
                    break;
                case "Alpha":
                    cfg.alpha = new CSkillConfig.CAlpha
                    {
                        AlphaValue = Num(child, "Value", 1f),
                        bIsHide = child.Exist("Hide") && child.asBool("Hide"),
                        lifeTime = Num(child, "LifeTime", 0f),
                    };
                    break;
                case "Color":
                    // A missing Color attribute gives white (1, 1, 1), and alpha is always 1.
                    Vector3 rgb = child.Exist("Color") ? child.GetVector3("Color") : Vector3.one;
                    cfg.color = new CSkillConfig.CMyColor
                    {
                        setColor = new Color(rgb.x, rgb.y, rgb.z, 1f),
                        lifeTime = Num(child, "LifeTime", 0f),
                    };
                    break;
                case "Hide":
                    cfg.hide = new CSkillConfig.CHide
                    {
                        bIsHide = child.Exist("Hide") && child.asBool("Hide"),
                        fLifeTime = Num(child, "LifeTime", 0f),
                    };
                    break;
                case "Disappear":
                    cfg.Disappear = new CSkillConfig.CDisappear
                    {
                        bIsDisappear = child.Exist("Disappear") && child.asBool("Disappear"),
                        fLifeTime = Num(child, "LifeTime", 0f),
                    };
                    break;
                case "MagicArray":
                    cfg.MagicArrayEffect = new CSkillConfig.CMagicArrayEffect { fTime = Num(child, "Time", 0f) };
                    break;
                case "AttributeChange":
                    if (cfg.AttributeChangeDic == null)
                    {
                        cfg.AttributeChangeDic = new Dictionary<byte, CSkillConfig.CAttributeChange>();
                    }
                    // Key is required, and repeating a Key overwrites the earlier entry.
                    cfg.AttributeChangeDic[child.asByte("Key")] = ReadAttributeChange(child);
                    break;
                case "TargetAttributeChange":
                    if (cfg.TargetAttributeChangeDic == null)
                    {
                        cfg.TargetAttributeChangeDic = new Dictionary<byte, CSkillConfig.CAttributeChange>();
                    }
                    cfg.TargetAttributeChangeDic[child.asByte("Key")] = ReadAttributeChange(child);
                    break;
                case "PetBuff":
                    if (cfg.PetBuffDic == null)
                    {
                        cfg.PetBuffDic = new Dictionary<byte, CSkillConfig.CPetBuff>();
                    }
                    cfg.PetBuffDic[child.asByte("Key")] = new CSkillConfig.CPetBuff
                    {
                        usPetID = (ushort)Num(child, "PetID", 0f),
                        fValue = Num(child, "Value", 0f),
                        bPercent = child.Exist("Percent") && child.asBool("Percent"),
                        fLifeTime = Num(child, "LifeTime", 0f),
                    };
                    break;
                case "HitEffect":
                    // FormulaID is stored as stmID, the key that GetFormula looks up; it is 0 when
                    // missing.
                    cfg.HitEffect = new CSkillConfig.CHitEffect
                    {
                        stmID = (ushort)Num(child, "FormulaID", 0f),
                        EffectIndex = (byte)Num(child, "EffectIndex", 0f),
                        ActionName = Str(child, "ActionName"),
                        PushSpeed = Num(child, "PushSpeed", 0f),
                        PushOffset = Num(child, "PushOffset", 0f),
                        TargetLockTime = Num(child, "TargetLockTime", 0f),
                        SelfLockTime = Num(child, "SelfLockTime", 0f),
                        bAround = child.Exist("Around") && child.asBool("Around"),
                    };
                    break;
                case "DotEffect":
                    // Unlike HitEffect, this has a DmgPeriod, which defaults to 1.
                    cfg.DotEffect = new CSkillConfig.CDotEffect
                    {
                        stmID = (ushort)Num(child, "FormulaID", 0f),
                        fDmgPeriod = Num(child, "DmgPeriod", 1f),
                        EffectIndex = (byte)Num(child, "EffectIndex", 0f),
                        ActionName = Str(child, "ActionName"),
                        PushSpeed = Num(child, "PushSpeed", 0f),
                        PushOffset = Num(child, "PushOffset", 0f),
                        TargetLockTime = Num(child, "TargetLockTime", 0f),
                        SelfLockTime = Num(child, "SelfLockTime", 0f),
                        bAround = child.Exist("Around") && child.asBool("Around"),
                    };
                    break;
                case "ParticalEffect":
                    // Reads the same fields as DotEffect, plus DmgRange, which defaults to 0.5.
                    cfg.ParticalEffect = new CSkillConfig.CParticalEffect
                    {
                        stmID = (ushort)Num(child, "FormulaID", 0f),
                        fDmgPeriod = Num(child, "DmgPeriod", 1f),
                        fDmgRange = Num(child, "DmgRange", 0.5f),
                        EffectIndex = (byte)Num(child, "EffectIndex", 0f),
                        ActionName = Str(child, "ActionName"),
                        PushSpeed = Num(child, "PushSpeed", 0f),
                        PushOffset = Num(child, "PushOffset", 0f),
                        TargetLockTime = Num(child, "TargetLockTime", 0f),
                        SelfLockTime = Num(child, "SelfLockTime", 0f),
                        bAround = child.Exist("Around") && child.asBool("Around"),
                    };
                    break;
            }
        }
        // The index is reset again on the way out, so Load's Tick scan of the same element starts
        // from the first child.
        item.ReSetIndex(0);
        return cfg;
    }

    /// <summary>
    /// Type goes from float to int to enum, e.g. "2" selects the eParticleType whose value is 2;
    /// Offset defaults to the zero vector.
    /// </summary>
    private static CSkillConfig.CSkillParticle ReadParticle(CXMLItemChild child)
    {
        return new CSkillConfig.CSkillParticle
        {
            ParticleType = (eParticleType)(int)Num(child, "Type", 0f),
            usID = (ushort)Num(child, "ID", 0f),
            fLifeTime = Num(child, "LifeTime", 0f),
            fMoveSpeed = Num(child, "Speed", 0f),
            OffsetPos = child.Exist("Offset") ? child.GetVector3("Offset") : Vector3.zero,
            angle = Num(child, "Angle", 0f),
            fDamagePeriod = Num(child, "DamagePeriod", 0f),
        };
    }

    /// <summary>
    /// Shared by AttributeChange and TargetAttributeChange; when attributes are absent it gives
    /// value 0, not a percent, and lifetime 0.
    /// </summary>
    private static CSkillConfig.CAttributeChange ReadAttributeChange(CXMLItemChild child)
    {
        return new CSkillConfig.CAttributeChange
        {
            fValue = Num(child, "Value", 0f),
            bPercent = child.Exist("Percent") && child.asBool("Percent"),
            fLifeTime = Num(child, "LifeTime", 0f),
        };
    }

    /// <summary>
    /// Returns fDefault only when the attribute is absent; a present attribute is always parsed
    /// with asFloat.
    /// </summary>
    private static float Num(CXMLItemChild item, string tag, float fDefault)
    {
        return item.Exist(tag) ? item.asFloat(tag) : fDefault;
    }

    /// <summary>
    /// An absent attribute gives string.Empty rather than null.
    /// </summary>
    private static string Str(CXMLItemChild item, string tag)
    {
        return item.Exist(tag) ? item.asString(tag) : string.Empty;
    }
}
