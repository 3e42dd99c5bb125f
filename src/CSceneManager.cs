/*
 * Handles scene switching. StartLoading can first load an empty placeholder scene, whose callback
 * clears the per-scene pools and loads the target scene. That scene's callback then starts
 * asynchronous loads of music, characters, NPCs, particles, drops and life bars. Loads raise
 * usResourceTotal as they are started, and each completion callback stores its asset in a pool or
 * field and calls AddCurrentResource. That method updates the loading window and, when the two
 * counters meet, either sends the pending packet or switches the UI into play. The class also
 * keeps per-fight statistics and arena and friend data, classifies the loaded scene by id or type,
 * and plays pooled sounds and particles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 负责资源的加载,场景内怪物 英雄 NPC属性的设置
/// </summary>
public partial class CSceneManager : CTimerCallManager
{
    /// <summary>
    /// Returns Single&lt;CSceneManager&gt;.Instance; code inside this class also reaches its own
    /// state that way, as AddCurrentResource does with bTrigger.
    /// </summary>
    public static CSceneManager Instance { get { return Single<CSceneManager>.Instance; } }
    /// <summary>
    /// Packet passed to StartLoading. When it is set at completion, AddCurrentResource sends it to
    /// the server instead of entering play, then clears it so it is sent only once.
    /// </summary>
    private CMsgPacket MsgPacket;
    /// <summary>
    /// Number of load units expected for the current switch. It is raised as loads are started and
    /// compared for exact equality with usCurrentResource.
    /// </summary>
    public ushort usResourceTotal;
    /// <summary>
    /// Units reported so far by load callbacks; StartLoading resets it to 0.
    /// </summary>
    private ushort usCurrentResource;
    public bool isOpenStory = false;
    //是否收到关闭CG的消息
    public bool bTrigger = false;
    public CChapterInfo.CMapPoint.CScene selectScene = null;


    //进出门声音
    public AudioClip ActionAudioClip;
    
    //血条
    public CLifeBar LifebarResource;

    //好友血条
    public CLifeBar FriendLifebarResource;

    public GameObject RingOnFoots;
    public GameObject EnemySign;
    public GameObject RoadSign;
    public GameObject m_goMagicArray;
    public GameObject RoadShineSign;
    public ParticleScript ptExitMark;

    /// <summary>
    /// Per-scene asset pools keyed by the numeric id parsed from each asset's name.
    /// LoadEmptySceneDone empties them before the next scene's assets arrive.
    /// </summary>
    private ComponentPool<ushort, DropItems> DropsPool = new ComponentPool<ushort, DropItems>();
    private GameObjectPool<ushort> ModelPool = new GameObjectPool<ushort>();
    private ComponentPool<ushort, ParticleScript> ParticlePool = new ComponentPool<ushort, ParticleScript>();
    private Dictionary<ushort, AudioClip> AudioPool = new Dictionary<ushort, AudioClip>();
    private ComponentPool<ushort, CityParticle> CityParticlePool = new ComponentPool<ushort, CityParticle>();
    private ComponentPool<ushort, CLifeBar> LifePool = new ComponentPool<ushort, CLifeBar>();
    public Dictionary<eStarCondition, ushort[]> curStarCondition;
    public CSceneData m_SceneData;

    //记录玩家信息
    private CArenaMember m_PlayerInfo = null;

    //对手信息存储
    public Dictionary<uint, CArenaMember> m_OpponentDic = null;

    //好友信息
    public Dictionary<uint, CArenaMember> m_FriendDic = null;

    //好友是否阵亡
    public Dictionary<uint, uint> m_InviteFriendDic = new Dictionary<uint, uint>();

    /// <summary>
    /// Index into m_SceneData.AreaList used for the exit position, the area settings and the
    /// player's spawn point and facing.
    /// </summary>
    private ushort usCurrentAreaIndex = 0;
    private ushort usNextAreaIndex;
    private ushort usCurrentWaveIndex;
    private ushort usCurrentEnemyCount;
    private ushort usTotalEnemyCount;
    private ushort usCurrentEventIndex = 0;
    private ushort usCurrentTriggerIndex = 0;
    private ushort usCurrentMonsterTriggerNumber = 0;

    public Dictionary<uint, ushort> BackStabKill = new Dictionary<uint, ushort>();
    public Dictionary<uint, ushort> DownAssigned = new Dictionary<uint, ushort>();
    public Dictionary<ushort, ushort> skillKillCount = new Dictionary<ushort, ushort>(); //按照技能id区分的击杀数
    private GameObject sceneAction;
    private string Actionname;

    public CSkillConfig.CCameraSetting CurCameraSetting;
    private byte ucStarNum = 0;   //星级
    private byte ucUINum = 0;    //难度

    float fDistance;
    private Vector3 vTriggerPos = Vector3.zero;
    private Vector3 vTargetPos = Vector3.zero;
    public Dictionary<ushort, ushort> skillHit = new Dictionary<ushort, ushort>(); //按照技能id区分的命中数
    public Dictionary<uint, ushort> killMonster = new Dictionary<uint, ushort>(); //按照唯一id区分的击杀数
    private ushort usParticleID;
    private ushort usStoryID;
    private float fCameraTime;
    public float FlagTime = 0;
    private float fSpeed;
    public eCampaignType m_eCampaignType = eCampaignType.eCT_ECTYPE;
    float fTimeScale;
    //计算距离及位置
    private float XLength;
    private float hightOff;
    private float ZWidth;
    private Quaternion rotate;

    private CFighter fighterTarget;
    public eRobFightType robFightType;
    public eRobResultType robResultType;
    public uint GetExpNum;
    public uint KillEnemyNum;
    public ushort m_ResurrectCount;
    private Vector3 TempStoryParticlePos;
    private TimeDelayer timeCamera;
    public int curHP;
    public CTimeLocker freshTimeLocker = new CTimeLocker();
    private Dictionary<ushort, ushort> EventDic = new Dictionary<ushort, ushort>();
    private Dictionary<ushort, ushort> GetAwardDic = new Dictionary<ushort, ushort>();
    public Dictionary<int, Dictionary<int, Dictionary<int, CMonster>>> WaveDic = new Dictionary<int, Dictionary<int, Dictionary<int, CMonster>>>();
    
    public CSceneManager()
    {
    }
    /// <summary>
    /// Returns the pooled city particle for an id; unlike GetParticle it does not activate the
    /// object.
    /// </summary>
    public CityParticle GetCityParticle(ushort id)
    {
        return CityParticlePool.GetGameObject(id);
    }
    /// <summary>
    /// Particles are pooled inactive by LoadParticleDone, so the fetched object is activated here.
    /// A null result for an unknown id is passed straight through.
    /// </summary>
    public ParticleScript GetParticle(ushort id)
    {
        ParticleScript ps = ParticlePool.GetGameObject(id);

        if (ps != null) ps.gameObject.SetActive(true);
        return ps;
    }

    public GameObject GetModel(ushort id)
    {
        return ModelPool.GetGameObject(id);
       
    }
    /// <summary>
    /// Deactivates the model before pooling, so models stored by LoadTransHeroDone and fetched
    /// later with GetModel start hidden.
    /// </summary>
    public void PushHeroModelIn(ushort id,GameObject obj)
    {
        obj.SetActive(false);
        ModelPool.PushGameObject(id, obj);
    }
    public DropItems GetDrops(ushort id)
    {
        return DropsPool.GetGameObject(id);
    }
    /// <summary>
    /// Plays the current stage clip on loop, and only when the music option is on and
    /// LoadbackgroundAudioDone has set a clip.
    /// </summary>
    public void PlayerBackgroundSound()
    {
        if (!Single<CAccountData>.Instance.isSystem[(int)sysType.sysMUSIC])
        {
            return;
        }
        if (GameMain.Instance.GameStageAudioSourceComp.clip != null)
        {
            GameMain.Instance.GameStageAudioSourceComp.loop = true;
            GameMain.Instance.GameStageAudioSourceComp.Play();
        }
        
    }

    /// <summary>
    /// Acts only when the music option is off and a clip is set. It stops playback, destroys the
    /// clip asset through DestroyImmediate with asset destruction allowed, and clears the
    /// reference.
    /// </summary>
    public void StopBackgroundSound()
    {
        if (!Single<CAccountData>.Instance.isSystem[(int)sysType.sysMUSIC] && GameMain.Instance.GameStageAudioSourceComp.clip != null)
        {
            GameMain.Instance.GameStageAudioSourceComp.Stop();

            UnityEngine.Object.DestroyImmediate(GameMain.Instance.GameStageAudioSourceComp.clip,true);

            GameMain.Instance.GameStageAudioSourceComp.clip = null;
        }
    }


    /// <summary>
    /// Looks first in AsynAudio and falls back to AudioPool, which LoadAudioDone fills. An error is
    /// logged only when neither holds the id, and nothing plays when the sound option is off.
    /// </summary>
    public void PlaySound(ushort id)
    {
        if (!Single<CAccountData>.Instance.isSystem[(int)sysType.sysSOUND])
        {
            return;
        }
        AudioClip clip = AsynAudio.Find(id);
        if (clip != null)
        {
            GameMain.Instance.audio.PlayOneShot(clip);
        }
        else {
            if (AudioPool.TryGetValue(id, out clip))
            {
                GameMain.Instance.audio.PlayOneShot(clip);
            }
            if (clip == null)
            {
                Debug.LogError("Clip is none" + id);
            }
        }
        
        return;
    }
    /// <summary>
    /// Uses only AudioPool and scales by volume; an id missing from the pool is skipped without any
    /// log.
    /// </summary>
    public void PlaySound(ushort id, float volume)
    {
        if (!Single<CAccountData>.Instance.isSystem[(int)sysType.sysSOUND])
        {
            return;
        }
        AudioClip clip = null;
        if (AudioPool.TryGetValue(id, out clip))
        {
            GameMain.Instance.audio.PlayOneShot(clip, volume);
        }
    }
    void SetAreaIndex(ushort AreaIndex)
    {
        usCurrentAreaIndex = AreaIndex;
    }
    

    
    void OnSetStory()
    {
        if (stroyInfo.Instance != null)
        {
            stroyInfo.Instance.init(usStoryID);
        }
    }

    //设置玩家扩散攻击的对手信息
    public void SetArenaOpponentInfo(Dictionary<uint, CArenaMember> OpponentDic)
    {
        m_OpponentDic = OpponentDic;
    }

    //设置好友
    public void SetArenaFriendListInfo(Dictionary<uint, CArenaMember> OpponentDic)
    {
        m_FriendDic = OpponentDic;
    }

    //设置玩家的信息
    public void SetArenaPlayerInfo(CArenaMember PlayerInfo)
    {
        m_PlayerInfo = PlayerInfo;
    }


    /// <summary>
    /// Rebuilds m_InviteFriendDic from the keys of FriendDic, each set to 0, and ignores the values
    /// passed in. SetFriendDead later marks an entry with 1.
    /// </summary>
    public void SetArmageddonFriendsInfo(Dictionary<uint,uint> FriendDic)
    {
        m_InviteFriendDic.Clear();
        foreach (KeyValuePair<uint, uint> pair in FriendDic)
        {
            m_InviteFriendDic[pair.Key] = 0;
        }
    }

    /// <summary>
    /// Ids not in the invite list are ignored. For a listed id, every call lowers ucStarNum by one,
    /// repeated calls included, and byte arithmetic wraps 0 round to 255.
    /// </summary>
    public void SetFriendDead(uint uiCharID)
    {
        if (m_InviteFriendDic.ContainsKey(uiCharID))
        {
            ucStarNum--;
            m_InviteFriendDic[uiCharID] = 1;
        }
    }

    /// <summary>
    /// The argument is not used. The stored info always comes from SetStoryPlayerInfo and is null
    /// when the account's role has no hero entry.
    /// </summary>
    public void SetStroyPlayerInfo(CArenaMember PlayerInfo)
    {
        m_PlayerInfo = SetStoryPlayerInfo();
    }


    /// <summary>
    /// Builds a story-mode player from the guide data for the account hero's type: hero, weapon and
    /// clothes from the fashion skin, wings, guide skills plus the artifact's skill, level and
    /// equipment. When no guide data exists for that type, only the name is filled in.
    /// </summary>
    CArenaMember SetStoryPlayerInfo()
    {
        CArenaMember Member = new CArenaMember();
        Member.PlayerName = Single<CAccountData>.Instance.m_stNickName;

        CHeroInfo hero = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
        if (hero == null)
        {
            Debug.LogError("not find roleID" + Single<CAccountData>.Instance.m_usRoleID);
            return null;
        }

        CGuideData GuideData = null;
        Single<GameConfig>.Instance.GuideDataDic.TryGetValue(hero.btHeroType, out GuideData);


        if (GuideData != null)
        {

            Member.usHeroID = GuideData.usHeroID;

            // A missing skin leaves the weapon and fashion ids at their defaults, and the build
            // carries on.
            CFashionSkin fs = Single<GameConfig>.Instance.GetFashionSkin(GuideData.usFashion, null, GuideData.usArtifact);
            if (fs == null)
            {
                Debug.LogError("skin id is none" + Single<CAccountData>.Instance.m_usFashionWeaponID);
            }
            else
            {
                Member.usWeaponID = fs.usWeaponId;
                Member.usFashionID = fs.usClothId;
            }

            Member.usWingsID = GuideData.usWing;

            // Copies the guide skills, so adding the artifact skill below leaves
            // GuideData.SkillArray unchanged.
            Member.skillList = new List<ushort>(GuideData.SkillArray);
            Member.usGodID = GuideData.usArtifact;
            CArtifactInfo ai = Single<GameConfig>.Instance.GetArtifactInfo(Member.usGodID);
            if (ai == null)
            {
                Debug.LogError("CArtifactInfo error");
            }
            else
            {
                Member.skillList.Add(ai.usSkillID);
            }

            Member.ucLevel = GuideData.btLevel;

            Member.usContractCardID = 0;

            Member.uiCombatValue = 100000;

            CPetsData Petinfo = new CPetsData();
            Petinfo.ucMasterLv = 1;

            // Fills GameGlobal.EquipMax slots from GuideData.EquipArray at level 1, with no
            // breakthrough and all 4 gem slots cleared. EquipArray needs at least that many
            // entries.
            for (int i = 0; i < GameGlobal.EquipMax; ++i)
            {
             
                CEquipData eData = new CEquipData();
                eData.usEquipID = GuideData.EquipArray[i];
              
              

                eData.ucEquipLevel = 1;
                eData.ucThroughLv = 0;
                eData.ucLoseCount = 0;
                for (int j = 0; j < 4; ++j)
                {
                    eData.GemArray[j] = 0;
                }
                Member.m_EquipArray[i] = eData;
            }

        }

        

        return Member;
    }
    #region 区域信息
    /// <summary>
    /// Indexes AreaList with usCurrentAreaIndex, so it fails when m_SceneData is null or the index
    /// is past the list; GetExitPos below does the same.
    /// </summary>
    public CArea GetAreaSetting()
    {
        return m_SceneData.AreaList[usCurrentAreaIndex];
    }

    public Vector3 GetExitPos()
    {
        return m_SceneData.AreaList[usCurrentAreaIndex].vExitPos;
    }
    #endregion
    public Vector3 GetNaviPoint()
    {
        return vTriggerPos;
    }

    void InitDelay(params object[] step)
    {
    }

    #region 场景ID判断
    /// <summary>
    /// fPlaytime starts at float.MaxValue. Until this is called, GetEndTime stays at
    /// float.MaxValue, because adding an ordinary start time to it rounds back to the same float.
    /// </summary>
    public void SetPlayTime(float fTime)
    {
        fPlaytime = fTime;
    }
    public float GetPlaytime()
    {
        return fPlaytime;
    }

    /// <summary>
    /// Example: a start of 30 and a play time of 120 give an end time of 150.
    /// </summary>
    public float GetEndTime()
    {
        return fFightStartTime + fPlaytime;
    }
    public float GetVictoryTime()
    {
        return fVectoryTime;
    }

    private float fPlaytime = float.MaxValue;
    public float fFightStartTime = 0;
    public float fFightEndTime = 0;
    private float fVectoryTime;

    public ushort backstabCount = 0;
    public uint uiPlayerHit = 0; //玩家总的连击数
    public float fIceTime;
    public uint uiTotalDamage = 0;
    public ushort usTotalHits = 0;
    private byte ucBan;
    public uint uiTotalGetGold;
    public byte ucTransCount = 0;
    public ushort usGiftID;      //大厅活动礼包ID

    //场景进入，战斗状态控制bool，避免刷出怪物后进入场景导致暂停功能失效
    public bool bIsEnterEctype = false;
    public bool bIsFightingStart = false;

    public ushort usFreshEnemyMaxCount = 0;       //判定场景击杀状态， 通过怪物ID累加
    public float FreshEnemyTime = 0;
    public byte btEnemyType = 0;            //怪物类型
    public ushort usEndFreshEnemy = 0;             //最后一个 fresh enemy
    public ushort usNextTriggerPoint = 0;

    /// <summary>
    /// These predicates return false when no scene data is loaded. Some test usID ranges and others
    /// the type code, so one scene can match several. Id 14500 matches both IsRob (14001–14999) and
    /// IsBackstab (14001–15099), and main city id 1 also matches IsCity (below 10000).
    /// </summary>
    public bool IsInMainCity()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.usID == 1;
    }

    public bool IsCity()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.usID < 10000;
    }

    public bool IsEctype()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        // Ectype covers ids 10000–10499 and senior ectype covers 10500–11000. The exclusive bound
        // 11001 makes that id an arena id instead.
        return m_SceneData.usID >= 10000 && m_SceneData.usID < 10500;
    }

    public bool IsSeniorEctype()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.usID >= 10500 && m_SceneData.usID < 11001;
    }

    public bool IsArena()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.usID >= 11001 && m_SceneData.usID < 11100;
    }

   public bool IsRob()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.usID >= 14001 && m_SceneData.usID < 15000;  //因为类型变了
    }

    public bool IsCityK()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.type == 21;
    }
    public bool IsBigBoss()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.type == 22;
    }

    /// <summary>
    /// This checks the id range 11100–11199, while IsSpiritWorld further down checks type code 4,
    /// so the two can disagree for the same scene.
    /// </summary>
    public bool isSpiritWorld()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.usID >= 11100 && m_SceneData.usID < 11200;
    }

    public bool isDarkDoor()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.usID >= 11200 && m_SceneData.usID < 11400;
    }

    /// <summary>
    /// Boss tower ids run from 11700 through 12700 inclusive.
    /// </summary>
    public bool IsBossTower()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.usID >= 11700 && m_SceneData.usID < 12701;
    }

    public bool IsProtectBase()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.type == 11;
    }

    public bool IsPitfall()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.type == 15;
    }


    /// <summary>
    /// The upper bound is exclusive, so 15599 itself does not count.
    /// </summary>
    public bool IsArmageddon()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.usID >= 15500 && m_SceneData.usID < 15599;
    }

    public bool IsExpedition()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.type == 14;
    }

    public bool IsStory()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.type == 13;
    }

    public bool IsBackstab()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.usID >= 14001 && m_SceneData.usID < 15100;
    }

    public bool IsGold()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.type == 10;
    }

    public bool IsLifeWell()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.type == 18;
    }

    public bool IsGuildBoss()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.type == 23;
    }

    public bool IsExplore()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.type == 24;
    }

    public bool IsSpiritWorld()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.type == 4;
    }

    /// <summary>
    /// Matches type codes 5, 6 and 7 inclusive.
    /// </summary>
    public bool IsBackDoor()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.type >= 5 && m_SceneData.type <= 7;
    }

    public bool IsPvP()
    {
        if (m_SceneData == null)
        {
            return false;
        }
        return m_SceneData.type == 26;
    }
    #endregion

    #region 加载完毕
    /// <summary>
    /// Starts an asynchronous texture load for slot index. OnMapBackgroundImageDone stores the
    /// texture in IConManager's MapTexture array, which LoadEmptySceneDone sized to the name list
    /// before starting these loads.
    /// </summary>
    void OnLoadMapBackgroundImage(int index, string val)
    {
        AsyncLoadTexture art = new AsyncLoadTexture(index, val, OnMapBackgroundImageDone);
        art.StartLoading();
    }
    void OnMapBackgroundImageDone(int index, Texture2D texture, int index1)
    {
        IConManager.Instance.MapTexture[index] = texture;
        AddCurrentResource(1);
    }
    //模型加载完后，存到池子里面，然后飞走
    void OnRoleModleLoadDone(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // Stored under the loader's usID in the story manager's enemy table and hidden until used;
        // an earlier model with the same id is replaced.
        Single<CStoryManager>.Instance.enemyDic[loader.usID] = GmObj;

        GmObj.SetActive(false);

        AddCurrentResource(1);
    }
    
    void LoadCityPartical(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // The id is the asset name with every "P" and the ".unity3d" suffix removed, so "P65535"
        // gives 65535. A name that is not a number in ushort range makes ushort.Parse throw, and
        // then the unit is never counted.
        ushort id = ushort.Parse(loader.ObjName.Replace("P", string.Empty).Replace(".unity3d", string.Empty));
        CityParticlePool.PushGameObject(id, GmObj);
        AddCurrentResource(1);
    }
    void LoadParticleDone(GameObject GmObj, AsyncLoadGameObject loader)
    {
        ushort id = ushort.Parse(loader.ObjName.Replace("P", string.Empty).Replace(".unity3d", string.Empty));
        // Put on the "Particle" layer and hidden before pooling; GetParticle activates it when it
        // is fetched.
        GmObj.layer = LayerMask.NameToLayer("Particle");

        GmObj.SetActive(false);
        
        ParticlePool.PushGameObject(id, GmObj);
        AddCurrentResource(1);
    }
    void LoadActionAudioDone(AudioClip clip, AsyncLoadSound loader)
    {
        ActionAudioClip = clip;
        AddCurrentResource(1);
    }
    void LoadAudioDone(AudioClip clip, AsyncLoadSound loader)
    {
        // "Sound12.unity3d" would parse to 12. The first clip for an id is kept, and a duplicate
        // still counts as a finished unit.
        ushort id = ushort.Parse(loader.ObjName.Replace("Sound", string.Empty).Replace(".unity3d", string.Empty));
        if (!AudioPool.ContainsKey(id))
        {
            AudioPool.Add(id, clip);
        }
        AddCurrentResource(1);
    }
    
    void LoadbackgroundAudioDone(AudioClip clip,AsyncLoadSound loader)
    {
        // Becomes the stage music that PlayerBackgroundSound plays; LoadSceneDone has already
        // destroyed the previous clip.
        GameMain.Instance.GameStageAudioSourceComp.clip = clip;
        AddCurrentResource(1);
    }
    // 训练营加载图腾完成
    void LoadTotemDone(GameObject obj, AsyncLoadGameObject loader)
    {
        // The "C" prefix is stripped, so "C3" gives 3, and the object is stored hidden in
        // ModelPool alongside the hero models.
        ushort id = ushort.Parse(loader.ObjName.Replace("C", string.Empty).Replace(".unity3d", string.Empty));
        obj.SetActive(false);
        ModelPool.PushGameObject(id, obj);
        AddCurrentResource(1);
    }
    void LoadDropsDone(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // "D0" and "D2", requested by LoadSceneDone, end up under ids 0 and 2.
        ushort id = ushort.Parse(loader.ObjName.Replace("D", string.Empty).Replace(".unity3d", string.Empty));
        DropsPool.PushGameObject(id, GmObj);
        AddCurrentResource(1);
    }

    void LoadLifeBarDone(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // The prefab gains a CLifeBar and becomes the template in LifebarResource. The unit is
        // counted before LoadResource continues.
        LifebarResource = GmObj.AddComponent<CLifeBar>();

        AddCurrentResource(1);
        LoadResource();
    }

    void LoadPetLifeBarDone(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // Writes the same LifebarResource field as LoadLifeBarDone, replacing whichever template
        // was there, and hides it.
        LifebarResource = GmObj.AddComponent<CLifeBar>();


        AddCurrentResource(1);

        LifebarResource.gameObject.SetActive(false);
    }

    void LoadFriendLifeBarDone(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // Kept separately in FriendLifebarResource and hidden; LoadResourceForAll then continues.
        FriendLifebarResource = GmObj.AddComponent<CLifeBar>();

        AddCurrentResource(1);

        FriendLifebarResource.gameObject.SetActive(false);
        LoadResourceForAll();
    }

    void LoadTransHeroDone(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // The "H" prefix is stripped, and the model goes hidden into ModelPool through
        // PushHeroModelIn.
        ushort id = ushort.Parse(loader.ObjName.Replace("H", string.Empty).Replace(".unity3d", string.Empty));
        PushHeroModelIn(id, GmObj);
        AddCurrentResource(1);
    }
    #endregion
    #region 加载步骤
    /// <summary>
    /// Counts finished units and refreshes the loading bar. Only the call that makes the counters
    /// exactly equal runs the completion block; a count that jumps past the total never completes.
    /// </summary>
    public void AddCurrentResource(ushort num)
    {
        usCurrentResource += num;
        GameMain.Instance.loadingWindow.OnChangeLoadProgress(usCurrentResource, usResourceTotal, false);
        if (IsComplate())
        {
            
            // With a pending packet, completion only sends it (arguments true, 10, null) and
            // clears it, without changing the UI state here.
            if (MsgPacket != null)
            {
                MsgPacket.SendMsgToServer(true, 10, null);
                MsgPacket = null;
            }
            else
            {
                //切换战斗界面
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Game;
          
                //表示副本关闭时就结束战斗
                Single<CSceneManager>.Instance.bTrigger = false;

                //有以下两种情况的模式会出现
                if (Single<CFighterManager>.Instance.Player.Controller != null)
                {

                    // The camera mask keeps only the "Wall" layer bit; if that layer were 9, the
                    // mask would be 1 << 9 = 512.
                    Single<CameraHelper>.Instance.mask = 1 << LayerMask.NameToLayer("Wall");
                    

                    //开关门有可能会使false
                    if (m_SceneData.type != 1)
                    {
                        // Type 1 is the value StartLoading assigns when it loads the placeholder
                        // scene. For any other type, AddTrigger(0) is called and the background
                        // music starts.
                        AddTrigger(0);
                        PlayerBackgroundSound();
                    }
                }

            }
            // Runs on both paths: clears the message factory's scene-changing flag and forces a
            // garbage collection.
            Single<CMsgFactory>.Instance.m_bIsChangingScene = false;

            System.GC.Collect();
        }
    }
    public bool IsComplate()
    {
        return usCurrentResource == usResourceTotal;
    }
    /// <summary>
    /// Float ratio of the two counters; with both at 0 it is 0/0, which gives NaN rather than
    /// throwing.
    /// </summary>
    public float ComplatePercent()
    {
        return (float)usCurrentResource / (float)usResourceTotal;
    }
    /// <summary>
    /// Both paths reset the counters. With bScene, the total starts at 1 for the unit LoadSceneDone
    /// reports at its end, type is set to 1 and the placeholder "Scene999" is loaded first. Without
    /// it, the total starts at 0 and LoadResource continues. The packet is stored after the loads
    /// are started.
    /// </summary>
    public void StartLoading(bool bScene, CMsgPacket msg)
    {
        if (bScene)
        {
            usResourceTotal = 1;
            usCurrentResource = 0;

            m_SceneData.type = 1;
            AsyncLoadScene loader = new AsyncLoadScene("Scene999", LoadEmptySceneDone);
            loader.StartLoading();
        }
        else
        {
            usResourceTotal = 0;
            usCurrentResource = 0;
            LoadResource();
        }
        MsgPacket = msg;

    }
    public void LoadEmptySceneDone(AsyncLoadScene loader)
    {
        // One texture slot and one unit are added per map name, and the texture array is replaced
        // each time.
        if (m_SceneData.EctypeMapNameList != null && m_SceneData.EctypeMapNameList.Count > 0)
        {
            IConManager.Instance.MapTexture = new Texture2D[m_SceneData.EctypeMapNameList.Count];
            usResourceTotal += (ushort)m_SceneData.EctypeMapNameList.Count;
            for (int index = 0; index < m_SceneData.EctypeMapNameList.Count; index++)
            {
                OnLoadMapBackgroundImage(index, m_SceneData.EctypeMapNameList[index]);
            }
        }

        // Only the particle pool matching the new scene's kind is destroyed here, and
        // LoadSceneDone clears that same pool again. AudioPool is only emptied with Clear, while
        // the other pools use DestoryAndClear.
        if (m_SceneData.bIsCity)
        {
            CityParticlePool.DestoryAndClear();
        }
        else
        {
            ParticlePool.DestoryAndClear();
        }

        AudioPool.Clear();
        ModelPool.DestoryAndClear();
        LifePool.DestoryAndClear();
        DropsPool.DestoryAndClear();

        // The real scene asset is "Scene" plus usModelId, and its callback does the rest of the
        // loading.
        AsyncLoadScene loadscene = new AsyncLoadScene("Scene" + m_SceneData.usModelId, LoadSceneDone);
        loadscene.StartLoading();
    }
    void LoadSceneDone(AsyncLoadScene loader)
    {
        // When the account's hero has no config entry, this returns before the final
        // AddCurrentResource(1). The unit reserved by StartLoading then stays uncounted, and
        // IsComplate does not become true.
        CHeroInfo info = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
        if (info == null)
        {
            Debug.LogError("Not find HeroInfo ID : " + Single<CAccountData>.Instance.m_usRoleID);
            return;
        }
        
        // The previous stage clip is destroyed and cleared before the new background sound is
        // requested.
        if (GameMain.Instance.GameStageAudioSourceComp.clip != null)
        {
            UnityEngine.Object.DestroyImmediate(GameMain.Instance.GameStageAudioSourceComp.clip,true);
            GameMain.Instance.GameStageAudioSourceComp.clip = null;
        }

        string ResourceAddress = m_SceneData.soundName + ".unity3d";
        AsyncLoadSound asyncBackground = new AsyncLoadSound(ResourceAddress, LoadbackgroundAudioDone);
        asyncBackground.StartLoading();
        // One unit for the background sound requested just above.
        usResourceTotal += 1;
        if (m_SceneData.bIsCity)
        {
            // City scenes add one unit per entry of m_MagicArrayDic, and LoadAllModel is then
            // called.
            usResourceTotal += (ushort)Single<GameConfig>.Instance.m_MagicArrayDic.Count;
            GameMain.Instance.LoadAllModel();
            CityParticlePool.DestoryAndClear();
            CCityCharacter myRole = new CCityCharacter();
            myRole.uiID = Single<CAccountData>.Instance.m_uiAccountID;
            Single<CCityManager>.Instance.MainRole = myRole;
            // One unit for the main role's model, added before the model is chosen. The contract
            // branch below can return early, and then none of the remaining city loads are
            // started.
            usResourceTotal += 1;

            string path ;
            // With a contract card, the model is "H" plus the contract's model, sized by the
            // contract hero. Otherwise the fashion skin's armor id gives a "C" path with the
            // account hero's size. Both spawn at (10, 0, 10).
            if (Single<CAccountData>.Instance.m_usContractCardID != 0)
            {
                ContractData contractInfo = Single<GameConfig>.Instance.GetContractInfo(Single<CAccountData>.Instance.m_usContractCardID);
                if (contractInfo == null) return;
                CHeroInfo contractHeroInfo = Single<GameConfig>.Instance.GetHeroInfo(contractInfo.HeroID);
                if (contractHeroInfo == null) return;

                path = "H" + contractInfo.Model;
                AsyncLoadGameCharacter asyncLoad = new AsyncLoadGameCharacter(path, myRole.LoadDoneCallBack);
                asyncLoad.size = contractHeroInfo.fSize;
                asyncLoad.Info = contractHeroInfo;
                asyncLoad.Position = new Vector3(10, 0, 10);
                asyncLoad.StartLoading();
            }
            else
            {
                CFashionSkin skin = Single<GameConfig>.Instance.GetFashionSkin(Single<CAccountData>.Instance.m_usFashionClothesID, Single<CAccountData>.Instance.m_EquipArray, Single<CAccountData>.Instance.m_ArtifactId);
                if (skin == null)
                {
                    Debug.LogError("id is none");
                }
                else
                {
                    path = "C" + skin.usFashionArmorID;
                    AsyncLoadGameCharacter asyncLoad = new AsyncLoadGameCharacter(path, myRole.LoadDoneCallBack);
                    asyncLoad.usTextureID = skin.usTextrueArmorID;
                    asyncLoad.size = info.fSize;
                    asyncLoad.Info = info;
                    asyncLoad.Position = new Vector3(10, 0, 10);
                    asyncLoad.StartLoading();
                }
            }
            Single<CCityManager>.Instance.MainRole.TargetPosition = m_SceneData.vRstartPoint;
            // One unit per NPC in the scene data.
            usResourceTotal += (ushort)m_SceneData.NPCList.Count;
            
            bool IsCity = CityDataManage.Instance.IsCity;
            bool IsHaveCity = CityDataManage.Instance.IsHaveCity;
            
            // When a city lord exists, a lord character is registered and loaded with the lord's
            // skin, scale and position from m_cityData, adding skinDetail.LoadCount units. A
            // missing hero entry returns and skips the NPC and particle loads.
            if (IsHaveCity)
            {
                CCityCharacter arena = new CCityCharacter();
                arena.m_stNickName = CityDataManage.Instance.CityArena.PlayerName;
                arena.ucTitle = Single<GameConfig>.Instance.m_cityData.LordTitleId;
                arena.uiID = Single<CAccountData>.Instance.m_uiAccountID;
                CFashionSkin skinDetail = Single<GameConfig>.Instance.GetFashionSkin(CityDataManage.Instance.CityArena.usWeaponID, CityDataManage.Instance.CityArena.m_EquipArray, CityDataManage.Instance.CityArena.usGodID);
                CHeroInfo cityInfo = Single<GameConfig>.Instance.GetHeroInfo(CityDataManage.Instance.CityArena.usHeroID);
                if (cityInfo == null)
                {
                    Debug.LogError("CityInfo == null " + CityDataManage.Instance.CityArena.usHeroID);
                    return;
                }

                if (skinDetail == null)
                {
                    Debug.LogError("skin id is none" + CityDataManage.Instance.CityArena.usWeaponID);
                }
                else
                {
                    path = "C" + skinDetail.usFashionArmorID;

                    usResourceTotal += skinDetail.LoadCount;

                    Single<CCityManager>.Instance.PushCityCharacter(arena);
                    AsyncLoadGameCharacter asyncLoad = new AsyncLoadGameCharacter(path, arena.LoadDoneCallBack1);
                    asyncLoad.usTextureID = skinDetail.usTextrueArmorID;
                    if (Single<GameConfig>.Instance.m_cityData != null)
                    {
                        asyncLoad.size = Single<GameConfig>.Instance.m_cityData.LordScale.x;
                        asyncLoad.Position = Single<GameConfig>.Instance.m_cityData.LordPosition;
                    }
                    else
                    {
                        asyncLoad.size = Single<GameConfig>.Instance.m_cityData.LordScale.x;
                        asyncLoad.Position = Single<GameConfig>.Instance.m_cityData.LordPosition;
                    }
                    asyncLoad.Info = info;
                    asyncLoad.StartLoading();
                }
            }

            int index = 0;
            foreach (KeyValuePair<uint, CNPC> item in m_SceneData.NPCList)
            {
                CNPC npc = item.Value;
                CCityCharacter c = new CCityCharacter();
                c.m_stNickName = npc.Name;
                // NPC ids follow GameGlobal.NPCIDStart: the first NPC gets NPCIDStart + 1 and the
                // third gets NPCIDStart + 3.
                c.uiID = GameGlobal.NPCIDStart + (uint)index + 1;
                c.NpcInfo = npc;
                c.StartPosition = npc.vPos;
                c.TargetPosition = npc.vPos;
                Single<CCityManager>.Instance.PushCityCharacter(c);
                AsyncLoadGameCharacter asyncLoad = new AsyncLoadGameCharacter("C" + npc.usModelID, c.LoadDoneCallBack);
                asyncLoad.size = 1;
                asyncLoad.ResourceType = eResourceType.eRT_NPC;
                asyncLoad.Info = npc;
                asyncLoad.Position = npc.vPos;
                asyncLoad.StartLoading();
                index++;
            }

            // City particle "P65535" is pooled by LoadCityPartical under id 65535, the top of the
            // ushort range.
            AsyncLoadGameObject asyncP1 = new AsyncLoadGameObject("P65535", LoadCityPartical);
            asyncP1.StartLoading();
            usResourceTotal += 1;
        }
        else
        {
            // Combat scenes reset ErlaAngle and create the main player fighter, registered in
            // CFighterManager before its model arrives.
            ParticlePool.DestoryAndClear();
            GameMain.Instance.ErlaAngle = Vector3.zero;
            CFighter myRole = new CFighter();
            myRole.bIsMainRole = true;
            myRole.m_eType = eFighterType.eFT_Player;
            myRole.Init(info);
            Single<CFighterManager>.Instance.Player = myRole;

            string path;

            CFashionSkin skin = Single<GameConfig>.Instance.GetFashionSkin(Single<CAccountData>.Instance.m_usFashionClothesID, Single<CAccountData>.Instance.m_EquipArray, Single<CAccountData>.Instance.m_ArtifactId);
            if (skin == null)
            {
                Debug.LogError("id is none");
            }
            else
            {
                // The player's model counts skin.LoadCount units and spawns at the current area's
                // birth point, facing fFaceAngle.
                usResourceTotal += skin.LoadCount;
                path = "C" + skin.usFashionArmorID;
                AsyncLoadGameCharacter asyncLoad = new AsyncLoadGameCharacter(path, myRole.LoadDoneCallBack);
                asyncLoad.usTextureID = skin.usTextrueArmorID;
                asyncLoad.Info = info;
                asyncLoad.size = info.fSize;
                asyncLoad.Position = m_SceneData.AreaList[usCurrentAreaIndex].roleBirthPos;
                asyncLoad.fAngle = m_SceneData.AreaList[usCurrentAreaIndex].fFaceAngle;
                asyncLoad.StartLoading();
            }

            // The door sound is loaded only when the scene gives a nonzero id, and it is stored as
            // ActionAudioClip.
            if (m_SceneData.usDoorSoundID != 0)
            {
                string ResourceAddressSound = "Sound" + m_SceneData.usDoorSoundID + ".unity3d";
                AsyncLoadSound asyncSound = new AsyncLoadSound(ResourceAddressSound, LoadActionAudioDone);
                asyncSound.StartLoading();
                usResourceTotal += 1;
            }

            // Two drop prefabs and the life bar prefab count one unit each; the life bar callback
            // continues with LoadResource.
            AsyncLoadGameObject asyncD1 = new AsyncLoadGameObject("D0", LoadDropsDone);
            asyncD1.StartLoading();
            usResourceTotal += 1;
            AsyncLoadGameObject asyncD2 = new AsyncLoadGameObject("D2", LoadDropsDone);
            asyncD2.StartLoading();
            usResourceTotal += 1;

            AsyncLoadGameObject asyncR1 = new AsyncLoadGameObject("R1", LoadLifeBarDone);
            asyncR1.StartLoading();
            usResourceTotal += 1;
        }

        // Reports the unit reserved by StartLoading. Loading completes here only if every other
        // counted load has already reported; otherwise the last callback to report completes it.
        AddCurrentResource(1);
    }
    #endregion
}
