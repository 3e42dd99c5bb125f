/*
 * DoEvent runs one event of the current area: a few story-mode indices first get fixed side
 * effects, then each trigger in that event's list is read, its data is copied into shared
 * CSceneManager fields, and a handler is scheduled through SetTimeCall with a delay and sometimes
 * a polling predicate. The handlers and predicates below read those fields later, not the trigger
 * itself. So a later trigger in the same event can overwrite a value that an earlier trigger's
 * pending callback still needs. The completion handlers stop the fight, build a star bitmask,
 * report to the server and unload textures. CameraLoop and OnCameraVP drive a cut-scene camera,
 * and EndFresh and EnterFreshEnemy count live monsters while enemies are refreshed; several paths
 * continue the chain with AddTrigger(1).
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class CSceneManager : CTimerCallManager
{
    public void DoEvent(ushort usEventID)
    {
        // The index is stored before anything else because the story checks below and the trigger
        // lookup inside the loop both read usCurrentEventIndex, not the parameter.
        usCurrentEventIndex = usEventID;

        //结束铺垫剧情，恢复战斗
        if (IsStory() && usCurrentEventIndex == 5)
        {
            Single<NoviceGuide>.Instance.Resume();
        }

        //结束最终剧情，恢复战斗
        if (IsStory() && usCurrentEventIndex == 11)
        {
            Single<NoviceGuide>.Instance.Resume();
        }

        //第几次触发使石碑激活-特写
        if (IsStory() && usCurrentEventIndex == 14)
        {
            // Story event 14 plays a close-up. The player idles and particle 60004 is placed at
            // TempStoryParticlePos, which the eTT_TouchDoor case records only for event 12, so
            // event 12 has to run first for the position to be meaningful.
            Single<CFighterManager>.Instance.Player.PlayIdle();

            // These locals are captured by the delayed closures below; a hand particle stays null
            // when that hand transform is missing, so the cleanup skips it.
            ParticleScript particle = null, handL = null, handR = null;
            particle = GetParticle(60004);
            particle.transform.localPosition = TempStoryParticlePos;

            if (Single<CFighterManager>.Instance.Player.LeftHand != null)
            {
                // The hand effect is parented to the hand and zeroed locally so it follows the
                // hand as it moves.
                handL = GetParticle(60005); handL.transform.parent = Single<CFighterManager>.Instance.Player.LeftHand; handL.transform.localPosition = Vector3.zero;
            }

            if (Single<CFighterManager>.Instance.Player.RightHand != null)
            {
                handR = GetParticle(60005); handR.transform.parent = Single<CFighterManager>.Instance.Player.RightHand; handR.transform.localPosition = Vector3.zero;
            }

            // After 5 s all three effects are hidden, while the GodRoot children are switched on
            // at 4.6 s, so they appear 0.4 s before the effect ends.
            Single<CTimeDelayerManager>.Instance.SetTimeDelayer(5.0f, delegate(object[] obj)
            {
                if (particle != null)
                {
                    particle.gameObject.SetActive(false);
                }
                if (handL != null)
                {
                    handL.gameObject.SetActive(false);
                }
                if (handR != null)
                {
                    handR.gameObject.SetActive(false);
                }
            });

            Single<CTimeDelayerManager>.Instance.SetTimeDelayer(4.6f, delegate(object[] obj)
            {
                if (Single<CFighterManager>.Instance.Player.GodRoot != null)
                {
                    for (int i = 0; i < Single<CFighterManager>.Instance.Player.GodRoot.childCount; i++)
                    {
                        Single<CFighterManager>.Instance.Player.GodRoot.GetChild(i).gameObject.SetActive(true);
                    }
                }
            });
        }

        if (IsStory() && usCurrentEventIndex == 15)
        {
            // Event 15 advances the guide skill only while a GameWindow exists; without one the
            // step is skipped silently.
            if (GameWindow.Instance != null)
            {
                GameWindow.Instance.NextGuideSkill();
            }
        }

        CArea Area = m_SceneData.AreaList[usCurrentAreaIndex];
        // A null area entry logs and returns; the story side effects above have already run by
        // then.
        if (Area == null)
        {
            Debug.LogError("curAreaId is not found:" + usCurrentAreaIndex);
            return;
        }
        // The event ID must be below the area's event count: with 3 events, IDs 0 to 2 pass and 3
        // logs and returns.
        if (usEventID >= Area.EventList.Count)
        {
            Debug.LogError("EventID is not out of range:" + usEventID + "  CurAreaIndex:" + usCurrentAreaIndex + "  EventNum:" + Area.EventList.Count);
            return;
        }

        // Triggers run in list order. Any case that returns (missing player, null camera setting,
        // empty trigger area, missing particle, unknown type) stops the remaining triggers of this
        // event as well, not just the current one.
        for (int i = 0; i < Area.EventList[usEventID].EventTriggerList.Count; i++)
        {
            usCurrentTriggerIndex = (ushort)i;

            // The trigger is read through the two shared index fields, which were just set, so
            // handlers scheduled here can still find which event and trigger they came from.
            EventTrigger LocalTrigger = Area.EventList[usCurrentEventIndex].EventTriggerList[usCurrentTriggerIndex];
            #region switch
            switch ((eTriggerType)LocalTrigger.usTriggerID)
            {
                case eTriggerType.eTT_Victory:
                    SetTimeCall(LocalTrigger.fDelayTime, Victory);
                    break;
                case eTriggerType.eTT_Wave:
                    // In the CityK scene, when the account has a city, the wave trigger is dropped
                    // and no next-wave call is scheduled.
                    if (IsCityK() && CityDataManage.Instance.IsHaveCity == true)
                    {
                        break;
                    }
                    SetTimeCall(LocalTrigger.fDelayTime, OnNextWaveEvent);
                    break;
                case eTriggerType.eTT_Area:
                    if (Single<CFighterManager>.Instance.Player == null)
                    {
                        Debug.LogError("Player is null!");
                        return;
                    }
                    // Input is locked for 99 s and the area switch is scheduled with zero delay,
                    // so fDelayTime is not used for this type; AreaLoop is passed as the polling
                    // check.
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 99f);
                    usNextAreaIndex = LocalTrigger.usAreaID;
                    SetTimeCall(0f, OnNextAreaEvent, AreaLoop);
                    break;
                case eTriggerType.eTT_Action:
                    // The tagged object is looked up now, at dispatch time, not when OnPlayAction
                    // runs after the delay.
                    sceneAction = GameObject.FindGameObjectWithTag(LocalTrigger.ActionTag);
                    Actionname = LocalTrigger.ActionName;
                    SetTimeCall(LocalTrigger.fDelayTime, OnPlayAction);
                    break;

                case eTriggerType.eTT_Stroy:
                    // A returning player skips the story and the chain moves on with AddTrigger(1)
                    // after the same delay; only a first game stores the story ID and plays it.
                    Single<CSceneManager>.Instance.isOpenStory = false;
                    if (Single<CAccountData>.Instance.IsFirstGame == false)
                    {
                        SetTimeCall(LocalTrigger.fDelayTime, () => { AddTrigger(1); });
                    }
                    else
                    {
                        usStoryID = LocalTrigger.usStoryID;
                        SetTimeCall(LocalTrigger.fDelayTime, OnSetStory);
                    }
                    break;

                case eTriggerType.eTT_TimeScaling:
                    // Time scaling ends the fight phase and resets the star conditions first, then
                    // scales time for fDelayTime seconds and runs SetTimeScaling when that span
                    // ends.
                    bIsFightingStart = false;
                    Single<StarConditionController>.Instance.Refresh();
                    Single<CSceneManager>.Instance.curStarCondition = null;
                    fTimeScale = LocalTrigger.fTimeScale;

                    GameGlobal.ScaleTimeup(fTimeScale, LocalTrigger.fDelayTime);
                    SetTimeCall(LocalTrigger.fDelayTime, SetTimeScaling);
                    break;

                case eTriggerType.eTT_FreshEnemy:
                    // Both the locker and FreshEnemyTime take fTime, and usMonsterNumber becomes
                    // the live-monster cap that EnterFreshEnemy compares against.
                    freshTimeLocker.LockTime = LocalTrigger.fTime;
                    FreshEnemyTime = LocalTrigger.fTime;
                    usFreshEnemyMaxCount = LocalTrigger.usMonsterNumber;
                    GameWindow.Instance.SetFreshTime(FreshEnemyTime);
                    // The 9999 s delay is paired with EnterFreshEnemy as the polling check;
                    // OnFreshEnemy itself only advances the chain.
                    SetTimeCall(9999f, OnFreshEnemy,EnterFreshEnemy);
                    break;

                case eTriggerType.eTT_FreshEnd:
                    // EndFresh counts active monsters of this type and compares them with this
                    // number; the chain advances through the AddTrigger(1) lambda.
                    btEnemyType = LocalTrigger.btMonsterType;
                    usEndFreshEnemy = LocalTrigger.usMonsterNumber;
                    SetTimeCall(9999f, () => { AddTrigger(1); }, EndFresh);
                    break;

                case eTriggerType.eTT_GotoNext:
                    // Only the next trigger point is recorded; nothing is scheduled for this type.
                    usNextTriggerPoint = LocalTrigger.usNextTriggerPoint;
                    break;

                case eTriggerType.eTT_StoryFinish:
                    GameWindow.Instance.HPprompt.gameObject.SetActive(false);
                    // Input is locked, then every monster is killed before OnStoryFinish runs
                    // after the delay.
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    Single<CFighterManager>.Instance.SetAllMonsterDead();
                    SetTimeCall(LocalTrigger.fDelayTime, OnStoryFinish);
                    break;
                case eTriggerType.eTT_CameraVP:
                    Debug.Log(LocalTrigger.fDelayTime);
                    // The target lookup runs after a fixed 0.5 s; fDelayTime is only logged here
                    // and is used later as the delay before OnCameraVP.
                    SetTimeCall(0.5f, () =>
                    {
                        // If no fighter matches usMonsterNumber, the cut-scene is skipped and the
                        // chain advances at once.
                        fighterTarget = Single<CFighterManager>.Instance.GetTarget(LocalTrigger.usMonsterNumber);
                        if (fighterTarget != null)
                        {
                            Actionname = LocalTrigger.ActionName;
                            // Trigger fields are reused for the camera: XLength and ZWidth become
                            // the rotation in CameraLoop, fTime the distance, fTimeScale the wait
                            // before the target's action and fCameraTime the hold after it.
                            hightOff = LocalTrigger.HightOff;
                            XLength = LocalTrigger.XLength;
                            ZWidth = LocalTrigger.ZWidth;
                            fDistance = LocalTrigger.fTime;
                            fTimeScale = LocalTrigger.fTimeScale;
                            fSpeed = LocalTrigger.fSpeed;
                            fCameraTime = LocalTrigger.fCameraTime;
                            vTargetPos = new Vector3(fighterTarget.Position.x, fighterTarget.Position.y + hightOff, fighterTarget.Position.z);
                            rotate = fighterTarget.gameObject.transform.rotation;
                            // Each lock covers the whole cut-scene: with delay 1, fTimeScale 0.5
                            // and fCameraTime 2, the target, player and pets are held for 3.5 s.
                            FlagTime = LocalTrigger.fDelayTime + fTimeScale + fCameraTime;
                            GameWindow.Instance.ObjUI.SetActive(false);
                            fighterTarget.ActionLock(eActionLock.eAL_AI_Input, LocalTrigger.fDelayTime + fTimeScale + fCameraTime);
                            Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, LocalTrigger.fDelayTime + fTimeScale + fCameraTime);
                            Single<CFighterManager>.Instance.Player.Stop();
                            Single<CFighterManager>.Instance.Player.PlayAction("Idle", 1f, -1f, true);
                            Single<CFighterManager>.Instance.Player.JoyStop();
                            // Pets get the same lock and are stopped so they do not move during
                            // the cut-scene.
                            for (int j = 0; j < Single<CFighterManager>.Instance.Player.m_TestPet.Count; j++)
                            {
                                Single<CFighterManager>.Instance.Player.m_TestPet[j].ActionLock(eActionLock.eAL_AI_Input, LocalTrigger.fDelayTime + fTimeScale + fCameraTime);
                                Single<CFighterManager>.Instance.Player.m_TestPet[j].Stop();
                            }
                            // The transform lock is only extended when the player is
                            // mid-transform, once for the cut-scene.
                            if (Single<CFighterManager>.Instance.Player.IsActionLock(eActionLock.eAL_HeroTransform))
                            {
                                Single<CFighterManager>.Instance.Player.AddActionLock(eActionLock.eAL_HeroTransform, LocalTrigger.fDelayTime + fTimeScale + fCameraTime);
                                GameWindow.Instance.AddXP(LocalTrigger.fDelayTime + fTimeScale + fCameraTime);
                            }
                            // The game timer is paused here; the last OnCameraVP callback unpauses
                            // it.
                            GameWindow.Instance.gameTime.Pause(true);
                            SetTimeCall(LocalTrigger.fDelayTime, OnCameraVP, CameraLoop);
                        }
                        else
                        {
                            AddTrigger(1);
                        }
                    });
                    break;

                case eTriggerType.eTT_SetCamera:
                    // A null CameraSetting logs and returns, abandoning the rest of this event's
                    // triggers.
                    if (LocalTrigger.CameraSetting == null)
                    {
                        Debug.LogError("LocalTrigger's CameraSetting is empty");
                        return;
                    }
                    // OnSetCamera reads CurCameraSetting, and OnCameraVP calls it again to restore
                    // the camera after a cut-scene.
                    CurCameraSetting = LocalTrigger.CameraSetting;
                    SetTimeCall(LocalTrigger.fDelayTime, OnSetCamera);
                    break;

                case eTriggerType.eTT_TouchDoor:
                    if (IsStory() && usCurrentEventIndex == 12)
                    {
                        // Only story event 12 saves the door position, for the event 14 close-up
                        // above.
                        TempStoryParticlePos = LocalTrigger.vTriggerPos;
                    }
                    vTriggerPos = LocalTrigger.vTriggerPos;
                    XLength = LocalTrigger.XLength;
                    ZWidth = LocalTrigger.ZWidth;
                    // The area is rejected if its centre is exactly the origin or either extent is
                    // zero: a door at (0, 0, 5) with XLength 2 and ZWidth 0 logs and returns.
                    if (unchecked(vTriggerPos == Vector3.zero || XLength == 0f || ZWidth == 0f))
                    {
                        Debug.LogError("TriggerPos is null,EventIndex :" + usCurrentEventIndex + "  TriggerIndex:" + eTriggerType.eTT_TouchDoor);
                        return;
                    }
                    // Door, award and buff triggers share EnterDoorLoop as the polling check and
                    // differ only in the handler that fires.
                    SetTimeCall(LocalTrigger.fDelayTime, OnTouchDoor, EnterDoorLoop);
                    break;

                case eTriggerType.eTT_GetAward:
                    vTriggerPos = LocalTrigger.vTriggerPos;
                    XLength = LocalTrigger.XLength;
                    ZWidth = LocalTrigger.ZWidth;
                    if (unchecked(vTriggerPos == Vector3.zero || XLength == 0f || ZWidth == 0f))
                    {
                        Debug.LogError("TriggerPos is null,EventIndex :" + usCurrentEventIndex + "  TriggerIndex:" + eTriggerType.eTT_TouchDoor);
                        return;
                    }
                    SetTimeCall(LocalTrigger.fDelayTime, OnTouchAward, EnterDoorLoop);
                    break;
                case eTriggerType.eTT_Buff:
                    vTriggerPos = LocalTrigger.vTriggerPos;
                    XLength = LocalTrigger.XLength;
                    ZWidth = LocalTrigger.ZWidth;
                    if (unchecked(vTriggerPos == Vector3.zero || XLength == 0f || ZWidth == 0f))
                    {
                        Debug.LogError("TriggerPos is null,EventIndex :" + usCurrentEventIndex + "  TriggerIndex:" + eTriggerType.eTT_TouchDoor);
                        return;
                    }
                    SetTimeCall(LocalTrigger.fDelayTime, OnTouchBuff, EnterDoorLoop);
                    break;
                case eTriggerType.eTT_SignToExit:
                    SetTimeCall(LocalTrigger.fDelayTime, OnSignToExit);
                    break;

                case eTriggerType.eTT_NaviPoint:
                    // A navigation point only records the position; nothing is scheduled.
                    vTriggerPos = LocalTrigger.vTriggerPos;
                    break;
                case eTriggerType.eTT_ShowParticle:
                    vTriggerPos = LocalTrigger.vTriggerPos;
                    usParticleID = LocalTrigger.usParticleID;
                    // The particle is kept in ptExitMark, moved to the trigger position in world
                    // space and shown at once, with no delay.
                    ptExitMark = GetParticle(usParticleID);
                    if (ptExitMark == null)
                    {
                        Debug.LogError("Particle is not exist,ID: " + usParticleID);
                        return;
                    }
                    ptExitMark.gameObject.transform.position = vTriggerPos;
                    ptExitMark.gameObject.SetActive(true);

                    break;

                case eTriggerType.eTT_StarNum:
                    // A nonzero star count stored here replaces the computed stars in
                    // OnStoryFinish and the guild completion handlers.
                    ucStarNum = LocalTrigger.ucStarNum;
                    break;

                case eTriggerType.eTT_UINum:
                    // The UI number is stored and passed straight to the window for the pet map
                    // wave.
                    ucUINum = LocalTrigger.ucUINum;
                    //设置UI物件
                    GameWindow.Instance.OnChangePetMapWave(ucUINum);
                    break;

                case eTriggerType.eTT_EnterScene:
                    SetTimeCall(0f, OnEnterScene);
                    break;

                case eTriggerType.eTT_StartFighting:
                    SetTimeCall(LocalTrigger.fDelayTime, OnStartFighting);
                    break;

                case eTriggerType.eTT_Finish:
                    // The stop button is hidden only when the window exists.
                    if (GameWindow.Instance != null)
                    {
                        GameWindow.Instance.GameStopButton.gameObject.SetActive(false);
                    }
                    bIsFightingStart = false;
                    // The end time is taken when the trigger fires, not when
                    // OnMissionCompleteEvent runs after the delay.
                    fFightEndTime = Time.time;
                    GameWindow.Instance.HPprompt.gameObject.SetActive(false);
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    Single<CFighterManager>.Instance.SetAllMonsterDead();
                    SetTimeCall(LocalTrigger.fDelayTime, OnMissionCompleteEvent);
                    break;

                case eTriggerType.eTT_ArenaFinish:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    // For a real opponent nothing is scheduled; the fight only stops and input is
                    // locked.
                    if (!GameGlobal.IsRealFighter)
                    {
                        SetTimeCall(LocalTrigger.fDelayTime, OnArenaWinEvent);
                    }
                    break;

                case eTriggerType.eTT_CityFinish:
                    // The completion cases from here to eTT_PvPFinish follow one pattern: stop the
                    // fight, lock input for 999 s, then run the mode's completion handler after
                    // the delay.
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnCityWinEvent);
                    break;

                case eTriggerType.eTT_RobFinish:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnRobWinEvent);
                    break;

                case eTriggerType.eTT_BossTowerFinish:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnBossTowerCompleteEvent);
                    break;
                case eTriggerType.eTT_SpiritWorldFinish:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnSpiritWorldCompleteEvent);
                    break;
                case eTriggerType.eTT_DarkDoorFinish:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnDarkDoorCompleteEvent);
                    break;
                case eTriggerType.eTT_ExpeditionFinish:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnExpeditionCompleteEvent);
                    break;
                case eTriggerType.eTT_FallenNestFinish:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnFallenNestCompleteEvent);
                    break;
                case eTriggerType.eTT_GoldenLandFinish:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnGoldenLandCompleteEvent);
                    break;
                case eTriggerType.eTT_FreshEnemyFinish:
                    // This case and eTT_WorldBoss lock input but leave bIsFightingStart as it is.
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnMissionCompleteEvent);
                    break;
                case eTriggerType.eTT_WorldBoss:
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnArmageddonCompleteEvent);
                    break;
                case eTriggerType.eTT_TrapsFinish:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnPitfallCompleteEvent);
                    break;
                case eTriggerType.eTT_SkyCity:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnSkyCityCompleteEvent);
                    break;
                case eTriggerType.eTT_GradeBoss:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnGradeBossCompleteEvent);
                    break;
                case eTriggerType.eTT_MagicEctype:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnMagicEctypeCompleteEvent);
                    break;
                case eTriggerType.eTT_Capacity:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnCapacityCompleteEvent);
                    break;
                case eTriggerType.eTT_GuildExplore:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnGuildExploreCompleteEvent);
                    break;
                case eTriggerType.eTT_GuildBoss:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnGuildBossCompleteEvent);
                    break;
                case eTriggerType.eTT_PvPFinish:
                    bIsFightingStart = false;
                    Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
                    SetTimeCall(LocalTrigger.fDelayTime, OnPvpFinishEvent);
                    break;
                default:
                    // An unknown trigger ID logs and returns, so the triggers after it in this
                    // event are not processed.
                    Debug.LogError("Not Exist EventTrigger: " + LocalTrigger.usTriggerID);
                    return;
            }
            #endregion

        }
    }

    /// <summary>
    /// pvp胜利事件
    /// </summary>
    void OnPvpFinishEvent()
    {
        // Time scale is reset before the HP check, so a dead player still gets normal speed but
        // none of the cleanup below.
        GameGlobal.ScaleTimeup(1f, 0f);
        if (Single<CFighterManager>.Instance.Player.HP.Value == 0)
            return;
        Single<StarConditionController>.Instance.Refresh();
        Single<CSceneManager>.Instance.curStarCondition = null;

        // Monsters are destroyed and the player, input and allies are all stopped before the
        // result is recorded.
        Single<CFighterManager>.Instance.DestoryMonster();
        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
        Single<CFighterManager>.Instance.StopAllAlliance();

        // The completion is recorded with the scene ID appended to the label.
        TDGAMission.OnCompleted("角斗场Id:" + m_SceneData.usID);

        //卸载石化纹理
        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            // Both textures are unloaded only when they are loaded; Resources.UnloadAsset frees
            // the asset memory.
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }
        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }

    //公会讨伐
    void OnGuildBossCompleteEvent()
    {
        GameGlobal.ScaleTimeup(1f, 0f);
        Single<StarConditionController>.Instance.Refresh();
        Single<CSceneManager>.Instance.curStarCondition = null;

        // The star mask sets bit i for each of the first N stars: 3 stars give 0b111, which is 7.
        byte ucSatrfinishinfo = 0;
        if (ucStarNum == 0)         //没有手工制定星星数量
        {
            // This local holds the controller's star count and hides the field inside this block,
            // so the loop uses the computed count.
            byte ucStarNum = Single<StarConditionController>.Instance.GetStarCount();
            for (byte i = 0; i < ucStarNum; i++)        //满足每项条件给出一颗星
            {
                ucSatrfinishinfo = (byte)GameGlobal.SetBit((uint)ucSatrfinishinfo, i, true);
            }
        }
        else                     //手工指定星星数量
        {
            ucSatrfinishinfo = 0;
            for (byte i = 0; i < ucStarNum; i++)
            {
                ucSatrfinishinfo = (byte)GameGlobal.SetBit((uint)ucSatrfinishinfo, i, true);
            }
        }

        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);

        // The result carries the mask as the extra byte, then damage as U32, transform count as U8
        // and hits as U16. This order differs from the explore result, so each packet keeps its
        // own order.
        CMsgPacket msgNoItem = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_SUPPRESS_RESULT);
        msgNoItem.SetMsgExtra(ucSatrfinishinfo);
        msgNoItem.PushU32(uiTotalDamage);
        msgNoItem.PushU8(ucTransCount);
        msgNoItem.PushU16(usTotalHits);
        msgNoItem.SendMsgToServer(true, 10f);
        TDGAMission.OnCompleted("公会讨伐Id:" + m_SceneData.usID);

        //卸载石化纹理
        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }
        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }
    }
    //公会探险
    void OnGuildExploreCompleteEvent()
    {
        GameGlobal.ScaleTimeup(1f, 0f);
        // A dead player gets normal time back but sends no explore result.
        if (Single<CFighterManager>.Instance.Player.HP.Value == 0)
            return;

        Single<StarConditionController>.Instance.Refresh();
        Single<CSceneManager>.Instance.curStarCondition = null;
        byte ucSatrfinishinfo = 0;
        if (ucStarNum == 0)         //没有手工制定星星数量
        {
            byte ucStarNum = Single<StarConditionController>.Instance.GetStarCount();
            for (byte i = 0; i < ucStarNum; i++)        //满足每项条件给出一颗星
            {
                ucSatrfinishinfo = (byte)GameGlobal.SetBit((uint)ucSatrfinishinfo, i, true);
            }
        }
        else                     //手工指定星星数量
        {
            ucSatrfinishinfo = 0;
            for (byte i = 0; i < ucStarNum; i++)
            {
                ucSatrfinishinfo = (byte)GameGlobal.SetBit((uint)ucSatrfinishinfo, i, true);
            }
        }

        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);

        // The explore result pushes transform count, hits and then damage, in an order different
        // from the guild boss result.
        CMsgPacket msgNoItem = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_EXPLORE_RESULT);
        msgNoItem.SetMsgExtra(ucSatrfinishinfo);
        msgNoItem.PushU8(ucTransCount);
        msgNoItem.PushU16(usTotalHits);
        msgNoItem.PushU32(uiTotalDamage);
        msgNoItem.SendMsgToServer(true, 10f);
        TDGAMission.OnCompleted("公会探险Id:" + m_SceneData.usID);
        //卸载石化纹理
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
    /// 过场镜头
    /// </summary>
    /// <returns></returns>
    private bool CameraLoop()
    {
        // Each call points the third-person camera at the raised target position, using the
        // trigger's rotation and distance values stored by the eTT_CameraVP case.
        GameMain.Instance.lookAtPoint = vTargetPos;
        GameMain.Instance.cameraState = eCameraState.eCS_ThirdPersonal;
        GameMain.Instance.RotateX = XLength;
        GameMain.Instance.RotateY = ZWidth;
        GameMain.Instance.distance = fDistance;
        bool isFinish = true;
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(fTimeScale, delegate(object[] obj)
        {
            isFinish = (bool)obj[0];
        }, 1, false, true, false);
        return isFinish;

    }

    /// <summary>
    /// 过场因子
    /// </summary>
    void OnCameraVP()
    {
        // After fTimeScale seconds the target plays the stored action if one is named. After
        // fCameraTime more seconds, the UI state, normal camera and saved camera setting come
        // back, the chain advances and the timer is unpaused.
        timeCamera = new TimeDelayer();
        timeCamera.Init(fTimeScale, delegate(object[] obj)
        {
            if (Actionname != null && Actionname != string.Empty)
            {
                fighterTarget.PlayAction(Actionname, 1f, -1f, false);
            }
            Single<CTimeDelayerManager>.Instance.SetTimeDelayer(fCameraTime, delegate(object[] obj1)
            {
                GameWindow.Instance.ChangeState();
                GameMain.Instance.cameraState = eCameraState.eCS_Normal;
                OnSetCamera();
                AddTrigger(1);
                GameWindow.Instance.gameTime.Pause(false);
            });
        });
    }
    /// <summary>
    /// 剧情战斗完成
    /// </summary>
    void OnStoryFinish()
    {
        TDGAMission.OnCompleted("副本地图Id:" + m_SceneData.usID);
        GameGlobal.ScaleTimeup(1f, 0f);

        // Bit 0 starts set, so finishing alone always earns the first star.
        byte ucSatrfinishinfo = 1;                      //是否达到第一颗星
        if (ucStarNum == 0)         //没有手工制定星星数量
        {
            // In type 11 scenes the base's HP decides the extra stars: with max 1000 and HP 600,
            // only bit 1 is set and the mask is 3.
            if (Single<CSceneManager>.Instance.m_SceneData.type == 11)
            {
                CFighter fighter = Single<CFighterManager>.Instance.GetBase();      //获得基座
                if (fighter != null)
                {
                    if (fighter.HP.Value >= (fighter.HP.Max * 0.5f))
                    {
                        ucSatrfinishinfo = (byte)GameGlobal.SetBit((uint)ucSatrfinishinfo, (byte)1, true);
                    }
                    if (fighter.HP.Value >= (fighter.HP.Max * 0.8f))
                    {
                        ucSatrfinishinfo = (byte)GameGlobal.SetBit((uint)ucSatrfinishinfo, (byte)2, true);
                    }
                }
            }
            else
            {
                // Elsewhere, finishing within 180 s of fFightStartTime sets bit 1 and ending at
                // 80% HP or more sets bit 2: 200 s at full HP gives 0b101, which is 5.
                if ((Time.time - fFightStartTime) <= 180f)            //时间小于等于3分钟（180秒）
                {
                    ucSatrfinishinfo = (byte)GameGlobal.SetBit((uint)ucSatrfinishinfo, (byte)1, true);
                }
                if (Single<CFighterManager>.Instance.Player.HP.Value >= (Single<CFighterManager>.Instance.Player.HP.Max * 0.8f))
                {
                    ucSatrfinishinfo = (byte)GameGlobal.SetBit((uint)ucSatrfinishinfo, (byte)2, true);
                }
            }
        }
        else                     //手工指定星星数量
        {
            // With a manual count, the first star bit is cleared and the low bits are set instead,
            // so 2 stars give 3.
            ucSatrfinishinfo = 0;
            for (byte i = 0; i < ucStarNum; i++)
            {
                ucSatrfinishinfo = (byte)GameGlobal.SetBit((uint)ucSatrfinishinfo, i, true);
            }
        }

        // A running transform is ended before the monsters and player are stopped.
        if (Single<CFighterManager>.Instance.Player.IsActionLock(eActionLock.eAL_HeroTransform))
        {
            Single<CFighterManager>.Instance.Player.EndTransform();
        }
        Single<CFighterManager>.Instance.DestoryMonster();
        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999f);
        Single<CFighterManager>.Instance.StopAllAlliance();

        // Bit 6 (value 64) is set locally before the finish request is sent.
        Single<CAccountData>.Instance.m_uiEventFlag |= (((uint)1) << 6);
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FINISH_STORY);
        msg.SendMsgToServer(true, 10f);

        //卸载石化纹理
        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }
        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }

        // Story data and player info are reset and the UI moves to the task-win state. The next
        // newbie event is then requested with the current assemble index.
        Single<CStoryManager>.Instance.ClearDic();
        Single<CAccountData>.Instance.ResetPlayerInfo();
        Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskWin;

        CMsgPacket msg1 = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_GOTO_NEXT_NEWBIE_EVENT);
        msg1.PushU16(Single<CAccountData>.Instance.usAssembleIdx);
        msg1.SendMsgToServer(true, 10f);


        if (WinWindow.Instance != null)
        {
            // If a win window is open, its OK button is pressed on the player's behalf.
            WinWindow.Instance.Button_OK(null);
        }
    }

    void OnFreshEnemy()
    {
        // OnFreshEnemy only advances the chain; EnterFreshEnemy does the monster counting.
        AddTrigger(1);
    }

    bool EndFresh()
    {
        // EndFresh returns true while more than usEndFreshEnemy active monsters of btEnemyType
        // remain. With a threshold of 2 and 3 alive it returns true, and after one more dies it
        // returns false.
        ushort remainEnemyCount = 0;
        for (LinkedListNode<CFighter> node = Single<CFighterManager>.Instance.MonsterList.First; node != null; node = node.Next)
        {
            if (node.Value.btType == btEnemyType && node.Value.gameObject.activeSelf == true)
            {
                remainEnemyCount++;
            }
        }
        if (remainEnemyCount <= usEndFreshEnemy)
            return false;
        return true;
    }

    bool EnterFreshEnemy()      //开始刷敌人
    {
        // Active monsters are counted, leaving out any with btType 4, and the total is compared
        // with usFreshEnemyMaxCount.
        ushort nowMonsterCount = 0;
        for (LinkedListNode<CFighter> node = Single<CFighterManager>.Instance.MonsterList.First; node != null; node = node.Next)
        {
            if (node.Value.btType != 4 && node.Value.gameObject.activeSelf == true)
            {
                nowMonsterCount++;
            }
        }
        // Below the cap the fresh title is hidden and the locker decides: with cap 5 and 3 alive
        // it returns true until the locker times up, then false. With a cap of 0 the count is
        // never below it, so it always takes the else branch.
        if (nowMonsterCount < usFreshEnemyMaxCount)
        {
            GameWindow.Instance.SetShowFreshTitle(false);
            bTrigger = true;
            if (freshTimeLocker.IsTimeup == true)
            {
                bTrigger = false;
                return false;
            }
        }
        else
        {
            // At or above the cap the fresh title is shown and the method keeps returning true.
            GameWindow.Instance.SetShowFreshTitle(true);
            bTrigger = true;
        }
        return true;
    }
}
