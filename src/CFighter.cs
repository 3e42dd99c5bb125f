/*
 * Holds one combatant's model, stats, timed locks, skills, movement and AI, and is shared by the
 * player, pets, friends, opponents and monsters. One of the Init methods fills the base attribute
 * array and then resets HP, EP and XP from it. Later a load callback binds the loaded GameObject
 * through SetModel, attaches weapon, wing and texture parts, and reports each finished piece to
 * the scene's load counter. Each frame, PlayerUpdate, FriendUpdate or MonsterUpdate runs
 * CommonUpdate and then the behaviour tree. Locks, timed attributes, cooldowns, the combo window
 * and LifeTimeup are all absolute Time.time stamps compared against the current time.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗者: 玩家, 宠物, 好友, 召唤物, 基座和怪物共用. 持有模型(gameObject/Controller), 属性与生命,
/// 动作锁, 技能, 目标与移动, 人工智能和死亡时间. 由 CFighterManager 每帧调用 PlayerUpdate/FriendUpdate/MonsterUpdate.
/// </summary>
public class CFighter
{
    /// <summary>
    /// 有上限的数值(生命, 体力, 能量)
    /// </summary>
    public class CValue
    {
        /// <summary>
        /// Value stays within 0..Max only when it is changed through Modify; ResetValue and
        /// CommonUpdate assign it directly and skip the clamp.
        /// </summary>
        public int Value;
        public int Max;

        public float Percent
        {
            // A Max of 0 yields 0 instead of dividing by zero; for example, Value 30 with Max 120
            // gives 0.25.
            get { return Max == 0 ? 0f : (float)Value / (float)Max; }
        }

        /// <summary>
        /// 加减后限制在 0..Max, 返回新的值
        /// </summary>
        public int Modify(int iDelta)
        {
            // For example, with Max 100, Value 10 plus a delta of -25 clamps to 0, and Value 90
            // plus a delta of 200 clamps to 100.
            Value = Mathf.Clamp(Value + iDelta, 0, Max);
            return Value;
        }
    }

    /// <summary>
    /// 连击: 在 GameGlobal.CombatTime 内连续命中累加, 按 Combo.txt 取伤害加成
    /// </summary>
    public class CCombo
    {
        /// <summary>
        /// The count is reset lazily on the first hit after the window has lapsed, so it still
        /// shows the old chain until that next hit arrives.
        /// </summary>
        public ushort usComboCount;
        /// <summary>
        /// 本场最高连击
        /// </summary>
        public ushort usMaxCombo;
        /// <summary>
        /// Absolute time at which the current chain expires; its default of 0 means the very first
        /// hit always starts a new chain at 1.
        /// </summary>
        private float m_fTimeup;

        public void ComboHit()
        {
            // For example, with CombatTime 2 and hits at times 1.0, 2.5 and 5.0, the count goes 1,
            // 2, and then resets to 1, because 5.0 is past the 4.5 deadline.
            if (Time.time > m_fTimeup)
            {
                usComboCount = 0;
            }
            usComboCount++;
            // usMaxCombo only ever grows; nothing in this class resets it.
            if (usComboCount > usMaxCombo)
            {
                usMaxCombo = usComboCount;
            }
            // Every hit pushes the deadline forward, so a chain lasts as long as the gaps between
            // hits stay within CombatTime.
            m_fTimeup = Time.time + GameGlobal.CombatTime;
        }

        /// <summary>
        /// 伤害倍率: 1 加上当前连击数所在区间的加成
        /// </summary>
        public float GetAddtion()
        {
            // The ranges are inclusive at both ends, and the first matching entry wins, so
            // overlapping ranges resolve by list order. For example, a range of 10..19 with
            // fAddtion 0.2 and a count of 12 gives 1.2. A count outside every range gives 1,
            // meaning no bonus.
            List<SComboAddtion> list = Single<GameConfig>.Instance.m_ComboAddtionList;
            for (int i = 0; i < list.Count; i++)
            {
                if (usComboCount >= list[i].usComboMin && usComboCount <= list[i].usComboMax)
                {
                    return 1f + list[i].fAddtion;
                }
            }
            return 1f;
        }
    }

    /// <summary>
    /// 限时属性加成
    /// </summary>
    private class CTimedAttribute
    {
        /// <summary>
        /// One timed modifier: bPercent chooses whether fValue is added to the base value or summed
        /// into the multiplier in GetAttribute, and fTimeup is an absolute Time.time.
        /// </summary>
        public eAttribute Key;
        public float fValue;
        public bool bPercent;
        public float fTimeup;
    }

    #region 模型
    /// <summary>
    /// Null until a load callback runs SetModel; most methods return early on null, and
    /// CommonUpdate returns false, so no per-frame work happens before the model exists. While
    /// transformed, this points at the transformed model.
    /// </summary>
    public GameObject gameObject;
    public CharacterController Controller;
    public Transform LeftHand;
    public Transform RightHand;
    public Transform Chest;
    public Transform GodRoot;
    public CLifeBar m_lifeBar;
    public Material objMaterial;
    public Texture normalTexture;
    /// <summary>
    /// After SetModel this is half the controller height, or 1 when there is no controller;
    /// AttachLifeBar uses twice this value as its fallback bar height.
    /// </summary>
    public float Height = 1f;
    #endregion

    #region 身份
    /// <summary>
    /// 未另行指定的战斗者都是敌人; 玩家, 好友, 宠物, 召唤物由创建者设定
    /// </summary>
    public eFighterType m_eType = eFighterType.eFT_Enemy;
    /// <summary>
    /// 怪物类型(eMonsterType), 0 为不可攻击的假人
    /// </summary>
    public byte btType;
    /// <summary>
    /// 玩家一方为 true
    /// </summary>
    public bool bIsMainRole;
    public uint uiCharID;
    public ushort usTrigger;
    public byte m_ucFighterLevel;
    public ushort usCardID;
    public byte ucCardLv;
    public CMonsterInfo MonsterInfo;
    public CHeroInfo HeroInfo;
    public CPetInfo PetInfo;
    public ushort DeathSoundID;
    public ushort BornSoundID;
    public float fFloatingTime;
    /// <summary>
    /// Filled by LoadPets with the pet fighters created for this player; each pet is also pushed to
    /// the friend list.
    /// </summary>
    public List<CFighter> m_TestPet = new List<CFighter>();
    #endregion

    #region 数值
    public CValue HP = new CValue();
    public CValue EP = new CValue();
    public CValue XP = new CValue();
    /// <summary>
    /// Copied from HP.Value only in ResetValue within this class.
    /// </summary>
    public int curHP;
    public int iHurt;
    /// <summary>
    /// DamageFormula overwrites this on every call with the truncated elemental part of its result.
    /// </summary>
    public int iElementHurt;
    /// <summary>
    /// DamageFormula sets this when the enemy blocked, which is when the physical part was halved.
    /// </summary>
    public bool bIsPrry;
    public uint AIEvent;
    public CCombo Combo = new CCombo();
    /// <summary>
    /// EndTransform removes, for each key/value pair, the timed attribute entry with the same key
    /// and exactly equal fValue, so entries must be stored here with the very value passed to
    /// SetAttributeExtra or SetAttributePercent.
    /// </summary>
    public Dictionary<eAttribute, float> TransExtraAttributeDic = new Dictionary<eAttribute, float>();
    /// <summary>
    /// Base values indexed by eAttribute; timed modifiers are layered on top in GetAttribute and
    /// never written into this array.
    /// </summary>
    private float[] m_fAttributeArray = new float[(int)eAttribute.eAT_Max];
    private List<CTimedAttribute> m_listTimedAttribute = new List<CTimedAttribute>();
    /// <summary>
    /// Receives seeds through PushCalc and is ticked once per CommonUpdate, before the skill seed.
    /// </summary>
    private CCCalcManager m_CalcManager = new CCCalcManager();
    #endregion

    #region 移动与朝向
    public CFighter Target;
    public Vector3 TargetPoint;
    /// <summary>
    /// The rotation MoveUpdate slerps toward when AngleSpeed is positive; SetModel syncs it with
    /// the spawn rotation.
    /// </summary>
    public Quaternion TargetDirect = Quaternion.identity;
    /// <summary>
    /// Applied relative to the current facing when moving; it resets to identity when a skill ends
    /// or StopAll runs.
    /// </summary>
    public Quaternion MoveDirection = Quaternion.identity;
    public float MoveSpeed;
    public float AngleSpeed;
    public float MoveSendLocker;
    public bool bIsOutOfSight;
    /// <summary>
    /// While true, MoveUpdate moves in a straight line toward m_vMoveTo instead of forward; this is
    /// set by SetMoveTo.
    /// </summary>
    private bool m_bMoveTo;
    private Vector3 m_vMoveTo;
    #endregion

    #region 表现
    /// <summary>
    /// Used only while the eAL_ChangeAlpha lock is active; bIsHide overrides it with 0.
    /// </summary>
    public float fAlpha = 1f;
    public bool bIsHide;
    public Color matColor = Color.white;
    public CTimeLocker RealTimeup_Shine = new CTimeLocker();
    /// <summary>
    /// m_bShine marks a light-power change in progress, and m_fLightPower holds the value from
    /// before it, which MaterialUpdate restores.
    /// </summary>
    private bool m_bShine;
    private float m_fLightPower;
    /// <summary>
    /// Tracks the texture last assigned, so mainTexture is only written when the ice, fossil or
    /// normal choice changes.
    /// </summary>
    private Texture m_CurTexture;
    /// <summary>
    /// Absolute time at which the weapon trails hide; 0 means no hide is pending.
    /// </summary>
    private float m_fWeaponTrainTimeup;
    #endregion

    #region 动作锁与死亡
    /// <summary>
    /// Each slot is the time at which that lock expires: 0 means unlocked, and float.MaxValue means
    /// locked until ClearLock.
    /// </summary>
    private float[] m_fLockArray = new float[(int)eActionLock.eAL_Max];
    /// <summary>
    /// 超过此时间由 CFighterManager 移除
    /// </summary>
    public float LifeTimeup = float.MaxValue;
    #endregion

    #region 技能
    public ushort[] SkillArray = new ushort[0];
    public ushort CurrentSkillID;
    public CTimeLocker SkillCommCD = new CTimeLocker();
    /// <summary>
    /// Created lazily per skill id on the first DoSkill call and keeps that skill's cooldown stamp.
    /// </summary>
    private Dictionary<ushort, CSkillItem> m_dicSkillItem = new Dictionary<ushort, CSkillItem>();
    /// <summary>
    /// A single seed is reused: starting a new skill re-initialises it, and CommonUpdate ticks it
    /// until its Update returns false.
    /// </summary>
    private CSkillSeed m_SkillSeed = new CSkillSeed();
    private bool m_bSkillRunning;
    /// <summary>
    /// Chain state: pressing m_usShiftFromID again before m_fShiftTimeup casts m_usShiftSkillID
    /// instead.
    /// </summary>
    private ushort m_usShiftFromID;
    private ushort m_usShiftSkillID;
    private float m_fShiftTimeup;
    private List<ParticleScript> m_listTransParticle = new List<ParticleScript>();
    #endregion

    #region 变身
    public bool bIsTranform;
    public ushort m_tranHeroID;
    /// <summary>
    /// The original model, controller and hero info, kept from the first transformation so
    /// EndTransform can restore them.
    /// </summary>
    private GameObject m_goOriginal;
    private CharacterController m_OriginalController;
    private CHeroInfo m_OriginalHeroInfo;
    #endregion

    #region 人工智能
    public short AIStatus;
    public uint AISwitcher;
    /// <summary>
    /// Sixteen timer slots for the behaviour tree, all zeroed by SetAI.
    /// </summary>
    public float[] AITimerArray = new float[16];
    public byte NodeIndex;
    private SBehaviorTreeBase m_AI;
    #endregion

    /// <summary>
    /// 竞技场/好友/剧情模板角色的数据, 加载武器时装时使用
    /// </summary>
    private CArenaMember m_ArenaMember;

    /// <summary>
    /// 场景加载中的模型: 部件和贴图加载完要计入场景加载进度(战斗中召唤物的部件不计)
    /// </summary>
    private bool m_bCountLoad;

    public Transform GetTransform
    {
        // Returns null without a model, so callers must check gameObject first.
        get { return gameObject != null ? gameObject.transform : null; }
    }

    public Vector3 Position
    {
        get { return gameObject != null ? gameObject.transform.position : Vector3.zero; }
        set
        {
            if (gameObject != null)
            {
                gameObject.transform.position = value;
            }
        }
    }

    /// <summary>
    /// 碰撞半径(随模型缩放)
    /// </summary>
    public float Radius
    {
        // Only the x scale is used, which matches the uniform scale set in SetModel; for example,
        // radius 0.5 at scale 2 gives 1.
        get { return Controller != null ? Controller.radius * GetTransform.localScale.x : 0f; }
    }

    #region 初始化
    /// <summary>
    /// 玩家: 属性取账号的总属性
    /// </summary>
    public void Init(CHeroInfo info)
    {
        // The order matters: attributes are copied before InitHero because InitHero's ResetValue
        // reads the maxima from them, and the SkillArray assignment after it replaces the hero
        // config's skills with the account's learned skills.
        HeroInfo = info;
        for (int i = 0; i < (int)eAttribute.eAT_Max; i++)
        {
            // Copies every attribute index from the account totals, overwriting all base values.
            m_fAttributeArray[i] = Single<CAccountData>.Instance.GetPlayerInfo((eAttribute)i);
        }
        m_ucFighterLevel = Single<CAccountData>.Instance.m_ucLevel;
        usCardID = Single<CAccountData>.Instance.m_usContractCardID;
        InitHero(info);
        // 玩家放的是已学会的技能
        SkillArray = Single<CAccountData>.Instance.m_SkillArray.ToArray();
    }

    /// <summary>
    /// 怪物: 属性取怪物属性表(属性ID, 等级)
    /// </summary>
    public void Init(CMonsterInfo info)
    {
        InitWithLevel(info, info.btLevel);
    }

    /// <summary>
    /// If the table returns null for this attribute id and level, the base values stay as they were
    /// (all zero on a fresh fighter), and ResetValue then gives HP.Max 0.
    /// </summary>
    public void InitWithLevel(CMonsterInfo info, byte level)
    {
        btType = info.btType;
        m_ucFighterLevel = level;
        Dictionary<eAttribute, float> attr = Single<GameConfig>.Instance.GetMonsterAttribute(info.btAttribute, level);
        if (attr != null)
        {
            foreach (KeyValuePair<eAttribute, float> pair in attr)
            {
                m_fAttributeArray[(int)pair.Key] = pair.Value;
            }
        }
        DeathSoundID = info.DeathSound;
        BornSoundID = info.BornSound;
        fFloatingTime = info.fFloatingTime;
        // Converting to an array gives a separate copy of the config's skill list.
        SkillArray = info.skillList.ToArray();
        // This runs last so the maxima come from the attributes just loaded.
        ResetValue();
    }

    /// <summary>
    /// 竞技场, PVP, 剧情中的玩家: 属性取角色模板
    /// </summary>
    public void InitArenaPlayer(CArenaMember member)
    {
        // SetArenaAttribute must write the attributes before InitMember, whose ResetValue reads
        // them.
        member.SetArenaAttribute(this);
        InitMember(member);
    }

    /// <summary>
    /// 助战好友, 由 AI 控制
    /// </summary>
    public void InitFriend(CArenaMember member)
    {
        // The body is identical to InitArenaPlayer; only the callers differ.
        member.SetArenaAttribute(this);
        InitMember(member);
    }

    /// <summary>
    /// 竞技场对手: 属性已由 SetArenaAttribute/SetExpeditionEnemyAttribute 设好; AI 取 ActivityAI.txt 里本场景类型的敌方AI
    /// </summary>
    public void InitOpponent(CArenaMember member)
    {
        // No attributes are written here, so the caller must have set them already, or ResetValue
        // yields zero maxima.
        InitMember(member);
        // 同场景里的好友一样, 玩家名放在 MonsterInfo 上: 远征的敌方血条读它的类型和名字 (GameWindow.LateUpdate)
        MonsterInfo = new CMonsterInfo();
        MonsterInfo.btType = (byte)eMonsterType.eMT_Normal;
        MonsterInfo.Name = member.PlayerName;
        // Without HeroInfo no AI is assigned; with m_AI null, RunAI does nothing.
        if (HeroInfo == null)
        {
            return;
        }
        CAIData aiData = Single<GameConfig>.Instance.GetAIData(Single<CSceneManager>.Instance.m_SceneData.type);
        ushort usAIID;
        // Lookup is by scene type, then by hero type; a missing entry leaves the current AI
        // unchanged, with no log.
        if (aiData != null && aiData.EnemyAIDic != null && aiData.EnemyAIDic.TryGetValue(HeroInfo.btHeroType, out usAIID))
        {
            SetAI(Single<CBehaviorTreeManager>.Instance.GetAI(usAIID));
        }
    }

    private void InitMember(CArenaMember member)
    {
        m_ArenaMember = member;
        m_ucFighterLevel = member.ucLevel;
        usCardID = member.usContractCardID;
        ucCardLv = member.ucCardLv;
        CHeroInfo info = Single<GameConfig>.Instance.GetHeroInfo(member.usHeroID);
        if (info == null)
        {
            // With no hero config, ResetValue still runs so the maxima reflect whatever attributes
            // were set, and skills are left untouched.
            ResetValue();
            return;
        }
        // 调用方可能先放了一份英雄配置的拷贝
        if (HeroInfo == null)
        {
            HeroInfo = info;
        }
        InitHero(info);
        // A member skill list, when present, overrides the list that InitHero took from the hero
        // config.
        if (member.skillList != null)
        {
            SkillArray = member.skillList.ToArray();
        }
    }

    private void InitHero(CHeroInfo info)
    {
        // Heroes get the soldier type, so btType is never 0 for them.
        btType = (byte)eMonsterType.eMT_Soilder;
        DeathSoundID = info.DeathSound;
        fFloatingTime = info.fFloatingTime;
        if (info.m_SkillArray != null)
        {
            SkillArray = info.m_SkillArray.ToArray();
        }
        ResetValue();
    }

    /// <summary>
    /// Called only from LoadPets; setting bIsMainRole puts the pet on the player's side.
    /// </summary>
    private void InitPet(CPetInfo info)
    {
        PetInfo = info;
        m_eType = eFighterType.eFT_Pet;
        bIsMainRole = true;
        btType = (byte)eMonsterType.eMT_Soilder;
        Dictionary<eAttribute, float> attr = PetDataManage.Instance.GetPetAttribute(info.usPetID);
        if (attr != null)
        {
            foreach (KeyValuePair<eAttribute, float> pair in attr)
            {
                m_fAttributeArray[(int)pair.Key] = pair.Value;
            }
        }
        CPetData petData;
        if (Single<CAccountData>.Instance.m_PetDataDic.TryGetValue(info.usPetID, out petData) && petData != null)
        {
            // An array assignment shares the account's array rather than copying it, so changes to
            // either are seen by both; when there is no pet data, SkillArray stays empty.
            SkillArray = petData.usSkillArray;
        }
        ResetValue();
    }

    /// <summary>
    /// 生命, 体力, 能量按属性上限回满(能量从0开始)
    /// </summary>
    private void ResetValue()
    {
        // The float attribute is truncated to int, so 1234.9 becomes 1234. EP starts full while XP
        // starts at 0.
        HP.Max = (int)GetAttribute(eAttribute.eAT_MaxHealthPoint);
        HP.Value = HP.Max;
        curHP = HP.Value;
        EP.Max = (int)GetAttribute(eAttribute.eAT_MaxEnergy);
        EP.Value = EP.Max;
        XP.Max = (int)GetAttribute(eAttribute.eAT_MaxXPoint);
        XP.Value = 0;
    }
    #endregion

    #region 模型加载
    /// <summary>
    /// 玩家或怪物的模型加载完成
    /// </summary>
    public void LoadDoneCallBack(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // The count flag is set before SetModel so that the body texture requested there is also
        // counted when it arrives.
        m_bCountLoad = true;
        SetModel(GmObj, loader);
        if (m_eType == eFighterType.eFT_Player)
        {
            gameObject.layer = LayerMask.NameToLayer("Player");
            if (m_ArenaMember != null)
            {
                // An arena member's own equipment takes precedence; otherwise the local account's
                // fashion, equipment and artifact are used.
                LoadFashion(Single<GameConfig>.Instance.GetFashionSkin(m_ArenaMember.usFashionID, m_ArenaMember.m_EquipArray, m_ArenaMember.usGodID), m_ArenaMember.usWingsID);
            }
            else
            {
                CAccountData account = Single<CAccountData>.Instance;
                LoadFashion(Single<GameConfig>.Instance.GetFashionSkin(account.m_usFashionClothesID, account.m_EquipArray, account.m_ArtifactId), account.m_usWingID);
            }
            // Pets are created only for the player, after its own model exists, because their
            // spawn position is taken from it.
            LoadPets();
        }
        else
        {
            InitMonsterModel(loader as AsyncLoadGameCharacter);
        }
        // One progress unit for the body itself; parts and textures count separately through
        // CountLoad.
        Single<CSceneManager>.Instance.AddCurrentResource(1);
    }

    /// <summary>
    /// 助战好友的模型加载完成
    /// </summary>
    public void LoadDoneCallBackForFriend(GameObject GmObj, AsyncLoadGameObject loader)
    {
        m_bCountLoad = true;
        SetModel(GmObj, loader);
        gameObject.layer = LayerMask.NameToLayer("Player");
        // The bar is attached only when the scene provides a friend lifebar resource.
        if (Single<CSceneManager>.Instance.FriendLifebarResource != null)
        {
            AttachLifeBar(Single<CSceneManager>.Instance.FriendLifebarResource);
        }
        if (m_ArenaMember != null)
        {
            LoadFashion(Single<GameConfig>.Instance.GetFashionSkin(m_ArenaMember.usFashionID, m_ArenaMember.m_EquipArray, m_ArenaMember.usGodID), m_ArenaMember.usWingsID);
        }
        Single<CSceneManager>.Instance.AddCurrentResource(1);
    }

    /// <summary>
    /// 竞技场对手的模型加载完成. 对手身体的那一份进度在排队加载时已由场景计入, 这里只计部件和贴图.
    /// </summary>
    public void LoadDoneCallBackForArena(GameObject GmObj, AsyncLoadGameObject loader)
    {
        m_bCountLoad = true;
        SetModel(GmObj, loader);
        gameObject.layer = LayerMask.NameToLayer("Boss");
        // Named "0", like a monster of wave 0 under the naming scheme InitMonsterModel uses.
        gameObject.name = "0";
        // Opponents target the player from the moment they load.
        Target = Single<CFighterManager>.Instance.Player;
        if (m_ArenaMember != null)
        {
            LoadFashion(Single<GameConfig>.Instance.GetFashionSkin(m_ArenaMember.usFashionID, m_ArenaMember.m_EquipArray, m_ArenaMember.usGodID), m_ArenaMember.usWingsID);
        }
    }

    private void LoadDoneCallBackForPet(GameObject GmObj, AsyncLoadGameObject loader)
    {
        m_bCountLoad = true;
        SetModel(GmObj, loader);
        gameObject.layer = LayerMask.NameToLayer("Pet");
        // This adds the progress unit that LoadPets added to the total for each pet.
        Single<CSceneManager>.Instance.AddCurrentResource(1);
    }

    /// <summary>
    /// 召唤物/模型的右手武器
    /// </summary>
    public void OnLoadDonePlayerRightWeapon(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // The texture id comes from the loader, where LoadFashion stored the weapon texture.
        AttachPart(GmObj, RightHand, loader.usTextureID);
    }

    public void OnLoadDonePlayerLeftWeapon(GameObject GmObj, AsyncLoadGameObject loader)
    {
        AttachPart(GmObj, LeftHand, loader.usTextureID);
    }

    private void OnLoadDoneGod(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // God weapons carry no texture, so only the part itself is counted.
        AttachPart(GmObj, GodRoot, 0);
    }

    private void OnLoadDoneWing(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // The wing hangs from a fixed bone path; when that path is absent, AttachPart falls back
        // to the model root.
        Transform back = gameObject != null ? gameObject.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Back") : null;
        AttachPart(GmObj, back, loader.usTextureID);
    }

    /// <summary>
    /// 挂到骨骼点上, 有贴图时再加载贴图; 每个部件各计一次加载进度
    /// </summary>
    private void AttachPart(GameObject GmObj, Transform parent, ushort usTextureID)
    {
        // If the fighter's model is gone, the part is destroyed but still counted, so progress
        // still reaches a total that already includes it.
        if (gameObject == null)
        {
            Object.Destroy(GmObj);
            CountLoad();
            return;
        }
        // A missing mount point falls back to the model root instead of leaving the part
        // unparented.
        GmObj.transform.parent = parent != null ? parent : gameObject.transform;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localEulerAngles = Vector3.zero;
        GmObj.transform.localScale = Vector3.one;
        // Parts share the owner's layer, so layer-based rendering and collision treat them like
        // the body.
        GmObj.layer = gameObject.layer;
        LoadTexture(GmObj, usTextureID);
        CountLoad();
    }

    /// <summary>
    /// This counts only for fighters whose load callback set m_bCountLoad.
    /// </summary>
    private void CountLoad()
    {
        if (m_bCountLoad)
        {
            Single<CSceneManager>.Instance.AddCurrentResource(1);
        }
    }

    private void LoadTexture(GameObject target, ushort usTextureID)
    {
        // An id of 0 means no texture: nothing is requested and nothing is counted.
        if (usTextureID == 0)
        {
            return;
        }
        // The file name is built from the id, for example 305 gives "T305.jpg". The callback
        // checks that the target still exists and prefers a skinned mesh over a plain mesh.
        new AsyncLoadTexture(0, "T" + usTextureID + ".jpg", delegate(int index, Texture2D texture, int index1)
        {
            if (target != null)
            {
                SkinnedMeshRenderer skin = target.GetComponentInChildren<SkinnedMeshRenderer>();
                if (skin != null)
                {
                    skin.material.mainTexture = texture;
                }
                else
                {
                    MeshRenderer mesh = target.GetComponentInChildren<MeshRenderer>();
                    if (mesh != null)
                    {
                        mesh.material.mainTexture = texture;
                    }
                }
            }
            // Counted even if the target was destroyed meanwhile, so load progress does not stall.
            CountLoad();
        }).StartLoading();
    }

    /// <summary>
    /// 模型的共用设置: 位置, 朝向, 缩放, 控制器, 挂点, 材质
    /// </summary>
    private void SetModel(GameObject GmObj, AsyncLoadGameObject loader)
    {
        gameObject = GmObj;
        Controller = GmObj.GetComponent<CharacterController>();
        AsyncLoadGameCharacter character = loader as AsyncLoadGameCharacter;
        // The scale source is the loader size first, then MonsterInfo.fScale; for example, loader
        // size 0 and fScale 1.5 give scale (1.5, 1.5, 1.5). With neither set, the prefab scale is
        // kept.
        float size = loader.size;
        if (size <= 0f && MonsterInfo != null && MonsterInfo.fScale > 0f)
        {
            size = MonsterInfo.fScale;
        }
        if (size > 0f)
        {
            GmObj.transform.localScale = new Vector3(size, size, size);
        }
        // Position and yaw are applied only when the loader is an AsyncLoadGameCharacter; other
        // loaders keep the instantiated placement.
        if (character != null)
        {
            GmObj.transform.position = character.Position;
            GmObj.transform.rotation = Quaternion.Euler(0f, character.fAngle, 0f);
        }
        // Syncing TargetDirect here stops MoveUpdate's slerp from turning the model back toward
        // identity.
        TargetDirect = GmObj.transform.rotation;
        Height = Controller != null ? Controller.height * 0.5f : 1f;
        LeftHand = GmObj.transform.Find("Bip01/Bip01 Prop2");
        RightHand = GmObj.transform.Find("Bip01/Bip01 Prop1");
        Chest = GmObj.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine");
        GodRoot = GmObj.transform.Find("Bip01/shenbing");
        // The tag search runs only when a fixed bone path failed, and it fills only the missing
        // hands or chest; GodRoot has no fallback.
        if (LeftHand == null || RightHand == null || Chest == null)
        {
            Transform[] trans = GmObj.GetComponentsInChildren<Transform>();
            for (int i = 0; i < trans.Length; i++)
            {
                if (LeftHand == null && trans[i].tag == "LHand")
                {
                    LeftHand = trans[i];
                }
                if (RightHand == null && trans[i].tag == "RHand")
                {
                    RightHand = trans[i];
                }
                if (Chest == null && trans[i].tag == "Chest")
                {
                    Chest = trans[i];
                }
            }
        }
        // Only the first skinned renderer's material drives shine, tint and texture effects;
        // reading .material gives that renderer its own instance.
        SkinnedMeshRenderer renderer = GmObj.GetComponentInChildren<SkinnedMeshRenderer>();
        if (renderer != null)
        {
            objMaterial = renderer.material;
            normalTexture = objMaterial.mainTexture;
            m_CurTexture = normalTexture;
        }
        LoadTexture(GmObj, loader.usTextureID);
    }

    /// <summary>
    /// 怪物模型: 名字记波次, 未到波次或不开场显示(StartShow)先隐藏, 血条, AI, 目标为玩家
    /// </summary>
    private void InitMonsterModel(AsyncLoadGameCharacter loader)
    {
        // The wave id is stored as the object's name string; with no character loader it is 0.
        ushort usWaveID = loader != null ? loader.usWaveID : (ushort)0;
        gameObject.name = usWaveID.ToString();
        // Commander and battle types use the Boss layer, and all other monsters use the Monster
        // layer.
        gameObject.layer = LayerMask.NameToLayer(btType == (byte)eMonsterType.eMT_Commander || btType == (byte)eMonsterType.eMT_Battle ? "Boss" : "Monster");
        if (MonsterInfo != null)
        {
            SetAI(Single<CBehaviorTreeManager>.Instance.GetAI(MonsterInfo.usAIID));
        }
        // Only soldier, static soldier and tower types get a lifebar.
        if (btType == (byte)eMonsterType.eMT_Soilder || btType == (byte)eMonsterType.eMT_StaticSoilder || btType == (byte)eMonsterType.eMT_Tower)
        {
            if (Single<CSceneManager>.Instance.LifebarResource != null)
            {
                AttachLifeBar(Single<CSceneManager>.Instance.LifebarResource);
            }
        }
        Target = Single<CFighterManager>.Instance.Player;
        // Monsters of a later wave, or ones marked inactive, start hidden; MonsterUpdate skips
        // them until their GameObject is activated.
        if (usWaveID > 0 || (loader != null && !loader.bActive))
        {
            gameObject.SetActive(false);
        }
    }

    private void AttachLifeBar(CLifeBar resource)
    {
        // Each fighter gets its own instantiated bar, parented to the model at controller height,
        // or at Height × 2 without a controller.
        m_lifeBar = (CLifeBar)Object.Instantiate(resource);
        m_lifeBar.gameObject.SetActive(true);
        m_lifeBar.transform.parent = GetTransform;
        m_lifeBar.transform.localPosition = new Vector3(0f, Controller != null ? Controller.height : Height * 2f, 0f);
    }

    /// <summary>
    /// 武器, 神兵, 翅膀. 身体, 武器, 神兵和贴图由调用方按 LoadCount 计入总数; 翅膀在这里另计.
    /// </summary>
    private void LoadFashion(CFashionSkin skin, ushort usWingID)
    {
        if (skin == null)
        {
            return;
        }
        if (skin.usFashionRWeapon != 0)
        {
            // Both hands share usTextrueWeaponID; part names are "W" followed by the id.
            new AsyncLoadGameObject("W" + skin.usFashionRWeapon, OnLoadDonePlayerRightWeapon) { usTextureID = skin.usTextrueWeaponID }.StartLoading();
        }
        if (skin.usFashionLWeapon != 0)
        {
            new AsyncLoadGameObject("W" + skin.usFashionLWeapon, OnLoadDonePlayerLeftWeapon) { usTextureID = skin.usTextrueWeaponID }.StartLoading();
        }
        if (skin.usGodID != 0)
        {
            new AsyncLoadGameObject("W" + skin.usGodID, OnLoadDoneGod).StartLoading();
        }
        // The wing id is mapped to a model id, where 0 means no wing.
        ushort usWingModel = Single<WingUtility>.Instance.GetModelID(usWingID);
        if (usWingModel != 0)
        {
            // The wing is added to the total here: 2 units when it has a texture (model plus
            // texture), otherwise 1.
            Single<CSceneManager>.Instance.usResourceTotal += (ushort)(skin.usTextrueWingID != 0 ? 2 : 1);
            new AsyncLoadGameObject("W" + usWingModel, OnLoadDoneWing) { usTextureID = skin.usTextrueWingID }.StartLoading();
        }
    }

    /// <summary>
    /// 出战宠物: 每只一个战斗者, 放在玩家身后, 加入友方; 每只的模型另计加载进度
    /// </summary>
    private void LoadPets()
    {
        List<ushort> petList = Single<CAccountData>.Instance.currentPetID;
        for (int i = 0; i < petList.Count; i++)
        {
            // An id of 0 is an empty pet slot.
            if (petList[i] == 0)
            {
                continue;
            }
            CPetInfo info = Single<GameConfig>.Instance.GetPetInfo(petList[i]);
            if (info == null)
            {
                Debug.LogError("pet data is null:" + petList[i]);
                continue;
            }
            CFighter pet = new CFighter();
            pet.InitPet(info);
            pet.SetAI(Single<CBehaviorTreeManager>.Instance.GetAI(info.usAIID));
            m_TestPet.Add(pet);
            // The pet joins the friend list before its model loads; until then FriendUpdate's
            // CommonUpdate returns false, so it stays inert.
            Single<CFighterManager>.Instance.PushFriend(pet);
            Single<CSceneManager>.Instance.usResourceTotal++;
            AsyncLoadPets loader = new AsyncLoadPets("H" + info.usModelID, pet.LoadDoneCallBackForPet);
            // Spawns half a unit behind the player; for example, a player at the origin facing +z
            // gives (0, 0, -0.5).
            loader.Position = Position + GetTransform.rotation * Vector3.back * 0.5f;
            loader.m_iIndex = i;
            loader.StartLoading();
        }
    }
    #endregion

    #region 每帧更新
    public void PlayerUpdate()
    {
        if (!CommonUpdate())
        {
            return;
        }
        // 变身锁到时(技能 TransHero 的 LifeTime), 变回原形
        if (bIsTranform && !IsActionLock(eActionLock.eAL_HeroTransform))
        {
            // The transformation ends as soon as its lock has lapsed.
            EndTransform();
        }
        // The player's AI runs under either auto-fight lock unless eAL_AIBreak is active.
        if ((IsActionLock(eActionLock.eAL_AutoFight) || IsActionLock(eActionLock.eAL_SemiAutoFight)) && !IsActionLock(eActionLock.eAL_AIBreak))
        {
            RunAI();
        }
    }

    public void FriendUpdate()
    {
        if (CommonUpdate())
        {
            RunAI();
        }
    }

    public void MonsterUpdate()
    {
        // Hidden monsters skip everything, but their locks are timestamps and still expire
        // meanwhile.
        if (gameObject == null || !gameObject.activeSelf)
        {
            return;
        }
        if (CommonUpdate())
        {
            RunAI();
        }
        if (m_lifeBar != null)
        {
            // The bar is repositioned after movement and AI, so it follows this frame's final
            // position.
            m_lifeBar.SetPosition(this);
        }
    }

    /// <summary>
    /// 持续伤害, 技能, 移动, 属性时效, 材质效果. 没有模型时返回 false.
    /// </summary>
    private bool CommonUpdate()
    {
        if (gameObject == null)
        {
            return false;
        }
        // Periodic calculations run before the skill tick each frame.
        m_CalcManager.CalcUpdate(this);
        if (m_bSkillRunning && !m_SkillSeed.Update(this))
        {
            // When the seed reports finished, the skill's move direction is reset, so later plain
            // movement goes straight ahead.
            m_bSkillRunning = false;
            MoveDirection = Quaternion.identity;
        }
        // Iterating backwards keeps RemoveAt from skipping entries. GetAttribute already ignores
        // expired entries, so this pass only trims the list.
        for (int i = m_listTimedAttribute.Count - 1; i >= 0; i--)
        {
            if (Time.time > m_listTimedAttribute[i].fTimeup)
            {
                m_listTimedAttribute.RemoveAt(i);
            }
        }
        // EP that reaches 0 refills to Max as soon as no eAL_WeakState lock is active; for
        // example, a 3-second weak lock keeps EP at 0 for those 3 seconds.
        if (EP.Value == 0 && !IsActionLock(eActionLock.eAL_WeakState))
        {
            EP.Value = EP.Max;
        }
        MoveUpdate();
        MaterialUpdate();
        return true;
    }

    private void RunAI()
    {
        // AI stops when dead, hidden or without a tree; the input, ice and fossil locks also pause
        // it.
        if (m_AI == null || HP.Value == 0 || !gameObject.activeSelf)
        {
            return;
        }
        if (IsActionLock(eActionLock.eAL_AI_Input) || IsActionLock(eActionLock.eAL_Ice) || IsActionLock(eActionLock.eAL_Fossil))
        {
            return;
        }
        m_AI.Execute(this);
    }

    private void MoveUpdate()
    {
        // Frozen, fossilised or dead fighters neither turn nor move.
        if (Controller == null || HP.Value == 0 || IsActionLock(eActionLock.eAL_Ice) || IsActionLock(eActionLock.eAL_Fossil))
        {
            return;
        }
        if (AngleSpeed > 0f)
        {
            // The factor is deltaTime × AngleSpeed; for example, 0.02 × 10 turns 20% of the
            // remaining angle per frame.
            GetTransform.rotation = Quaternion.Slerp(GetTransform.rotation, TargetDirect, Time.deltaTime * AngleSpeed);
        }
        // Movement requires an active eAL_Move lock. Without one, knockback is cancelled and speed
        // is zeroed, except while being hit or casting.
        if (!IsActionLock(eActionLock.eAL_Move))
        {
            m_bMoveTo = false;
            if (!IsActionLock(eActionLock.eAL_BeAttack) && !m_bSkillRunning)
            {
                MoveSpeed = 0f;
            }
            return;
        }
        if (m_bMoveTo)
        {
            // 击退: 直线移向 SetMoveTo 的目标点, 到达即停
            Vector3 vOffset = m_vMoveTo - Position;
            vOffset.y = 0f;
            float fStep = MoveSpeed * Time.deltaTime;
            // For example, with 0.3 remaining, speed 5 and deltaTime 0.1, the step is 0.5 ≥ 0.3,
            // so it moves the rest and ends. Zero speed jumps to the target in one frame.
            if (vOffset.magnitude <= fStep || MoveSpeed <= 0f)
            {
                Controller.Move(vOffset);
                m_bMoveTo = false;
                // Clearing the Move lock on arrival also zeroes MoveSpeed on the next frame,
                // unless being hit or casting.
                ClearLock(eActionLock.eAL_Move);
            }
            else
            {
                Controller.Move(vOffset.normalized * fStep);
            }
            return;
        }
        // 非玩家一方的冲锋技能由 CSkillSeed.RushUpdate 自己移动
        if (m_bSkillRunning && !bIsMainRole && m_SkillSeed.CurrentCfg != null && m_SkillSeed.CurrentCfg.Offset != null && m_SkillSeed.CurrentCfg.Offset.fSpeed > 0f)
        {
            // The seed moves these fighters itself, so moving here would apply the motion twice.
            return;
        }
        if (MoveSpeed > 0f)
        {
            // Moves along facing × MoveDirection × forward at MoveSpeed units per second;
            // Controller.Move applies collision.
            Controller.Move(GetTransform.rotation * MoveDirection * Vector3.forward * MoveSpeed * Time.deltaTime);
        }
    }

    private void MaterialUpdate()
    {
        if (objMaterial == null)
        {
            return;
        }
        // Once the shine locker expires, the light power saved in SetMaterialEffect is restored,
        // one time only.
        if (m_bShine && RealTimeup_Shine.IsTimeup)
        {
            m_bShine = false;
            objMaterial.SetFloat(GetMaterialProperty(eMaterialEffect.eME_LightPower), m_fLightPower);
        }
        Texture texture = normalTexture;
        // Ice takes priority over fossil; each applies only if the manager supplies that texture.
        if (IsActionLock(eActionLock.eAL_Ice) && Single<CFighterManager>.Instance.iceTexture != null)
        {
            texture = Single<CFighterManager>.Instance.iceTexture;
        }
        else if (IsActionLock(eActionLock.eAL_Fossil) && Single<CFighterManager>.Instance.fossilTexture != null)
        {
            texture = Single<CFighterManager>.Instance.fossilTexture;
        }
        if (texture != m_CurTexture)
        {
            m_CurTexture = texture;
            objMaterial.mainTexture = texture;
        }
        // The color is rewritten every frame, so tint or alpha set elsewhere lasts only while the
        // matching lock is active. ChangeColor without ChangeAlpha keeps matColor's own alpha.
        Color color = IsActionLock(eActionLock.eAL_ChangeColor) ? matColor : Color.white;
        if (IsActionLock(eActionLock.eAL_ChangeAlpha))
        {
            color.a = bIsHide ? 0f : fAlpha;
        }
        objMaterial.color = color;
        if (m_fWeaponTrainTimeup > 0f && Time.time > m_fWeaponTrainTimeup)
        {
            m_fWeaponTrainTimeup = 0f;
            ShowWeaponTrain(false);
        }
    }
    #endregion

    #region 动作锁
    /// <summary>
    /// 锁定 fTime 秒(覆盖原有的锁)
    /// </summary>
    public void ActionLock(eActionLock eLock, float fTime)
    {
        // The guard makes a float.MaxValue duration mean "until cleared". A duration of 0 expires
        // at once, because IsActionLock uses a strict comparison.
        m_fLockArray[(int)eLock] = fTime >= float.MaxValue - Time.time ? float.MaxValue : Time.time + fTime;
    }

    /// <summary>
    /// 在现有锁的基础上延长 fTime 秒
    /// </summary>
    public void AddActionLock(eActionLock eLock, float fTime)
    {
        // This extends from the later of the current expiry and now; for example, a lock ending at
        // 12 at time 10, plus 3, ends at 15, while an expired lock ending at 5 ends at 13.
        float fStart = Mathf.Max(m_fLockArray[(int)eLock], Time.time);
        m_fLockArray[(int)eLock] = fStart + fTime;
    }

    public bool IsActionLock(eActionLock eLock)
    {
        // A lock whose stamp equals Time.time already counts as expired.
        return m_fLockArray[(int)eLock] > Time.time;
    }

    public void ClearLock(eActionLock eLock)
    {
        m_fLockArray[(int)eLock] = 0f;
    }

    /// <summary>
    /// 死亡表现(或召唤物存在)fTime 秒后由管理器移除
    /// </summary>
    public void SetDeadTime(float fTime)
    {
        // This overwrites any earlier deadline rather than taking the sooner one.
        LifeTimeup = Time.time + fTime;
    }
    #endregion

    #region 动作
    /// <summary>
    /// 播放动作, 返回锁定时间: fLockTime 小于0时为动作长度/速度. bLoop 的动作(待机, 跑, 死亡)保持不变, 其他动作播完回到待机.
    /// </summary>
    public float PlayAction(string ActionName, float fSpeed = 1f, float fLockTime = -1f, bool bLoop = false)
    {
        if (gameObject == null)
        {
            // Without a model, an Animation component or the clip, this still returns a usable
            // lock length: the given time, or 0.
            return fLockTime < 0f ? 0f : fLockTime;
        }
        Animation anim = gameObject.GetComponent<Animation>();
        if (anim == null)
        {
            return fLockTime < 0f ? 0f : fLockTime;
        }
        AnimationState state = anim[ActionName];
        if (state == null)
        {
            return fLockTime < 0f ? 0f : fLockTime;
        }
        state.speed = fSpeed;
        if (bLoop)
        {
            // Looping actions cross-fade only if not already playing, so repeated calls every
            // frame do not restart them.
            if (!anim.IsPlaying(ActionName))
            {
                anim.CrossFade(ActionName);
            }
        }
        else
        {
            // Other actions stop everything, play from the start, and queue Idle to follow.
            anim.Stop();
            anim.Play(ActionName);
            anim.PlayQueued("Idle");
        }
        if (fLockTime < 0f)
        {
            float fLength = state.clip != null ? state.length : 0f;
            // For example, a 1.2-second clip at speed 2 locks for 0.6 seconds; a speed of 0 or
            // below uses the raw length.
            fLockTime = fSpeed > 0f ? fLength / fSpeed : fLength;
        }
        return fLockTime;
    }

    public void PlayIdle()
    {
        PlayAction("Idle", 1f, -1f, true);
    }

    /// <summary>
    /// 停止移动
    /// </summary>
    public void Stop()
    {
        MoveSpeed = 0f;
        m_bMoveTo = false;
        // Clearing the Move lock also cancels any knockback in progress.
        ClearLock(eActionLock.eAL_Move);
    }

    /// <summary>
    /// 停止移动和正在放的技能(连同技能特效)
    /// </summary>
    public void StopAll()
    {
        Stop();
        StopSkillParticle();
        // The seed is no longer ticked, so the skill ends without its normal finish.
        m_bSkillRunning = false;
        MoveDirection = Quaternion.identity;
    }

    /// <summary>
    /// 摇杆松开: 停下并回到待机
    /// </summary>
    public void JoyStop()
    {
        Stop();
        if (gameObject != null)
        {
            Animation anim = gameObject.GetComponent<Animation>();
            // Only a running animation is swapped for idle, so attacks continue when the stick is
            // released.
            if (anim != null && anim.IsPlaying("Run"))
            {
                PlayIdle();
            }
        }
    }

    /// <summary>
    /// 面向某点(水平方向)
    /// </summary>
    public void SetDirect(Vector3 vPos)
    {
        Vector3 vDir = vPos - Position;
        vDir.y = 0f;
        // A horizontal distance under 0.01 is ignored, since LookRotation of a near-zero vector
        // has no usable direction.
        if (vDir.sqrMagnitude < 0.0001f)
        {
            return;
        }
        SetDirect(Quaternion.LookRotation(vDir));
    }

    /// <summary>
    /// 设定朝向; 没有转身速度时立即转过去, 否则每帧按 AngleSpeed 转
    /// </summary>
    public void SetDirect(Quaternion qDirect)
    {
        TargetDirect = qDirect;
        // With AngleSpeed 0 the turn is instant; otherwise MoveUpdate turns toward TargetDirect
        // over several frames.
        if (AngleSpeed <= 0f && gameObject != null)
        {
            GetTransform.rotation = qDirect;
        }
    }

    /// <summary>
    /// 模型立即看向某点(水平方向)
    /// </summary>
    public void SetLookAt(Vector3 vPos)
    {
        if (gameObject == null)
        {
            return;
        }
        // This leaves TargetDirect unchanged, so with AngleSpeed above 0, MoveUpdate turns the
        // model back toward the old TargetDirect.
        GetTransform.LookAt(new Vector3(vPos.x, GetTransform.position.y, vPos.z));
    }

    /// <summary>
    /// 被击退到 vPos, 在 fTime 内移动(速度由调用方设定)
    /// </summary>
    public void SetMoveTo(Vector3 vPos, float fTime)
    {
        m_vMoveTo = vPos;
        m_bMoveTo = true;
        // MoveSpeed is not set here: with 0 the fighter snaps in one frame, and if the lock
        // expires before arrival, MoveUpdate drops the knockback.
        ActionLock(eActionLock.eAL_Move, fTime);
    }

    /// <summary>
    /// 攻击者是否在 target 背后(与其背面方向夹角小于 fAngle)
    /// </summary>
    public bool IsTargetBack(CFighter target, float fAngle)
    {
        if (target == null || target.gameObject == null || gameObject == null)
        {
            return false;
        }
        Vector3 vDir = Position - target.Position;
        vDir.y = 0f;
        // For example, with the target facing +z and the attacker directly behind, the angle is
        // 180, which is above 180 - 60 = 120, so true; beside the target, at 90°, it is false.
        return Vector3.Angle(target.GetTransform.forward, vDir) > 180f - fAngle;
    }

    /// <summary>
    /// 材质特效, 如受击发光(与 RealTimeup_Shine 一起, 到时恢复)
    /// </summary>
    public void SetMaterialEffect(eMaterialEffect eEffect, float fValue)
    {
        if (objMaterial == null)
        {
            return;
        }
        string property = GetMaterialProperty(eEffect);
        // Only the first change stores the original value, so repeated hits while shining still
        // restore the true original; the restore depends on RealTimeup_Shine being set.
        if (eEffect == eMaterialEffect.eME_LightPower && !m_bShine)
        {
            m_fLightPower = objMaterial.GetFloat(property);
            m_bShine = true;
        }
        objMaterial.SetFloat(property, fValue);
    }

    private static string GetMaterialProperty(eMaterialEffect eEffect)
    {
        // The name is built from the enum name, for example eME_LightPower becomes "_LightPower".
        return "_" + eEffect.ToString().Replace("eME_", string.Empty);
    }

    /// <summary>
    /// 武器拖尾显示 fTime 秒(手上名字含 Trail 的子物体)
    /// </summary>
    public void SetWeaponTrain(float fTime)
    {
        m_fWeaponTrainTimeup = Time.time + fTime;
        ShowWeaponTrain(true);
    }

    private void ShowWeaponTrain(bool bShow)
    {
        Transform[] hands = new Transform[] { LeftHand, RightHand };
        for (int i = 0; i < hands.Length; i++)
        {
            if (hands[i] == null)
            {
                continue;
            }
            // Passing true includes inactive children, so hidden trails can be found and shown.
            Transform[] trans = hands[i].GetComponentsInChildren<Transform>(true);
            for (int j = 0; j < trans.Length; j++)
            {
                if (trans[j].name.Contains("Trail"))
                {
                    trans[j].gameObject.SetActive(bShow);
                }
            }
        }
    }
    #endregion

    #region 属性
    public float GetAttribute(eAttribute eAttr)
    {
        float fValue = m_fAttributeArray[(int)eAttr];
        float fPercent = 0f;
        for (int i = 0; i < m_listTimedAttribute.Count; i++)
        {
            CTimedAttribute item = m_listTimedAttribute[i];
            if (item.Key != eAttr || Time.time > item.fTimeup)
            {
                continue;
            }
            if (item.bPercent)
            {
                fPercent += item.fValue;
            }
            else
            {
                fValue += item.fValue;
            }
        }
        // Percent bonuses scale the base plus flat bonuses; for example, base 100, flat +20 and
        // percents 0.1 and 0.05 give 120 × 1.15 = 138.
        return fValue * (1f + fPercent);
    }

    public void SetAttribute(eAttribute eAttr, float fValue)
    {
        // Only the base value changes; the HP, EP and XP maxima are not recomputed.
        m_fAttributeArray[(int)eAttr] = fValue;
    }

    /// <summary>
    /// 限时加值
    /// </summary>
    public void SetAttributeExtra(eAttribute eAttr, float fValue, float fLifeTime)
    {
        // Entries stack: several live entries for the same attribute all apply.
        m_listTimedAttribute.Add(new CTimedAttribute { Key = eAttr, fValue = fValue, bPercent = false, fTimeup = Time.time + fLifeTime });
    }

    /// <summary>
    /// 限时按比例加成(fValue 为比例, 0.1 即 10%)
    /// </summary>
    public void SetAttributePercent(eAttribute eAttr, float fValue, float fLifeTime)
    {
        m_listTimedAttribute.Add(new CTimedAttribute { Key = eAttr, fValue = fValue, bPercent = true, fTimeup = Time.time + fLifeTime });
    }

    /// <summary>
    /// 伤害结算: 攻击减护甲, 伤害加成与减免, 元素强化与抗性, 暴击, 格挡, PVP 放大与减免.
    /// 比例类属性以万分之一为单位. bCrit 返回是否暴击, iElementHurt 记元素伤害, bIsPrry 记是否被格挡.
    /// </summary>
    public float DamageFormula(CSkillConfig.CFormula formula, ushort usFormulaID, CFighter Enemy, out bool bCrit)
    {
        // The outputs are cleared before the null check, so an early return still leaves them
        // reset.
        bCrit = false;
        bIsPrry = false;
        iElementHurt = 0;
        if (formula == null || Enemy == null)
        {
            return 0f;
        }
        // For example, Attack 1000 with AddATKR 0.2 and AddATK 50 gives 1250.
        float fAttack = GetAttribute(eAttribute.eAT_Attack) * (1f + formula.AddATKR) + formula.AddATK;
        // For example, enemy armor 600 minus 100 armor ignore gives 500; the result never drops
        // below 0.
        float fArmor = Mathf.Max(0f, Enemy.GetAttribute(eAttribute.eAT_Armor) - GetAttribute(eAttribute.eAT_IgnoreArmorValue) - formula.AddIAV + formula.AddAR);
        // 护甲最多抵掉九成攻击
        float fHurt = Mathf.Max(fAttack * 0.1f, fAttack - fArmor);
        // Continuing the example, 1250 - 500 = 750 is above the 10% floor of 125; a DamageRate of
        // 2000 makes it 900.
        fHurt *= 1f + (GetAttribute(eAttribute.eAT_DamageRate) + formula.AddDMR) / 10000f;
        // A DamageReduction of 1000 gives 900 × 0.9 = 810; reductions of 10000 or more reach 0.
        fHurt *= Mathf.Max(0f, 1f - (Enemy.GetAttribute(eAttribute.eAT_DamageReduction) + formula.AddDR) / 10000f);

        // Each element is enhancement minus resistance, floored at 0, then summed. This part
        // ignores armor, rates, crit and block.
        float fElement = Mathf.Max(0f, GetAttribute(eAttribute.eAT_FireEnhancement) + formula.AddFE - Enemy.GetAttribute(eAttribute.eAT_FireResist) - formula.AddFR)
            + Mathf.Max(0f, GetAttribute(eAttribute.eAT_IceEnhancement) + formula.AddIE - Enemy.GetAttribute(eAttribute.eAT_IceResist) - formula.AddIR)
            + Mathf.Max(0f, GetAttribute(eAttribute.eAT_LightEnhancement) + formula.AddLE - Enemy.GetAttribute(eAttribute.eAT_LightResist) - formula.AddLR);

        // For example, CritValue 3000 minus Tenacity 1000 gives a 0.2 chance; a negative rate
        // never crits.
        float fCritRate = (GetAttribute(eAttribute.eAT_CritValue) + formula.AddCRV - Enemy.GetAttribute(eAttribute.eAT_Tenacity) - formula.AddTD) / 10000f;
        if (UnityEngine.Random.Range(0f, 1f) < fCritRate)
        {
            bCrit = true;
            // The base multiplier is 1.5 plus the net crit damage, never below 1; for example,
            // CritDamage 5000 with no resist gives 2.0.
            fHurt *= Mathf.Max(1f, 1.5f + (GetAttribute(eAttribute.eAT_CritDamage) + formula.AddCRD - Enemy.GetAttribute(eAttribute.eAT_CritResist) - formula.AddCR) / 10000f);
        }
        float fBlockRate = (Enemy.GetAttribute(eAttribute.eAT_Block) - formula.AddBL) / 10000f;
        if (UnityEngine.Random.Range(0f, 1f) < fBlockRate)
        {
            bIsPrry = true;
            // Block halves only the physical part and can combine with a crit.
            fHurt *= 0.5f;
        }
        if (Single<CSceneManager>.Instance.IsPvP() || Single<CSceneManager>.Instance.IsArena())
        {
            // For example, amplify 500 against reduction 1500 gives 0.9, which scales both the
            // physical and elemental parts.
            float fPvP = 1f + (GetAttribute(eAttribute.eAT_PVPAmlifyDamage) - Enemy.GetAttribute(eAttribute.eAT_PVPDamageReduction)) / 10000f;
            fHurt *= Mathf.Max(0f, fPvP);
            fElement *= Mathf.Max(0f, fPvP);
        }
        iElementHurt = (int)fElement;
        // Every successful calculation deals at least 1.
        return Mathf.Max(1f, fHurt + fElement);
    }

    /// <summary>
    /// 加入持续伤害等逐次结算
    /// </summary>
    public void PushCalc(CCCalcSeed seed)
    {
        m_CalcManager.PushCalc(seed);
    }
    #endregion

    #region 技能
    /// <summary>
    /// 释放技能: 被控, 输入锁定, 冷却中或能量不足时失败. 连续按同一技能在有效时间内改放其连段技能.
    /// </summary>
    public bool DoSkill(ushort usSkillID)
    {
        if (gameObject == null || HP.Value == 0)
        {
            return false;
        }
        if (IsActionLock(eActionLock.eAL_Ice) || IsActionLock(eActionLock.eAL_Fossil) || IsActionLock(eActionLock.eAL_WeakState))
        {
            return false;
        }
        // For example, if skill 101 chains to 102: pressing 101 casts 101, and pressing 101 again
        // within the window casts 102.
        if (usSkillID == m_usShiftFromID && m_usShiftSkillID != 0 && Time.time < m_fShiftTimeup)
        {
            usSkillID = m_usShiftSkillID;
        }
        CSkillConfig cfg = Single<CSkillManager>.Instance.GetConfig(usSkillID);
        if (cfg == null)
        {
            return false;
        }
        // Special-type skills ignore the input and attack locks.
        if (!cfg.bIsSpecialType && (IsActionLock(eActionLock.eAL_AI_Input) || IsActionLock(eActionLock.eAL_Attack)))
        {
            return false;
        }
        CSkillItem item;
        if (!m_dicSkillItem.TryGetValue(usSkillID, out item))
        {
            item = new CSkillItem(cfg);
            m_dicSkillItem.Add(usSkillID, item);
        }
        if (Time.time < item.fCDTimeup)
        {
            return false;
        }
        // XP is deducted only here, after every other check has passed, so failed casts cost
        // nothing.
        if (cfg.iCostXP > 0)
        {
            if (XP.Value < cfg.iCostXP)
            {
                return false;
            }
            XP.Modify(-cfg.iCostXP);
        }
        if (m_bSkillRunning)
        {
            // Interrupting a running skill clears its particles before the seed is re-initialised.
            m_SkillSeed.ClearParticle();
        }
        // 连段: 记下本技能的下一段, 在有效时间内再按本技能即放下一段
        if (cfg.usShiftSkillID != 0)
        {
            // While following a chain, the original source id is kept, so pressing 101 keeps
            // stepping 102, then 103, if 102 chains onward.
            m_usShiftFromID = (usSkillID == m_usShiftSkillID) ? m_usShiftFromID : usSkillID;
            m_usShiftSkillID = cfg.usShiftSkillID;
            m_fShiftTimeup = Time.time + cfg.fShiftVaildTime;
        }
        else
        {
            // Any skill without a follow-up breaks the current chain.
            m_usShiftFromID = 0;
            m_usShiftSkillID = 0;
        }
        CurrentSkillID = usSkillID;
        m_SkillSeed.Init(item);
        m_bSkillRunning = true;
        // 玩家放出的技能在战斗界面的按钮上显示冷却
        if (m_eType == eFighterType.eFT_Player && cfg.fCoolDown > 0f && GameWindow.Instance != null)
        {
            // Only the player's casts update the skill button cooldown.
            GameWindow.Instance.OnSkillCoolDown(usSkillID, cfg.fCoolDown);
        }
        return true;
    }

    public bool IsSkillReady(ushort usSkillID)
    {
        CSkillItem item;
        if (m_dicSkillItem.TryGetValue(usSkillID, out item))
        {
            return Time.time >= item.fCDTimeup;
        }
        // A skill never cast yet is ready whenever its config exists.
        return Single<CSkillManager>.Instance.GetConfig(usSkillID) != null;
    }

    public void ResetSkillCD()
    {
        foreach (KeyValuePair<ushort, CSkillItem> pair in m_dicSkillItem)
        {
            pair.Value.fCDTimeup = 0f;
        }
        // This clears every per-skill stamp and the shared common cooldown.
        SkillCommCD.LockTime = 0f;
    }

    /// <summary>
    /// 停掉正在放的技能的特效
    /// </summary>
    public void StopSkillParticle()
    {
        m_SkillSeed.ClearParticle();
    }

    /// <summary>
    /// 变身技能的特效, 变身结束时清掉
    /// </summary>
    public void PushInTransParticleList(ParticleScript particle)
    {
        m_listTransParticle.Add(particle);
    }

    public void ClearParticle()
    {
        for (int i = 0; i < m_listTransParticle.Count; i++)
        {
            if (m_listTransParticle[i] != null)
            {
                // SetTimeup is called on every live particle, and then the list is emptied, even
                // for entries that were null.
                m_listTransParticle[i].SetTimeup();
            }
        }
        m_listTransParticle.Clear();
    }
    #endregion

    #region 变身
    /// <summary>
    /// 变成英雄 usHeroID: 换上预先加载好的英雄模型(H+模型ID)
    /// </summary>
    public void HeroTransform(ushort usHeroID)
    {
        CHeroInfo info = Single<GameConfig>.Instance.GetHeroInfo(usHeroID);
        if (info == null || gameObject == null)
        {
            return;
        }
        // The model must already be loaded by the scene; nothing is loaded here, and a missing
        // model aborts with no change.
        GameObject model = Single<CSceneManager>.Instance.GetModel(info.usModleID);
        if (model == null)
        {
            return;
        }
        // The originals are saved only on the first transformation. A second one hides the current
        // form but keeps the first originals, so EndTransform always returns to the real model.
        if (!bIsTranform)
        {
            m_goOriginal = gameObject;
            m_OriginalController = Controller;
            m_OriginalHeroInfo = HeroInfo;
        }
        else
        {
            gameObject.SetActive(false);
        }
        model.transform.position = m_goOriginal.transform.position;
        model.transform.rotation = m_goOriginal.transform.rotation;
        model.SetActive(true);
        model.layer = m_goOriginal.layer;
        m_goOriginal.SetActive(false);
        gameObject = model;
        Controller = model.GetComponent<CharacterController>();
        HeroInfo = info;
        bIsTranform = true;
        m_tranHeroID = usHeroID;
        if (m_eType == eFighterType.eFT_Player)
        {
            // Only the player's transformations are counted by the scene.
            Single<CSceneManager>.Instance.AddTransCount();
        }
    }

    /// <summary>
    /// 变身结束: 换回原模型, 去掉变身时的属性加成
    /// </summary>
    public void EndTransform()
    {
        // For each pair, this removes the first timed entry with the same key and an exactly equal
        // value. It runs even when not transformed, and the dictionary is always cleared.
        foreach (KeyValuePair<eAttribute, float> pair in TransExtraAttributeDic)
        {
            for (int i = 0; i < m_listTimedAttribute.Count; i++)
            {
                if (m_listTimedAttribute[i].Key == pair.Key && m_listTimedAttribute[i].fValue == pair.Value)
                {
                    m_listTimedAttribute.RemoveAt(i);
                    break;
                }
            }
        }
        TransExtraAttributeDic.Clear();
        if (!bIsTranform)
        {
            return;
        }
        bIsTranform = false;
        m_tranHeroID = 0;
        // Without a saved original, only the flags are reset.
        if (m_goOriginal == null)
        {
            return;
        }
        if (gameObject != null)
        {
            // The original reappears where the transformed model stands.
            m_goOriginal.transform.position = gameObject.transform.position;
            m_goOriginal.transform.rotation = gameObject.transform.rotation;
            gameObject.SetActive(false);
        }
        m_goOriginal.SetActive(true);
        gameObject = m_goOriginal;
        Controller = m_OriginalController;
        HeroInfo = m_OriginalHeroInfo;
        m_goOriginal = null;
    }
    #endregion

    #region 人工智能
    public void SetAI(SBehaviorTreeBase ai)
    {
        // Switching trees resets the status, switches, node index and every timer, so no state
        // carries over.
        m_AI = ai;
        AIStatus = 0;
        AISwitcher = 0;
        NodeIndex = 0;
        for (int i = 0; i < AITimerArray.Length; i++)
        {
            AITimerArray[i] = 0f;
        }
    }

    /// <summary>
    /// 自动战斗: 用 ActivityAI.txt 中本场景类型的己方AI(按职业)
    /// </summary>
    public void AutoPlay(byte btHeroType)
    {
        CAIData aiData = Single<GameConfig>.Instance.GetAIData(Single<CSceneManager>.Instance.m_SceneData.type);
        ushort usAIID;
        // With no entry for this scene and hero type, the error is logged and the AI and lock are
        // left unchanged.
        if (aiData == null || aiData.FriendAIDic == null || !aiData.FriendAIDic.TryGetValue(btHeroType, out usAIID))
        {
            Debug.LogError("AutoPlay AI not found, scene type: " + Single<CSceneManager>.Instance.m_SceneData.type + " hero type: " + btHeroType);
            return;
        }
        SetAI(Single<CBehaviorTreeManager>.Instance.GetAI(usAIID));
        // A lock of float.MaxValue keeps auto-fight on until CloseAutoPlay clears it.
        ActionLock(eActionLock.eAL_AutoFight, float.MaxValue);
    }

    public void CloseAutoPlay()
    {
        ClearLock(eActionLock.eAL_AutoFight);
        // The AI stays assigned; PlayerUpdate simply stops running it once no auto lock is active.
        Stop();
    }

    public void CloseSemiAutoPlay()
    {
        // Unlike CloseAutoPlay, this does not stop movement.
        ClearLock(eActionLock.eAL_SemiAutoFight);
    }
    #endregion
}
