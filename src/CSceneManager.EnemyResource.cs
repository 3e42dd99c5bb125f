/*
 * Starts the asset loads for a battle scene's enemies, the player's story stage and a list of
 * named resources, and raises usResourceTotal for each load it expects so progress can be compared
 * with the loads that finish. LoadResourceForEnemyFromTemplet builds a CFighter for each entry in
 * m_OpponentDic, starts its character model load, registers it with CFighterManager and appends
 * skill particle names and "Sound<id>.unity3d" names to the caller's list. LoadResourceInList
 * picks a loader for each name in such a list by its leading letters. LoadStoryDone builds the
 * main player and starts its fixed extra loads. cutEnemyCount and AddTrigger update wave counters
 * and fire events from EventDic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;

public partial class CSceneManager : CTimerCallManager
{   
    /// <summary>
    /// Requires m_OpponentDic to hold exactly as many entries as the current wave's MonsterList;
    /// otherwise it asserts and returns before loading anything. Any missing config later returns
    /// from the whole method, so opponents already handled keep loading while the rest are never
    /// created.
    /// </summary>
    void LoadResourceForEnemyFromTemplet(ref List<string> ResourceList)
    {
        if(null == m_OpponentDic)
        {
            UAssert.Assert(false, "找程序！！", 
                "m_OpponentDic为空");
            return;
        }

        if (m_OpponentDic.Count !=m_SceneData.AreaList[usCurrentAreaIndex].WaveList[usCurrentWaveIndex].MonsterList.Count)
        {
            UAssert.Assert(false, "找策划！！", 
                "场景敌人数量不符合设定");
            return;
        }   




        // Pairs the n-th dictionary entry with the n-th monster slot, so the dictionary's
        // enumeration order decides which slot each opponent takes.
        int MobIndex = 0;
        foreach(var item in m_OpponentDic)
        {
            CFighter P=new CFighter();
                string ModelName = string.Empty;
            CHeroInfo Mun = Single<GameConfig>.Instance.GetHeroInfo(item.Value.usHeroID);
            if (null == Mun)
            {
                Debug.LogError("HeroInfo is not found, ID:" + item.Value.usHeroID);
                return;
            }

            P.bIsMainRole = false;
            P.usTrigger = 1;
            // Attributes are set here only for arena-like modes and expedition; every other mode
            // goes straight to InitOpponent.
            if (IsArena() ||  IsRob() || IsCityK() || IsPvP())
            {
                item.Value.SetArenaAttribute(P);
            }
            else if(IsExpedition())
            {
                var dic = Single<GameConfig>.Instance.GetExpeditionData();
                if (!dic.ContainsKey(m_SceneData.usID))
                {
                    UAssert.Assert(false, "找策划！！",
                    "场景ID在远征表格中不存在:" + m_SceneData.usID);
                    return;
                }


                var sceneData = dic[m_SceneData.usID];
                float power = sceneData.battlePower;
                // Expedition enemies scale with the table's battlePower for this scene, while
                // reward is fixed at 1.
                float reward = (float)1;

                item.Value.SetExpeditionEnemyAttribute(P, power, reward);
            }

            CArenaMember member = item.Value;
            P.InitOpponent(member);
            // The level is written into Mun before Mun is passed to the CHeroInfo constructor on
            // the next line, so the info given to P is built with this opponent's level.
            Mun.btLevel = item.Value.ucLevel;

            P.HeroInfo = new CHeroInfo(Mun);
            // Positions and angles come from area 0, wave 0, not from the current area and wave
            // used in the count check above.
            CWave Wave = m_SceneData.AreaList[0].WaveList[0];

            if(null == Wave)
            {
                Debug.LogError("Arena's Wave is wrong");
                return;
            }

            if(0 == Wave.MonsterList.Count)
            {
                Debug.LogError("MonsterList is empty") ;
                return;
            }
            
            // MobIndex only advances at the end of the skill and sound steps, so each opponent
            // that reaches this line takes the next slot.
            CMonster Mobster = Wave.MonsterList[MobIndex];



            CFashionSkin FashionArmor = 
                Single <GameConfig>.Instance.GetFashionSkin(
                    item.Value.usFashionID, 
                    item.Value.m_EquipArray,                                      
                    item.Value.usGodID);
            if(null == FashionArmor)
            {
                Debug.LogError(("FashionArmor is null,ID: " + item.Value.usFashionID));
                return;
            }

            // Adds this skin's LoadCount to the expected total.
            usResourceTotal += FashionArmor.LoadCount;
            ModelName = "C" + FashionArmor.usFashionArmorID;
            AsyncLoadGameCharacter pLoadCharacter = new AsyncLoadGameCharacter(
                ModelName,
                new AsyncLoadGameObject.LoadDoneCallBack(P.LoadDoneCallBackForArena));
            pLoadCharacter.usTextureID = FashionArmor.usTextrueArmorID;

            pLoadCharacter.Position = Mobster.Pos;
           
            // In PvP the monster slot position is replaced by the area's birth position, or by its
            // mirror through the origin when firstEnter is set, e.g. birth (3, 1, 5) becomes (-3,
            // 0, -5) with y forced to 0. The Endure lock with float.MaxValue lasts for the fight.
            if (eCampaignType.eCT_PVP == m_eCampaignType)
            {
                if (!m_PlayerInfo.firstEnter)
                {
                    pLoadCharacter.Position = m_SceneData.AreaList[usCurrentAreaIndex].roleBirthPos;
                }
                else
                {
                    pLoadCharacter.Position = new Vector3(-m_SceneData.AreaList[usCurrentAreaIndex].roleBirthPos.x, 
                        0, -m_SceneData.AreaList[usCurrentAreaIndex].roleBirthPos.z);
                }
                pLoadCharacter.vPos = pLoadCharacter.Position;
                P.ActionLock(eActionLock.eAL_Endure, float.MaxValue);
            }


            pLoadCharacter.Info = item.Value;
            pLoadCharacter.fAngle = Mobster.fAngle;
            pLoadCharacter.StartLoading();

            // The fighter is registered before its model has finished loading; the model arrives
            // later through LoadDoneCallBackForArena.
            Single <CFighterManager>.Instance.PushMonster(P);

            // Skill IDs of 0 are empty slots. An unknown nonzero ID stops the whole method, not
            // just this opponent.
            for(int Ski = 0; Ski < item.Value.skillList.Count; Ski++)
            {
                if(0 == item.Value.skillList[Ski])
                {
                    continue;
                }
                CSkillConfig skill = Single<CSkillManager>.Instance.GetConfig(item.Value.skillList[Ski]);
                if(null == skill)
                {
                    Debug.LogError("LoadResource Not find skill.ID : "+  item.Value.skillList[Ski]);

                    return;
                }

                skill.GetParticleIDList(ResourceList);
            }


            // Each nonzero sound ID becomes "Sound<id>.unity3d" and is added once, since Contains
            // skips duplicates across all opponents. The death sound is only checked when
            // HurtSoundDic is not null.
            if (null != Mun.HurtSoundDic)
            {
                foreach (KeyValuePair<byte, ushort> item3 in Mun.HurtSoundDic)
                {
                    ushort HurtSound = item3.Value;

                    if (0 == HurtSound)
                    {
                        continue;
                    }

                    string SoundName = "Sound" + HurtSound + ".unity3d";
                    if (false == ResourceList.Contains(SoundName))
                    {
                        ResourceList.Add(SoundName);
                    }
                }


                ushort DeathSound = Mun.DeathSound;

                if (0 != DeathSound)
                {
                    string SoundName = "Sound" + DeathSound + ".unity3d";
                    if (false == ResourceList.Contains(SoundName))
                    {
                        ResourceList.Add(SoundName);
                    }
                }
            }

            MobIndex ++;

            // Only ContractSkill01 of the contract card is preloaded; the card level and ID are
            // copied onto the fighter after its particles are queued.
            if (0 != item.Value.usContractCardID)
            {
                ContractData pContract = Single<GameConfig>.Instance.GetContractInfo(member.usContractCardID);
                if(null == pContract)
                {
                    Debug.LogError("ContractID is not found: " + member.usContractCardID);
                    return;
                }

                ushort SkillID = (ushort)pContract.ContractSkill01;

                CSkillConfig skill = Single<CSkillManager>.Instance.GetConfig(SkillID);
                if(null == skill)
                {
                    Debug.LogError("LoadResource Not find skill.ID : "+  SkillID);

                    return;
                }

                skill.GetParticleIDList(ResourceList);

                P.ucCardLv = item.Value.ucCardLv;
                P.usCardID = item.Value.usContractCardID;
            }
            // Counts one resource as done per opponent that reached the end of the loop body.
            AddCurrentResource(1);
        }
    }    

    /// <summary>
    /// Raises the total by the list size first, then lowers it for names that start no load.
    /// Prefixes are tested in order P, C, D, H, BGM. Any other name, such as "Sound12.unity3d",
    /// goes to the sound loader.
    /// </summary>
    void LoadResourceInList(ref List<string> ResourceList)
    {
        usResourceTotal += (ushort)ResourceList.Count;
        for(int ResIndex = 0; ResIndex < ResourceList.Count; ResIndex ++)
        {
            if (ResourceList[ResIndex].StartsWith("P"))
            {
                AsyncLoadGameObject loader= new AsyncLoadGameObject(
                    ResourceList[ResIndex],
                    new AsyncLoadGameObject.LoadDoneCallBack(LoadParticleDone));
                loader.StartLoading();
                
            }
            else if(ResourceList[ResIndex].StartsWith("C"))
            {
                AsyncLoadGameObject loader = new AsyncLoadGameObject(
                    ResourceList[ResIndex],
                    new AsyncLoadGameObject.LoadDoneCallBack(LoadTotemDone));
                loader.StartLoading();                
            }
            else if (ResourceList[ResIndex].StartsWith("D"))
            {
                AsyncLoadGameObject loader = new AsyncLoadGameObject(
                    ResourceList[ResIndex],
                    new AsyncLoadGameObject.LoadDoneCallBack(LoadDropsDone));
                loader.StartLoading();
            }
            else if (ResourceList[ResIndex].StartsWith("H"))
            {
                // Strips every "H" and the ".unity3d" suffix to get the model ID, e.g.
                // "H12.unity3d" gives 12; ushort.Parse throws if what remains is not a number in
                // range.
                ushort ID = ushort.Parse(ResourceList[ResIndex].Replace("H", string.Empty).Replace
                    (".unity3d", string.Empty));
                if(false == ModelPool.IsHaveGameObject(ID) )
                {
                    AsyncLoadGameObject loader = new AsyncLoadGameObject(
                        ResourceList[ResIndex],
                        new AsyncLoadGameObject.LoadDoneCallBack(LoadTransHeroDone));
                    loader.StartLoading();
                }
                else
                {
                    // The model is already pooled, so no load starts and the count added above is
                    // taken back.
                    usResourceTotal --;
                }
            }
            else if (ResourceList[ResIndex].StartsWith("BGM"))
            {
                // BGM entries are counted in the total above but never loaded, so the total is
                // lowered again here.
                usResourceTotal --;
                continue;
            }
            else
            {
                AsyncLoadSound loader = new AsyncLoadSound(
                    ResourceList[ResIndex],
                    new AsyncLoadSound.LoadDoneCallBack(LoadAudioDone));
                loader.StartLoading();
            }
        }
    }

    /// <summary>
    /// Runs when the story scene has loaded: releases the previous stage music, then starts the
    /// background music, player model, optional door sound, the D0 and D2 drops and the R1 life
    /// bar, adding to usResourceTotal for each.
    /// </summary>
    void LoadStoryDone(AsyncLoadScene loader)
    {
        CHeroInfo HeroInfo = Single<GameConfig>.Instance.GetHeroInfo(
            m_PlayerInfo.usHeroID);
        if(null == HeroInfo)
        {
            Debug.LogError("Not find HeroInfo ID : " + m_PlayerInfo.usHeroID);
            return;
        }

        if (null != GameMain.Instance.GameStageAudioSourceComp.clip)
        {
            // Passing true lets DestroyImmediate destroy the clip asset itself; the clip field is
            // then cleared so the audio source no longer holds the destroyed clip.
            UnityEngine.Object.DestroyImmediate(GameMain.Instance.GameStageAudioSourceComp.clip,true);

            GameMain.Instance.GameStageAudioSourceComp.clip = null;
        }

        //加载背景音乐
        string aioName = m_SceneData.soundName + ".unity3d";
        AsyncLoadSound LoadbackgroundMusic = new AsyncLoadSound(aioName, new AsyncLoadSound.LoadDoneCallBack(LoadbackgroundAudioDone));
        LoadbackgroundMusic.StartLoading();
        usResourceTotal ++;

		GameMain.Instance.ErlaAngle = Vector3.zero;

        // The player is created as main role and set as CFighterManager's Player before its model
        // finishes loading through LoadDoneCallBack.
        CFighter player = new CFighter();
        player.bIsMainRole = true;
        player.m_eType = eFighterType.eFT_Player;
        player.InitArenaPlayer(m_PlayerInfo);

        Single<CFighterManager>.Instance.Player = player;

        string ModelName;
        CFashionSkin pFashionSkin = Single<GameConfig>.Instance.GetFashionSkin(
            m_PlayerInfo.usFashionID,
            m_PlayerInfo.m_EquipArray,
            m_PlayerInfo.usGodID);

        ModelName = "C" + pFashionSkin.usFashionArmorID;
        // Adds the skin's LoadCount to the total, as the enemy path does for each opponent.
        usResourceTotal += pFashionSkin.LoadCount;

        AsyncLoadGameCharacter pLoadCharacter = new AsyncLoadGameCharacter(
            ModelName, new AsyncLoadGameObject.LoadDoneCallBack(player.LoadDoneCallBack));
        pLoadCharacter.Info = HeroInfo;
        pLoadCharacter.size = HeroInfo.fSize;

        // The player spawns at the current area's birth position and facing angle.
        pLoadCharacter.Position = m_SceneData.AreaList[usCurrentAreaIndex].roleBirthPos;
        pLoadCharacter.fAngle = m_SceneData.AreaList[usCurrentAreaIndex].fFaceAngle;
        pLoadCharacter.StartLoading();


        //如果场景有切换音效
        if(0 != m_SceneData.usDoorSoundID)
        {
            string LoadSoundName = "Sound" + m_SceneData.usDoorSoundID + ".unity3d";
            AsyncLoadSound LoadAudio = new AsyncLoadSound(LoadSoundName, new AsyncLoadSound.LoadDoneCallBack(LoadActionAudioDone));
            LoadAudio.StartLoading();
            usResourceTotal ++;
        }

        AsyncLoadGameObject LoadDrop = new AsyncLoadGameObject("D0", new AsyncLoadGameObject.LoadDoneCallBack(LoadDropsDone));
        LoadDrop.StartLoading();
        usResourceTotal ++;

        AsyncLoadGameObject LoadDrop2 = new AsyncLoadGameObject("D2", new AsyncLoadGameObject.LoadDoneCallBack(LoadDropsDone));
        LoadDrop2.StartLoading();
        usResourceTotal ++;

        AsyncLoadGameObject loadr1=new AsyncLoadGameObject("R1", new AsyncLoadGameObject.LoadDoneCallBack(LoadLifeBarDone));
        loadr1.StartLoading();
         usResourceTotal ++;
    }

    /// <summary>
    /// Called per defeated enemy: lowers the live count and refreshes the wave display. In pitfall
    /// mode it also adds the monster's eAT_MaxXPoint attribute for its attribute type and level to
    /// GetExpNum, when present, and counts the kill.
    /// </summary>
    public void cutEnemyCount(CMonsterInfo monster)
    {
        usCurrentEnemyCount --;
        GameWindow.Instance.ChangeEnemyCount(usCurrentEnemyCount, usCurrentWaveIndex);

        GameWindow.Instance.updateFreshEnemyCount();

        if (IsPitfall())
        {
            var attr=Single<GameConfig>.Instance.GetMonsterAttribute(monster.btAttribute, monster.btLevel);
            if(null!=attr&&attr.ContainsKey(eAttribute.eAT_MaxXPoint))
               GetExpNum += (uint)attr[eAttribute.eAT_MaxXPoint];

            KillEnemyNum++;
            if (GameWindow.Instance!=null)
            {
                GameWindow.Instance.SetPitfallUI();
            }


        }
    }

    public void AddTransCount()
    {
        ucTransCount ++;
    }

    /// <summary>
    /// Adds val to the running trigger number and fires the event keyed by the new total, if any.
    /// E.g. at 4, AddTrigger(1) makes 5 and runs EventDic[5] when it exists. A val of 0 re-fires
    /// the event for the current number unless bTrigger is set.
    /// </summary>
    public void AddTrigger(ushort val)
    {
        usCurrentMonsterTriggerNumber += val;

        if(!EventDic.ContainsKey(usCurrentMonsterTriggerNumber))
        {
            return;
        }

        if (0 == val && bTrigger)
        {
            return;
        }

        DoEvent(EventDic[usCurrentMonsterTriggerNumber]);
    }
}
