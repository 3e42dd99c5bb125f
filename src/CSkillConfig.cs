/*
 * Holds one skill's settings as public fields and nested data classes, and applies them in combat.
 * GetResult and GetParticleIDList walk the same graph of the skill: its sounds, its particles, its
 * tick sub-configs, the shift skill, each totem's monster skills and model, and the transform
 * model. They gather each resource once, either as ids in per-kind lists or as asset name strings.
 * IsInRange decides whether a target is inside the skill's cone or rectangle, and SetTotem spawns
 * the configured summons. DoFormula resolves a direct hit: damage, energy and stun, stiffness
 * reactions, HP, UI, statistics, death, attribute changes and a frame pause. DoDotEffect,
 * DoAreaDamage and SetDrops handle periodic damage, area damage and loot on the same fighters.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

/// <summary>
/// 攻击者的配置：
/// 1，本身状态：魔力消耗，时间消耗。
/// 2，攻击范围：角度，距离。
/// 3，攻击时间：时间缓动分帧计算效果。
/// 4，粒子效果：自身，受击方。
/// 5，特殊行为：弹起，击飞，冻结，盾牌反弹，隐身，等
/// 6，声音效果：
/// 7，华丽特效。
/// 
/// 受击方状态。
/// 
/// ps：伤害置0,视作Miss,但是能进行效果处理
/// </summary>
public class CSkillConfig
{
    /// <summary>
    /// Read only in DoFormula. When the attacker is Player-typed and this is true, the hit is
    /// multiplied by the combo bonus after the back-hit or btType change.
    /// </summary>
    public bool IsCommonSkill = true;

    public int iCostXP;
    public int iCostMP;
 
    public ushort usSkillID;
	public int m_iCutFlag;
    public byte m_Quality;
    public ushort usCostValue;
    public ushort usTransSkillID;
    public bool bHaveTransSkill;
    public byte btTransSkillAtrrIndex = 36;
    public byte byButtonIndex = 0xFF;
    public float fDeltaTime;
    public float fFrequency;
    public float fCoolDown;
    public float fCommCD;
    /// <summary>
    /// 连续按钮时偏移的技能id,eg:3连斩的第1,2段
    /// cd是技能id这个技能的cd
    /// </summary>
    public ushort usShiftSkillID;
    /// <summary>
    /// 连续按钮有效时间
    /// </summary>
	public float fShiftVaildTime;
	/// <summary>
	/// Any value above zero makes a landed, non-lethal DoFormula hit set Time.timeScale to 0 and
	/// write a real-time deadline this many seconds ahead. The default of -1 leaves time running.
	/// </summary>
	public float fFramePause=-1.0f;//敌方受击,技能停顿
    public bool bIsSpecialType;

    /// <summary>
    /// Fetched through CSkillManager.GetFormula by an effect's stmID and passed to DamageFormula.
    /// Within this class only DeadEnable is read directly.
    /// </summary>
    public class CFormula
    {
        public byte FormulaID;
        public short AddATK;
        public float AddATKR;
		public short AddCRV;

		public float AddCRD;
		public short AddIAV;
        public short AddBL;
        public short AddDMR;
        public short AddFE;

        public short AddIE;
        public short AddLE;
        public short AddAR;
        public short AddDR;
        public short AddFR;

        public short AddIR;
        public short AddLR;
		public short AddCR;
        public short AddTD;
        /// <summary>
        /// When false, a hit that brings HP to 0 does not kill. DoFormula and DoAreaDamage put HP
        /// back to 1 and skip all death handling.
        /// </summary>
        public bool DeadEnable = true;
    }

    public class CAOE
    {
        public float fAngel;
        public float fDistance;
        public float fAOERange;
        public bool bRotate;
        public bool bRectAngle;
    }

    public CAOE AOE;

    /// <summary>
    /// One summon entry, read by SetTotem and by both resource walks. A zero usMonsterID makes the
    /// resource walks skip the entry entirely.
    /// </summary>
    public class CTotem
    {
        /// <summary>
        /// When true, both resource walks overwrite usModelID with the current role's hero model,
        /// so this entry is changed in place before SetTotem reads it.
        /// </summary>
        public bool bUseCharModel;
        public float fDistance;
        public ushort usMonsterID;
        public ushort usModelID;
        /// <summary>
        /// Total spread in degrees over uiNum copies. SetTotem splits it into equal steps that
        /// alternate around the caster's facing.
        /// </summary>
        public float fAngle;
        /// <summary>
        /// Number of copies SetTotem spawns for this entry. 0 spawns none.
        /// </summary>
        public uint uiNum;
        /// <summary>
        /// Passed unchanged to SetDeadTime on every spawned copy.
        /// </summary>
        public float fLifeTime;
    }

    /// <summary>
    /// A nonzero usHeroID makes both resource walks record usModelID under the H kind. The hero id
    /// itself is only looked up and logged when missing.
    /// </summary>
    public class CTransHero
    {
        public ushort usHeroID;
        public ushort usModelID;
        public float fLifeTime;
        public ushort usAutoSkillID;
    }

    public class COffset
    {
        public bool bHaveNextSkill;
        public float fSpeed;
        public float fAngle;
    }

    public COffset Offset;

    public class CSkillStaticParticle
    {
        public ushort usID;
        public float fLifeTime;
    }

    public class CHitParticle: CSkillStaticParticle
    {
        public Vector3 Offset = Vector3.zero;
    }

    public class CSkillAction
    {
        public string ActionName;
        public float fActionSpeed;
        public float fFixedTime;
        public bool MoveEnable;
        public bool bHaveTail;
    }

    public class CCameraSetting
    {
        public bool bIsLockSkill;
        public bool bIsResetCamera;
        public float fDistance;
        public float fXAngle;
        public float fRotateAngle;
        public float fSmoothSpeed;
        public float fHeight;
        public float fRuleAngle;
        public float fMinDistance;
        public float fMaxDistance;
        public float fCameraSpeed;
        public float fOffsetAngle;
        public Vector3 LookOffset;
        public bool bResetCameraPos;
        public bool bLockBoss;
        public float fResetSpeed;
    }

    public class CShakeScreen
    {
        public float ShakeTime;
        public Vector3 Start = Vector3.zero;
        public Vector3 Finish = Vector3.zero;
    }

    public class CAlpha
    {
        public float AlphaValue = 1;//  0-1之间的数字 
        public bool bIsHide;
        public float lifeTime;
    }

    public class CMyColor
    {
        public Color setColor;
        public float lifeTime;
    }

    public class CHide
    {
        public bool bIsHide;
        public float fLifeTime;
    }

    public class CDisappear
    {
        public bool bIsDisappear;
        public float fLifeTime;
    }

    public class CSkillDynamicParticle
    {
		public eParticleType Type;
        public ushort usID;
        public ushort uHitID;
        public float fRange;
        public float fSpeed;
        public float fLifeTime;
        public Vector3 OffsetPos = Vector3.zero;
    }

    /// <summary>
    /// Parameters passed to ParticleScript.SetParticle. DoFormula and DoAreaDamage also fill
    /// instances by hand for fixed hit and death particles.
    /// </summary>
    public class CSkillParticle
    {
        public eParticleType ParticleType;
        public ushort usID;
        public float fLifeTime;
        public float fMoveSpeed;
        public Vector3 OffsetPos;
        public float angle;
        public float fDamagePeriod;
    }

    public CSkillAction SkillAction;

    /// <summary>
    /// Gathered by both resource walks under the P kind. Entries with usID 0 are skipped.
    /// </summary>
    public List<CSkillParticle> RoleParticleList;

    public class CAttributeChange
    {
        public bool bPercent;
        public float fValue;
        public float fLifeTime;
    }
    
    public CMagicArrayEffect MagicArrayEffect;

    /// <summary>
    /// DoFormula spawns each of these at the enemy's position on every landed hit. Both resource
    /// walks also gather them alongside the role particles.
    /// </summary>
    public List<CSkillParticle> TargetParticleList;

    public List<CTotem> TotemList;

    public CTransHero TransHero;

    public CCameraSetting CameraSetting;

    public CShakeScreen ShakeScreen;

    public CAlpha alpha;

    public CMyColor color;

    public CHide hide;

    public CDisappear Disappear;

    public float fSuperStateTime;

    public Dictionary<byte, CAttributeChange> AttributeChangeDic;
    /// <summary>
    /// Each key is cast to eAttribute. DoFormula applies every entry to the enemy for fLifeTime, as
    /// a percent or a flat extra depending on bPercent, but only on hits that do not end in a kill.
    /// </summary>
    public Dictionary<byte, CAttributeChange> TargetAttributeChangeDic;

    public class CPetBuff
    {
        public bool bPercent;
        public ushort usPetID;
        public float fValue;
        public float fLifeTime;
    }

    public Dictionary<byte, CPetBuff> PetBuffDic;

    public class CMagicArrayEffect
    {
        public float fTime;
    }

    /// <summary>
    /// Drives DoFormula. stmID picks the formula, and EffectIndex is cast to eEffectType and also
    /// compared with the raw values 2, 3, 4 and below 6. TargetLockTime sets most enemy lock
    /// lengths, while bAround, PushOffset and PushSpeed shape the knockback.
    /// </summary>
    public class CHitEffect
    {
        public ushort stmID;
        public byte EffectIndex;
        public string ActionName;
        public float PushSpeed;
        public float PushOffset;
        public float TargetLockTime;
        public float SelfLockTime;
        public bool bAround;
    }

    public CHitEffect HitEffect;

    /// <summary>
    /// Read by DoDotEffect. The tick count is TargetLockTime divided by fDmgPeriod, and EffectIndex
    /// chooses the status lock.
    /// </summary>
    public class CDotEffect
    {
        public ushort stmID;
        public float fDmgPeriod;
        public byte EffectIndex;
        public string ActionName;
        public float PushSpeed;
        public float PushOffset;
        public float TargetLockTime;
        public float SelfLockTime;
        public bool bAround;
    }

    public CDotEffect DotEffect;

    /// <summary>
    /// Read by DoAreaDamage. When PushOffset is not positive, fDmgRange pushes the enemy out to the
    /// rim of the area.
    /// </summary>
    public class CParticalEffect
    {
        public ushort stmID;
        public float fDmgPeriod;
        public float fDmgRange;
        public byte EffectIndex;
        public string ActionName;
        public float PushSpeed;
        public float PushOffset;
        public float TargetLockTime;
        public float SelfLockTime;
        public bool bAround;
    }

    public CParticalEffect ParticalEffect;

    /// <summary>
    /// Nested configurations. Both resource walks recurse into each one with the same output
    /// collection, so their resources merge with this skill's.
    /// </summary>
    public List<CSkillConfig> TickList;

    /// <summary>
    /// Zero entries are skipped by both resource walks.
    /// </summary>
    public List<ushort> SoundList;

    /// <summary>
    /// PlayHitSound picks from this list at random. Both resource walks gather it into the same
    /// sound kind as SoundList.
    /// </summary>
    public List<ushort> HitSoundList;

    /// <summary>
    /// Adds every nonzero resource id this skill needs to dic's list for its kind, keeping each id
    /// once. It recurses through tick configs, the shift skill and each totem monster's skills. dic
    /// is indexed directly, so it must already hold lists for Sound, P, C and H, or the lookup
    /// throws KeyNotFoundException. A missing hero or monster entry logs and returns, and later
    /// totems and the transform are then left out.
    /// </summary>
    public void GetResult(ref Dictionary<eLoadType, List<ushort>> dic)
    {
        // Sound
        if (SoundList != null)
        {
            for (int i = 0; i < SoundList.Count; ++i)
            {
                // Zero marks an empty slot. The Contains check keeps ids unique even across
                // recursive calls, because they all share dic's lists.
                if (SoundList[i] == 0) continue;

                if (!dic[eLoadType.Sound].Contains(SoundList[i]))
                {
                    dic[eLoadType.Sound].Add(SoundList[i]);
                }
            }
        }

        // HitSound
        if(HitSoundList!= null)
        {
            for (int i = 0; i < HitSoundList.Count; ++i)
            {
                if (HitSoundList[i] == 0) continue;
                // Hit sounds share the Sound list, so an id in both lists is stored once.
                if (!dic[eLoadType.Sound].Contains(HitSoundList[i]))
                {
                    dic[eLoadType.Sound].Add(HitSoundList[i]);
                }
            }
        }


        // 角色粒子
        if (RoleParticleList != null)
        {
            for (int i = 0; i < RoleParticleList.Count; ++i)
            {
                if (RoleParticleList[i].usID == 0) continue;
                // Role and target particles both land in the P list.
                if (!dic[eLoadType.P].Contains(RoleParticleList[i].usID))
                {
                    dic[eLoadType.P].Add(RoleParticleList[i].usID);
                }
            }
        }

        // 目标粒子
        if (TargetParticleList != null)
        {
            for (int i = 0; i < TargetParticleList.Count; ++i)
            {
                if (TargetParticleList[i].usID == 0) continue;
                if (!dic[eLoadType.P].Contains(TargetParticleList[i].usID))
                {
                    dic[eLoadType.P].Add(TargetParticleList[i].usID);
                }
            }
        }

        // 下阶段配置
        if (TickList != null)
        {
            foreach (var tick in TickList)
            {
                // Tick configs write into the same dictionary rather than returning separate
                // results.
                tick.GetResult(ref dic);
            }
        }

        // ShiftSkill
        if (usShiftSkillID != 0)
        {
            // Resolved through CSkillManager. An id without a config is skipped silently.
            var skill = CSkillManager.Instance.GetConfig(usShiftSkillID);
            if (skill != null)
                skill.GetResult(ref dic);
        }

        // 召唤物
        if (TotemList != null)
        {
            for (int i = 0; i < TotemList.Count; ++i)
            {
                if (TotemList[i].usMonsterID != 0)
                {
                    // A summon that wears the role's model takes the hero's usModleID, written
                    // into the totem entry before the model is recorded below.
                    if (TotemList[i].bUseCharModel)
                    {
                        // 使用角色模型
                        var heroInfo = GameConfig.Instance.GetHeroInfo(CAccountData.Instance.m_usRoleID);
                        if (heroInfo == null)
                        {
                            Debug.LogError("HeroInfo is null,ID: " + CAccountData.Instance.m_usRoleID);
                            return;
                        }

                        TotemList[i].usModelID = heroInfo.usModleID;
                    }
                    // 读取怪物技能
                    var monsterInfo = GameConfig.Instance.GetMonsterInfo(TotemList[i].usMonsterID);
                    // The monster's own skills are walked as well, so their sounds, particles and
                    // summons load with this skill.
                    if (monsterInfo == null)
                    {
                        Debug.LogError("monsterInfo is null,ID: " + TotemList[i].usMonsterID);
                        return;
                    }

                    for (int j = 0; j < monsterInfo.skillList.Count; ++j)
                    {
                        var skill = CSkillManager.Instance.GetConfig(monsterInfo.skillList[j]);
                        if (skill != null)
                            skill.GetResult(ref dic);
                    }

                    // 读取此召唤物模型
                    string ModelKey = "C" + TotemList[i].usModelID;
                    // Recorded by usModelID, not usMonsterID. For a character-model summon this is
                    // the value copied from the hero info above.
                    if (!dic[eLoadType.C].Contains(TotemList[i].usModelID))
                    {
                        dic[eLoadType.C].Add(TotemList[i].usModelID);
                    }
                }
            }
        }

        // 变形
        if (TransHero != null && TransHero.usHeroID != 0)
        {
            // A missing hero here only logs; the transform model below is still recorded.
            var heroInfo = GameConfig.Instance.GetHeroInfo(TransHero.usHeroID);
            if (heroInfo == null) Debug.LogError("HeroInfo is null: " + TransHero.usHeroID);

            // 读取变身后技能，第一版先用默认技能，以后要通过id来查配置中的技能
            var skill_ids = new List<ushort>();
            for(int i = 0; i < skill_ids.Count; ++i)
            {
                var skill = CSkillManager.Instance.GetConfig(skill_ids[i]);
                if (skill != null)
                    skill.GetResult(ref dic);
            }

            string ModelKey = "H" + TransHero.usModelID;
            // The transform model goes under H by TransHero.usModelID, whatever the hero lookup
            // found.
            if (!dic[eLoadType.H].Contains(TransHero.usModelID))
            {
                dic[eLoadType.H].Add(TransHero.usModelID);
            }
        }
    }

	/// <summary>
	/// Same walk as GetResult, but it builds asset names in the given list. Sounds become "Sound" +
	/// id + ".unity3d", particles "P" + id, totem models "C" + id and transform models "H" + id.
	/// For example, sound 12 gives "Sound12.unity3d" and particle 305 gives "P305". The list is
	/// filled in place and returned, and every recursive result is assigned back. A missing hero or
	/// monster entry logs and returns null.
	/// </summary>
	public List<string> GetParticleIDList(List<string> ParticleIDList)
	{
		if(SoundList!=null)
		{
			for (int i = 0; i < SoundList.Count; ++i)
			{
				if (SoundList[i] == 0) continue;
				// Both sound lists share this pattern, so an id in both appears once.
				string soundstring = "Sound" + SoundList[i] +".unity3d";
				if (!ParticleIDList.Contains(soundstring))
				{
					ParticleIDList.Add(soundstring);
				}
			}
		}

        // HitSoundList
        if (HitSoundList != null)
        {
            for (int i = 0; i < HitSoundList.Count; ++i)
            {
                if (HitSoundList[i] == 0) continue;
                // Same name pattern as SoundList, so this Contains check also matches names added
                // from that list.
                string HitSoundstring = "Sound" + HitSoundList[i] + ".unity3d"; ;
                if (!ParticleIDList.Contains(HitSoundstring))
                {
                    ParticleIDList.Add(HitSoundstring);
                }
            }
        }
		
		if (RoleParticleList != null)
		{
			for (int i = 0; i < RoleParticleList.Count; ++i)
			{
				// Unlike the sound loops, zero ids are skipped by wrapping the add rather than by
				// continue; the effect is the same.
				if (RoleParticleList[i].usID != 0)
				{
					string PID = "P" + RoleParticleList[i].usID;
					if(!ParticleIDList.Contains(PID))
					{
						ParticleIDList.Add(PID);
					}
				}
			}
		}
		if (TargetParticleList != null)
		{
			for (int i = 0; i < TargetParticleList.Count; ++i)
			{
				if (TargetParticleList[i].usID != 0)
				{
					string PID = "P" + TargetParticleList[i].usID;
					if(!ParticleIDList.Contains(PID))
					{
						ParticleIDList.Add(PID);
					}
				}
			}
		}

		if (TickList != null)
		{
			foreach(var tick in TickList)
			{
				// Each tick config appends to the same list object.
				ParticleIDList =tick.GetParticleIDList(ParticleIDList);
			}
		}

		if(usShiftSkillID !=0)
		{
			// The shift skill is walked like a tick config when CSkillManager knows its id.
			var skill = CSkillManager.Instance.GetConfig(usShiftSkillID);
			if (skill != null)
				ParticleIDList=skill.GetParticleIDList(ParticleIDList);
		}

        // 召唤物
        if (TotemList != null)
        {
            for (int i = 0; i < TotemList.Count; ++i)
            {
                if (TotemList[i].usMonsterID != 0)
                {
                    if (TotemList[i].bUseCharModel)
                    {
                        // 使用角色模型
                        var heroInfo = GameConfig.Instance.GetHeroInfo(CAccountData.Instance.m_usRoleID);
                        if (heroInfo == null)
                        {
                            Debug.LogError("HeroInfo is null,ID: " + CAccountData.Instance.m_usRoleID);
                            return null;
                        }

                        // Written into the entry before the "C" name is built, as in GetResult.
                        TotemList[i].usModelID = heroInfo.usModleID;
                    }
                    // 读取怪物技能
                    var monsterInfo = GameConfig.Instance.GetMonsterInfo(TotemList[i].usMonsterID);
                    if (monsterInfo == null)
                    {
                        Debug.LogError("monsterInfo is null,ID: " + TotemList[i].usMonsterID);
                        return null;
                    }

                    for (int j = 0; j < monsterInfo.skillList.Count; ++j)
                    {
                        var skill = CSkillManager.Instance.GetConfig(monsterInfo.skillList[j]);
                        if (skill != null)
                            ParticleIDList = skill.GetParticleIDList(ParticleIDList);
                    }

                    // 读取此召唤物模型
                    string ModelKey = "C" + TotemList[i].usModelID;
                    // The model name uses usModelID, which may differ from the monster id walked
                    // above.
                    if (!ParticleIDList.Contains(ModelKey))
                    {
                        ParticleIDList.Add(ModelKey);
                    }
                }
            }
        }

        // 变形
        if (TransHero != null && TransHero.usHeroID != 0)
        {
            // Only logs when missing; the "H" name below is still added.
            var heroInfo = GameConfig.Instance.GetHeroInfo(TransHero.usHeroID);
            if (heroInfo == null) Debug.LogError("HeroInfo is null: " + TransHero.usHeroID);

            // 读取变身后技能，第一版先用默认技能，以后要通过id来查配置中的技能
            var skill_ids = new List<ushort>();
            for (int i = 0; i < skill_ids.Count; ++i)
            {
                var skill = CSkillManager.Instance.GetConfig(skill_ids[i]);
                if (skill != null)
                    ParticleIDList = skill.GetParticleIDList(ParticleIDList);
            }

            string ModelKey = "H" + TransHero.usModelID;
            // Deduplicated by full name, so two skills sharing a transform model add it once.
            if (!ParticleIDList.Contains(ModelKey))
            {
                ParticleIDList.Add(ModelKey);
            }
        }

		return ParticleIDList;
	}
	/// <summary>
	/// 判断扇形范围内敌人是否在判定范围内
	/// 参数：（1）角色自身（2）敌人（3）弹出点（4）扇形张开角度（5）扇形的半径
	/// </summary>
	public bool IsInRange(CFighter Charc, CFighter Enemy, Vector3 HitPosition, float fRange, float fAngle, bool bRectangle, float fDistance)
	{
		// A target at exactly 0 HP is never in range.
		if (Enemy.HP.Value == 0)
		{
			return false;
		}
		// Without a CharacterController on the attacker the test fails before any geometry is
		// checked.
		if(null == Charc.Controller)
			return false;

        // The apex is pushed fDistance ahead along TargetDirect. For example, an attacker at the
        // origin facing +z with fDistance 2 gets an apex at (0,0,2).
        Vector3 HitStart = Charc.Position + Charc.TargetDirect * Vector3.forward * fDistance;
        // Reach grows by the enemy's radius. With fRange 3 and Enemy.Radius 0.5, anything farther
        // than 3.5 from the apex fails.
        if (GameGlobal.Distance(HitStart, Enemy.Position) > Enemy.Radius + fRange)
		{
			return false;
		}

		// An fAngle of 180 or more skips the cone test, so only distance decides.
		if (fAngle < 180.0f)
		{
            // The bearing from the apex to the enemy is compared with the attacker's transform
            // yaw, not TargetDirect.
            float yAngle = Quaternion.LookRotation(Enemy.Position - HitStart).eulerAngles.y;
            // The cone is symmetric: fAngle 90 accepts up to 45 degrees either side. DeltaAngle
            // wraps, so 350 against 10 counts as 20 degrees.
            if (Mathf.Abs(Mathf.DeltaAngle(yAngle, Charc.GetTransform.eulerAngles.y)) > fAngle / 2.0f)
			{
				return false;
			}
		}

        // 矩型判断
        if (bRectangle)
        {
            // Dir is a point, not a direction. It is the far end of a segment that starts at the
            // attacker and runs along its facing for fRange plus both radii.
            Vector3 Dir = Charc.Position + Charc.GetTransform.rotation * Vector3.forward * (fRange + Enemy.Radius + Charc.Radius);

            // When bRectangle is set, this test alone gives the result for enemies that passed the
            // checks above. The last argument is fDistance plus the enemy's radius.
            return GameGlobal.IsInRect(Charc.Position, Dir, Enemy.Position, fDistance + Enemy.Radius);
        }
		return true;
	}

	/// <summary>
	/// Spawns uiNum fighters for each totem entry around setPos, facing like Charc. Each gets the
	/// monster's stats, AI and lifetime, plus the role's weapons for character-model summons, and
	/// is then handed to CFighterManager.PushMonster.
	/// </summary>
	public void SetTotem(CFighter Charc, bool IsFollowPartical, Vector3 setPos)
    {
        if (TotemList != null)
        {
            for (int i = 0; i < TotemList.Count; ++i)
            {
                var totem = TotemList[i];

                // j runs from 1 to uiNum inclusive, and it also drives the alternating placement
                // below.
                for (uint j = 1; j < totem.uiNum + 1; ++j)
                {
                    var monsterInfo = GameConfig.Instance.GetMonsterInfo(totem.usMonsterID);
                    if (monsterInfo != null)
                    {
                        var pet = new CFighter();
                        pet.m_eType = eFighterType.eFT_Totem;
                        pet.bIsMainRole = false;

                        // 初始属性参数
                        if (Charc.m_ucFighterLevel == 0)
                        {
                            // A level-0 caster gives the summon the monster's base stats.
                            // Otherwise the stats are built for the caster's level.
                            pet.Init(monsterInfo);
                        }
                        else
                        {
                            pet.InitWithLevel(monsterInfo, Charc.m_ucFighterLevel);
                        }
                        pet.MonsterInfo = monsterInfo;

                        // 创建模型
                        pet.gameObject = CSceneManager.Instance.GetModel(totem.usModelID);
                        // A missing model returns from the whole method, so no further copies or
                        // entries are spawned.
                        if (pet.gameObject == null) return;
                        // Overwrites the false set above, so the summon takes the caster's side.
                        pet.bIsMainRole = Charc.bIsMainRole;
                        pet.gameObject.SetActive(true);
                        pet.Controller = pet.gameObject.GetComponent<CharacterController>();
                        pet.gameObject.transform.localScale = new Vector3(monsterInfo.fScale, monsterInfo.fScale, monsterInfo.fScale);

                        // 使用角色模型
                        if (totem.bUseCharModel)
                        {
                            // The skin is looked up from the account's fashion weapon, equipment
                            // and artifact. A missing skin logs and returns from the whole method.
                            var FashionSkin = GameConfig.Instance.GetFashionSkin(CAccountData.Instance.m_usFashionWeaponID, CAccountData.Instance.m_EquipArray,CAccountData.Instance.m_ArtifactId);
                            if (FashionSkin == null)
                            {
                                Debug.LogError("not find Weapon: " + CAccountData.Instance.m_usFashionWeaponID);
                                return;
                            }
                            if (FashionSkin.usFashionRWeapon != 0)
                            {
                                // Weapons load asynchronously and attach through the pet's
                                // callbacks, each with the skin's weapon texture.
                                AsyncLoadGameObject wpn1 = new AsyncLoadGameObject("W" + FashionSkin.usFashionRWeapon, pet.OnLoadDonePlayerRightWeapon);
                                wpn1.usTextureID = FashionSkin.usTextrueWeaponID;
                                wpn1.StartLoading();
                            }
                            if (FashionSkin.usFashionLWeapon != 0)
                            {
                                AsyncLoadGameObject wpn1 = new AsyncLoadGameObject("W" + FashionSkin.usFashionLWeapon, pet.OnLoadDonePlayerLeftWeapon);
                                wpn1.usTextureID = FashionSkin.usTextrueWeaponID;
                                wpn1.StartLoading();
                            }
                            // Takes the material of the first SkinnedMeshRenderer found under the
                            // model.
                            pet.objMaterial = pet.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material;
                        }

                        // 计算位置
                        float fAngle = 0.0f;
                        if(totem.uiNum<=1)
                        {
                            fAngle = totem.fAngle;
                        }
                        else
                        {
                            // With several copies, the spread is split into uiNum-1 steps and the
                            // copies alternate sides, since j/2 is integer division. uiNum 3 and
                            // fAngle 60 give a 30-degree step, and j = 1, 2, 3 yield 0, -30 and
                            // +30 degrees; a fourth copy would sit at -60.
                            fAngle = totem.fAngle / (totem.uiNum-1);
                            fAngle *= Mathf.Pow(-1, j -1) * (j / 2);
                        }
                        Quaternion collide = Quaternion.AngleAxis(fAngle, Vector3.up);
                        // Each copy sits fDistance out from setPos, along the caster's facing
                        // turned by its own yaw offset.
                        pet.gameObject.transform.position = setPos + collide  * Charc.GetTransform.rotation * Vector3.forward * totem.fDistance;
                        pet.GetTransform.rotation = Charc.GetTransform.rotation;

                        // 继承属性
                        if (pet.bIsMainRole)
                        {
                            // Main-side summons first copy attributes 0 to 35 from the player.
                            // Under GameGlobal.IsRealFighter the next loop overwrites them with
                            // the caster's own.
                            for (int k = 0; k < 36; ++k)
                            {
                                pet.SetAttribute((eAttribute)k, CFighterManager.Instance.Player.GetAttribute((eAttribute)k));
                            }
                        }
                        if (GameGlobal.IsRealFighter)
                        {
                            for (int k = 0; k < 36; ++k)
                            {
                                pet.SetAttribute((eAttribute)k, Charc.GetAttribute((eAttribute)k));
                            }
                        }

                        // 设置人工智能
                        pet.SetAI(CBehaviorTreeManager.Instance.GetAI(monsterInfo.usAIID));

                        // 设置生命时间
                        pet.SetDeadTime(totem.fLifeTime);

                        // 设置目标
                        pet.Target = null;

                        // 非玩家
                        if (!pet.bIsMainRole)
                        {
                            // 设置类型
                            if (monsterInfo.btType == 3 || monsterInfo.btType == 2)
                            {
                                // 设置血条
                                pet.m_lifeBar = pet.gameObject.GetComponentInChildren<CLifeBar>();
                                // Non-main monsters with btType 2 or 3 get a life bar. One is
                                // instantiated only when the model has none, and only in that case
                                // is the layer set to Monster.
                                if (pet.m_lifeBar == null)
                                {
                                    pet.m_lifeBar = (CLifeBar)UnityEngine.Object.Instantiate(CSceneManager.Instance.LifebarResource);
                                    pet.m_lifeBar.gameObject.SetActive(true);
                                    pet.m_lifeBar.transform.parent = pet.GetTransform;
                                    // The bar sits at the controller's height above the model's
                                    // pivot.
                                    pet.m_lifeBar.transform.localPosition = new Vector3(0, pet.Controller.height, 0);
                                    // 层
                                    pet.gameObject.layer = LayerMask.NameToLayer("Monster");
                                }
                            }
                        }
                        // Registered whether or not a life bar was created.
                        CFighterManager.Instance.PushMonster(pet);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays one hit sound chosen at random. The integer Random.Range excludes Count, so indexes
    /// run from 0 to Count-1.
    /// </summary>
    public void PlayHitSound()
    {
        if(HitSoundList!=null)
        {
            int iRandomNum = UnityEngine.Random.Range(0, HitSoundList.Count);
            CSceneManager.Instance.PlaySound(HitSoundList[iRandomNum]);
        }
    }

	/// <summary>
	/// Resolves one direct hit from Charc on Enemy and returns true when it lands, including a
	/// kill. Damage goes into Charc.iHurt first, and the hit is then rejected if damage is 0 or if
	/// either side is dead, inactive, on the same side or has btType 0. A landed hit applies energy
	/// loss and stun, stiffness reactions, HP loss with back-hit and combo scaling, UI and
	/// statistics, and death handling. HitPosition is used only for the medium-stiffness particle.
	/// </summary>
	public bool DoFormula(CFighter Charc, CFighter Enemy, Vector3 HitPosition)
	{
        // An enemy under the ATField lock ignores the hit before any damage is computed.
        if (Enemy.IsActionLock(eActionLock.eAL_ATField)) return false;

        bool bElement = false;

        if (HitEffect == null) return false;

        var csFormula = CSkillManager.Instance.GetFormula(HitEffect.stmID);
        if (csFormula == null) return false;

        // iHurt is stored on the attacker. Back-hit, btType and combo rules below rescale it in
        // place before it reaches HP or the UI.
        Charc.iHurt = (int)Charc.DamageFormula(csFormula, HitEffect.stmID, Enemy, out bElement);

        // 如果造成伤害为0，视为miss
        if (Charc.iHurt == 0) return false;

        // btType 0 fighters cannot be hit.
        if (Enemy.btType == 0) return false;
        // An inactive enemy also clears the attacker's target.
        if (!Enemy.gameObject.activeSelf)
        {
            Charc.Target = null;
            return false;
        }

        //双方敌对
        if (Charc.bIsMainRole == Enemy.bIsMainRole)
        {
            return false;
        }

        if (Enemy.HP.Value == 0)
        {
            return false;
        }

        if (Charc.HP.Value == 0)
        {
            return false;
        }

        // 设置敌人ai事件
        Enemy.AIEvent |= 1;

        // 设置特效
        if (TargetParticleList != null)
        {
            // Target particles are spawned at the enemy's position. Ids without a loaded
            // ParticleScript are skipped.
            for (int i = 0; i < TargetParticleList.Count; ++i)
            {
                var p = CSceneManager.Instance.GetParticle(TargetParticleList[i].usID);
                if (p != null)
                {
                    p.SetParticle(TargetParticleList[i], this, ref Enemy, Enemy.Position);
                }
            }
        }

        // 设置怪物的目标点为玩家
        if (Enemy.bIsMainRole != Charc.bIsMainRole && Charc.btType!=0)
        {
            // Draws the enemy's aggro to the attacker unless the attacker has btType 0.
            Enemy.Target = Charc;
        }

        // 设置震动
        if (ShakeScreen != null && Charc.m_eType == eFighterType.eFT_Player)
        {
            // Only a Player-typed attacker shakes the camera, using Start and ShakeTime.
            CameraHelper.Instance.SetShake(ShakeScreen.Start, ShakeScreen.ShakeTime);
        }

		// 没被击晕，自身为受击目标,EP被击中点减少
        if (!Enemy.IsActionLock(eActionLock.eAL_WeakState))
        {
            // 是否有韧性
            if (!Enemy.IsActionLock(eActionLock.eAL_Endure))
            {
                // Energy drops by the attacker's energy-attack attribute unless the enemy holds
                // Endure. An enemy already stunned loses none.
                Enemy.EP.Value -= (int)Charc.GetAttribute(eAttribute.eAT_EngeryAttack);
            }

            // 击晕
			if (Enemy.EP.Value < 0 )
            {
                // EP is clamped to 0 and the WeakState lock runs for the enemy's energy recovery
                // speed attribute. Protect is removed at the same time.
                Enemy.EP.Value = 0;
				Enemy.ActionLock(eActionLock.eAL_WeakState, Enemy.GetAttribute(eAttribute.eAT_EnergyRecoverySpeed));
                Enemy.ClearLock(eActionLock.eAL_Protect);
            }
        }
        // 脱离眩晕状态
		if (HitEffect != null && Enemy.IsActionLock(eActionLock.eAL_WeakState)
			&& !Enemy.IsActionLock(eActionLock.eAL_HeroTransform) && 0 != (int)Charc.GetAttribute(eAttribute.eAT_EngeryAttack))
        {
            // Effect indexes below 6 break the stunned enemy out of its own attack lock.
            if (HitEffect.EffectIndex < 6)
            {
                Enemy.ClearLock(eActionLock.eAL_Attack);
            }

            // 受大硬直，弹起，倒地后起身
            if ((int)Charc.GetAttribute(eAttribute.eAT_StiffValue) >= 400)
            {
                // Stiffness 400 or more launches the enemy. Such a value also passes the 300 test
                // below, so both blocks run. While the player is transformed, the monster's uiID
                // is passed to InsertDownAssigned.
                if (CFighterManager.Instance.Player.bIsTranform)
                {
                    if (Enemy.MonsterInfo != null)
                        CSceneManager.Instance.InsertDownAssigned(Enemy.MonsterInfo.uiID);
                }

                if (Enemy.IsActionLock(eActionLock.eAL_Ice)) Enemy.ClearLock(eActionLock.eAL_Ice);
                if (Enemy.IsActionLock(eActionLock.eAL_Fossil)) Enemy.ClearLock(eActionLock.eAL_Fossil);

                

                Quaternion collide;
                // With bAround the push runs from the attacker toward the enemy; otherwise it
                // follows the attacker's facing.
                if (HitEffect.bAround)
                {
                    collide = Quaternion.LookRotation(Enemy.Position - Charc.Position);
                }
                else
                {
                    collide = Charc.GetTransform.rotation;

                }

                // A positive PushOffset moves the enemy that far from where it stands. Otherwise
                // it is placed in front of the attacker at the sum of the radii: radii 0.5 and 0.6
                // put it 1.1 ahead.
                Vector3 pos = HitEffect.PushOffset > 0 ? Enemy.Position + collide * Vector3.forward * HitEffect.PushOffset : Charc.Position + collide * Vector3.forward * (Charc.Radius + Enemy.Radius);
                
                Enemy.ClearLock(eActionLock.eAL_Move);
                Enemy.SetMoveTo(pos, HitEffect.TargetLockTime);
                Enemy.MoveDirection = Quaternion.identity;

                // Floating, AI input and hit locks all last TargetLockTime. In scenes with IsFall,
                // the fall lock lasts one unit longer.
                Enemy.ActionLock(eActionLock.eAL_Floating, HitEffect.TargetLockTime);
                Enemy.ActionLock(eActionLock.eAL_AI_Input, HitEffect.TargetLockTime);
                Enemy.ActionLock(eActionLock.eAL_BeAttack, HitEffect.TargetLockTime);
                if (CSceneManager.Instance.m_SceneData.IsFall)
                {
                    Enemy.ActionLock(eActionLock.eAL_Fall, HitEffect.TargetLockTime + 1);
                }
                // PushSpeed is the speed SetMoveTo's travel uses; the 300-or-more branch below
                // sets it again for indexes 3 and 4.
                Enemy.MoveSpeed = HitEffect.PushSpeed;
            }

            // The effect index picks a status. Taunt retargets and returns false, even though
            // damage, EP loss and launch were already applied. Killself sets the attacker's own HP
            // to 0 while the hit continues.
            switch ((eEffectType)HitEffect.EffectIndex)
			{
                // Taunt 嘲讽技能, 所有技能都没有嘲讽
                case eEffectType.eET_Taunt:
                    // 设置怪物的目标点为玩家
                    if (Enemy.bIsMainRole != Charc.bIsMainRole && Charc.btType != 0)
                    {
                        Enemy.Target = Charc;
                    }
                    // 退出
                    return false;

                // 中毒
				case eEffectType.eET_Poison:
                    Enemy.ActionLock(eActionLock.eAL_Poison, HitEffect.TargetLockTime);
                    break;
                // 冰冻
                case eEffectType.eET_Ice:
                    // Scene ice time grows only for a Player-typed enemy that is not frozen yet,
                    // so a refreeze is not counted twice.
                    if (Enemy.m_eType == eFighterType.eFT_Player && !Enemy.IsActionLock(eActionLock.eAL_Ice))
                    {
                        CSceneManager.Instance.fIceTime += HitEffect.TargetLockTime;
                    }
                    Enemy.ActionLock(eActionLock.eAL_Ice, HitEffect.TargetLockTime);
                    break;
                // 石化
                case eEffectType.eET_Fossil:
                    Enemy.ActionLock(eActionLock.eAL_Fossil, HitEffect.TargetLockTime);
                    break;
                // 燃烧
                case eEffectType.eET_Firing:
                    Enemy.ActionLock(eActionLock.eAL_Firing, HitEffect.TargetLockTime);
                    break;
                // 自杀
                case eEffectType.eET_Killself:
                    {
                        Charc.HP.Value = 0;
                    }
                    break;
            }

            // 受硬直
            if ((int)Charc.GetAttribute(eAttribute.eAT_StiffValue) >= 300)
            {
                // Stiffness 300 or more: indexes 3 or 4 on an enemy that is neither frozen nor
                // petrified give a fall reaction. Any other index plays HitEffect.ActionName.
                if ((HitEffect.EffectIndex == 4 || HitEffect.EffectIndex == 3)
                    && !Enemy.IsActionLock(eActionLock.eAL_Ice) && !Enemy.IsActionLock(eActionLock.eAL_Fossil)) // Eject Boom Fall
                {
                    Enemy.MoveDirection = Quaternion.identity;
                    Enemy.MoveSpeed = HitEffect.PushSpeed;
                    // 非只僵直
                    if (Enemy.btType != 1)
                    {
                        // btType 1 enemies only play Hurt. Others replay FightFall if already
                        // floating, start FightFlyFall for index 4, or play Hurt for index 3 on
                        // the ground.
                        if (Enemy.IsActionLock(eActionLock.eAL_Floating))
                        {
                            // The animation length returned by PlayAction sets the AI lock, while
                            // floating is renewed for the enemy's fFloatingTime.
                            float time = Enemy.PlayAction("FightFall");
                            Enemy.ActionLock(eActionLock.eAL_Floating, Enemy.fFloatingTime);
                            Enemy.ActionLock(eActionLock.eAL_BeAttack, HitEffect.TargetLockTime);
                            Enemy.ActionLock(eActionLock.eAL_AI_Input, time);
                            if (CSceneManager.Instance.m_SceneData.IsFall)
                            {
                                Enemy.ActionLock(eActionLock.eAL_Fall, time + 1);
                            }
                        }
                        else if (HitEffect.EffectIndex == 4)
                        {
                            float time = Enemy.PlayAction("FightFlyFall");
                            Enemy.ActionLock(eActionLock.eAL_Floating, Enemy.fFloatingTime);
                            Enemy.ActionLock(eActionLock.eAL_BeAttack, HitEffect.TargetLockTime);
                            Enemy.ActionLock(eActionLock.eAL_AI_Input, time);
                            if (CSceneManager.Instance.m_SceneData.IsFall)
                            {
                                Enemy.ActionLock(eActionLock.eAL_Fall, time + 1);
                            }
                        }
                        else
                        {
                            Enemy.PlayAction("Hurt");
                            Enemy.ActionLock(eActionLock.eAL_BeAttack, HitEffect.TargetLockTime);
                            Enemy.ActionLock(eActionLock.eAL_AI_Input, HitEffect.TargetLockTime);
                        }
                    }
                    else
                    {
                        Enemy.PlayAction("Hurt");
                        Enemy.ActionLock(eActionLock.eAL_BeAttack, HitEffect.TargetLockTime);
                        Enemy.ActionLock(eActionLock.eAL_AI_Input, HitEffect.TargetLockTime);
                    }
                }
                else
                {
                    // The configured action plays only on an enemy that is grounded, unfrozen and
                    // not petrified.
                    if (!Enemy.IsActionLock(eActionLock.eAL_Floating) && !Enemy.IsActionLock(eActionLock.eAL_Ice) && !Enemy.IsActionLock(eActionLock.eAL_Fossil))
                    {
                        float time = Enemy.PlayAction(HitEffect.ActionName, 1, HitEffect.TargetLockTime);
                        Enemy.ActionLock(eActionLock.eAL_AI_Input, HitEffect.TargetLockTime);
                    }
                    // A "Stop" action also plays here even on a floating or frozen enemy. On a
                    // grounded enemy it is therefore started twice.
                    if (HitEffect.ActionName == "Stop")
                    {
                        float time = Enemy.PlayAction(HitEffect.ActionName, 1, HitEffect.TargetLockTime);
                        Enemy.ActionLock(eActionLock.eAL_AI_Input, HitEffect.TargetLockTime);
                    }
                }
            }
            // 受中硬直
            else if ((int)Charc.GetAttribute(eAttribute.eAT_StiffValue) >= 200 && HitEffect.EffectIndex == 2)
            {
                // Medium stiffness needs a value from 200 to 299 and exactly EffectIndex 2.
                Enemy.PlayAction("Stop");
                Enemy.StopSkillParticle();
                Enemy.ActionLock(eActionLock.eAL_AI_Input, HitEffect.TargetLockTime);
                // Particle 65534 is placed 0.3 above the enemy's height at HitPosition and lasts
                // the lock time.
                ParticleScript p = CSceneManager.Instance.GetParticle(65534);
                if (p != null)
                {
                    CSkillParticle csParticle = new CSkillParticle();
					csParticle.ParticleType = eParticleType.eBT_FootPos;
                    csParticle.usID = 65534;
                    csParticle.fLifeTime = HitEffect.TargetLockTime;
                    csParticle.fMoveSpeed = 0;
                    csParticle.OffsetPos = new Vector3(0, (Enemy.Height + 0.3f), 0.0f);
                    csParticle.angle = 0;
                    csParticle.fDamagePeriod = 0;
                    p.SetParticle(csParticle, this, ref Enemy, HitPosition);
                }
            }   // 受小硬直
            else if ((int)Charc.GetAttribute(eAttribute.eAT_StiffValue) >= 100)
            {
                // Small stiffness covers 100 to 299, except values of 200 and up with index 2.
                // Frozen or petrified enemies are skipped.
                if (!Enemy.IsActionLock(eActionLock.eAL_Ice) && !Enemy.IsActionLock(eActionLock.eAL_Fossil))
                {
                    Enemy.ActionLock(eActionLock.eAL_BeAttack, HitEffect.TargetLockTime);
                    Enemy.ActionLock(eActionLock.eAL_AI_Input, HitEffect.TargetLockTime);
                    Enemy.MoveSpeed = 0;
                    const int TestEffectNum = 1;
                    // TestEffectNum is 1 and the integer Random.Range excludes its maximum, so
                    // iRandom is always 0. ActionName on this config's HitEffect is then
                    // overwritten with "Hurt".
                    int iRandom = UnityEngine.Random.Range(0, TestEffectNum);
                    switch (iRandom)
                    {
                        case 0:
                            HitEffect.ActionName = "Hurt";
                            break;
                        case 1:
                            HitEffect.ActionName = "Hurt2";
                            break;
                        default:
                            break;
                    }
                    Enemy.PlayAction(HitEffect.ActionName);
                }
            }


            // A Player-typed enemy hit with stiffness 100 or more returns the camera to its normal
            // state.
            if ((int)Charc.GetAttribute(eAttribute.eAT_StiffValue) >= 100 && Enemy.m_eType == eFighterType.eFT_Player)
            {
                GameMain.Instance.cameraState = eCameraState.eCS_Normal;
            }

            // Any enemy held in BeAttack stops its own skill particles.
            if (Enemy.IsActionLock(eActionLock.eAL_BeAttack))
            {
                Enemy.StopSkillParticle();
            }
        }

		// Comes after the locks and statuses above. A missing window leaves those applied but
		// skips HP loss and death.
		if (GameWindow.Instance == null)
		{
			Debug.LogError("GameWindows 没有实例化");
			return false;
		}


        // The back-hit bonus is kept apart so the UI can display it separately.
        int iBackHurtAddtion = 0;

        // 血扣减displayer
        if (Enemy.bIsMainRole)
        {
            // 背击判断
            bool IsBack = Charc.IsTargetBack(Enemy, GameGlobal.BackHitAngle);
            if (IsBack)
            {
                // A back hit adds half the damage, truncated. 75 gives a bonus of 37 and a total
                // of 112.
                iBackHurtAddtion = (int)(Charc.iHurt * 0.5f);
                Charc.iHurt += iBackHurtAddtion;
            }

            // HP drops before the type switch, so an unlisted fighter type returns false with HP
            // already reduced.
            Enemy.HP.Modify(-1 * Charc.iHurt);

            switch (Enemy.m_eType)
            {
                case eFighterType.eFT_Base:
                    GameWindow.Instance.SetEnimyEP(Enemy);
                    GameWindow.Instance.SetEnimyHP(Enemy, Charc.iHurt, Charc.iElementHurt, bElement, 0, Charc.bIsPrry);
                    break;
                case eFighterType.eFT_Player:
                    GameWindow.Instance.SetRoleHP(Enemy, Charc.iHurt, bElement, Charc.bIsPrry, iBackHurtAddtion);
                    GameWindow.Instance.SetRoleEP(Enemy);
                    break;
                case eFighterType.eFT_Pet:
                    Debug.Log("Hurt:" + Charc.iHurt+"  "+Enemy.HP.Value);
                    GameWindow.Instance.SetPetHP(Enemy, Charc.iHurt, bElement);
                    break;
                case eFighterType.eFT_Friend:
                    break;
                case eFighterType.eFT_Totem:
                    break;
                default:
                    return false;
            }

            // Counts hits landed on the main side.
            CSceneManager.Instance.uiPlayerHit++;
			
        }
        else
        {
            // 背击判断
            bool IsBack = Charc.IsTargetBack(Enemy, GameGlobal.BackHitAngle);
            if (IsBack)
            {
                iBackHurtAddtion = (int)(Charc.iHurt * 0.5f);
                Charc.iHurt += iBackHurtAddtion;
            }
            else if (Enemy.btType == 5 || Enemy.btType == 6)        // 只僵直且不是背击，伤害减90%
            {
                // Non-back hits on btType 5 or 6 keep a tenth of the damage, truncated: 75 becomes
                // 7.
                Charc.iHurt = (int)(Charc.iHurt * 0.1f);
            }


            if (Charc.m_eType == eFighterType.eFT_Player)
            {
                // The combo is advanced and shown before GetAddtion is read below.
                Charc.Combo.ComboHit();

                if (GameWindow.Instance != null)
                {
                    GameWindow.Instance.ComboNumber(2, Charc);
                }

                if (IsCommonSkill)
                {
                    int iOldHurt = Charc.iHurt;
                    // Combo scaling comes after the back-hit or btType change, so 112 with an
                    // addition of 1.5 becomes 168.
                    Charc.iHurt = (int)(Charc.iHurt * Charc.Combo.GetAddtion());
                }
            }

            // Under IsRealFighter, non-main enemies keep their HP and Modify(0) only reports it.
            // Otherwise HP drops by the final iHurt.
            int iRestHp = GameGlobal.IsRealFighter && !Enemy.bIsMainRole ? Enemy.HP.Modify(0) : Enemy.HP.Modify(-1 * Charc.iHurt);

            //c_queue for total kills
            if (iRestHp == 0)
			{
				// A kill is credited to the skill's index and to the monster's uiID. A back-hit
				// kill is also counted as a backstab.
				CSkillInfo csInfo = CSkillManager.Instance.GetSkillInfo(usSkillID);
				CSceneManager.Instance.InsertSkillKill((byte)csInfo.btIndex);
                CSceneManager.Instance.InsertKillMonster(Enemy.MonsterInfo.uiID);

                if (IsBack)
                {
                    CSceneManager.Instance.backstabCount++;
                    CSceneManager.Instance.InsertBackStabKill(Enemy.MonsterInfo.uiID);
                }
			}

			// 血扣减displayer
			if (GameWindow.Instance != null)
			{
				GameWindow.Instance.SetEnimyEP(Enemy);
                // The last flag shows parry styling for reduced btType 5/6 hits and otherwise
                // passes the attacker's bIsPrry.
                GameWindow.Instance.SetEnimyHP(Enemy, Charc.iHurt, Charc.iElementHurt, bElement, iBackHurtAddtion, !IsBack && (Enemy.btType == 5 || Enemy.btType == 6) ? true : Charc.bIsPrry);
			}

			// Only positive damage adds to total damage and the hit count.
			if (Charc.iHurt > 0)
			{
				//c_queue for Hits
				CSceneManager.Instance.uiTotalDamage += (uint)Charc.iHurt;
				CSceneManager.Instance.usTotalHits++;
			}
        }

        // 光效
		if (Enemy.m_eType != eFighterType.eFT_Totem && Enemy.gameObject.activeSelf)
		{
			// Non-totem enemies that are still active flash with the LightPower material.
			Enemy.SetMaterialEffect(eMaterialEffect.eME_LightPower, 5f);
			Enemy.RealTimeup_Shine.LockTime=0.07f;
		}
        // 扣到0血死亡
        if (Enemy.HP.Value == 0)
		{
			//统计狩猎怪物数量
			if(!Enemy.bIsMainRole)
			{
                // Non-main enemies at 0 HP reduce the scene's hunt count before DeadEnable is
                // checked.
                CSceneManager.Instance.cutEnemyCount(Enemy.MonsterInfo);
			}
            if (csFormula.DeadEnable)
            {
                // A main-side attacker kills a monster through its MonsterInfo. Otherwise the dead
                // fighter is on the main side and is handled by its type below.
                if (Charc.bIsMainRole)
				{
					if (Enemy.btType != 0)
					{
						Enemy.Controller.collider.enabled = false;

						if (Enemy.MonsterInfo != null)
						{
							Enemy.StopAll();
							// Dead time is the death animation length when bDeadAnimaFlag is set,
							// plus 0.5 except for btType 1 and 6. Without the flag it is 0.
							if (Enemy.btType == 1 || Enemy.btType == 6) Enemy.SetDeadTime(Enemy.MonsterInfo.bDeadAnimaFlag ? Enemy.PlayAction("Dead", 1, -1, true) : 0);
							else Enemy.SetDeadTime(Enemy.MonsterInfo.bDeadAnimaFlag ? Enemy.PlayAction("Dead", 1, -1, true) + 0.5f : 0);
							if (Enemy.MonsterInfo.usDeadParticle != 0)
							{
								ParticleScript p = CSceneManager.Instance.GetParticle(Enemy.MonsterInfo.usDeadParticle);
								if (p != null)
								{
									CSkillParticle csParticle = new CSkillParticle();
									csParticle.ParticleType = eParticleType.eBT_Keep;
									csParticle.usID = Enemy.MonsterInfo.usDeadParticle;
									csParticle.fLifeTime = Enemy.MonsterInfo.fDeadParticleLifeTime;
									csParticle.fMoveSpeed = 0;
									csParticle.OffsetPos = Vector3.zero;
									csParticle.angle = 0;
									csParticle.fDamagePeriod = 0;
									p.SetParticle(csParticle, this, ref Enemy, Enemy.Position);
								}
							}
						}

						// btType 1 and 6 clear the camera's boss, and 2, 3 and 5 go on. Any other
						// value returns false, skipping the trigger, sound, AI reset and retarget
						// below.
						switch (Enemy.btType)
						{
							case 1:
							case 6:
								CameraHelper.Instance.SetBoss(null);
								break;
							case 2:
							case 3:
							case 5:
								break;
							default:
								return false;
						}

						// 如果是怪物，添加触发
						if (Enemy.m_eType != eFighterType.eFT_Totem && Enemy.m_eType != eFighterType.eFT_Pet)
						{
							// Scene triggers fire only for real monsters, not for totems or pets.
							CSceneManager.Instance.AddTrigger(Enemy.usTrigger);
						}

                        if (Enemy.DeathSoundID != 0)
                        {
                            CSceneManager.Instance.PlaySound(Enemy.DeathSoundID);
                        }

                        // The AI is removed before the attacker retargets to the nearest remaining
                        // fighter.
                        Enemy.SetAI(null);

                        //设置新目标
                        Charc.Target = CFighterManager.Instance.GetNearestTarget(Charc);
					}
                }
                else
                {
					// Main-side deaths by type: Base loses the mission, Player opens the resurrect
					// window and Friend is marked dead with 300 added to its dead time. Pet is
					// hidden and ends the player's hero transform, and Totem hands the attacker
					// the player as target.
					switch (Enemy.m_eType)
					{
						case eFighterType.eFT_Base:
							if (Enemy.DeathSoundID != 0)
							{
								CSceneManager.Instance.PlaySound(Enemy.DeathSoundID);
							}
							Enemy.Controller.collider.enabled = false;
							float fTipDeadTime = Enemy.PlayAction("Dead", 1, -1, true) + 0.5f;
							Enemy.SetDeadTime(fTipDeadTime);
							Enemy.ActionLock(eActionLock.eAL_AI_Input, fTipDeadTime);
                            CSceneManager.Instance.OnMissonLoseEvent();
                            CFighterManager.Instance.Player.StopAll();
							break;
						case eFighterType.eFT_Player:


                            if (Enemy.DeathSoundID != 0)
                            {
                                CSceneManager.Instance.PlaySound(Enemy.DeathSoundID);
                            }
                            Enemy.Controller.collider.enabled = false;
                            float fPlayerDeadTime = Enemy.PlayAction("Dead", 1, -1, true) + 0.5f;
                            Enemy.SetDeadTime(fPlayerDeadTime);
                            Enemy.ActionLock(eActionLock.eAL_AI_Input, fPlayerDeadTime);
                            CSceneManager.Instance.ShowResurrectWindow();
                            


							break;
						case eFighterType.eFT_Friend:
							if (Enemy.DeathSoundID != 0)
							{
								CSceneManager.Instance.PlaySound(Enemy.DeathSoundID);
							}
							Enemy.Controller.collider.enabled = false;
							float fFriendDeadTime = Enemy.PlayAction("Dead", 1, -1, true) + 300f;
							Enemy.SetDeadTime(fFriendDeadTime);
							Enemy.ActionLock(eActionLock.eAL_AI_Input, fFriendDeadTime);
							Enemy.StopAll();
							CSceneManager.Instance.SetFriendDead(Enemy.uiCharID);
							break;
						case eFighterType.eFT_Pet:
                            if (Enemy.PetInfo == null)
                                Debug.LogError("PetInfo is null,ID: " + Enemy.PetInfo.usPetID);
							Enemy.PlayAction("Dead", 1, -1, true);
							if (Enemy.PetInfo.usDeadParticle != 0)
							{
								ParticleScript p = CSceneManager.Instance.GetParticle(Enemy.PetInfo.usDeadParticle);
								if (p != null)
								{
									CSkillParticle csParticle = new CSkillParticle();
									csParticle.ParticleType = eParticleType.eBT_Keep;
									csParticle.usID = Enemy.PetInfo.usDeadParticle;
									csParticle.fLifeTime = Enemy.PetInfo.fDeadParticleLifeTime;
									csParticle.fMoveSpeed = 0;
									csParticle.OffsetPos = Vector3.zero;
									csParticle.angle = 0;
									csParticle.fDamagePeriod = 0;
									p.SetParticle(csParticle, this, ref Enemy, Enemy.Position);
								}
							}
							Enemy.gameObject.SetActive(false);

							if (GameWindow.Instance != null)
							{
                                GameWindow.Instance.OnPetDead();
                                if(CFighterManager.Instance.Player.IsActionLock(eActionLock.eAL_HeroTransform))
                                {
                                    CFighterManager.Instance.Player.ClearLock(eActionLock.eAL_HeroTransform);
                                    CFighterManager.Instance.Player.EndTransform();
                                }
							}
							break;
						case eFighterType.eFT_Totem:
							// 召唤物死亡,设置再由Player选中monster
							Charc.Target = CFighterManager.Instance.Player;
							break;
						default:
							return false;
					}
				}

				// 死亡的tick
				return true;
			}
			// With DeadEnable false the fighter survives on 1 HP, and the hit goes on to hurt
			// sounds and attribute changes.
			Enemy.HP.Value = 1;
		}
		else if (Enemy.bIsMainRole)
		{
			// 收到攻击，此函数必然击中
			// 随机播放角色受击音效（后续可能会放在json中配置）
			if (Enemy.HeroInfo != null && Enemy.HeroInfo.HurtSoundDic != null)
			{
				ushort ID = 0;
				// Hurt sounds are keyed by HitEffect.EffectIndex, so each reaction can use its own
				// sound.
				if (Enemy.HeroInfo.HurtSoundDic.TryGetValue(HitEffect.EffectIndex, out ID))
				{
                    CSceneManager.Instance.PlaySound(ID);
                }
			}
		}
		else // 怪物受击声音
		{
			if (Enemy.MonsterInfo != null && Enemy.MonsterInfo.HurtSoundDic != null)
			{
				ushort ID = 0;
				if (Enemy.MonsterInfo.HurtSoundDic.TryGetValue(HitEffect.EffectIndex, out ID))
				{
                    CSceneManager.Instance.PlaySound(ID);
                }
			}
			// Pets are checked separately, so a fighter with both infos can play two sounds.
			if (Enemy.PetInfo != null && Enemy.PetInfo.HurtSoundDic != null)
			{
				ushort ID = 0;
				if (Enemy.PetInfo.HurtSoundDic.TryGetValue(HitEffect.EffectIndex, out ID))
				{
                    CSceneManager.Instance.PlaySound(ID);
                }
			}
		}

        // Reached only when the hit did not kill, since kills return true above.
        if (TargetAttributeChangeDic != null)
        {
            foreach (var item in TargetAttributeChangeDic)
            {
                if (item.Value.bPercent)
                {
                    Enemy.SetAttributePercent((eAttribute)item.Key, item.Value.fValue, item.Value.fLifeTime);
                }
                else
                {
                    Enemy.SetAttributeExtra((eAttribute)item.Key, item.Value.fValue, item.Value.fLifeTime);
                }
            }
        }

		// Game time stops here. This method does not restore timeScale; it only writes the moment,
		// real time now plus fFramePause, into GameGlobal.FrameTime.
		if(fFramePause>0)
		{
			Time.timeScale=0;
			GameGlobal.FrameTime=Time.realtimeSinceStartup+fFramePause;
		}
        return true;
	}

    /// <summary>
    /// Queues a damage-over-time calculation on the enemy and applies the matching status lock.
    /// Damage per tick is computed once, now, from the DotEffect formula.
    /// </summary>
    public void DoDotEffect(CFighter Charc, CFighter Enemy)
    {
        if (Enemy.IsActionLock(eActionLock.eAL_ATField)) return;

        if (DotEffect == null) return;

        // 创建dot
        CDotHurt csNewCalc = new CDotHurt();

		var formula = CSkillManager.Instance.GetFormula(DotEffect.stmID);
		if(null == formula)
		{
			Debug.LogError("Formula " + DotEffect.stmID + " is not found");
			return;
		}
		bool isElement = false;
		// Damage uses the DotEffect formula and passes DotEffect's id.
		csNewCalc.iHurt = (int)Charc.DamageFormula(formula, DotEffect.stmID, Enemy, out isElement);
        // The tick count is TargetLockTime over fDmgPeriod, truncated to ushort. 5 over 1.5 gives
        // 3 ticks spaced 1.5 apart.
        csNewCalc.Set(DotEffect.fDmgPeriod, (ushort)(DotEffect.TargetLockTime/DotEffect.fDmgPeriod), true);

        // Queued before the switch, so effect types without a lock still deal their damage.
        Enemy.PushCalc(csNewCalc);

        // Ice, Firing, Fossil and Poison lock for the full TargetLockTime; any other index returns
        // without a lock.
        switch ((eEffectType)DotEffect.EffectIndex)
		{
            // 冰冻
            case eEffectType.eET_Ice:
                Enemy.ActionLock(eActionLock.eAL_Ice, DotEffect.TargetLockTime);
                break;
            // 点燃
            case eEffectType.eET_Firing:
                Enemy.ActionLock(eActionLock.eAL_Firing, DotEffect.TargetLockTime);
                break;
            // 石化
            case eEffectType.eET_Fossil:
                Enemy.ActionLock(eActionLock.eAL_Fossil, DotEffect.TargetLockTime);
                break;
            // 中毒
            case eEffectType.eET_Poison:
                Enemy.ActionLock(eActionLock.eAL_Poison, DotEffect.TargetLockTime);
                break;
            default:
			return;
		}
    }


	/// <summary>
	/// Applies the ParticalEffect formula to one enemy from an area, with HP loss, UI, stiffness
	/// reactions on stunned enemies and death handling. Unlike DoFormula there is no back-hit,
	/// combo, statistics, attribute change or frame pause.
	/// </summary>
	public void DoAreaDamage(CFighter Enemy, Vector3 startPos)
    {
        if (Enemy.IsActionLock(eActionLock.eAL_ATField)) return;

        // startPos is flattened to height 0 before it is used for push directions and positions.
        startPos.y = 0;
        var csFormula = CSkillManager.Instance.GetFormula(ParticalEffect.stmID);
        bool bElement = false;

        // Damage comes from the enemy's own DamageFormula with the enemy also passed as target,
        // and is stored on Enemy.iHurt.
        Enemy.iHurt = (int)Enemy.DamageFormula(csFormula, ParticalEffect.stmID, Enemy, out bElement);

        // 如果造成伤害为0，视为miss
        if (Enemy.iHurt == 0) return;

        if (Enemy.btType == 0) return;
        if (!Enemy.gameObject.activeSelf) return;
        if (Enemy.HP.Value == 0) return;

        Enemy.AIEvent |= 1;
        
        // Under IsRealFighter, non-main enemies take 0 here, and the UI receives 0 as well.
        if (GameGlobal.IsRealFighter && !Enemy.bIsMainRole)
            Enemy.iHurt = 0;
        Enemy.HP.Modify(-1 * Enemy.iHurt);

		if (null == GameWindow.Instance)
		{
			Debug.LogError("GameWindows 没有实例化");
			return;
		}

		// Main-side fighters update the window by type, with no element or parry flags. Others
		// show as enemy HP.
		if (Enemy.bIsMainRole)
		{
			switch (Enemy.m_eType)
			{
				case eFighterType.eFT_Base:
					GameWindow.Instance.SetEnimyEP(Enemy);
					GameWindow.Instance.SetEnimyHP(Enemy, Enemy.iHurt, Enemy.iElementHurt, bElement, 0,false);
					break;
				case eFighterType.eFT_Player:
					GameWindow.Instance.SetRoleHP(Enemy, Enemy.iHurt, bElement, false, 0);
					GameWindow.Instance.SetRoleEP(Enemy);
					break;
				case eFighterType.eFT_Pet:
					GameWindow.Instance.SetPetHP(Enemy, Enemy.iHurt, bElement);
					break;
				case eFighterType.eFT_Friend:
					break;
				case eFighterType.eFT_Totem:
					break;
				default:
					return;
			}
		}
		else
		{
			// 血扣减displayer
			GameWindow.Instance.SetEnimyHP(Enemy, Enemy.iHurt, Enemy.iElementHurt, false, 0,false);
		}

        // 脱离眩晕状态
        if (Enemy.IsActionLock(eActionLock.eAL_WeakState))
        {
            // 大硬直受AOE攻击
            if ((int)Enemy.GetAttribute(eAttribute.eAT_StiffValue) <= 0)
            {
                // Stiffness here reads the enemy's own value against upper bounds. 0 or less
                // launches, and since the next test is a separate if, such an enemy also gets the
                // 100-or-less reaction.
                Quaternion collide = Quaternion.identity;
                if (ParticalEffect.bAround)
                {
                    collide = Quaternion.LookRotation(Enemy.Position - startPos);
                }

                // A missing formula stops the method here, before the launch.
                if (null == csFormula) return;

                // Without bAround the rotation stays identity, so the push runs along world
                // forward. A non-positive PushOffset sets the enemy at the rim: fDmgRange 4 and
                // radius 0.5 put it 4.5 from startPos.
                Vector3 pos = ParticalEffect.PushOffset > 0 ? Enemy.Position + collide * Vector3.forward * ParticalEffect.PushOffset : startPos + collide * Vector3.forward * (ParticalEffect.fDmgRange + Enemy.Radius);

                Enemy.ClearLock(eActionLock.eAL_Move);
                Enemy.SetMoveTo(pos, ParticalEffect.TargetLockTime);
                Enemy.MoveDirection = Quaternion.identity;

                Enemy.ActionLock(eActionLock.eAL_AI_Input, ParticalEffect.TargetLockTime);
                Enemy.ActionLock(eActionLock.eAL_BeAttack, ParticalEffect.TargetLockTime);
                // Floating length comes from HitEffect; the other locks use ParticalEffect's time.
                Enemy.ActionLock(eActionLock.eAL_Floating, HitEffect.TargetLockTime);
                if (CSceneManager.Instance.m_SceneData.IsFall)
                {
                    Enemy.ActionLock(eActionLock.eAL_Fall, ParticalEffect.TargetLockTime + 1);
                }

                Enemy.MoveSpeed = ParticalEffect.PushSpeed;
            }

            // 受硬直
            if ((int)Enemy.GetAttribute(eAttribute.eAT_StiffValue) <= 100)
            {
                // Indexes 3 and 4 give fall reactions: floating enemies replay FightFall, index 4
                // starts FightFlyFall, and index 3 on the ground plays Hurt.
                if (ParticalEffect.EffectIndex == 4 || ParticalEffect.EffectIndex == 3) // Eject Boom Fall
                {
                    // 上浮状态循环播放FightFall
                    if (Enemy.IsActionLock(eActionLock.eAL_Floating))
                    {
                        // Unlike DoFormula, the hit lock here follows the animation length
                        // returned by PlayAction.
                        float time = Enemy.PlayAction("FightFall");
                        Enemy.ActionLock(eActionLock.eAL_Floating, Enemy.fFloatingTime);
                        Enemy.ActionLock(eActionLock.eAL_BeAttack, time);
                        Enemy.ActionLock(eActionLock.eAL_AI_Input, time);
                        if (CSceneManager.Instance.m_SceneData.IsFall)
                        {
                            Enemy.ActionLock(eActionLock.eAL_Fall, time + 1);
                        }
                    }
                    // Ejext直接上浮
                    else if (ParticalEffect.EffectIndex == 4)
                    {
                        float time = Enemy.PlayAction("FightFlyFall");
                        Enemy.ActionLock(eActionLock.eAL_Floating, Enemy.fFloatingTime);
                        Enemy.ActionLock(eActionLock.eAL_BeAttack, time);
                        Enemy.ActionLock(eActionLock.eAL_AI_Input, time);
                        if (CSceneManager.Instance.m_SceneData.IsFall)
                        {
                            Enemy.ActionLock(eActionLock.eAL_Fall, time + 1);
                        }
                    }
                    // Boom Fall
                    else 
                    {
                        Enemy.PlayAction("Hurt");
                        Enemy.ActionLock(eActionLock.eAL_BeAttack, ParticalEffect.TargetLockTime);
                        Enemy.ActionLock(eActionLock.eAL_AI_Input, ParticalEffect.TargetLockTime);
                    }
                }
                else
                {
                    // Grounded enemies play ParticalEffect.ActionName.
                    if (!Enemy.IsActionLock(eActionLock.eAL_Floating))
                    {
                        float time = Enemy.PlayAction(ParticalEffect.ActionName);
                        Enemy.ActionLock(eActionLock.eAL_BeAttack, ParticalEffect.TargetLockTime);
                        Enemy.ActionLock(eActionLock.eAL_AI_Input, ParticalEffect.TargetLockTime);
                    }
                }
            }
            // 受中硬直
            else if ((int)Enemy.GetAttribute(eAttribute.eAT_StiffValue) <= 200)
            {
                // Medium stiffness covers values from 101 to 200. Particle 65534 sits at the
                // enemy's height, with HitEffect's lock time and a damage period of 999999.
                Enemy.PlayAction("Stop");
                // 先把原位置portal删除
                ParticleScript p = CSceneManager.Instance.GetParticle(65534);
                if (p != null)
                {
                    CSkillParticle csParticle = new CSkillParticle();
					csParticle.ParticleType = eParticleType.eBT_FootPos;
                    csParticle.usID = 65534;
                    csParticle.fLifeTime = HitEffect.TargetLockTime;
                    csParticle.fMoveSpeed = 0;
                    csParticle.OffsetPos = new Vector3(0, Enemy.Height, 0.0f);
                    csParticle.angle = 0;
                    csParticle.fDamagePeriod = 999999;
                    p.SetParticle(csParticle, this, ref Enemy, Enemy.Position);
                }
            }
            // 受小硬直
            else if ((int)Enemy.GetAttribute(eAttribute.eAT_StiffValue) <= 300)
            {
                Enemy.ActionLock(eActionLock.eAL_BeAttack, ParticalEffect.TargetLockTime);
                Enemy.ActionLock(eActionLock.eAL_AI_Input, ParticalEffect.TargetLockTime);
                const int TestEffectNum = 1;
                // TestEffectNum is 1, so Random.Range returns 0 and "Hurt2" is written into this
                // config's ParticalEffect every time.
                ParticalEffect.ActionName = UnityEngine.Random.Range(0, TestEffectNum) == 0 ? "Hurt2" : "Hurt";
                Enemy.PlayAction(ParticalEffect.ActionName);
            }
        }
        if (Enemy.HP.Value == 0)
        {
            // Lethal only when DeadEnable is set; otherwise HP returns to 1 below.
            if (csFormula.DeadEnable)
            {
                if (!Enemy.bIsMainRole)
                {
                    if (Enemy.btType != 0)
                    {
                        if (Enemy.MonsterInfo != null)
                        {
                            // btType 1 stays for the animation plus 99, others for the animation
                            // plus 0.5. Both get 0 without bDeadAnimaFlag.
                            if (Enemy.btType == 1) Enemy.SetDeadTime(Enemy.MonsterInfo.bDeadAnimaFlag ? Enemy.PlayAction("Dead", 1, -1, true) + 99 : 0);
                            else Enemy.SetDeadTime(Enemy.MonsterInfo.bDeadAnimaFlag ? Enemy.PlayAction("Dead", 1, -1, true) + 0.5f : 0);
                            if (Enemy.MonsterInfo.usDeadParticle != 0)
                            {
                                ParticleScript p = CSceneManager.Instance.GetParticle(Enemy.MonsterInfo.usDeadParticle);
                                if (p != null)
                                {
                                    CSkillParticle csParticle = new CSkillParticle();
									csParticle.ParticleType = eParticleType.eBT_Keep;
                                    csParticle.usID = Enemy.MonsterInfo.usDeadParticle;
                                    csParticle.fLifeTime = Enemy.MonsterInfo.fDeadParticleLifeTime;
                                    csParticle.fMoveSpeed = 0;
                                    csParticle.OffsetPos = Vector3.zero;
                                    csParticle.angle = 0;
                                    csParticle.fDamagePeriod = 999999;
                                    p.SetParticle(csParticle, this, ref Enemy, Enemy.Position);
                                }
                            }
                        }

                        Enemy.Controller.collider.enabled = false;
                        Enemy.StopAll();

                        if (Enemy.DeathSoundID != 0)
                        {
                            CSceneManager.Instance.PlaySound(Enemy.DeathSoundID);
                        }

                        // Unlike DoFormula, an unlisted btType falls through and the trigger and
                        // AI reset still run.
                        switch (Enemy.btType)
                        {
                            case 1:
                                CameraHelper.Instance.SetBoss(null);
                                break;
                            case 2:
                            case 3:
                                break;
                            default:
                                // 类型有问题，只播放动画就好
                                break;
                        }

                        // Only totems are excluded here, so pets on the non-main side also fire
                        // their trigger.
                        if (Enemy.m_eType != eFighterType.eFT_Totem)
                        {
                            CSceneManager.Instance.AddTrigger(Enemy.usTrigger);
                        }

                        Enemy.SetAI(null);
                    }
                }
                else
                {
                    // Same per-type handling as DoFormula, except Friend adds 0.5 to its dead time
                    // and Pet uses bDeadAnimaFlag and does not end the hero transform.
                    switch (Enemy.m_eType)
                    {
                        case eFighterType.eFT_Base:
                            if (Enemy.DeathSoundID != 0)
                            {
                                CSceneManager.Instance.PlaySound(Enemy.DeathSoundID);
                            }
                            Enemy.Controller.collider.enabled = false;
                            float fTipDeadTime = Enemy.PlayAction("Dead", 1, -1, true) + 0.5f;
                            Enemy.SetDeadTime(fTipDeadTime);
                            Enemy.ActionLock(eActionLock.eAL_AI_Input, fTipDeadTime);
                            CSceneManager.Instance.OnMissonLoseEvent();
                            CFighterManager.Instance.Player.StopAll();
                            break;
                        case eFighterType.eFT_Player:
                            if (Enemy.DeathSoundID != 0)
                            {
                                CSceneManager.Instance.PlaySound(Enemy.DeathSoundID);
                            }
                            Enemy.Controller.collider.enabled = false;
                            float fPlayerDeadTime = Enemy.PlayAction("Dead", 1, -1, true) + 0.5f;
                            Enemy.SetDeadTime(fPlayerDeadTime);
                            Enemy.ActionLock(eActionLock.eAL_AI_Input, fPlayerDeadTime);
                            CSceneManager.Instance.ShowResurrectWindow();
                            break;
                        case eFighterType.eFT_Friend:
                            if (Enemy.DeathSoundID != 0)
                            {
                                CSceneManager.Instance.PlaySound(Enemy.DeathSoundID);
                            }
                            Enemy.Controller.collider.enabled = false;
                            float fFriendDeadTime = Enemy.PlayAction("Dead", 1, -1, true) + 0.5f;
                            Enemy.SetDeadTime(fFriendDeadTime);
                            Enemy.ActionLock(eActionLock.eAL_AI_Input, fFriendDeadTime);
                            Enemy.StopAll();
                            break;
                        case eFighterType.eFT_Pet:
                            if (Enemy.PetInfo == null)
                                Debug.LogError("PetInfo is null,ID: " + CAccountData.Instance.currentPetID);
                            Enemy.SetDeadTime(Enemy.PetInfo.bDeadAnimaFlag ? Enemy.PlayAction("Dead", 1, -1, true) + 0.5f : 0);
                            if (Enemy.PetInfo.usDeadParticle != 0)
                            {
                                ParticleScript p = CSceneManager.Instance.GetParticle(Enemy.PetInfo.usDeadParticle);
                                if (p != null)
                                {
                                    CSkillParticle csParticle = new CSkillParticle();
								    csParticle.ParticleType = eParticleType.eBT_Keep;
								    csParticle.usID = Enemy.PetInfo.usDeadParticle;
                                    csParticle.fLifeTime = Enemy.PetInfo.fDeadParticleLifeTime;
                                    csParticle.fMoveSpeed = 0;
                                    csParticle.OffsetPos = Vector3.zero;
                                    csParticle.angle = 0;
                                    csParticle.fDamagePeriod = 0;
                                    p.SetParticle(csParticle, this, ref Enemy, Enemy.Position);
                                }
                            }
                            Enemy.gameObject.SetActive(false);

                            if (GameWindow.Instance != null)
                            {
                                GameWindow.Instance.OnPetDead();
                            }
                            break;
                        case eFighterType.eFT_Totem:
                            break;
                        default:
                            return;
                    }
                }
                // Deaths return here, so no hurt sound plays on a kill.
                return;
            }
            else
            {
                // With DeadEnable false the enemy survives on 1 HP and hurt sounds are skipped.
                Enemy.HP.Value = 1;
            }
        }
        else
        {
            // 收到攻击，此函数必然击中
            // 随机播放角色受击音效（后续可能会放在json中配置）
            if (Enemy.bIsMainRole && Enemy.HeroInfo != null)
            {
                // Hurt sounds are keyed by HitEffect.EffectIndex, not ParticalEffect's.
                if (Enemy.HeroInfo.HurtSoundDic != null)
                {
                    ushort ID = 0;
                    if (Enemy.HeroInfo.HurtSoundDic.TryGetValue(HitEffect.EffectIndex, out ID))
                    {
						CSceneManager.Instance.PlaySound(ID);
                    }

                }
            }
            else // 怪物受击声音
            {

                if (Enemy.MonsterInfo != null && Enemy.MonsterInfo.HurtSoundDic != null)
                {
                    ushort ID = 0;
                    if (Enemy.MonsterInfo.HurtSoundDic.TryGetValue(HitEffect.EffectIndex, out ID))
                    {
						CSceneManager.Instance.PlaySound(ID);
					}
				}
            }
        }
    }

    //掉落   

    public void SetDrops(ushort DropsID, CFighter Enemy)
    {
        // The drop object is fetched by id and hidden until a positive amount is known.
        DropItems drops = CSceneManager.Instance.GetDrops(DropsID);

        if (drops == null)
        {
            Debug.LogError("DropID is wrong :" + DropsID);
            return;
        }

        drops.gameObject.SetActive(false);
        uint uiNum = 0;

        // Id 0 has even odds: the integer Random.Range(0, 2) yields 0 or 1, and 0 returns with
        // nothing shown; otherwise GetRandomNum(10, 20) sets the amount. Id 1 drops one, and id 2
        // drops the enemy's MaxXPoint attribute.
        switch (DropsID)
        {
            case 0:
				bool btest = UnityEngine.Random.Range(0, 2) == 0 ? false : true;
				if (btest == false)//dropflag
					return;
				uiNum += GameGlobal.GetRandomNum(10, 20);
                break;
            case 1:
                uiNum = 1;
                break;
            case 2:
                uiNum = (uint)Enemy.GetAttribute(eAttribute.eAT_MaxXPoint);
                break;
        }

        // Any other id leaves uiNum at 0, so the drop stays hidden.
        if (uiNum == 0)
        {
            return;
        }

        drops.gameObject.SetActive(true);
        // Shown at the enemy's position with the chosen amount and the id.
        drops.SetItem(Enemy.Position, uiNum, DropsID);
    }
}
