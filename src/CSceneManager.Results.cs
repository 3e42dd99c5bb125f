/*
 * Reports the end of a battle to the server, with one handler per game mode and outcome. All
 * handlers are partial members of CSceneManager and share its battle tallies (ucTransCount,
 * usTotalHits, uiTotalDamage, uiTotalGetGold, GetExpNum) and its scene data. Most handlers follow
 * the same order: call GameGlobal.ScaleTimeup, reset the star-condition state, freeze the player
 * and allies, and build a star bitmask where the mode uses stars. They then push fields into a
 * CMsgPacket and send it, log the outcome through TDGAMission, and unload the ice and fossil
 * textures held by CFighterManager. The push order is the packet layout, so pushes must not be
 * reordered or dropped. Only mission completion also reports kill-monster progress for the current
 * plot task.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class CSceneManager : CTimerCallManager {

    /// <summary>
    /// Handles a finished regular mission. The base-protect variant sends its own message and stops
    /// right after the SDK report. Other types send the standard completion packet and may then
    /// report kill-monster task progress. Time scaling runs before the HP check, so it still
    /// happens when the player is dead and everything else is skipped.
    /// </summary>
    void OnMissionCompleteEvent()
    {
        GameGlobal.ScaleTimeup(1.0f, 0.0f);
        // A player at exactly zero HP gets no completion packet, no star computation and no
        // texture unloading, because the method ends here.
        if (Single<CFighterManager>.Instance.Player.HP.Value == 0)
        {
            return;
        }
        TDGAMission.OnCompleted("副本地图Id:" + m_SceneData.usID);
        // Refresh runs before curStarCondition is cleared, and GetStarCount below reads the
        // controller after that refresh.
        Single<StarConditionController>.Instance.Refresh();
        Single<CSceneManager>.Instance.curStarCondition = null;
        // Starts with index 0 already on, so the lowest star is granted on any completion that
        // reaches this point; only a nonzero ucStarNum clears it.
        byte ucStarFlags = 1;

        if (ucStarNum == 0)
        {
            // For base protect, stars depend on the base's remaining HP rather than on star
            // conditions.
            if (Single<CSceneManager>.Instance.m_SceneData.type == (byte)EctypeType.EctypeType_BaseProtect)
            {
                CFighter @base = Single<CFighterManager>.Instance.GetBase();
                if (@base != null)
                {
                    // Example: with Max 1000, a Value of 600 turns on index 1 (600 ≥ 500) but not
                    // index 2 (600 < 800), giving indices 0 and 1; at 850 all three are on.
                    // Because 80% implies 50%, index 2 never appears without index 1. If GetBase
                    // returns null, only index 0 stays on.
                    if (@base.HP.Value >= (@base.HP.Max * 0.5f))
                    {
                        ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, 1, true);
                    }
                    if (@base.HP.Value >= (@base.HP.Max * 0.8f))
                    {
                        ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, 2, true);
                    }
                }
            }
            else
            {
                // Turns on indices 0 through ucCount-1, so a count of 3 sets indices 0, 1 and 2,
                // and a count of 0 leaves only the initial index 0.
                byte ucCount = Single<StarConditionController>.Instance.GetStarCount();
                for (byte i = 0; i < ucCount; ++i)
                {
                    ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
                }
            }
        }
        else
        {
            // A nonzero ucStarNum overrides every computed result. The flags are cleared,
            // including the initial index 0, and exactly ucStarNum low indices are turned on. For
            // example, ucStarNum 2 gives indices 0 and 1 whatever the base HP or conditions.
            ucStarFlags = 0;
            for (byte i = 0; i < ucStarNum; ++i)
            {
                ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
            }
        }

        // A transformed hero is returned to normal form before being stopped and locked.
        if (Single<CFighterManager>.Instance.Player.IsActionLock(eActionLock.eAL_HeroTransform))
        {
            Single<CFighterManager>.Instance.Player.EndTransform();
        }

        // Base-protect scenes keep their monsters; every other type destroys them here.
        if (!IsProtectBase())
        {
            Single<CFighterManager>.Instance.DestoryMonster();
        }

        // The player is stopped, AI input is locked with a value of 999 and allies are stopped, so
        // nothing acts while the result is being sent.
        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        Single<CFighterManager>.Instance.StopAllAlliance();

        uint ulCurrentGiftFlags = 0;
        // SetTriggerCount fills ulCurrentGiftFlags through its out parameter, so it must run
        // before the packet is built; only the low byte of that value is sent.
        Single<CLottery>.Instance.SetTriggerCount(1, usGiftID, out ulCurrentGiftFlags);

        CMsgPacket PacketMissionOver = null;
        if (m_SceneData.type == (byte)EctypeType.EctypeType_BaseProtect)
        {
            // Base-protect layout: star flags as the message extra, then transform count (U8), the
            // wave index one below usCurrentWaveIndex (U16), total hits (U16) and total damage
            // (U32). No gift or gold fields are sent.
            PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FINISH_PROTECT_BASE);
            PacketMissionOver.SetMsgExtra(ucStarFlags);
            PacketMissionOver.PushU8(this.ucTransCount);
            PacketMissionOver.PushU16((ushort)(usCurrentWaveIndex - 1));
            PacketMissionOver.PushU16(this.usTotalHits);
            PacketMissionOver.PushU32(this.uiTotalDamage);
            PacketMissionOver.SendMsgToServer(true);
        }
        else
        {
            PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_C2SV_MISSION_COMPLETE);
            PacketMissionOver.SetMsgExtra(ucStarFlags);
            // Endless scenes always send 0 for the gift flags instead of the lottery result.
            PacketMissionOver.PushU8(m_SceneData.type == (byte)EctypeType.EctypeType_Endless ? (byte)0 : (byte)ulCurrentGiftFlags);
            // This branch never runs for base protect, so GetGiftId returns usGiftID here.
            PacketMissionOver.PushU16(GetGiftId());
            PacketMissionOver.PushU8(this.ucTransCount);
            PacketMissionOver.PushU16(this.usTotalHits);
            PacketMissionOver.PushU32(this.uiTotalDamage);
            PacketMissionOver.PushU32(this.uiTotalGetGold);

            PacketMissionOver.SendMsgToServer(true);
            // Hides the pause panel only when a GameWindow instance exists; the base-protect
            // branch leaves the panel as it is.
            if (GameWindow.Instance != null)
            {
                GameWindow.Instance.pauseRoot.SetActive(false);
            }
        }

        Single<NoviceGuide>.Instance.Resume();

        // The ice and fossil textures are unloaded only when set; the same two checks close every
        // handler in this file.
        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }

        // BitOnCount turns the flag mask into a star count for the SDK, so a mask with indices 0
        // and 1 on reports 2.
        GameMain.GetSDKManager().DnySubmitDate("PassEctype", m_SceneData.usID, (int)GameGlobal.BitOnCount(ucStarFlags));

        // Base protect stops here, so kill-monster task progress is only ever reported for other
        // mission types.
        if (Single<CSceneManager>.Instance.m_SceneData.type == (byte)EctypeType.EctypeType_BaseProtect)
            return;

        // The checks that follow find the account's current plot task. They continue only if it is
        // a KILL_CERTAIN_MONSTERS task whose traced map point exists, and each failed check ends
        // the method silently.
        CPlotTastInfo info = Single<GameConfig>.Instance.GetPlotTaskInfo(Single<CAccountData>.Instance.m_CurrentPlotTaskID);
        if (info == null)
        {
            return;
        }
        if (info.btType != (byte)eTaskType.KILL_CERTAIN_MONSTERS)
        {
            return;
        }
        if (Single<CAccountData>.Instance.m_ucLevel < info.btType)
        {
            return;
        }
        // The map point is looked up by the task's traced chapter ID and its btStarNum value.
        CChapterInfo.CMapPoint mapPoint = Single<GameConfig>.Instance.GetMapPointInfo(info.btTraceChapterID, info.btStarNum);
        if (mapPoint == null)
        {
            return;
        }
        // A save message is sent for each scene entry of the map point whose ID equals the current
        // scene's ID, so several matches send several messages. GetKillMonsterCount receives the
        // task's uiParam1.
        foreach (KeyValuePair<EctypeType, CChapterInfo.CMapPoint.CScene> item in mapPoint.sceneInfo)
        {
            if (item.Value.usID == Single<CSceneManager>.Instance.m_SceneData.usID)
            {
                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_MBC_REQ_SAVE_KILL_MONSTER_NUM);
                msg.PushU16(GetKillMonsterCount(info.uiParam1));
                msg.SendMsgToServer(false, -1f, null);
            }
        }
    }

    /// <summary>
    /// Gift ID reported to the server: 0 for base-protect scenes and usGiftID for all others.
    /// </summary>
    public ushort GetGiftId() {
        return m_SceneData.type == (byte)EctypeType.EctypeType_BaseProtect ? (ushort)0 : usGiftID;
    }

    /// <summary>
    /// Handles a won rob or revenge fight. Unlike mission completion it has no HP check and always
    /// destroys monsters. The message type is chosen from robFightType, and the payload holds the
    /// result byte, the single opponent's entry and the battle tallies.
    /// </summary>
    public void OnRobWinEvent()
    {
        GameGlobal.ScaleTimeup(1.0f, 0.0f);
        Single<CFighterManager>.Instance.DestoryMonster();
        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        Single<CFighterManager>.Instance.StopAllAlliance();
        Single<StarConditionController>.Instance.Refresh();
        Single<CSceneManager>.Instance.curStarCondition = null;

        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_ROB_BATTLE_RESULT);
        // Each branch replaces the constructor's type through SetMsgType. If robFightType is
        // neither rob nor revenge, a packet with no payload is still sent below.
        if (Single<CSceneManager>.Instance.robFightType == eRobFightType.eRob_Fight) 
        {
			packet.SetMsgType((int)eServerPrivate.MSG_CBMR_REQ_ROB_BATTLE_RESULT);
            // robResultType is written through the singleton and read back through this instance;
            // these name the same field only when this object is Single<CSceneManager>.Instance.
            Single<CSceneManager>.Instance.robResultType = eRobResultType.eRRT_RobSuccess;
            packet.PushU8((byte)robResultType);

            // Exactly one opponent is expected. With any other count only an error is logged, and
            // the packet goes out holding just the result byte, without opponent or tally fields.
            if (m_OpponentDic.Count == 1)
            {
                foreach (var pair in m_OpponentDic)
                {
                    // Rob layout after the result byte: opponent key (U32), opponent level (U8),
                    // hits (U16), damage (U32).
                    packet.PushU32(pair.Key);
                    packet.PushU8(pair.Value.ucLevel);
                }

                packet.PushU16(usTotalHits);
                packet.PushU32(uiTotalDamage);
            }
            else {
                Debug.LogError("error" + m_OpponentDic.Count);
            }
        }
        else if (Single<CSceneManager>.Instance.robFightType == eRobFightType.eRevenge_Fight) {
			packet.SetMsgType((int)eServerPrivate.MSG_CBMR_REQ_REVENGE_BATTLE_RESULT);
            Single<CSceneManager>.Instance.robResultType = eRobResultType.eRRT_RevengeSuccess;
            packet.PushU8((byte)robResultType);

            if (m_OpponentDic.Count == 1)
            {
                foreach (var pair in m_OpponentDic)
                {
                    // The revenge layout replaces the opponent level with the fight task ID from
                    // PlunderDataManage, sent as a U32.
                    packet.PushU32(pair.Key);
					packet.PushU32(PlunderDataManage.Instance._fightTaskID);
                }

                packet.PushU16(usTotalHits);
                packet.PushU32(uiTotalDamage);
            }
            else
            {
                Debug.LogError("error" + m_OpponentDic.Count);
            }
        }
        packet.SendMsgToServer(true);

        TDGAMission.OnCompleted("掠夺iD:" + m_SceneData.usID);

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    /// <summary>
    /// Handles a won arena fight. It is skipped entirely when the player has 0 HP; otherwise it
    /// stops the battle and sends the transform count, hits, damage and gold.
    /// </summary>
    public void OnArenaWinEvent()
    {
        GameGlobal.ScaleTimeup(1.0f, 0.0f);

        if (Single<CFighterManager>.Instance.Player.HP.Value == 0)
        {
            return;
        }

        Single<StarConditionController>.Instance.Refresh();
        Single<CSceneManager>.Instance.curStarCondition = null;
        Single<CFighterManager>.Instance.DestoryMonster();
        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        Single<CFighterManager>.Instance.StopAllAlliance();

        CMsgPacket PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ARENA_RESULT);
        // Arena wins always send 1 as the message extra instead of star flags, while
        // OnArenaLoseEvent sends 0.
        PacketMissionOver.SetMsgExtra((byte)1);

        PacketMissionOver.PushU8(this.ucTransCount);
        PacketMissionOver.PushU16(this.usTotalHits);
        PacketMissionOver.PushU32(this.uiTotalDamage);
        PacketMissionOver.PushU32(this.uiTotalGetGold);
        PacketMissionOver.SendMsgToServer(true);
        TDGAMission.OnCompleted("竞技场Id:" + m_SceneData.usID);

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    /// <summary>
    /// Reports a won city challenge with message extra 1, followed by hits and damage. It makes no
    /// ScaleTimeup call and does not stop or lock any fighter.
    /// </summary>
    public void OnCityWinEvent()
    {
        CMsgPacket PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CHALLENGE_RESULT);
        PacketMissionOver.SetMsgExtra((byte)1);
        PacketMissionOver.PushU16(this.usTotalHits);
        PacketMissionOver.PushU32(this.uiTotalDamage);
        PacketMissionOver.SendMsgToServer(true);
        TDGAMission.OnCompleted("城主战Id:" + m_SceneData.usID);

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    /// <summary>
    /// Uses the same packet layout as the won city challenge, with message extra 0 as the only
    /// difference. Analytics still records the loss through OnCompleted, not OnFailed.
    /// </summary>
    public void OnCityLostEvent()
    {
        CMsgPacket PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CHALLENGE_RESULT);
        PacketMissionOver.SetMsgExtra((byte)0);
        PacketMissionOver.PushU16(this.usTotalHits);
        PacketMissionOver.PushU32(this.uiTotalDamage);
        PacketMissionOver.SendMsgToServer(true);
        TDGAMission.OnCompleted("城主战Id:" + m_SceneData.usID);

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    /// <summary>
    /// Handles a lost rob or revenge fight with the same message choice and layout as the win
    /// handler, differing only in the failed result values. It neither destroys monsters nor calls
    /// StopAll on the player, and it logs the result type before sending.
    /// </summary>
    public void OnRobLoseEvent()
    {
        GameGlobal.ScaleTimeup(1.0f, 0.0f);
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        Single<CFighterManager>.Instance.StopAllAlliance();

        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_ROB_BATTLE_RESULT);
        if (Single<CSceneManager>.Instance.robFightType == eRobFightType.eRob_Fight)
        {
			packet.SetMsgType((int)eServerPrivate.MSG_CBMR_REQ_ROB_BATTLE_RESULT);
           Single<CSceneManager>.Instance.robResultType = eRobResultType.eRRT_RobFailed;
            packet.PushU8((byte)robResultType);

            // As in the win handler, any opponent count other than one leaves only the result byte
            // in the packet.
            if (m_OpponentDic.Count == 1)
            {
                foreach (var pair in m_OpponentDic)
                {
                    packet.PushU32(pair.Key);
                    packet.PushU8(pair.Value.ucLevel);
                }

                packet.PushU16(usTotalHits);
                packet.PushU32(uiTotalDamage);
            }
            else
            {
                Debug.LogError("error" + m_OpponentDic.Count);
            }
        }
        else if (Single<CSceneManager>.Instance.robFightType == eRobFightType.eRevenge_Fight)
        {
			packet.SetMsgType((int)eServerPrivate.MSG_CBMR_REQ_REVENGE_BATTLE_RESULT);
           Single<CSceneManager>.Instance.robResultType = eRobResultType.eRRT_RevengeFailed;
            packet.PushU8((byte)robResultType);

            if (m_OpponentDic.Count == 1)
            {
                foreach (var pair in m_OpponentDic)
                {
                    packet.PushU32(pair.Key);
					packet.PushU32(PlunderDataManage.Instance._fightTaskID);
                }

                packet.PushU16(usTotalHits);
                packet.PushU32(uiTotalDamage);
            }
            else
            {
                Debug.LogError("error" + m_OpponentDic.Count);
            }
        }
        Debug.Log("robResultType ==" + robResultType);
        packet.SendMsgToServer(true);

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    /// <summary>
    /// Reports a lost arena fight with message extra 0 and the same field order as the win. There
    /// is no HP check, monsters are not destroyed, and the player is only locked, not stopped.
    /// </summary>
    public void OnArenaLoseEvent()
    {
        GameGlobal.ScaleTimeup(1.0f, 0.0f);
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        Single<CFighterManager>.Instance.StopAllAlliance();

        CMsgPacket PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ARENA_RESULT);
        PacketMissionOver.SetMsgExtra((byte)0);

        PacketMissionOver.PushU8(this.ucTransCount);
        PacketMissionOver.PushU16(this.usTotalHits);
        PacketMissionOver.PushU32(this.uiTotalDamage);
        PacketMissionOver.PushU32(this.uiTotalGetGold);
        PacketMissionOver.SendMsgToServer(true);

        TDGAMission.OnFailed("竞技场Id:" + m_SceneData.usID, "failed");

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    /// <summary>
    /// Handles a cleared boss tower floor. Unlike regular missions the flags start at 0, so with no
    /// star conditions and ucStarNum 0 the message extra is 0. A player at 0 HP ends the method
    /// before anything is sent.
    /// </summary>
    void OnBossTowerCompleteEvent() {
        GameGlobal.ScaleTimeup(1.0f, 0.0f);

        if (Single<CFighterManager>.Instance.Player.HP.Value == 0)
        {
            return;
        }

		Single<StarConditionController>.Instance.Refresh();
		Single<CSceneManager>.Instance.curStarCondition = null;
        // Example: GetStarCount 2 with ucStarNum 0 turns on indices 0 and 1, while ucStarNum 3
        // instead gives indices 0, 1 and 2.
        byte ucStarFlags = 0;
		if (ucStarNum == 0)
		{
			byte ucCount = Single<StarConditionController>.Instance.GetStarCount();
			for (byte i = 0; i < ucCount; ++i)
			{
				ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
			}
		}
		else
		{
			ucStarFlags = 0;
			for (byte i = 0; i < ucStarNum; ++i)
			{
				ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
			}
		}

		Single<CFighterManager>.Instance.DestoryMonster();
		Single<CFighterManager>.Instance.Player.StopAll();
		Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
		Single<CFighterManager>.Instance.StopAllAlliance();

		CMsgPacket PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_BOSSTOWER_RESULT);
		// The star mask travels as the message extra rather than in the payload.
		PacketMissionOver.SetMsgExtra(ucStarFlags);
		PacketMissionOver.PushU8(this.ucTransCount);
		PacketMissionOver.PushU16(this.usTotalHits);
		PacketMissionOver.PushU32(this.uiTotalDamage);
		PacketMissionOver.PushU32(this.uiTotalGetGold);
		PacketMissionOver.SendMsgToServer(true);
		TDGAMission.OnCompleted("boss塔Id:" + m_SceneData.usID);

        // NoviceGuide is resumed after sending, as in regular mission and spirit world completion.
        Single<NoviceGuide>.Instance.Resume();

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    /// <summary>
    /// Reports a lost boss tower with message extra 0 and the same fields as the win. It only locks
    /// the player's AI input; allies are not stopped and monsters stay.
    /// </summary>
    public void OnBossTowerLoseEvent() {
        GameGlobal.ScaleTimeup(1.0f, 0.0f);
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);

        CMsgPacket PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_BOSSTOWER_RESULT);
        PacketMissionOver.SetMsgExtra((byte)0);
        PacketMissionOver.PushU8(this.ucTransCount);
        PacketMissionOver.PushU16(this.usTotalHits);
        PacketMissionOver.PushU32(this.uiTotalDamage);
        PacketMissionOver.PushU32(this.uiTotalGetGold);
        PacketMissionOver.SendMsgToServer(true);

        TDGAMission.OnFailed("boss塔Id:" + m_SceneData.usID, "failed");

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    /// <summary>
    /// Handles a cleared spirit world stage. Star flags are built as in the boss tower, and the
    /// lottery gift flags and gift ID come ahead of the battle tallies. A player at 0 HP ends the
    /// method before anything is sent.
    /// </summary>
    void OnSpiritWorldCompleteEvent() {
        GameGlobal.ScaleTimeup(1.0f, 0.0f);

        if (Single<CFighterManager>.Instance.Player.HP.Value == 0)
        {
            return;
        }

        Single<StarConditionController>.Instance.Refresh();
        Single<CSceneManager>.Instance.curStarCondition = null;
        byte ucStarFlags = 0;
        if (ucStarNum == 0)
        {
            byte ucCount = Single<StarConditionController>.Instance.GetStarCount();
            for (byte i = 0; i < ucCount; ++i)
            {
                ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
            }
        }
        else
        {
            ucStarFlags = 0;
            for (byte i = 0; i < ucStarNum; ++i)
            {
                ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
            }
        }

        Single<CFighterManager>.Instance.DestoryMonster();
        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        Single<CFighterManager>.Instance.StopAllAlliance();
        uint ulCurrentGiftFlags = 0;
        // The out value must be filled before the gift flags are pushed. The gift ID is sent as
        // usGiftID directly, with none of the per-type substitution that GetGiftId applies.
        Single<CLottery>.Instance.SetTriggerCount(1, usGiftID, out ulCurrentGiftFlags);

        CMsgPacket PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_SPIRITWORLD_RESULT);
        PacketMissionOver.SetMsgExtra(ucStarFlags);
        PacketMissionOver.PushU8((byte)ulCurrentGiftFlags);
        PacketMissionOver.PushU16(usGiftID);
        PacketMissionOver.PushU8(this.ucTransCount);
        PacketMissionOver.PushU16(this.usTotalHits);
        PacketMissionOver.PushU32(this.uiTotalDamage);
        PacketMissionOver.PushU32(this.uiTotalGetGold);
        PacketMissionOver.SendMsgToServer(true);
        TDGAMission.OnCompleted("灵界Id:" + m_SceneData.usID);

        Single<NoviceGuide>.Instance.Resume();

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    /// <summary>
    /// Handles a cleared dark door stage. It has no HP check and does not destroy monsters. The
    /// packet holds the star flags followed by transform count, hits, damage and gold, with no gift
    /// fields.
    /// </summary>
    void OnDarkDoorCompleteEvent()
    {
        GameGlobal.ScaleTimeup(1.0f, 0.0f);
        Single<StarConditionController>.Instance.Refresh();
        Single<CSceneManager>.Instance.curStarCondition = null;
        byte ucStarFlags = 0;
        if (ucStarNum == 0)
        {
            byte ucCount = Single<StarConditionController>.Instance.GetStarCount();
            for (byte i = 0; i < ucCount; ++i)
            {
                ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
            }
        }
        else
        {
            ucStarFlags = 0;
            for (byte i = 0; i < ucStarNum; ++i)
            {
                ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
            }
        }

        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        Single<CFighterManager>.Instance.StopAllAlliance();

        CMsgPacket PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_DARKDOOR_RESULT);
        PacketMissionOver.SetMsgExtra(ucStarFlags);
        PacketMissionOver.PushU8(this.ucTransCount);
        PacketMissionOver.PushU16(this.usTotalHits);
        PacketMissionOver.PushU32(this.uiTotalDamage);
        PacketMissionOver.PushU32(this.uiTotalGetGold);
        PacketMissionOver.SendMsgToServer(true);
        TDGAMission.OnCompleted("黑暗之门Id:" + m_SceneData.usID);

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    /// <summary>
    /// Handles a defeated grade boss. It has no HP check and keeps monsters. It sends gift flags
    /// and gift ID before transform count, hits and damage, and no gold field follows.
    /// </summary>
    void OnGradeBossCompleteEvent()
    {
        GameGlobal.ScaleTimeup(1.0f, 0.0f);
        Single<StarConditionController>.Instance.Refresh();
        Single<CSceneManager>.Instance.curStarCondition = null;
        byte ucStarFlags = 0;
        if (ucStarNum == 0)
        {
            byte ucCount = Single<StarConditionController>.Instance.GetStarCount();
            for (byte i = 0; i < ucCount; ++i)
            {
                ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
            }
        }
        else
        {
            ucStarFlags = 0;
            for (byte i = 0; i < ucStarNum; ++i)
            {
                ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
            }
        }

        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        Single<CFighterManager>.Instance.StopAllAlliance();
        uint ulCurrentGiftFlags = 0;
        Single<CLottery>.Instance.SetTriggerCount(1, usGiftID, out ulCurrentGiftFlags);

        CMsgPacket PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_LEVELBOSS_RESULT);
        PacketMissionOver.SetMsgExtra(ucStarFlags);
        PacketMissionOver.PushU8((byte)ulCurrentGiftFlags);
        PacketMissionOver.PushU16(usGiftID);
        PacketMissionOver.PushU8(this.ucTransCount);
        PacketMissionOver.PushU16(this.usTotalHits);
        PacketMissionOver.PushU32(this.uiTotalDamage);
        PacketMissionOver.SendMsgToServer(true);
        TDGAMission.OnCompleted("等级BOSSId:" + m_SceneData.usID);

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    /// <summary>
    /// Handles a cleared sky city stage with the gift-bearing layout: gift flags, gift ID,
    /// transform count, hits and damage, without gold.
    /// </summary>
    void OnSkyCityCompleteEvent()
    {
        GameGlobal.ScaleTimeup(1.0f, 0.0f);
        Single<StarConditionController>.Instance.Refresh();
        Single<CSceneManager>.Instance.curStarCondition = null;
        byte ucStarFlags = 0;
        if (ucStarNum == 0)
        {
            byte ucCount = Single<StarConditionController>.Instance.GetStarCount();
            for (byte i = 0; i < ucCount; ++i)
            {
                ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
            }
        }
        else
        {
            ucStarFlags = 0;
            for (byte i = 0; i < ucStarNum; ++i)
            {
                ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
            }
        }

        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        Single<CFighterManager>.Instance.StopAllAlliance();
        uint ulCurrentGiftFlags = 0;
        Single<CLottery>.Instance.SetTriggerCount(1, usGiftID, out ulCurrentGiftFlags);

        // OnMagicEctypeCompleteEvent uses the same message type and field order; only the
        // analytics label tells the two apart.
        CMsgPacket PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_STORMEYE_RESULT);
        PacketMissionOver.SetMsgExtra(ucStarFlags);
        PacketMissionOver.PushU8((byte)ulCurrentGiftFlags);
        PacketMissionOver.PushU16(usGiftID);
        PacketMissionOver.PushU8(this.ucTransCount);
        PacketMissionOver.PushU16(this.usTotalHits);
        PacketMissionOver.PushU32(this.uiTotalDamage);
        PacketMissionOver.SendMsgToServer(true);
        TDGAMission.OnCompleted("天空之城Id:" + m_SceneData.usID);

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    /// <summary>
    /// Handles a cleared pitfall stage; monsters are kept and there is no HP check.
    /// </summary>
    void OnPitfallCompleteEvent()
    {
        GameGlobal.ScaleTimeup(1.0f, 0.0f);
        Single<StarConditionController>.Instance.Refresh();
        Single<CSceneManager>.Instance.curStarCondition = null;
        byte ucStarFlags = 0;
        if (ucStarNum == 0)
        {
            byte ucCount = Single<StarConditionController>.Instance.GetStarCount();
            for (byte i = 0; i < ucCount; ++i)
            {
                ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
            }
        }
        else
        {
            ucStarFlags = 0;
            for (byte i = 0; i < ucStarNum; ++i)
            {
                ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
            }
        }

        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        Single<CFighterManager>.Instance.StopAllAlliance();

        CMsgPacket PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_TRAP_RESULT);
        PacketMissionOver.SetMsgExtra(ucStarFlags);
        PacketMissionOver.PushU8(this.ucTransCount);
        // The experience value GetExpNum sits between the transform count and the hits, unlike
        // every other layout here, so the order of these pushes matters.
        PacketMissionOver.PushU32(this.GetExpNum);
        PacketMissionOver.PushU16(this.usTotalHits);
        PacketMissionOver.PushU32(this.uiTotalDamage);
        PacketMissionOver.SendMsgToServer(true);
        TDGAMission.OnCompleted("经验关Id:" + m_SceneData.usID);

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    /// <summary>
    /// Handles a cleared magic ectype stage. Apart from the analytics label, its star computation
    /// and packet match OnSkyCityCompleteEvent.
    /// </summary>
    void OnMagicEctypeCompleteEvent()
    {
        GameGlobal.ScaleTimeup(1.0f, 0.0f);
        Single<StarConditionController>.Instance.Refresh();
        Single<CSceneManager>.Instance.curStarCondition = null;
        byte ucStarFlags = 0;
        if (ucStarNum == 0)
        {
            byte ucCount = Single<StarConditionController>.Instance.GetStarCount();
            for (byte i = 0; i < ucCount; ++i)
            {
                ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
            }
        }
        else
        {
            ucStarFlags = 0;
            for (byte i = 0; i < ucStarNum; ++i)
            {
                ucStarFlags = (byte)GameGlobal.SetBit((uint)ucStarFlags, i, true);
            }
        }

        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        Single<CFighterManager>.Instance.StopAllAlliance();
        uint ulCurrentGiftFlags = 0;
        Single<CLottery>.Instance.SetTriggerCount(1, usGiftID, out ulCurrentGiftFlags);

        CMsgPacket PacketMissionOver = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_STORMEYE_RESULT);
        PacketMissionOver.SetMsgExtra(ucStarFlags);
        PacketMissionOver.PushU8((byte)ulCurrentGiftFlags);
        PacketMissionOver.PushU16(usGiftID);
        PacketMissionOver.PushU8(this.ucTransCount);
        PacketMissionOver.PushU16(this.usTotalHits);
        PacketMissionOver.PushU32(this.uiTotalDamage);
        PacketMissionOver.SendMsgToServer(true);
        TDGAMission.OnCompleted("风暴之眼Id:" + m_SceneData.usID);

        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }

        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }
}
