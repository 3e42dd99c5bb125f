/*
 * Ends each kind of instanced stage and sets up the next one. The completion and loss handlers
 * that have bodies call GameGlobal.ScaleTimeup(1f), lock the player's AI input and send the server
 * a result message built from the run totals: transform count, hits, damage and gold, with star
 * bits where the mode has them. They then report the mission to TDGAMission and unload the ice and
 * fossil textures. PrepairEctypeData clears pools, monsters, waves and per-run counters and stores
 * the new scene data. StartLoading then runs two AsynLoader passes that end in LoadAll. Update
 * shows load progress, then runs either the city tick or the battle tick, which includes the
 * damage-per-hit report and the star refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class CSceneManager : CTimerCallManager
{
    // 完成堕落巢穴
    private void OnFallenNestCompleteEvent()
    {
		// Runs before the HP check, so ScaleTimeup(1f) is called even when the handler stops
		// early.
		GameGlobal.ScaleTimeup(1f);
		// 自己先死了
		if(Single<CFighterManager>.Instance.Player.HP.Value == 0)
		{
			// A dead player ends the handler here. No result message is sent and the textures stay
			// loaded.
			return;
		}
		
		// The star conditions are refreshed one last time before curStarCondition is dropped, so
		// GetStarCount below reads the final state.
		Single<StarConditionController>.Instance.Refresh();
		Single<CSceneManager>.Instance.curStarCondition = null;
		
		byte ucBits = 0;
		// When ucStarNum is 0, the star count comes from the condition controller; otherwise
		// ucStarNum is used. Either way, indices 0 to count-1 are passed to SetBit in turn. For
		// example, a count of 3 passes 0, 1 and 2.
		if (0 == ucStarNum)
		{
            byte ucCount = Single<StarConditionController>.Instance.GetStarCount();
			for (byte ucBit = 0; ucBit < ucCount; ucBit++)
			{
	            ucBits = (byte)GameGlobal.SetBit(ucBits, ucBit, true);
            }
        }
        else
        {
            ucBits = 0;
			for (byte ucBit = 0; ucBit < ucStarNum; ucBit++)
			{
	            ucBits = (byte)GameGlobal.SetBit(ucBits, ucBit, true);
	        }
        }
        
		Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        Single<CFighterManager>.Instance.StopAllAlliance();

        // Field order is U8 0, U16 0, U8 transform count, U16 hits, U32 damage, U32 gold. The star
        // bits go in the message extra rather than the body.
        CMsgPacket Msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FALLENNEST_RESULT);
        Msg.SetMsgExtra(ucBits);
        Msg.PushU8(0);//吧保留字段发成0，继续认定场景1为成功
        Msg.PushU16(0);
        Msg.PushU8(ucTransCount);
        Msg.PushU16(usTotalHits);
        Msg.PushU32(uiTotalDamage);
        Msg.PushU32(uiTotalGetGold);
        Msg.SendMsgToServer();

		// The mission id is the mode label followed by the scene's usID.
		TDGAMission.OnCompleted("堕落巢穴Id:" + m_SceneData.usID);
		
		Single<NoviceGuide>.Instance.Resume();
		
		if (Single<CFighterManager>.Instance.iceTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
		
		if (Single<CFighterManager>.Instance.fossilTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
    }
    // 完成黄金国度
    private void OnGoldenLandCompleteEvent()
    {
        // Unlike the other completion handlers, there is no HP check here. ucStarNum is forced to
        // 3 just below, so indices 0, 1 and 2 always go to SetBit.
        GameGlobal.ScaleTimeup(1f);
		Single<StarConditionController>.Instance.Refresh();
		Single<CSceneManager>.Instance.curStarCondition = null;
		byte ucBits = 0;
        ucStarNum = 3;
		for (byte ucBit = 0; ucBit < ucStarNum; ucBit++)
		{
            ucBits = (byte)GameGlobal.SetBit(ucBits, ucBit, true);
		}
        
		Single<CFighterManager>.Instance.Player.StopAll();
		Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);

        CMsgPacket Msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_GOLDENLAND_RESULT);
        Msg.SetMsgExtra(ucBits);
        Msg.PushU8(ucTransCount);
        // If the gold data, its level list or the monster attributes are missing, the method
        // returns before SendMsgToServer. The texture unloads at the end are then skipped as well.
        if (GoldDataManage.Instance.m_GoldData == null)
        {
            return;
        }
        if (GoldDataManage.Instance.m_GoldData.NestGoldLevelList == null)
            return;
        // Only entry 0 of NestGoldLevelList is read, so the list must hold at least one entry.
        uint monsteid = GoldDataManage.Instance.m_GoldData.NestGoldLevelList[0].uiMosterId;
        uint level = GoldDataManage.Instance.m_GoldData.NestGoldLevelList[0].Level;
        Debug.Log("id == " + monsteid + " level = " + level);
        // Attributes come from the monster's btAttribute together with the account's level, not
        // the level read from the list.
        Dictionary<eAttribute, float> monsterProperty = Single<GameConfig>.Instance.GetMonsterAttribute(Single<GameConfig>.Instance.GetMonsterInfo(monsteid).btAttribute, Single<CAccountData>.Instance.m_ucLevel);

        if (monsterProperty == null)
            return;
        int fMaxHp = (int)monsterProperty[eAttribute.eAT_MaxHealthPoint];
		
        Debug.Log("fMaxHp = " + fMaxHp);
        // The uncapped damage is kept here before the field is capped. Example: with 12000 damage
        // dealt and a max HP of 10000, uiTotalDamage becomes 10000 and curComputDamage stays
        // 12000.
        uint curComputDamage = uiTotalDamage;  //计算的伤害不能超过当前
        if (uiTotalDamage > fMaxHp)
        {
            uiTotalDamage = (uint)fMaxHp;
        }
        Debug.Log("uiTotalDamage = " + uiTotalDamage);
		// The capped value goes first. The hits and the uncapped value are then pushed twice, in
		// the order U32, U16, U32, U16, U32.
		Msg.PushU32(uiTotalDamage);
		Msg.PushU16(usTotalHits);
		Msg.PushU32(curComputDamage);
		Msg.PushU16(usTotalHits);
        Msg.PushU32(curComputDamage);    
        Msg.SendMsgToServer();
		
		TDGAMission.OnCompleted("黄金国度Id:" + m_SceneData.usID);
		
		if (Single<CFighterManager>.Instance.iceTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
		
		if (Single<CFighterManager>.Instance.fossilTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
    }

    // 完成游牧者
    private void OnFreshEnemyCompleteEvent()
    {
    }
	
	// 完成末日决战
    private void OnArmageddonCompleteEvent()
    {
        GameGlobal.ScaleTimeup(1f);
		// The value 7 is passed to SerializeSend as the star count for this mode.
		byte ucUseStarCount = 7;
		
		// Monsters and allies are stopped before the message is sent. The loss handler below skips
		// these steps and only locks input.
		Single<CFighterManager>.Instance.DestoryMonster();
		Single<CFighterManager>.Instance.StopAllAlliance();
		Single<CFighterManager>.Instance.Player.StopAll();
		Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);

        SMsgC2SFinishArmageddon msg = new SMsgC2SFinishArmageddon();
        msg.ucTransCount = ucTransCount;
        msg.uiDamageNum = uiTotalDamage;
        msg.usHits = usTotalHits;
        // SerializeSend builds and sends the message itself, so no CMsgPacket is used in this
        // mode.
        msg.SerializeSend(ucUseStarCount);
        Debug.Log("ucTransCount =" + ucTransCount + " uiDamageNum =" + uiTotalDamage);
		
		TDGAMission.OnCompleted("末日决战Id:" + m_SceneData.usID);
		
		if (Single<CFighterManager>.Instance.iceTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
		
		if (Single<CFighterManager>.Instance.fossilTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
    }
	
	// 末日决战失败
    public void OnArmageddonLoseEvent()
    {
        GameGlobal.ScaleTimeup(1f);
		// The loss path sends the same message with the same star value as completion. TDGAMission
		// is also told the mission completed, not failed.
		byte ucUseStarCount = 7;
		
		Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        SMsgC2SFinishArmageddon msg = new SMsgC2SFinishArmageddon();
        msg.ucTransCount = ucTransCount;
        msg.uiDamageNum = uiTotalDamage;
        msg.usHits = usTotalHits;
        msg.SerializeSend(ucUseStarCount);
		
		TDGAMission.OnCompleted("末日决战Id:" + m_SceneData.usID);
		
		if (Single<CFighterManager>.Instance.iceTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
		
		if (Single<CFighterManager>.Instance.fossilTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
    }
	
	// 完成远征
	private void OnExpeditionCompleteEvent()
	{
		GameGlobal.ScaleTimeup(1f);
		// 自己先死了
		if(Single<CFighterManager>.Instance.Player.HP.Value == 0)
		{
			return;
		}
		
		Single<StarConditionController>.Instance.Refresh();
		Single<CSceneManager>.Instance.curStarCondition = null;
		
		// Star bits are built the same way as for the fallen nest.
		byte ucBits = 0;
		if (0 == ucStarNum)
		{
            byte ucCount = Single<StarConditionController>.Instance.GetStarCount();
			for (byte ucBit = 0; ucBit < ucCount; ucBit++)
			{
	            ucBits = (byte)GameGlobal.SetBit(ucBits, ucBit, true);
            }
        }
        else
        {
            ucBits = 0;
			for (byte ucBit = 0; ucBit < ucStarNum; ucBit++)
			{
	            ucBits = (byte)GameGlobal.SetBit(ucBits, ucBit, true);
	        }
        }

		Single<CFighterManager>.Instance.Player.StopAll();
		Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
		Single<CFighterManager>.Instance.StopAllAlliance();


        CMsgPacket Msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_EXPEDITION_RESULT);
        Msg.SetMsgExtra(ucBits);
		Msg.PushU8(ucTransCount);
        // The invited-friend dictionary is pushed between the transform count and the hits. It is
        // cleared only after the send, so the packet carries this run's entries and the next run
        // starts empty.
        Msg.PushDic<uint,uint>(m_InviteFriendDic);
		Msg.PushU16(usTotalHits);
		Msg.PushU32(uiTotalDamage);
		Msg.PushU32(uiTotalGetGold);
        Msg.SendMsgToServer();
        m_InviteFriendDic.Clear();

		TDGAMission.OnCompleted("远征Id:" + m_SceneData.usID);
		
		if (Single<CFighterManager>.Instance.iceTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
		
		if (Single<CFighterManager>.Instance.fossilTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
	}

    public void OnExpeditionLoseEvent()
    {
        GameGlobal.ScaleTimeup(1f);
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);

        CMsgPacket Msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_EXPEDITION_RESULT);
        // A loss sends extra 0 and no gold field, so its body is one U32 shorter than the
        // completion body.
        Msg.SetMsgExtra( (byte)0);
        Msg.PushU8(ucTransCount);
        Msg.PushDic<uint,uint>(m_InviteFriendDic);
        Msg.PushU16(usTotalHits);
        Msg.PushU32(uiTotalDamage);
        Msg.SendMsgToServer();
        m_InviteFriendDic.Clear();

        // This is the only handler here that reports TDGAMission.OnFailed.
        TDGAMission.OnFailed("远征Id:" + m_SceneData.usID, "failed");
		
		if (Single<CFighterManager>.Instance.iceTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
		
		if (Single<CFighterManager>.Instance.fossilTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
    }
	
    // 完成生命之泉
	public void OnCapacityCompleteEvent()
    {
		Debug.Log("OnCapacityCompleteEvent !!");
		GameGlobal.ScaleTimeup(1f);
		// 自己先死了
		if(Single<CFighterManager>.Instance.Player.HP.Value == 0)
		{
			return;
		}
		
		Single<StarConditionController>.Instance.Refresh();
		Single<CSceneManager>.Instance.curStarCondition = null;
		byte ucBits = 0;
        
        // Star bits are built the same way as for the fallen nest.
        if (0 == ucStarNum)
        {
            byte ucCount = Single<StarConditionController>.Instance.GetStarCount();
            for (byte ucBit = 0; ucBit < ucCount; ucBit++)
            {
                ucBits = (byte)GameGlobal.SetBit(ucBits, ucBit, true);
            }
        }
        else
        {
            ucBits = 0;
            for (byte ucBit = 0; ucBit < ucStarNum; ucBit++)
            {
                ucBits = (byte)GameGlobal.SetBit(ucBits, ucBit, true);
            }
        }
		Single<CFighterManager>.Instance.Player.StopAll();
		Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);

        CMsgPacket Msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_LIFEWELL_RESULT);
        Msg.SetMsgExtra(ucBits);
        Msg.PushU8(ucTransCount);
        Msg.PushU16(usTotalHits);
        Msg.PushU32(uiTotalDamage);
        // One less than the current wave index is reported as the last field. For example, being
        // on wave 5 sends 4.
        Msg.PushU32((uint)(usCurrentWaveIndex - 1));
        Msg.SendMsgToServer();

		TDGAMission.OnCompleted("生命之井Id:" + m_SceneData.usID);

		if (Single<CFighterManager>.Instance.iceTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
		
		if (Single<CFighterManager>.Instance.fossilTexture != null)
			Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
    }
    /// <summary>
    /// WaveDic maps area to wave to a keyed set of CMonster. A missing area or wave logs an error
    /// and returns null instead of throwing, so callers must check for null.
    /// </summary>
    private Dictionary<int, CMonster> GetCurWaveMonsterList(int area, int wave)
    {
        if (!WaveDic.ContainsKey(area))
        {
            Debug.LogError("没有这个区域" + area);
            return null;
        }
        if (!WaveDic[area].ContainsKey(wave))
        {
            Debug.LogError("没有这个波次" + wave);
            return null;
        }
        return WaveDic[area][wave];
    }
    /// <summary>
    /// Each wave's monster map and each area's wave map are cleared before the outer dictionary is.
    /// </summary>
    private void ClearWaveDic()
    {
        foreach (KeyValuePair<int, Dictionary<int, Dictionary<int, CMonster>>> areaItem in WaveDic)
        {
            foreach (KeyValuePair<int, Dictionary<int, CMonster>> waveItem in areaItem.Value)
            {
                waveItem.Value.Clear();
            }
            areaItem.Value.Clear();
        }
        WaveDic.Clear();
    }
    public void PrepairEctypeData(CSceneData SceneData)
	{
		// Bundles, waves, monsters, allies, events and pools are all cleared before the new scene
		// data is stored, so nothing from the previous stage survives.
		Single<BundleManager>.Instance.Clear();
        ClearWaveDic();
		Single<CFighterManager>.Instance.DestoryMonster();
		Single<CFighterManager>.Instance.DestoryAlliance();
		EventDic.Clear();
		Clear();
		
		DropsPool.DestoryAndClear();
        ParticlePool.DestoryAndClear();
		CityParticlePool.DestoryAndClear();
        AudioPool.Clear();
		
		ModelPool.DestoryAndClear();
        LifePool.DestoryAndClear();
        
        GameMain.Instance.StopAllCoroutines();

		// The scene data must be stored here before the next line, because GetStarConditionDic
		// reads m_SceneData.usID.
		Single<SceneManagerX>.Instance.m_SceneData = m_SceneData = SceneData;

        curStarCondition = Single<GameConfig>.Instance.GetStarConditionDic(m_SceneData.usID);
        Single<StarConditionController>.Instance.Clear();
        
		usCurrentAreaIndex = 0;
		usNextAreaIndex = 0;
		usCurrentWaveIndex = 0;
        usCurrentEventIndex = 0;
        usCurrentMonsterTriggerNumber = 0;
        usCurrentTriggerIndex = 0;
        Actionname = string.Empty;
        backstabCount = 0;
        GetAwardDic.Clear();
        GetExpNum = 0;
        KillEnemyNum = 0;
        // The resurrect count starts at 1, unlike the other counters, which start at 0.
        m_ResurrectCount = 1;
        skillHit.Clear();
        killMonster.Clear();
        BackStabKill.Clear();
        DownAssigned.Clear();
        skillKillCount.Clear();

        fIceTime = 0;
		uiPlayerHit = 0;
        uiTotalDamage = 0;
        uiTotalGetGold = 0;
		usTotalHits = 0;
        ucTransCount = 0;
        ucStarNum = 0;

		sceneAction = null;
		
		bIsEnterEctype = false;
        bIsFightingStart = false;
		fFightStartTime = 0f;
		fFightEndTime = 0f;
        // fPlaytime starts at float.MaxValue, not 0.
        fPlaytime = float.MaxValue;

        vTriggerPos = Vector3.zero;
        RingOnFoots = null;
        EnemySign = null;
        RoadSign = null;
        RoadShineSign = null;
        ActionAudioClip = null;

        GameMain.Instance.cameraState = eCameraState.eCS_Normal;

        // EventDic was cleared above and is rebuilt here from every area's events, mapping each
        // usTriggerPoint to its usEventID.
        for (int iIndex = 0; iIndex < m_SceneData.AreaList.Count; iIndex++)
        {
            for (int jIndex = 0; jIndex < m_SceneData.AreaList[iIndex].EventList.Count; jIndex++)
            {
                EventDic.Add(m_SceneData.AreaList[iIndex].EventList[jIndex].usTriggerPoint, m_SceneData.AreaList[iIndex].EventList[jIndex].usEventID);
            }
        }

        // DestroyImmediate with true allows the previous stage's music clip to be destroyed even
        // though it is an asset. The reference is then nulled so LoadAll can assign the new clip.
        if (GameMain.Instance.GameStageAudioSourceComp.clip != null)
        {
            UnityEngine.Object.DestroyImmediate(GameMain.Instance.GameStageAudioSourceComp.clip, true);
            GameMain.Instance.GameStageAudioSourceComp.clip = null;
        }
	}

    /// <summary>
    /// This is the first loader pass. Its only job is the Scene999 bundle, and LoadSkip runs when
    /// it finishes.
    /// </summary>
    public void StartLoading()
	{
        AsynLoader.Restore();
		AsynLoader.Init(GameMain.Instance, LoadSkip);
		AsynLoader.CreateScene(GameGlobal.GetFullPath("Scene999.unity3d"), "Scene999");
        AsynLoader.StartAll();
    }
    /// <summary>
    /// This is the second pass. AsynLoader is restored and re-initialised with LoadAll as its
    /// callback, so StartLoad's work must be queued before StartAll.
    /// </summary>
    private void LoadSkip()
    {
        // 清空预处理的界面
        Single<CUIManager>.Instance.ClearCachePopupAssets();
        AsynLoader.Restore();
        AsynLoader.Init(GameMain.Instance, LoadAll);
        StartLoad();
        AsynLoader.StartAll();
    }
    /// <summary>
    /// Queues the scene's background music, which LoadAll takes from AsynAudio, and loads the stage's
    /// player and monsters (LoadSceneDone, then LoadResource once the life bar is in) that LoadAll
    /// starts the fight with.
    /// </summary>
    private void StartLoad()
    {
        // The music id is the scene's soundName with "BGM_Scene_" removed. "BGM_Scene_12", for
        // example, gives 12. Anything non-numeric left over makes ushort.Parse throw.
        new CSoundModel(ushort.Parse(m_SceneData.soundName.Replace("BGM_Scene_", string.Empty)));
        usResourceTotal = 1;
        usCurrentResource = 0;
        LoadSceneDone(null);
    }

    private void LoadAll()
    {
		if (m_OpponentDic != null)
		{
			m_OpponentDic.Clear();
		}
		
		if (m_FriendDic != null)
		{
			m_FriendDic.Clear();
		}

		// The same id parse as in StartLoad is used, so the lookup matches the clip queued there.
		GameMain.Instance.GameStageAudioSourceComp.clip = AsynAudio.Find(ushort.Parse(m_SceneData.soundName.Replace("BGM_Scene_", string.Empty)));

        #region 真正的场景
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Game;
        Single<CSceneManager>.Instance.bTrigger = false;

        // Only when the player has a Controller does the camera mask get set to the Wall layer
        // alone, trigger 0 get added and background sound start.
        if (Single<CFighterManager>.Instance.Player.Controller)
        {
            Single<CameraHelper>.Instance.mask = (1 << LayerMask.NameToLayer("Wall"));

            this.AddTrigger(0);
            PlayerBackgroundSound();
        }
        #endregion
		
		// 切换场景调用
		Single<CMsgFactory>.Instance.m_bIsChangingScene = false;
    }

    /// <summary>
    /// Adds one per hit with the skill. The first hit creates the entry with a count of 1.
    /// </summary>
    public void InsertSkillHit(ushort skillID)
    {
        if (skillHit.ContainsKey(skillID))
            skillHit[skillID]++;
        else
            skillHit.Add(skillID, 1);
    }

    /// <summary>
    /// Returns 0 for a skill with no entry, so callers need no key check. The other Get helpers
    /// below behave the same way.
    /// </summary>
    public ushort GetSkillHitCount(ushort skillID)
    {
        if (skillHit.ContainsKey(skillID))
            return skillHit[skillID];
        return 0;
    }

    public void InsertBackStabKill(uint monsterID)
    {
        if (BackStabKill.ContainsKey(monsterID))
            BackStabKill[monsterID]++;
        else
            BackStabKill.Add(monsterID, 1);
    }

    public ushort GetBackStabKillCount(uint monsterID)
    {
        if (BackStabKill.ContainsKey(monsterID))
            return BackStabKill[monsterID];
        return 0;
    }

    public void InsertDownAssigned(uint monsterID)
    {
        if (DownAssigned.ContainsKey(monsterID))
            DownAssigned[monsterID]++;
        else
            DownAssigned.Add(monsterID, 1);
    }

    internal ushort GetDownAssignedCount(uint monsterID)
    {
        if (DownAssigned.ContainsKey(monsterID))
            return DownAssigned[monsterID];
        return 0;
    }

    public void InsertKillMonster(uint monsterID)
    {
        if (killMonster.ContainsKey(monsterID))
            killMonster[monsterID]++;
        else
            killMonster.Add(monsterID, 1);
    }

    public ushort GetKillMonsterCount(uint monsterID)
    {
        if (killMonster.ContainsKey(monsterID))
            return killMonster[monsterID];
        return 0;
    }

    public void InsertSkillKill(ushort skillID)
    {
        if (skillKillCount.ContainsKey(skillID))
            skillKillCount[skillID]++;
        else
            skillKillCount.Add(skillID, 1);
    }

    public ushort GetSkillKillCount(ushort skillID)
    {
        if (skillKillCount.ContainsKey(skillID))
            return skillKillCount[skillID];
        return 0;
    }

    /// <summary>
    /// This is the per-frame driver. It does nothing until scene data exists, and while assets are
    /// still loading it only forwards the loader's counts to the loading window.
    /// </summary>
    public void Update()
    {
        if (m_SceneData == null)
        {
            return;
        }
        if (AsynLoader.CurrentCount != AsynLoader.Totle)
        {
            GameMain.Instance.loadingWindow.OnChangeLoadProgress(AsynLoader.CurrentCount, AsynLoader.Totle);
            return;
        }
        if (!IsComplate())
        {
            return;
        }
        if (timeCamera != null)
        {
            if (timeCamera.Update())
            {
                // The offset from the look-at point to the camera is normalised before y is
                // zeroed, so the pan speed scales with its flat length. For example, (0.6, 0.8, 0)
                // becomes (0.6, 0, 0), which moves the point away from the camera at 0.6 × fSpeed
                // per second.
                Vector3 diff = (Camera.main.transform.position - GameMain.Instance.lookAtPoint).normalized;
                diff = new Vector3(diff.x, 0, diff.z);
                GameMain.Instance.lookAtPoint -= diff * fSpeed * Time.deltaTime;
            }
            else
            {
                // The time camera is dropped once its Update returns false, so the pan stops.
                timeCamera = null;
            }
        }
        Single<CAccountData>.Instance.IsUpdateActivity();
        Single<ArtifactUtility>.Instance.UpdateArtifactEnergy();
        GameMain.Instance.IsRunTimeUpdate = m_SceneData.bIsCity;
        Single<BundleManager>.Instance.Update();
        if (m_SceneData.bIsCity)
        {
            Single<CCityManager>.Instance.Update();
        }
        else
        {
            // Timer callbacks and fighters are updated only outside the city.
            TimerCallUpdate();
            Single<CFighterManager>.Instance.Update();

            // 防作弊
            // 玩家为战斗状态，才进行防作弊操作
            if (usTotalHits != 0 && (Single<CAccountData>.Instance.m_uiEventFlag & 64u) != 0 )
            {
                // 如果次数在10次之内
                if (usTotalHits <= 10)
                {
                    // Damage per hit uses integer division. With 1000 damage over 5 hits the value
                    // is 200. Against a battle value of 40 the limit is 160, so a report is sent.
                    // Because ucBan is still 0 when it is read, the extra is 0, and ucBan then
                    // becomes 1 so this branch cannot send again.
                    if (uiTotalDamage / usTotalHits >= Single<CAccountData>.Instance.m_uiBattleValue * 4 && ucBan == 0)
                    {
                        CMsgPacket Msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BAN_PLAYER);
                        Msg.SetMsgExtra(ucBan);
                        Msg.PushU32(uiTotalDamage / usTotalHits);
                        Msg.PushFloat(Single<CAccountData>.Instance.GetTotalAtrribute(eAttribute.eAT_Attack));
                        Msg.PushU16(usTotalHits);
                        Msg.SendMsgToServer();
                        ucBan = 1;
                    }
                }
                else
                {
                    // After 10 hits the limit falls to twice the battle value. ucBan is set to 2
                    // before it is read, so the extra is 2, and the ucBan < 2 test limits this
                    // branch to one report.
                    if (uiTotalDamage / usTotalHits >= Single<CAccountData>.Instance.m_uiBattleValue * 2 && ucBan < 2)
                    {
                        ucBan = 2;
                        CMsgPacket Msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BAN_PLAYER);
                        Msg.SetMsgExtra(ucBan);
                        Msg.PushU32(uiTotalDamage / usTotalHits);
                        Msg.PushFloat(Single<CAccountData>.Instance.GetTotalAtrribute(eAttribute.eAT_Attack));
                        Msg.PushU16(usTotalHits);
                        Msg.SendMsgToServer();
                    }   
                }
            }

            // 星级
            if (bIsFightingStart)
            {
                // Star conditions are re-evaluated every frame once the fight has started.
                Single<StarConditionController>.Instance.Refresh();
            }
        }
    }
}
