/*
 * Builds and starts the asynchronous loads a battle scene needs: the scene, the player, allied
 * fighters, enemies, and the particle, model, drop and sound assets their configs name.
 * StartLoadingForArena resets the usResourceTotal and usCurrentResource counters and loads the
 * scene. The scene's callback then creates the player in LoadPlayerDone before any step that reads
 * Single<CFighterManager>.Instance.Player. Asset names are gathered into one de-duplicated string
 * list, and in LoadResource the name's prefix picks the loader and completion callback. Each
 * loader started adds to usResourceTotal, and list entries that are skipped take their count back.
 * Wave monsters are recorded in WaveDic by area, wave and index.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CSceneManager : CTimerCallManager
{
    //模仿Campagin 第一次循环卸载
    void LoadResource()
    {      
        #region 语音
        // LoadResource clears the previous scene's audio and models, collects asset names for the
        // player, pets, road marks and the current area's monsters, and then starts a loader for
        // each name. Clips are destroyed with DestroyImmediate(..., true), which may destroy
        // assets, before the pool is cleared, because clearing first would drop the only
        // references to them.
        foreach (KeyValuePair<ushort, AudioClip> var in AudioPool)
        {
            DestroyImmediate(var.Value, true);
        }
        AudioPool.Clear();
        #endregion

        // Only the model pool is emptied here; LoadResourceForAll also empties LifePool and
        // DropsPool.
        ModelPool.DestoryAndClear();
        // Each addition below checks Contains first so one asset gets one loader. The first
        // letters of a name choose the loader in the final loop: "Sound15.unity3d" matches none of
        // P, C, D, H or BGM and falls to the sound loader.
        List<string> ResourceList = new List<string>();       //去除重复数据，区分

        //触发型武将
        if (IsStory())
        {
            // Story scenes add three template allies, whose model loads start at once and whose
            // skill particles and sounds are appended to this list.
            LoadForStoryAlliance(ref ResourceList);
        }
       

        //隐藏血条
        LifebarResource.gameObject.SetActive(false);

        //场景内路标
        if (m_SceneData.RoadMarkList != null)
        {
            // Road marks are listed as particles: a mark value of 305 becomes "P305" and is later
            // loaded through LoadParticleDone.
            for (int i = 0; i < m_SceneData.RoadMarkList.Count; i++)
            {
                string path = "P" + m_SceneData.RoadMarkList[i];
                if (!ResourceList.Contains(path))
                {
                    ResourceList.Add(path);
                }
            }
        }

        //  角色语音
        if (m_SceneData.usStartSoundID != 0)
        {
            // A sound id of 0 means no sound. Id 15 becomes "Sound15.unity3d".
            string path = "Sound" + m_SceneData.usStartSoundID + ".unity3d";
            if (!ResourceList.Contains(path))
            {
                ResourceList.Add(path);
            }
        }
        if (m_SceneData.usSignSoundID != 0)
        {
            string path = "Sound" + m_SceneData.usSignSoundID + ".unity3d";
            if (!ResourceList.Contains(path))
            {
                ResourceList.Add(path);
            }
        }

        //角色语音
        if (Single<CFighterManager>.Instance.Player.HeroInfo.HurtSoundDic != null)
        {
            // Only the dictionary's values are used. Zero values are skipped, and two keys with
            // the same sound id produce one entry.
            foreach (KeyValuePair<byte, ushort> item in Single<CFighterManager>.Instance.Player.HeroInfo.HurtSoundDic)
            {
                ushort id = item.Value;
                if (id != 0)
                {
                    string path = "Sound" + id + ".unity3d";
                    if (!ResourceList.Contains(path))
                    {
                        ResourceList.Add(path);
                    }
                }
            }
            // The death sound is read inside the HurtSoundDic null check, so a hero with no
            // hurt-sound table lists no death sound either.
            ushort usDeadSound = Single<CFighterManager>.Instance.Player.DeathSoundID;
            if (usDeadSound != 0)
            {
                string path = "Sound" + usDeadSound + ".unity3d";
                if (!ResourceList.Contains(path))
                {
                    ResourceList.Add(path);
                }
            }
        }


        //  加玩家特效
        for (int i = 0; i < Single<CAccountData>.Instance.m_SkillArray.Count; i++)
        {            
            // A missing skill config is logged and skipped, and the loop goes on. Otherwise
            // GetParticleIDList adds that skill's particles to the shared list.
            CSkillConfig skillcfg = Single<CSkillManager>.Instance.GetConfig(Single<CAccountData>.Instance.m_SkillArray[i]);
            if (skillcfg == null)
            {
                Debug.LogError("LoadSceneDone Not find skill.ID : " + Single<CAccountData>.Instance.m_SkillArray[i]);
            }
            else
            {
                skillcfg.GetParticleIDList(ResourceList);
            }
        }

        for (int i = 0; i < Single<CAccountData>.Instance.currentPetID.Count; i++)
        {
            // A pet id of 0 is treated as an empty slot and skipped.
            if (Single<CAccountData>.Instance.currentPetID[i] != 0)
            {
                CPetData petData = Single<CAccountData>.Instance.m_PetDataDic[Single<CAccountData>.Instance.currentPetID[i]];
                CPetInfo info = Single<GameConfig>.Instance.GetPetInfo(Single<CAccountData>.Instance.currentPetID[i]);
                if (petData == null || info == null)
                {
                    Debug.LogError("petdata is null:" + Single<CAccountData>.Instance.currentPetID[i]);
                    // This return ends all of LoadResource. Loads already started stay counted,
                    // but the monsters and the collected list are never loaded.
                    return;
                }
                if (info.usDeadParticle != 0)
                {
                    ResourceList.Add("P" + info.usDeadParticle);
                }

                // Skill ids of 0 and ids without a config are skipped silently here, while the
                // player skill loop above logs missing configs.
                for (int j = 0; j < petData.usSkillArray.Length; j++)
                {
                    ushort skID = petData.usSkillArray[j];
                    if (skID == 0)
                        continue;

                    CSkillConfig skillcfg = Single<CSkillManager>.Instance.GetConfig(skID);
                    if (skillcfg == null)
                        continue;
                    skillcfg.GetParticleIDList(ResourceList);
                }
            }
        }

        #region  加怪物  怪物特效
        // Story enemies of the current area are loaded directly as "C"+id models. usID tells
        // OnRoleModleLoadDone which enemy finished, and each loader adds one to the total.
        List<ushort> EnemyList = m_SceneData.AreaList[usCurrentAreaIndex].StoryEnemyList;

        for (int i = 0; i < EnemyList.Count; i++)
        {
            AsyncLoadGameObject loader = new AsyncLoadGameObject("C" + EnemyList[i], new AsyncLoadGameObject.LoadDoneCallBack(OnRoleModleLoadDone));
            loader.usID = EnemyList[i];
            loader.StartLoading();
            usResourceTotal++;
        }



        // Here every wave monster gets a fighter and an immediate model load.
        // LoadResourceForEnemyFromWave, by contrast, only records wave monsters.
        List<CWave> WaveList = m_SceneData.AreaList[usCurrentAreaIndex].WaveList;

        for (int i = 0; i < WaveList.Count; i++)
        {
            List<CMonster> MonsterList = WaveList[i].MonsterList;
            for (int j = 0; j < MonsterList.Count; j++)
            {
                CMonster monster = MonsterList[j];

                CMonsterInfo cfgData = Single<GameConfig>.Instance.GetMonsterInfo(monster.ID);

                if (cfgData == null)
                {
                    Debug.LogError("LoadResource Not find Monster.ID : " + monster.ID);
                    // A monster without config ends LoadResource. Loaders already started stay
                    // counted, and the resource list collected so far is not loaded.
                    return;
                }
                CFighter enemy = new CFighter();
                enemy.bIsMainRole = false;
                enemy.usTrigger = monster.usTriggerNumber;

                enemy.MonsterInfo = new CMonsterInfo(cfgData);
                enemy.Init(cfgData);
                // The loader carries the spawn position, angle, wave id and StartShow flag, and
                // reports back through the fighter's own LoadDoneCallBack.
                AsyncLoadGameCharacter loader = new AsyncLoadGameCharacter("C" + cfgData.usModelID, new AsyncLoadGameObject.LoadDoneCallBack(enemy.LoadDoneCallBack));
                loader.Position = monster.Pos;
                loader.Info = cfgData;
                loader.btType = cfgData.btType;
                loader.fAngle = monster.fAngle;
                loader.usWaveID = WaveList[i].usWaveID;
                loader.bActive = monster.StartShow;
                loader.StartLoading();
                usResourceTotal++;

                // This also records the monster in WaveDic and lists its "C" model name once.
                PushWaveMonster(WaveList[i].usWaveID, j, monster, cfgData, ResourceList);

              
                // Monsters of btType 1 or 6 add the shared "D1" entry, which is later loaded
                // through LoadDropsDone.
                if (cfgData.btType == 1 || cfgData.btType == 6)
                {

                    if (!ResourceList.Contains("D1"))
                    {
                        ResourceList.Add("D1");
                    }

                    // 恶魔要传过来的HP
                    if (m_SceneData.type == 23)
                    {
                        // curHP is assigned after Init and before PushMonster, so the fighter is
                        // pushed with this value.
                        enemy.HP.Value = curHP;
                    }
                }
                // The fighter is handed to the manager before its model has finished loading.
                Single<CFighterManager>.Instance.PushMonster(enemy);

                for (int k = 0; k < cfgData.skillList.Count; k++)
                {
                    CSkillConfig skillcfg = Single<CSkillManager>.Instance.GetConfig(cfgData.skillList[k]);
                    if (skillcfg == null)
                    {
                        Debug.LogError("LoadResource Not find skill.ID : " + cfgData.skillList[k]);
                        // A missing monster skill also returns from the whole method, which skips
                        // later monsters and the final load loop.
                        return;
                    }
                    skillcfg.GetParticleIDList(ResourceList);
                }
                // For monsters the death, death-particle and born entries are checked outside the
                // hurt-sound null check, so they are listed even when the table is null.
                if(cfgData.HurtSoundDic != null)
                {
                    foreach (KeyValuePair<byte, ushort> item in cfgData.HurtSoundDic)
                    {
                        ushort id = item.Value;
                        if (id != 0)
                        {
                            string path = "Sound" + id + ".unity3d";
                            if (!ResourceList.Contains(path))
                            {
                                ResourceList.Add(path);
                            }
                        }
                    }
                }
                ushort usDeadSound = cfgData.DeathSound;
                if (usDeadSound != 0)
                {
                    string path = "Sound" + usDeadSound + ".unity3d";
                    if (!ResourceList.Contains(path))
                    {
                        ResourceList.Add(path);
                    }
                }
                // A death particle of id 40 becomes "P40" and is loaded as a particle.
                ushort usDeadVfx = cfgData.usDeadParticle;
                if (usDeadVfx != 0)
                {
                    string path = "P" + usDeadVfx ;
                    if (!ResourceList.Contains(path))
                    {
                        ResourceList.Add(path);
                    }
                }
                ushort usBornSound = cfgData.BornSound;
                if (usBornSound != 0)
                {
                    string path = "Sound" + usBornSound + ".unity3d";
                    if (!ResourceList.Contains(path))
                    {
                        ResourceList.Add(path);
                    }
                }
            }
        }
        #endregion


        // The whole list is counted once here, before any loader starts. The "H" and "BGM"
        // branches below subtract again for entries they do not load. The cast to ushort drops
        // anything above 65535.
        usResourceTotal += (ushort)ResourceList.Count; 

        for (int i = 0; i < ResourceList.Count; i++)
        {
            // The order of the prefix tests matters only for names that start with the same
            // letter. "BGM" starts with B, so none of the earlier tests can catch it. "Sound..."
            // names start with S and reach the final else.
            if (ResourceList[i].StartsWith("P"))
            {
                AsyncLoadGameObject loader = new AsyncLoadGameObject(ResourceList[i], new AsyncLoadGameObject.LoadDoneCallBack(LoadParticleDone));
                loader.StartLoading();
            }
            else if (ResourceList[i].StartsWith("C"))
            {
                // Names listed by PushWaveMonster start with "C" and are loaded here through
                // LoadTotemDone.
                AsyncLoadGameObject loader = new AsyncLoadGameObject(ResourceList[i], new AsyncLoadGameObject.LoadDoneCallBack(LoadTotemDone));
                loader.StartLoading();
            }
            else if (ResourceList[i].StartsWith("D"))
            {
                AsyncLoadGameObject loader = new AsyncLoadGameObject(ResourceList[i], new AsyncLoadGameObject.LoadDoneCallBack(LoadDropsDone));
                loader.StartLoading();
            }
            else if (ResourceList[i].StartsWith("H"))
            {
                // The id is taken from the name: "H12.unity3d" becomes "12" and then 12. A name
                // with other text after the H would make ushort.Parse throw a FormatException.
                ushort id = ushort.Parse(ResourceList[i].Replace("H", string.Empty).Replace(".unity3d", string.Empty));
                if (GetModel(id) == null)
                {
                    AsyncLoadGameObject loader = new AsyncLoadGameObject(ResourceList[i], new AsyncLoadGameObject.LoadDoneCallBack(LoadTransHeroDone));
                    loader.StartLoading();
                    
                }
                else
                {
                    // When GetModel already returns a model for this id, nothing is loaded and the
                    // count added at the top of the loop is taken back.
                    usResourceTotal--;
                    Debug.Log("?????????????");
                }
            }
            else if (ResourceList[i].StartsWith("BGM"))
            {
                // BGM entries are counted in the total above but never loaded, so the total is
                // lowered again here.
                usResourceTotal--;
            }
            else
            {
                // Any name not matched above is treated as a sound and goes to LoadAudioDone.
                AsyncLoadSound loader = new AsyncLoadSound(ResourceList[i], new AsyncLoadSound.LoadDoneCallBack(LoadAudioDone));
                loader.StartLoading();
            }
        }
    }

    /// <summary>
    /// CanPetBattle returns true when any of IsArena, IsRob, IsExpedition, IsPvP or IsCityK is
    /// true.
    /// </summary>
    public bool CanPetBattle()
    {
        return IsArena() || IsRob() || IsExpedition() || IsPvP() || IsCityK();
    }

    public void StartLoadingForArena(eCampaignType ctType)
    {
        // Each handled type resets both counters and loads "Scene"+usModelId (a model id of 7
        // gives "Scene7"). The callback chosen here decides what loads next. Unlisted types reach
        // default and return without touching the counters or loading anything.
        switch (ctType)
        {
            case eCampaignType.eCT_ARENA:
            case eCampaignType.eCT_ROB:
                {
                    usResourceTotal = 0;
                    usCurrentResource = 0;
                    // Arena and Rob share LoadArenaDone. That callback builds the player and then
                    // the full list through LoadResourceForAll.
                    AsyncLoadScene loader = new AsyncLoadScene("Scene" + m_SceneData.usModelId, new AsyncLoadScene.LoadDoneCallBack(LoadArenaDone));
                    loader.StartLoading();
                }
                break;
            case eCampaignType.eCT_PVP:
                {
                    // PvP also stores m_eCampaignType. LoadPlayerDone reads it to mirror the spawn
                    // point and lock the player, and GameGlobal.IsRealFighter is set to true.
                    m_eCampaignType = eCampaignType.eCT_PVP;
                    GameGlobal.IsRealFighter = true;
                    usResourceTotal = 0;
                    usCurrentResource = 0;
                    AsyncLoadScene loader = new AsyncLoadScene("Scene" + m_SceneData.usModelId, new AsyncLoadScene.LoadDoneCallBack(LoadArenaDone));
                    loader.StartLoading();
                }
                break;
            case eCampaignType.eCT_CITYMASTER:
                // Without a city, this mode takes the LoadSceneDone path with the total starting
                // at 1. With a city, it takes the same arena path as Arena and Rob.
                if (!CityDataManage.Instance.IsHaveCity)
                {
                    usResourceTotal = 1;
                    usCurrentResource = 0;
                    AsyncLoadScene loader = new AsyncLoadScene("Scene" + m_SceneData.usModelId, new AsyncLoadScene.LoadDoneCallBack(LoadSceneDone));
                    loader.StartLoading();
                }
                else
                {
                    usResourceTotal = 0;
                    usCurrentResource = 0;
                    AsyncLoadScene loader = new AsyncLoadScene("Scene" + m_SceneData.usModelId, new AsyncLoadScene.LoadDoneCallBack(LoadArenaDone));
                    loader.StartLoading();
                }
                break;
            case eCampaignType.eCT_ARMAGEDDON:
            case eCampaignType.eCT_BIGBOSS:
                {
                    usResourceTotal = 0;
                    usCurrentResource = 0;
                    // Armageddon and BigBoss share LoadArmageddonDone, which loads the player and
                    // both life bars.
                    AsyncLoadScene loader = new AsyncLoadScene("Scene" + m_SceneData.usModelId, new AsyncLoadScene.LoadDoneCallBack(LoadArmageddonDone));
                    loader.StartLoading();
                }
                break;
            case eCampaignType.eCT_STORY:
                {
                    usResourceTotal = 0;
                    usCurrentResource = 0;
                    // Story goes to LoadStoryDone after the scene loads.
                    AsyncLoadScene loader = new AsyncLoadScene("Scene" + m_SceneData.usModelId, new AsyncLoadScene.LoadDoneCallBack(LoadStoryDone));
                    loader.StartLoading();
                }
                break;
            case eCampaignType.eCT_EXPEDITION:
                {
                    usResourceTotal = 0;
                    usCurrentResource = 0;
                    // Expedition fixes ucStarNum at 3 before sharing LoadArmageddonDone.
                    ucStarNum = 3;
                    AsyncLoadScene loader = new AsyncLoadScene("Scene" + m_SceneData.usModelId, new AsyncLoadScene.LoadDoneCallBack(LoadArmageddonDone));
                    loader.StartLoading();
                }
                break;
            case eCampaignType.eCT_BOSSTOWER:
            case eCampaignType.eCT_SPIRITWORLD:
            case eCampaignType.eCT_DEVIL:
            case eCampaignType.eCT_ZOMBIE:
            case eCampaignType.eCT_SKULL:
            case eCampaignType.eCT_FALLENNEST:
            case eCampaignType.eCT_GOLDENLAND:
            case eCampaignType.eCT_TRAP:
            case eCampaignType.eCT_LIFEWELL:
            case eCampaignType.eCT_STORM:
            case eCampaignType.eCT_GUILDBOSS:
            case eCampaignType.eCT_GUILDEXPLORE:
            case eCampaignType.eCT_SKYCITY:
                {
                    // This group starts the total at 1 rather than 0 and continues in
                    // LoadSceneDone.
                    usResourceTotal = 1;
                    usCurrentResource = 0;
                    AsyncLoadScene loader = new AsyncLoadScene("Scene" + m_SceneData.usModelId, new AsyncLoadScene.LoadDoneCallBack(LoadSceneDone));
                    loader.StartLoading();
                }
                break;
            default:
                return;
        }
    }

    void LoadPlayerDone()
    {
        // LoadPlayerDone creates the main fighter and starts the background music and player model
        // loads. If the hero info for m_usRoleID is missing, it returns before anything is created
        // or loaded.
        CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
        if (heroInfo == null)
        {
            Debug.LogError("Not find HeroInfo ID : " + Single<CAccountData>.Instance.m_usRoleID);
            return;
        }

        // The previous stage clip is destroyed and the reference cleared before the new background
        // sound is requested, so the old asset does not stay in memory alongside it.
        if (GameMain.Instance.GameStageAudioSourceComp.clip != null)
        {
            DestroyImmediate(GameMain.Instance.GameStageAudioSourceComp.clip, true);
            GameMain.Instance.GameStageAudioSourceComp.clip = null;
        }

        // The background sound name comes from scene data with ".unity3d" appended, and its loader
        // adds one to the total.
        string path = m_SceneData.soundName + ".unity3d";


        AsyncLoadSound loader2 = new AsyncLoadSound(path, new AsyncLoadSound.LoadDoneCallBack(LoadbackgroundAudioDone));
        loader2.StartLoading();
        usResourceTotal++;

        // The particle pool is emptied here. In LoadArenaDone this happens before
        // LoadResourceForAll lists new particles.
        ParticlePool.DestoryAndClear();
        //清除模型坐标系调整的fix值
        GameMain.Instance.ErlaAngle = Vector3.zero;

        CFighter player = new CFighter();
        player.bIsMainRole = true;
        player.m_eType = eFighterType.eFT_Player;
        player.uiCharID = Single<CAccountData>.Instance.m_uiCharID;
        //  Arena Player设置为玩家模板
        if (IsArena() || IsPvP())
        {
            // Arena and PvP build the player from m_PlayerInfo; other modes build it from the hero
            // config.
            player.InitArenaPlayer(m_PlayerInfo);
        }
        else
        {
            player.Init(heroInfo);
        }
        // Player is set here, and LoadResourceForPlayer later reads it through the manager. For
        // that reason LoadPlayerDone has to run before LoadResourceForAll.
        Single<CFighterManager>.Instance.Player = player;


        if (IsArmageddon())
        {
            // Every stored attribute change is applied before max HP is recomputed. If the
            // max-health attribute comes to 1200 after the changes, HP.Max and HP.Value are both
            // set to 1200.
            foreach (KeyValuePair<byte, CSkillConfig.CAttributeChange> item in LimitActivityManage.Instance.AddAttrBuffer)
            {
                Single<CFighterManager>.Instance.Player.SetAttributePercent((eAttribute)item.Key, item.Value.fValue, item.Value.fLifeTime);
            }
            Single<CFighterManager>.Instance.Player.HP.Max = (int)Single<CFighterManager>.Instance.Player.GetAttribute(eAttribute.eAT_MaxHealthPoint);
            Single<CFighterManager>.Instance.Player.HP.Value = Single<CFighterManager>.Instance.Player.HP.Max;
        }

        string path1;
        CFashionSkin skin = Single<GameConfig>.Instance.GetFashionSkin(Single<CAccountData>.Instance.m_usFashionClothesID, Single<CAccountData>.Instance.m_EquipArray, Single<CAccountData>.Instance.m_ArtifactId);
        if (skin == null)
        {
            Debug.LogError("Not find FashionSkin, FashionID : " + Single<CAccountData>.Instance.m_usFashionClothesID);
            // A missing skin returns after the background sound has started and Player has been
            // set, so no player model is loaded.
            return;
        }
        path1 = "C" + skin.usFashionArmorID;
        // The character load adds skin.LoadCount to the total instead of a fixed one.
        usResourceTotal += skin.LoadCount;
        AsyncLoadGameCharacter loader = new AsyncLoadGameCharacter(path1, new AsyncLoadGameObject.LoadDoneCallBack(player.LoadDoneCallBack));
        loader.usTextureID = skin.usTextrueArmorID;
        loader.Info = heroInfo;
        loader.size = heroInfo.fSize;
        loader.Position = m_SceneData.AreaList[usCurrentAreaIndex].roleBirthPos;

        if (m_PlayerInfo != null && !m_PlayerInfo.firstEnter && m_eCampaignType == eCampaignType.eCT_PVP )
        {
            // On a PvP re-entry the birth point is mirrored through the origin with y set to 0:
            // (3, 0.5, -7) becomes (-3, 0, 7).
            loader.Position = new Vector3(-m_SceneData.AreaList[usCurrentAreaIndex].roleBirthPos.x, 0,-m_SceneData.AreaList[usCurrentAreaIndex].roleBirthPos.z);
        }
        if (m_eCampaignType == eCampaignType.eCT_PVP)
        {
            // In PvP the player gets an endure action lock lasting float.MaxValue.
            player.ActionLock(eActionLock.eAL_Endure, float.MaxValue);
        }
        loader.fAngle = m_SceneData.AreaList[usCurrentAreaIndex].fFaceAngle;

        loader.StartLoading();
    }   
    
    void LoadArenaDone(AsyncLoadScene loader)
    {
        // The player must exist before LoadResourceForAll runs, because that method reads the
        // player's hero info.
        LoadPlayerDone();
        // The "R1" object goes to LoadPetLifeBarDone and adds one to the total.
        AsyncLoadGameObject loader1 = new AsyncLoadGameObject("R1", new AsyncLoadGameObject.LoadDoneCallBack(LoadPetLifeBarDone));
        loader1.StartLoading();
        usResourceTotal++;

        // This step empties the pools and loads the allies, enemies and collected assets.
        LoadResourceForAll();
    }  
    void LoadArmageddonDone(AsyncLoadScene loader)
    {
        // This path loads the player and the two life-bar objects. It does not call
        // LoadResourceForAll.
        LoadPlayerDone();
        //敌血条
        AsyncLoadGameObject loader1 = new AsyncLoadGameObject("R1", new AsyncLoadGameObject.LoadDoneCallBack(LoadPetLifeBarDone));
        loader1.StartLoading();
        usResourceTotal++;
        //P血条
        AsyncLoadGameObject loader2 = new AsyncLoadGameObject("R6", new AsyncLoadGameObject.LoadDoneCallBack(LoadFriendLifeBarDone));
        loader2.StartLoading();
        usResourceTotal++;
    }
    
    void LoadResourceForAll()
    {
        #region 语音

        // As in LoadResource, clips are destroyed before the pool is cleared.
        foreach (KeyValuePair<ushort, AudioClip> var in AudioPool)
        {
            DestroyImmediate(var.Value, true);
        }
        AudioPool.Clear();

        #endregion

        ModelPool.DestoryAndClear();
        // Life-bar and drop pools are emptied as well, which LoadResource does not do.
        LifePool.DestoryAndClear();
        DropsPool.DestoryAndClear();
        
        List<string> ResourceList = new List<string>();       //去除重复数据，区分

        // The gatherers append into one shared list in this order, and later calls skip names
        // already present.
        LoadResourceForSound(ref ResourceList);
        LoadResourceForPlayer(ref ResourceList);
        LoadResourceForAlliance(ref ResourceList);

        // Armageddon spawns its enemy from scene config. The other listed modes take enemies from
        // templates, and any other mode (the doomsday battle) from its scene's waves.
        if(IsArmageddon())
        {
            LoadResourceForEnemyFromConfig(ref ResourceList);
        }
        else if(IsExpedition() || IsArena() || IsRob() || IsCityK() ||  IsPvP())
        {
            LoadResourceForEnemyFromTemplet(ref ResourceList);
        }
        else
        {
            LoadResourceForEnemyFromWave(ref ResourceList);
        }

       
        // After every gatherer has run, the finished list is handed over to be loaded.
        LoadResourceInList(ref ResourceList);
    }

    void LoadResourceForSound(ref List<string> ResourceList)
    {
        //  角色语音
        if (m_SceneData.usStartSoundID != 0)
        {
            // This uses the same scene sound rule as LoadResource: ids of 0 are skipped and
            // repeated names are listed once.
            string path = "Sound" + m_SceneData.usStartSoundID + ".unity3d";
            if (!ResourceList.Contains(path))
            {
                ResourceList.Add(path);
            }
        }
        if (m_SceneData.usSignSoundID != 0)
        {
            string path = "Sound" + m_SceneData.usSignSoundID + ".unity3d";
            if (!ResourceList.Contains(path))
            {
                ResourceList.Add(path);
            }
        }
    }

    void LoadResourceForPlayer(ref List<string> ResourceList)
    {
        //角色语音
        if (Single<CFighterManager>.Instance.Player.HeroInfo.HurtSoundDic != null)
        {
            // The death sound is nested in this null check, so it is listed only when the hero has
            // a hurt-sound table.
            foreach (KeyValuePair<byte, ushort> item in Single<CFighterManager>.Instance.Player.HeroInfo.HurtSoundDic)
            {
                ushort id = item.Value;
                if (id != 0)
                {
                    string path = "Sound" + id + ".unity3d";
                    if (!ResourceList.Contains(path))
                    {
                        ResourceList.Add(path);
                    }
                }
            }
            ushort usDeadSound = Single<CFighterManager>.Instance.Player.DeathSoundID;
            if (usDeadSound != 0)
            {
                string path = "Sound" + usDeadSound + ".unity3d";
                if (!ResourceList.Contains(path))
                {
                    ResourceList.Add(path);
                }
            }
        }

        //  加玩家特效
        for (int i = 0; i < Single<CAccountData>.Instance.m_SkillArray.Count; i++)
        {
            // A missing player skill config is logged and skipped without stopping the loop.
            CSkillConfig skillcfg = Single<CSkillManager>.Instance.GetConfig(Single<CAccountData>.Instance.m_SkillArray[i]);
            if (skillcfg == null)
            {
                Debug.LogError("LoadSceneDone Not find skill.ID : " + Single<CAccountData>.Instance.m_SkillArray[i]);
            }
            else
            {
                skillcfg.GetParticleIDList(ResourceList);
            }
        }

        for (int i = 0; i < Single<CAccountData>.Instance.currentPetID.Count; i++)
        {
            if (Single<CAccountData>.Instance.currentPetID[i] != 0)
            {
                CPetData petData = Single<CAccountData>.Instance.m_PetDataDic[Single<CAccountData>.Instance.currentPetID[i]];
                CPetInfo info = Single<GameConfig>.Instance.GetPetInfo(Single<CAccountData>.Instance.currentPetID[i]);
                if (petData == null || info == null)
                {
                    Debug.LogError("petdata is null:" + Single<CAccountData>.Instance.currentPetID[i]);
                    // A missing pet record or pet config returns here, which also skips the
                    // transformation skills below.
                    return;
                }
                if (info.usDeadParticle != 0)
                {
                    ResourceList.Add("P" + info.usDeadParticle);
                }
                for (int j = 0; j < petData.usSkillArray.Length; j++)
                {
                    ushort skID = petData.usSkillArray[j];
                    if (skID == 0)
                        continue;

                    CSkillConfig skillcfg = Single<CSkillManager>.Instance.GetConfig(skID);
                    if (skillcfg == null)
                        continue;
                    skillcfg.GetParticleIDList(ResourceList);
                }
            }
        }
        #region 获取变身技能的的特效ID
        //获取变身技能连段的的特效ID
        if (ChangeCardDataManage.Instance.GetCurrentTransSkillID() != 0)
        {
            // Transformation skill particles are listed only while GetCurrentTransSkillID is
            // non-zero. Ids in the list that have no config are skipped.
            List <ushort> usChangeSkill = ChangeCardDataManage.Instance.GetCurrentSkillList();
            for (int j = 0; j < usChangeSkill.Count; j++)
            {
                ushort skID = usChangeSkill[j];

                CSkillConfig skillcfg = Single<CSkillManager>.Instance.GetConfig(skID);
                if (skillcfg == null)
                    continue;
                skillcfg.GetParticleIDList(ResourceList);
            }
        }
        #endregion
    }

    void InsertAllianceList(CArenaMember arena, ref byte ucInvitedFriendNum, ref List<string> ResourceList)
    {

        // InsertAllianceList builds an allied fighter from an arena member and starts its model
        // load. ucInvitedFriendNum is the friend-position slot to use, and it advances only after
        // PushFriend, so an early return leaves the slot free.
        CFighter Friend = new CFighter();
        CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(arena.usHeroID);
        if (heroInfo == null)
        {
            Debug.LogError("HeroInfo is not found, ID:" + arena.usHeroID);
            return;
        }

        Friend.HeroInfo = new CHeroInfo(heroInfo);
        Friend.MonsterInfo = new CMonsterInfo();
        Friend.bIsMainRole = true;
        Friend.m_eType = eFighterType.eFT_Friend;
        Friend.InitFriend(arena);
        string path1;
        // Without a skin the method returns before any count, load or push, so the ally is dropped
        // entirely.
        CFashionSkin skin = Single<GameConfig>.Instance.GetFashionSkin(arena.usFashionID, arena.m_EquipArray, arena.usGodID);
        if (skin == null)
        {
            return;
        }
        usResourceTotal +=  skin.LoadCount;
        path1 = "C" + skin.usFashionArmorID;
        AsyncLoadGameCharacter loader = new AsyncLoadGameCharacter(path1, new AsyncLoadGameObject.LoadDoneCallBack(Friend.LoadDoneCallBackForFriend));
        loader.usTextureID = skin.usTextrueArmorID;
        if (m_SceneData.AreaList.Count == 0)
        {
            UAssert.Assert(false, "找策划", "场景配置错误！");
            return;
        }
        // ucInvitedFriendNum must be below the FriendPosList count of area 0. The position and
        // facing always come from area 0.
        loader.Position = m_SceneData.AreaList[0].FriendPosList[ucInvitedFriendNum];
        loader.Info = arena;
        loader.fAngle = m_SceneData.AreaList[0].fFaceAngle;
        loader.StartLoading();

        for (int i = 0; i < Friend.HeroInfo.m_SkillArray.Count; i++)
        {
            if (Friend.HeroInfo.m_SkillArray[i] == 0)
                continue;

            CSkillConfig skillcfg = Single<CSkillManager>.Instance.GetConfig(Friend.HeroInfo.m_SkillArray[i]);
            if (skillcfg == null)
            {
                Debug.LogError("LoadResource Not find skill.ID : " + Friend.HeroInfo.m_SkillArray[i]);
                // A missing skill returns after the model load has already started and been
                // counted, so the ally is never pushed or given AI.
                return;
            }
            skillcfg.GetParticleIDList(ResourceList);
        }
        
        //Friend HurtSound
        if (heroInfo.HurtSoundDic != null)
        {
            foreach (KeyValuePair<byte, ushort> item in heroInfo.HurtSoundDic)
            {
                ushort id = item.Value;
                if (id != 0)
                {
                    string path = "Sound" + id + ".unity3d";
                    if (!ResourceList.Contains(path))
                    {
                        ResourceList.Add(path);
                    }
                }
            }
            // The death sound is listed only inside the hurt-sound null check.
            ushort usDeadSound = heroInfo.DeathSound;
            if (usDeadSound != 0)
            {
                string path = "Sound" + usDeadSound + ".unity3d";
                if (!ResourceList.Contains(path))
                {
                    ResourceList.Add(path);
                }
            }
        }
        
        
        Single<CFighterManager>.Instance.PushFriend(Friend);
        ucInvitedFriendNum++;

        // AI data is looked up with the fixed id 12. LoadResourceForAlliance uses the scene type
        // instead. FriendAIDic maps the hero type to an AI id.
        CAIData aiData = Single<GameConfig>.Instance.GetAIData(12);
        if (!aiData.FriendAIDic.ContainsKey(heroInfo.btHeroType))
        {
            UAssert.Assert(false, "找策划", "AI配置错误！ActivityAI.txt中缺少场景类型：" + m_SceneData.type + " 职业：" + heroInfo.btHeroType + "  对应AIID");
            // These asserts return after the friend has been pushed, which leaves it without
            // SetAI.
            return;
        }
        ushort id1 = aiData.FriendAIDic[heroInfo.btHeroType];
        SBehaviorTreeBase ai = Single<CBehaviorTreeManager>.Instance.GetAI(id1);
        if (ai == null)
        {
            UAssert.Assert(false, "找策划", "AI配置错误！缺少AIID：" + id1);
            return;
        }
        Friend.SetAI(ai);
    }
    void LoadForStoryAlliance(ref List<string> ResourceList)
    {
        byte ucInvitedFriendNum = 0;
        // With the counter at 0, this passes only when area 0 has at least one friend position.
        // The check runs once for all three allies.
        if (ucInvitedFriendNum >= m_SceneData.AreaList[0].FriendPosList.Count)
        {
            UAssert.Assert(false, "找王伟", "firendPos");
            return;
        }
        // The three templates fill slots 0, 1 and 2 in this order, each slot used only if the ally
        // before it got far enough to be pushed.
        InsertAllianceList(Single<CAccountData>.Instance.GetTemplate(eHeroType.eZhanshi), ref ucInvitedFriendNum, ref ResourceList);
        InsertAllianceList(Single<CAccountData>.Instance.GetTemplate(eHeroType.eChuidun), ref ucInvitedFriendNum, ref ResourceList);
        InsertAllianceList(Single<CAccountData>.Instance.GetTemplate(eHeroType.eCike),    ref ucInvitedFriendNum, ref ResourceList);
    }
    void LoadResourceForAlliance(ref List<string> ResourceList)
    {
        byte ucInvitedFriendNum = 0;
        // Each invited key is a character id that is looked up in m_FriendDic. Any failure returns
        // and skips the invited friends not yet handled.
        foreach (var var in m_InviteFriendDic)
        {
            // This check runs on every pass, so the slot index stays within FriendPosList.
            if (ucInvitedFriendNum >= m_SceneData.AreaList[0].FriendPosList.Count)
            {
                UAssert.Assert(false, "找王伟", "邀请玩家起始位置数目不匹配！核查scenecfg中的FriendPos");
                return;
            }
            if (!m_FriendDic.ContainsKey(var.Key))
            {
                UAssert.Assert(false,"数据错误！","m_OpponentDic is none");
                return;
            }
            CArenaMember arena = m_FriendDic[var.Key];
            CFighter Friend = new CFighter();
            CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(arena.usHeroID);
            if (heroInfo == null)
            {
                Debug.LogError("HeroInfo is not found, ID:" + arena.usHeroID);
                return;
            }
            Friend.HeroInfo = new CHeroInfo(heroInfo);
            Friend.MonsterInfo = new CMonsterInfo();
            Friend.bIsMainRole = true;
            Friend.m_eType = eFighterType.eFT_Friend;
            Friend.uiCharID = var.Key;
            Friend.InitFriend(arena);
            // The player's name is put into the new monster info so it can be shown in place of a
            // monster name.
            Friend.MonsterInfo.Name = arena.PlayerName;      //怪物临时头上显示名字用
            string path1;
            CFashionSkin skin = Single<GameConfig>.Instance.GetFashionSkin(arena.usFashionID, arena.m_EquipArray, arena.usGodID);
            if (skin == null)
            {
                return;
            }
            // The character load adds skin.LoadCount to the total, the same as for the player.
            usResourceTotal += skin.LoadCount;
            path1 = "C" + skin.usFashionArmorID;
            AsyncLoadGameCharacter loader = new AsyncLoadGameCharacter(path1, new AsyncLoadGameObject.LoadDoneCallBack(Friend.LoadDoneCallBackForFriend));
            loader.usTextureID = skin.usTextrueArmorID;
            if (m_SceneData.AreaList.Count == 0)
            {
                UAssert.Assert(false, "找策划", "场景配置错误！");
                return;
            }
            loader.Position = m_SceneData.AreaList[0].FriendPosList[ucInvitedFriendNum];
            loader.Info = arena;
            loader.fAngle = m_SceneData.AreaList[0].fFaceAngle;
            loader.StartLoading();
        
            for (int i = 0; i < heroInfo.m_SkillArray.Count; i++)
            {
                if (heroInfo.m_SkillArray[i] == 0)
                    continue;

                CSkillConfig skillcfg = Single<CSkillManager>.Instance.GetConfig(heroInfo.m_SkillArray[i]);
                if (skillcfg == null)
                {
                    Debug.LogError("LoadResource Not find skill.ID : " + heroInfo.m_SkillArray[i] + "  FriendID:" + var.Key);
                    // A missing skill returns after this friend's model load has started, without
                    // pushing it or handling later friends.
                    return;
                }
                skillcfg.GetParticleIDList(ResourceList);
            }
            
            //Friend HurtSound
            if (heroInfo.HurtSoundDic != null)
            {
                foreach (KeyValuePair<byte, ushort> item in heroInfo.HurtSoundDic)
                {
                    ushort id = item.Value;
                    if (id != 0)
                    {
                        string path = "Sound" + id + ".unity3d";
                        if (!ResourceList.Contains(path))
                        {
                            ResourceList.Add(path);
                        }
                    }
                }
                ushort usDeadSound = heroInfo.DeathSound;
                if (usDeadSound != 0)
                {
                    string path = "Sound" + usDeadSound + ".unity3d";
                    if (!ResourceList.Contains(path))
                    {
                        ResourceList.Add(path);
                    }
                }
            }

            Single<CFighterManager>.Instance.PushFriend(Friend);
            ucInvitedFriendNum++;

            // AI is chosen by scene type and hero type. A missing pair asserts and returns after
            // the friend has been pushed.
            CAIData aiData = Single<GameConfig>.Instance.GetAIData(m_SceneData.type);
            if (!aiData.FriendAIDic.ContainsKey(heroInfo.btHeroType))
            {
                UAssert.Assert(false, "找策划", "AI配置错误！ActivityAI.txt中缺少场景类型：" + m_SceneData.type + " 职业：" + heroInfo.btHeroType + "  对应AIID");
                return;
            }
            ushort id1 = aiData.FriendAIDic[heroInfo.btHeroType];
            SBehaviorTreeBase ai = Single<CBehaviorTreeManager>.Instance.GetAI(id1);
            if (ai == null)
            {
                UAssert.Assert(false, "找策划", "AI配置错误！缺少AIID：" + id1);
                return;
            }
            Friend.SetAI(ai);
        }
    }
    /// <summary>
    /// 波次怪: 只入波次表, 模型和技能特效入池, 由OnNextWaveEvent按波次触发刷出
    /// </summary>
    void LoadResourceForEnemyFromWave(ref List<string> ResourceList)
    {
        // No fighters are created here: only WaveDic entries, model names and skill particles are
        // listed. A monster without config is logged and skipped, unlike in LoadResource.
        List<CWave> WaveList = m_SceneData.AreaList[usCurrentAreaIndex].WaveList;
        for (int i = 0; i < WaveList.Count; i++)
        {
            for (int j = 0; j < WaveList[i].MonsterList.Count; j++)
            {
                CMonsterInfo cfgData = Single<GameConfig>.Instance.GetMonsterInfo(WaveList[i].MonsterList[j].ID);
                if (cfgData == null)
                {
                    Debug.LogError("LoadResource Not find Monster.ID : " + WaveList[i].MonsterList[j].ID);
                    continue;
                }
                PushWaveMonster(WaveList[i].usWaveID, j, WaveList[i].MonsterList[j], cfgData, ResourceList);
                for (int k = 0; k < cfgData.skillList.Count; k++)
                {
                    CSkillConfig skillcfg = Single<CSkillManager>.Instance.GetConfig(cfgData.skillList[k]);
                    if (skillcfg != null)
                    {
                        skillcfg.GetParticleIDList(ResourceList);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The wave's table and its model in the pool, from which OnNextWaveEvent spawns a wave that
    /// comes by its trigger.
    /// </summary>
    void PushWaveMonster(ushort usWaveID, int index, CMonster monster, CMonsterInfo cfgData, List<string> ResourceList)
    {
        // The nested dictionaries are created on first use. Area 0, wave 2, index 1 is stored at
        // WaveDic[0][2][1], and a later call with the same keys replaces it.
        if (!WaveDic.ContainsKey(usCurrentAreaIndex)) WaveDic[usCurrentAreaIndex] = new Dictionary<int, Dictionary<int, CMonster>>();
        if (!WaveDic[usCurrentAreaIndex].ContainsKey(usWaveID)) WaveDic[usCurrentAreaIndex][usWaveID] = new Dictionary<int, CMonster>();
        WaveDic[usCurrentAreaIndex][usWaveID][index] = monster;
        // The model name is listed once, however many monsters share the same usModelID.
        if (!ResourceList.Contains("C" + cfgData.usModelID)) ResourceList.Add("C" + cfgData.usModelID);
    }

    void LoadResourceForEnemyFromConfig(ref List<string> ResourceList)
    {
        #region 特殊怪物
        // Only the first monster of the first wave in area 0 is used.
        CWave wave = m_SceneData.AreaList[0].WaveList[0];
        if (wave == null)
        {
            Debug.LogError("Arena's Wave is wrong");
            return;
        }
        if(wave.MonsterList.Count==0)
        {
            Debug.LogError("MonsterList is empty");
            return;
        }
        CMonster monster = wave.MonsterList[0];
        CMonsterInfo cfgData = Single<GameConfig>.Instance.GetMonsterInfo(monster.ID);

        if (cfgData == null)
        {
            Debug.LogError("LoadResource Not find Monster.ID : " + monster.ID);
            return;
        }
        CFighter enemy = new CFighter();
        enemy.bIsMainRole = false;
        enemy.usTrigger = monster.usTriggerNumber;

     
        byte demonLevel =  LimitActivityManage.Instance.DemonLevel;
    
        enemy.MonsterInfo = new CMonsterInfo(cfgData);
        // The monster is set up at DemonLevel, and its HP is then overwritten with DemonHp, so the
        // stored HP wins over what level setup gives.
        enemy.InitWithLevel(cfgData, demonLevel);
        enemy.HP.Value = (int)LimitActivityManage.Instance.DemonHp;
        AsyncLoadGameCharacter loader2 = new AsyncLoadGameCharacter("C" + cfgData.usModelID, new AsyncLoadGameObject.LoadDoneCallBack(enemy.LoadDoneCallBack));
        loader2.Position = monster.Pos;
        loader2.Info = cfgData;
        loader2.btType = cfgData.btType;
        loader2.fAngle = monster.fAngle;
        // The wave id is fixed at 1 for this monster.
        loader2.usWaveID = 1;
        loader2.StartLoading();
        usResourceTotal++;
        // The fighter is pushed before its skill particles and sounds are listed, so a missing
        // skill below still leaves it in the manager.
        Single<CFighterManager>.Instance.PushMonster(enemy);
        for (int k = 0; k < cfgData.skillList.Count; k++)
        {
            CSkillConfig skillcfg = Single<CSkillManager>.Instance.GetConfig(cfgData.skillList[k]);
            if (skillcfg == null)
            {
                Debug.LogError("LoadResource Not find skill.ID : " + cfgData.skillList[k]);
                // A missing skill returns and skips the sound and death-particle entries that
                // follow.
                return;
            }
            skillcfg.GetParticleIDList(ResourceList);
        }
        if (cfgData.HurtSoundDic != null)
        {
            foreach (KeyValuePair<byte, ushort> item in cfgData.HurtSoundDic)
            {
                ushort id = item.Value;
                if (id != 0)
                {
                    string path = "Sound" + id + ".unity3d";
                    if (!ResourceList.Contains(path))
                    {
                        ResourceList.Add(path);
                    }
                }
            }
        }

        // The death sound is checked outside the hurt-sound null check, so it is listed even when
        // the table is null.
        ushort usDeadSound = cfgData.DeathSound;
        if (usDeadSound != 0)
        {
            string path = "Sound" + usDeadSound + ".unity3d";
            if (!ResourceList.Contains(path))
            {
                ResourceList.Add(path);
            }
        }
        ushort usDeadVfx = cfgData.usDeadParticle;
        if (usDeadVfx != 0)
        {
            string path = "P" + usDeadVfx;
            if (!ResourceList.Contains(path))
            {
                ResourceList.Add(path);
            }
        }
        ushort usBornSound = cfgData.BornSound;
        if (usBornSound != 0)
        {
            string path = "Sound" + usBornSound + ".unity3d";
            if (!ResourceList.Contains(path))
            {
                ResourceList.Add(path);
            }
        }
        #endregion
    }
}
