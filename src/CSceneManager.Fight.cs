/*
 * Runs the fight side of the scene manager: each method is a callback for one scene event, such as
 * revealing or spawning a monster wave, moving to the next area, playing door and scene actions,
 * picking up awards or buffs, starting the fight, winning, losing, offering resurrection or going
 * back to the city. Most handlers end with AddTrigger(0) or AddTrigger(1), and AreaLoop and
 * EnterDoorLoop return false once their condition holds. The handlers share wave, area, event and
 * trigger indexes and the enemy counters. The flags bIsEnterEctype and bIsFightingStart let
 * OnEnterScene and OnStartFighting run only once, and GoHome clears both flags again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CSceneManager : CTimerCallManager
{
    /// <summary>
    /// Takes one of two paths. In story, city, big boss, rob, arena and PvP scenes the monsters
    /// already sit in MonsterList with their wave number as the GameObject name, so this call
    /// reveals the matching wave. In other scenes it spawns the wave from config through delayed
    /// callbacks. The first path raises the wave index before it matches names, and the second
    /// raises it after scheduling the spawns.
    /// </summary>
    void OnNextWaveEvent()
    {
        if (Single<CSceneManager>.Instance.IsStory()
            || Single<CSceneManager>.Instance.IsCityK()
            || Single<CSceneManager>.Instance.IsBigBoss()
            || Single<CSceneManager>.Instance.IsRob()
            || Single<CSceneManager>.Instance.IsArena()
            || Single<CSceneManager>.Instance.IsPvP())
        {
            // Raised before the match, so the first call, with the index at 0, reveals the objects
            // named "1".
            usCurrentWaveIndex++;
            for (LinkedListNode<CFighter> var = Single<CFighterManager>.Instance.MonsterList.First; var != null; var = var.Next)
            {
                // Totems are skipped completely and keep whatever active state they already have.
                if (var.Value.m_eType == eFighterType.eFT_Totem)
                {
                    continue;
                }

				// Scene objects are switched on in every wave, and their names are never parsed as
				// wave numbers.
				if (var.Value.btType == (int)eMonsterType.eMT_SceneObject)
                {
                    var.Value.gameObject.SetActive(true);
                    continue;
                }

                // The name must parse as a ushort, so a name that isn't a number from 0 to 65535
                // makes ushort.Parse throw.
                if (usCurrentWaveIndex == ushort.Parse(var.Value.gameObject.name))
                {
                    var.Value.gameObject.SetActive(true);
                    // Born animations play at a random speed between 1 and 2, so monsters in a
                    // wave don't move in step. Bosses reset this to 1.
                    float rate = UnityEngine.Random.Range(1.0f, 2.0f);
                    float born_time = 0;
                    // Commander and Battle types count as bosses: they get the Boss layer and tag,
                    // and the camera locks onto them.
                    if (var.Value.MonsterInfo.btType == (int)eMonsterType.eMT_Commander || var.Value.MonsterInfo.btType == (int)eMonsterType.eMT_Battle)
                    {
                        rate = 1.0f;
                        var.Value.gameObject.layer = LayerMask.NameToLayer("Boss");
                        var.Value.gameObject.tag = "Boss";
                        GameMain.Instance.cameraState = eCameraState.eCS_HaveTarget;
                        GameMain.Instance.CameraLockTarget = var.Value;
                        if (CurCameraSetting != null && CurCameraSetting.bLockBoss)
                        {
                            Single<CameraHelper>.Instance.SetBoss(var.Value.GetTransform);
                        }
                        // For these two model IDs the controller centre y is set to -5 × Height,
                        // and Height is half the controller height. A controller 2 high gives
                        // Height 1, so centre y becomes -5.
                        if (var.Value.MonsterInfo.usModelID == 128 || var.Value.MonsterInfo.usModelID == 60002)
                        {
                            var.Value.Controller.center = new Vector3(var.Value.Controller.center.x, -5.0f * var.Value.Height, var.Value.Controller.center.z);
                        }
                    }

                    // Story scenes play Idle instead of the Born entry animation.
                    if (IsStory())
                    {
                        born_time = var.Value.PlayAction("Idle", rate, -1, false);
                    }
                    else
                    {
					    born_time = var.Value.PlayAction("Born", rate, -1, false);
                    }

                    // Static soldiers get no AI lock, so they can act at once.
                    if (var.Value.btType == (int)eMonsterType.eMT_StaticSoilder)
                    {
                        born_time = 0;
                    }
                    // Blocks AI input for the duration PlayAction returned, so the monster stays
                    // still while its entry animation plays.
                    var.Value.ActionLock(eActionLock.eAL_AI_Input, born_time);
                    if (var.Value.BornSoundID != 0)
                        PlaySound(var.Value.BornSoundID);
                    // Adds one for each monster revealed in this call. This path adds to the
                    // counter and does not reset it first.
                    usTotalEnemyCount++;
                    continue;
                }

                // Monsters outside the current wave have their child particle effects stopped.
                ParticleScript[] ary = var.Value.gameObject.GetComponentsInChildren<ParticleScript>();
                for (int i = 0; i < ary.Length; i++)
                {
                    ary[i].Stop();
                }
                // Only monsters of later waves are hidden. Monsters from earlier waves keep their
                // current active state.
                if (var.Value.btType != (int)eMonsterType.eMT_SceneObject && ushort.Parse(var.Value.gameObject.name) > usCurrentWaveIndex)
                {
                    var.Value.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Config path: the monsters of the current area and wave are looked up, keyed by int.
            Dictionary<int, CMonster> dic = GetCurWaveMonsterList(usCurrentAreaIndex, usCurrentWaveIndex);
            // The total comes from the dictionary size, so it also counts entries that are skipped
            // below because they have no MonsterInfo.
            usTotalEnemyCount = (ushort)dic.Count;

            foreach (KeyValuePair<int, CMonster> var in dic)
            {
                CMonster EnimyMonster = var.Value;

                CMonsterInfo MonsterInfo = Single<GameConfig>.Instance.GetMonsterInfo(EnimyMonster.ID);
                if (MonsterInfo == null)
                {
                    continue;
                }

                // The wave index is copied now because usCurrentWaveIndex is raised at the end of
                // the loop, before any delayed spawn runs. The copy keeps each spawned object
                // named after the wave it belongs to.
                int index = usCurrentWaveIndex;
                CFighter Monster = null;

                // Each monster spawns after its own delayTime, so a wave can arrive in stages.
                Single<CTimeDelayerManager>.Instance.SetTimeDelayer(EnimyMonster.delayTime, delegate(object[] obj)
                {
                    // If the game window is gone by the time the delay ends, the spawn is dropped.
                    if (GameWindow.Instance == null) return;



                    Monster = new CFighter();
                    Monster.bIsMainRole = false;
                    Monster.usTrigger = EnimyMonster.usTriggerNumber;
                    // The fighter gets its own CMonsterInfo built from the config entry, while
                    // Init receives the config entry itself.
                    Monster.MonsterInfo = new CMonsterInfo(MonsterInfo);
                    Monster.Init(MonsterInfo);
                    Monster.gameObject = GetModel(MonsterInfo.usModelID);
                    // The pool's models are stored inactive; the wave's copy is switched on.
                    Monster.gameObject.SetActive(true);
                    // A pooled model is expected to carry a CharacterController and a
                    // SkinnedMeshRenderer in its children. The next lines use both without a null
                    // check.
                    Monster.Controller = Monster.gameObject.GetComponent<CharacterController>();
                    Monster.Controller.enabled = true;
                    Monster.objMaterial = Monster.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material;
                    // The renderer's main texture is kept as normalTexture when the model is set
                    // up.
                    Monster.normalTexture = Monster.objMaterial.GetTexture("_MainTex");

                    Monster.GetTransform.localScale = new Vector3(MonsterInfo.fScale, MonsterInfo.fScale, MonsterInfo.fScale);
                    // Height is half the controller height; for example, a controller 3 high gives
                    // Height 1.5.
                    Monster.Height = Monster.Controller.height * 0.5f;
                    Monster.Position = EnimyMonster.Pos;
                    Monster.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, EnimyMonster.fAngle, 0));
                    Monster.TargetDirect = Monster.gameObject.transform.rotation;
                    Monster.SetAI(Single<CBehaviorTreeManager>.Instance.GetAI(MonsterInfo.usAIID));
                    // Written in the same decimal form that the preplaced path reads back with
                    // ushort.Parse.
                    Monster.gameObject.name = index.ToString();

                    // Fixed bone paths are tried first for the hand and chest anchors.
                    Monster.LeftHand = Monster.gameObject.transform.Find("Bip01/Bip01 Prop2");
                    Monster.RightHand = Monster.gameObject.transform.Find("Bip01/Bip01 Prop1");
                    Monster.Chest = Monster.gameObject.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine");

                    // Child transforms are scanned only when a bone path failed. Each missing slot
                    // takes the first child with the matching tag, and slots that were already
                    // found are not overwritten.
                    if (Monster.LeftHand == null || Monster.RightHand == null || Monster.Chest == null)
                    {
                        Transform[] trans = Monster.gameObject.GetComponentsInChildren<Transform>();
                        for (int i = 0; i < trans.Length; i++)
                        {
                            if (Monster.LeftHand == null && trans[i].tag == "LHand")
                            {
                                Monster.LeftHand = trans[i];
                            }
                            if (Monster.RightHand == null && trans[i].tag == "RHand")
                            {
                                Monster.RightHand = trans[i];
                            }
                            if (Monster.Chest == null && trans[i].tag == "Chest")
                            {
                                Monster.Chest = trans[i];
                            }
                        }
                    }
					// Soldiers, static soldiers and towers go on the Pet or Monster layer and may
					// get a life bar. Every other type goes on the Boss layer.
					if (MonsterInfo.btType == (int)eMonsterType.eMT_StaticSoilder || MonsterInfo.btType == (int)eMonsterType.eMT_Soilder || MonsterInfo.btType == (int)eMonsterType.eMT_Tower)
					{
                        // The pet check reads m_eType as the fresh CFighter holds it after Init.
                        if (Monster.m_eType == eFighterType.eFT_Pet)
                        {
                            Monster.m_lifeBar = LifePool.GetGameObject((ushort)1);
                            Monster.m_lifeBar.gameObject.SetActive(true);
                            Monster.m_lifeBar.gameObject.transform.localScale = Monster.GetTransform.localScale;
                            Monster.gameObject.layer = LayerMask.NameToLayer("Pet");
                        }
                        else
                        {
                            // Ordinary monsters get no pooled life bar in arena, expedition or PvP
                            // scenes.
                            if (!Single<CSceneManager>.Instance.IsArena() &&
                                !Single<CSceneManager>.Instance.IsExpedition()
                                && !Single<CSceneManager>.Instance.IsPvP())
                            {
                                Monster.m_lifeBar = LifePool.GetGameObject((ushort)1);
                                Monster.m_lifeBar.gameObject.SetActive(true);
                                Monster.m_lifeBar.gameObject.transform.localScale = Monster.GetTransform.localScale;
                            }
                            Monster.gameObject.layer = LayerMask.NameToLayer("Monster");
                        }
					}
					else
					{
                        Monster.gameObject.layer = LayerMask.NameToLayer("Boss");
					}
                    if (Single<CFighterManager>.Instance.Player != null)
                    {
                        Monster.Target = Single<CFighterManager>.Instance.Player;
                    }

                    // In a city master campaign the boss starts at the stored curHP instead of
                    // full health, and the window's bar shows its percentage.
                    if (MonsterInfo.btType == (int)eMonsterType.eMT_Commander || MonsterInfo.btType == (int)eMonsterType.eMT_Battle)
                    {
                        if (m_SceneData.type == (int)eCampaignType.eCT_CITYMASTER)
                        {
                            Monster.HP.Value = curHP;
                            if (GameWindow.Instance != null)
                            {
                                GameWindow.Instance.SetPercent(Monster.HP.Percent);
                            }
                        }
                    }

                    // The monster joins the fighter list before its entry animation starts.
                    Single<CFighterManager>.Instance.PushMonster(Monster);

					// The random animation speed applies only to ectype scenes. Everywhere else it
					// stays at 1.
					float rate = 1.0f;
					if (IsEctype())
					{
						rate = UnityEngine.Random.Range(1.0f, 2.0f);
					}
					else
					{
						rate = 1.0f;
					}
					float born_time = 0;
					if (Monster.MonsterInfo.btType == (int)eMonsterType.eMT_Commander || Monster.MonsterInfo.btType == (int)eMonsterType.eMT_Battle)
					{
						rate = 1.0f;
						Monster.gameObject.layer = LayerMask.NameToLayer("Boss");
						Monster.gameObject.tag = "Boss";
						GameMain.Instance.cameraState = eCameraState.eCS_HaveTarget;
						GameMain.Instance.CameraLockTarget = Monster;
                        if (CurCameraSetting != null && CurCameraSetting.bLockBoss)
                        {
                            Single<CameraHelper>.Instance.SetBoss(Monster.GetTransform);
                        }

                        if (Monster.MonsterInfo.usModelID == 128 || Monster.MonsterInfo.usModelID == 60002)
                        {
                            Monster.Controller.center = new Vector3(Monster.Controller.center.x, -5.0f * Monster.Height, Monster.Controller.center.z);
                        }
					}

                    if (IsStory())
                    {
                        born_time = Monster.PlayAction("Idle", rate, -1, false);
                    }
                    else
                    {
                        born_time = Monster.PlayAction("Born", rate, -1, false);
                    }

                    if (Monster.btType == (int)eMonsterType.eMT_StaticSoilder)
                    {
                        born_time = 0;
                    }
                    Monster.ActionLock(eActionLock.eAL_AI_Input, born_time);
                    if (Monster.BornSoundID != 0)
                        PlaySound(Monster.BornSoundID);
					// A monster of type TargetFollowCamera becomes a main-role base fighter, and
					// that fires AddTrigger(1).
					if (Monster.btType == (int)eMonsterType.eMT_TargetFollowCamera)
                    {
                        Monster.bIsMainRole = true;
                        Monster.m_eType = eFighterType.eFT_Base;
                        AddTrigger(1);
                    }
                }
                , 1, false, true);

            }
            // Raised after all spawns are scheduled. The delayed callbacks have already copied the
            // old value into index.
            usCurrentWaveIndex++;
        }

        // In these three scene IDs the novice guide resumes once the wave index reaches the given
        // value.
        if (m_SceneData.usID == 10002 && usCurrentWaveIndex == 2)
        {
            Single<NoviceGuide>.Instance.Resume();
        }

        if (m_SceneData.usID == 10009 && usCurrentWaveIndex == 2)
        {
            Single<NoviceGuide>.Instance.Resume();
        }

        if (m_SceneData.usID == 10010 && usCurrentWaveIndex == 1)
        {
            Single<NoviceGuide>.Instance.Resume();
        }

        // In story scenes, waves 1 to 3 reveal the tutorial buttons step by step. Waves 1 and 2
        // also resume the guide.
        if (IsStory())
        {
            if (usCurrentWaveIndex == 1)
            {
                if (GameWindow.Instance != null)
                {
                    GameWindow.Instance.ShowBtnFormStory();
                }
                Single<NoviceGuide>.Instance.Resume();
            }

            if (usCurrentWaveIndex == 2)
            {
                if (GameWindow.Instance != null)
                {
                    GameWindow.Instance.ShowBtnSkillFormStory();
                }
                Single<NoviceGuide>.Instance.Resume();
            }

            if (usCurrentWaveIndex == 3)
            {
                if (GameWindow.Instance != null)
                    GameWindow.Instance.ShowBtnSkill1FormStory();
            }
        }

        // At the start of each wave the remaining count is set back to the wave's total.
        usCurrentEnemyCount = usTotalEnemyCount;
        GameWindow.Instance.ChangeEnemyCount(usCurrentEnemyCount, usCurrentWaveIndex);
		GameWindow.Instance.ChangeFreshEnemyCount(usCurrentEnemyCount, usTotalEnemyCount);
        GameWindow.Instance.OnChangeDarkPortalWave(usCurrentWaveIndex);
    }


    /// <summary>
    /// Switches to usNextAreaIndex and sets the event and wave indexes back to 0, so the next
    /// OnNextWaveEvent starts the new area from its first wave. It also puts the camera back to
    /// normal, raises the monster trigger number and lifts the player's AI input lock.
    /// </summary>
    void OnNextAreaEvent()
    {
        SetAreaIndex(usNextAreaIndex);
        usCurrentEventIndex = 0;
        usCurrentWaveIndex = 0;
        GameMain.Instance.cameraState = eCameraState.eCS_Normal;
        GameMain.Instance.ErlaAngle = Vector3.zero;
        StartLoading(false, null);
        usCurrentMonsterTriggerNumber++;
        AddTrigger(0);
        Single<CFighterManager>.Instance.Player.ClearLock(eActionLock.eAL_AI_Input);
		if (GameWindow.Instance != null)
		{
			GameWindow.Instance.LoadNextAreaUIEffects();
		}
    }

    /// <summary>
    /// Stays true while the scene is not yet complete and returns false once IsComplate reports
    /// completion.
    /// </summary>
    bool AreaLoop()
    {
        if (IsComplate())
            return false;
        return true;
    }

    /// <summary>
    /// Plays the pending scene animation on sceneAction. It does nothing, and fires no trigger, if
    /// either the action or the animation name is missing.
    /// </summary>
    void OnPlayAction()
    {
        if (sceneAction == null || Actionname == null)
            return;
        sceneAction.animation.Play(Actionname);

        // Born is followed by a queued Idle, so the scene object doesn't freeze on the last frame
        // of Born.
        if (Actionname == "Born")
        {
            sceneAction.animation.PlayQueued("Idle");
        }

        if (sceneAction.collider != null)
        {
            // An open door turns off its collider so it can be walked through. Its sound plays
            // only if a door sound ID is set, sound is on in the account settings and a clip is
            // loaded.
            if (Actionname == "OpenDoor")
            {
                sceneAction.collider.enabled = false;
                if(m_SceneData.usDoorSoundID != 0 && Single<CAccountData>.Instance.isSystem[(int)sysType.sysSOUND] && ActionAudioClip != null)
                {
                    GameMain.Instance.audio.PlayOneShot(ActionAudioClip);
                }
            }
            if (Actionname == "CloseDoor")
            {
                // A closed door turns its collider back on so it blocks the way again.
                sceneAction.collider.enabled = true;
            }
        }
        AddTrigger(1);
    }

    void SetTimeScaling()
    {
        // The whole body is one call to GameGlobal.ScaleTimeup with the arguments 1 and 0.
        GameGlobal.ScaleTimeup(1, 0);
    }

    /// <summary>
    /// The glowing road sign goes off, and the next monster trigger is set one past the current
    /// event's trigger point. For example, trigger point 3 gives 4.
    /// </summary>
    void OnTouchDoor()
    {
        RoadShineSign.SetActive(false);
        usCurrentMonsterTriggerNumber = (ushort)(m_SceneData.AreaList[usCurrentAreaIndex].EventList[usCurrentEventIndex].usTriggerPoint + 1);
        if (ptExitMark != null)
            ptExitMark.gameObject.SetActive(false);
        AddTrigger(0);
    }

    void OnTouchAward()
    {
        CArea Area = m_SceneData.AreaList[usCurrentAreaIndex];
        // The award comes from the trigger at the current area, event and trigger indexes, so
        // those indexes must point at an award trigger.
        EventTrigger Evt = Area.EventList[usCurrentEventIndex].EventTriggerList[usCurrentTriggerIndex];

        // Counts pickups by item ID: the first pickup of an item stores 1, and a second one raises
        // it to 2.
        if (GetAwardDic.ContainsKey(Evt.usItemID))
        {
            GetAwardDic[Evt.usItemID]++;
        }
        else
        {
            GetAwardDic[Evt.usItemID] = 1;
        }

        if (ptExitMark != null)
            ptExitMark.gameObject.SetActive(false);

        AddTrigger(1);
    }

    /// <summary>
    /// Applies a picked-up buff to the player. Each attribute change is applied as a percentage or
    /// as a flat extra for its fLifeTime, and every configured particle is attached to the player.
    /// </summary>
    void OnTouchBuff()
    {
        if (ptExitMark != null)
            ptExitMark.gameObject.SetActive(false);
        CArea Area = m_SceneData.AreaList[usCurrentAreaIndex];
        EventTrigger Evt = Area.EventList[usCurrentEventIndex].EventTriggerList[usCurrentTriggerIndex];
        Single<CSceneManager>.Instance.PlaySound(Evt.usActionSound);

        foreach (KeyValuePair<byte, CSkillConfig.CAttributeChange> var in Evt.attChangeDic)
        {
            if (var.Value.bPercent)
            {
                Single<CFighterManager>.Instance.Player.SetAttributePercent((eAttribute)var.Key, var.Value.fValue, var.Value.fLifeTime);
            }
            else
            {
                Single<CFighterManager>.Instance.Player.SetAttributeExtra((eAttribute)var.Key, var.Value.fValue, var.Value.fLifeTime);
            }
        }

        foreach (CSkillConfig.CSkillParticle var in Evt.ParticalList)
        {
            // Particles whose ID returns no ParticleScript are skipped.
            ParticleScript particle = Single<CSceneManager>.Instance.GetParticle(var.usID);
            if (particle != null)
                particle.SetParticle(var, null, ref Single<CFighterManager>.Instance.Player, Vector3.zero);
        }
        AddTrigger(1);
    }


    /// <summary>
    /// Returns false once the player's position falls inside the rectangle at vTriggerPos, XLength
    /// by ZWidth, and true until then.
    /// </summary>
    bool EnterDoorLoop()
    {
        if (GameGlobal.PointInRect(Single<CFighterManager>.Instance.Player.Position, vTriggerPos, XLength, ZWidth))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 设置摄像机参数Len/Fov/Rotate
    /// </summary>
    public void OnSetCamera()
    {
        // Applies the current camera setting's length, field of view and rotation through
        // CameraHelper.
        Single<CameraHelper>.Instance.ResetCamera(CurCameraSetting);
    }

    /// <summary>
    /// Places the glowing sign exactly where the road sign stands and shows it. A sound plays only
    /// if the scene has a sign sound ID.
    /// </summary>
    void OnSignToExit()
    {
        RoadShineSign.transform.rotation = RoadSign.transform.rotation;
        RoadShineSign.transform.position = RoadSign.transform.position;
        RoadShineSign.SetActive(true);
        if(m_SceneData.usSignSoundID != 0)
        {
            PlaySound(m_SceneData.usSignSoundID);
        }
    }

    /// <summary>
    /// Runs only once per entry, because bIsEnterEctype blocks repeat calls until GoHome clears it.
    /// It hides the loading window, starts the fight timer from uiFightTime and sets the exit
    /// trigger position for the current area.
    /// </summary>
    void OnEnterScene()
    {
        if (bIsEnterEctype)
            return;
		GameMain.Instance.loadingWindow.Hide();   
        bIsEnterEctype = true;
        SetPlayTime((float)m_SceneData.uiFightTime);

        // In PvP the camera boss is set for every Commander in the list, so the last Commander
        // found is the one that stays set.
        if (m_eCampaignType == eCampaignType.eCT_PVP)
        {
            for (LinkedListNode<CFighter> var = Single<CFighterManager>.Instance.MonsterList.First; var != null; var = var.Next)
            {
                if (var.Value.btType != (int)eMonsterType.eMT_Commander)
                    continue;

                Single<CameraHelper>.Instance.SetBoss(var.Value.GetTransform);
            }
        }

        vTriggerPos = m_SceneData.AreaList[usCurrentAreaIndex].vExitPos;
        AddTrigger(1);
        // Reports the start of the mission to analytics and to the SDK manager, both keyed by the
        // scene ID.
        TDGAMission.OnBegin("副本地图Id:" + m_SceneData.usID);

        GameMain.GetSDKManager().BeginTask(m_SceneData.usID);
    }

    /// <summary>
    /// Runs once per fight, guarded by bIsFightingStart. It records the start time, starts the
    /// timer display and auto combat, and loads the ice and fossil textures if they aren't loaded
    /// yet.
    /// </summary>
    private void OnStartFighting()
    {
        if (bIsFightingStart)
            return;

        bIsFightingStart = true;

        fFightStartTime = Time.time;
        if (GameWindow.Instance != null)
        {
            GameWindow.Instance.SetPlayerTime(fPlaytime);
            GameWindow.Instance.AutoCombat();
        }

        if (Single<CFighterManager>.Instance.iceTexture == null)
        {
            Single<CFighterManager>.Instance.iceTexture = Resources.Load("ice") as Texture;
        }

        if (Single<CFighterManager>.Instance.fossilTexture == null)
        {
            Single<CFighterManager>.Instance.fossilTexture = Resources.Load("shihua") as Texture;
        }

        // Arena, expedition and PvP monsters are all switched on at the start of the fight. Only
        // arena and PvP go on to lock the camera on a Commander.
        if (IsArena() || IsExpedition() || IsPvP())
        {
            for (LinkedListNode<CFighter> var = Single<CFighterManager>.Instance.MonsterList.First; var != null; var = var.Next)
            {
                var.Value.gameObject.SetActive(true);
                if (!IsArena() && !IsPvP())
                    continue;
                if (var.Value.btType != (int)eMonsterType.eMT_Commander)
                    continue;

                // CurCameraSetting is read here without the null check that other methods make.
                if(CurCameraSetting.bLockBoss)
                {
                    Single<CameraHelper>.Instance.SetBoss(var.Value.GetTransform);
                }
            }
        }
        // The novice guide check runs 2.2 seconds after the fight starts.
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(2.2f, delegate(object[] obj)
        {
            Single<NoviceGuide>.Instance.OnEventCheckGuide();
        }
        , 1, false, true);

        AddTrigger(1);


    }
    private void OnGuideGoNext()
    {
        // Game time stops (timeScale 0) before the guide resumes.
        Time.timeScale = 0;
        Single<NoviceGuide>.Instance.Resume();
    }

    /// <summary>
    /// Records the victory time even when there is no player, then freezes the player. StopAll, a
    /// long AI lock and the Acting2 animation with Idle queued after it hold the player for the
    /// victory camera.
    /// </summary>
    void Victory()
    {        
        fVectoryTime = Time.time;
        if (Single<CFighterManager>.Instance.Player == null)
            return;
        if (GameWindow.Instance != null)
            GameWindow.Instance.GameStopButton.gameObject.SetActive(false);

        Single<CFighterManager>.Instance.Player.StopAll();
        // A lock of 999 keeps AI input blocked through the victory sequence.
        Single<CFighterManager>.Instance.Player.ActionLock(eActionLock.eAL_AI_Input, 999);
        Single<CFighterManager>.Instance.Player.gameObject.GetComponent<Animation>().Play("Acting2");
        Single<CFighterManager>.Instance.Player.gameObject.GetComponent<Animation>().PlayQueued("Idle");
        GameMain.Instance.cameraState = eCameraState.eCS_Victory;
        if(Single<CSceneManager>.Instance.IsExpedition())
        {
            if (GameWindow.Instance != null)
            {
                GameWindow.Instance.ExpeditionRoot.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Leaves the fight for the city. It destroys monsters and allies, drops the player, restores
    /// timeScale to 1, clears events and the entry and fight flags, then loads scene config 1.
    /// </summary>
    public void GoHome()
    {
        Single<CFighterManager>.Instance.DestoryMonster();
        Single<CFighterManager>.Instance.DestoryAlliance();
        Single<CFighterManager>.Instance.Player = null;
        Single<CAccountData>.Instance.m_PointIndex = 0;
        Time.timeScale = 1;
        EventDic.Clear();
        bIsEnterEctype = false;
        bIsFightingStart = false;
        curStarCondition = null;
        CSceneData sdata = Single<GameConfig>.Instance.GetSceneInfo(1);
        // If scene 1 has no config, the method logs and returns with the fight state already
        // cleared and no loading started.
        if (sdata == null)
        {
            Debug.LogError("Not find Scene");
            return;
        }
        Single<CUIManager>.Instance.ClearCachePopupUI();

        // The enter-city message reads m_SceneData.type here, so it must be built before
        // m_SceneData is set to null below.
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_GT2M_ENTER_CITY);
        msg.SetMsgExtra(m_SceneData.type);
        msg.PushU16(1);

        m_SceneData = null;
        Single<CUIManager>.Instance.cacheSignFlag = uint.MaxValue;
        Single<CUIManager>.Instance.ShowLoadingWindow(true);
        Single<CSceneManager>.Instance.PrepairEctypeData(sdata);
        Single<SceneManagerX>.Instance.StartLoadingCity(msg);
    }

    /// <summary>
    /// 复活窗口显示
    /// </summary>
    public void ShowResurrectWindow()
    {
        // Does nothing while the game window is absent.
        if (GameWindow.Instance == null)
        {
            return;
        }

        // Story scenes have no resurrection. The monster trigger jumps to usNextTriggerPoint, and
        // that event runs only if it is in EventDic.
        if (IsStory())
        {
            usCurrentMonsterTriggerNumber = usNextTriggerPoint;
			
			if (!EventDic.ContainsKey(usNextTriggerPoint))
			{
				return;
			} 
			
            DoEvent(EventDic[usNextTriggerPoint]);
        }
        else
        {
            // No resurrection is offered once a win state is already showing.
            if (Single<CUIManager>.Instance.UIState == eUIState.eUI_TaskWin || Single<CUIManager>.Instance.UIState == eUIState.eUI_AthleticsWin)
                return;

            // Resurrection data depends on the campaign type and on how many resurrections have
            // been used. When none is left, the mission counts as lost.
            CResurrectData Data = Single<GameConfig>.Instance.GetResurrectData((eCampaignType)m_SceneData.type, m_ResurrectCount);
            if (Data == null)
            {
                OnMissonLoseEvent();
                return;
            }
            
            CResurrect sResult = Single<GameConfig>.Instance.GetResurrect((eCampaignType)m_SceneData.type);
            if (sResult == null)
            {
                return;
            }

            // Auto-type resurrection shows the resurrect window, and any other type shows the die
            // window, both with the same data.
            if (sResult.m_resurrectType == eResurrectType.Auto)
            {
                GameWindow.Instance.ShowResurrectWindow(Data, sResult);
            }
            else
            {
                GameWindow.Instance.ShowDieWindow(Data, sResult);
            }
        }
    }

    /// <summary>
    /// Stops the player, monsters and allies, then ends the mission by campaign type. Most types
    /// set a lose state only if no win state is showing yet. The default case returns early, so it
    /// unloads no textures and reports no failure.
    /// </summary>
    public void OnMissonLoseEvent()
    {
        bIsFightingStart = false;
        Single<CFighterManager>.Instance.Player.StopAll();
        Single<CFighterManager>.Instance.StopAllMonster();
        Single<CFighterManager>.Instance.StopAllAlliance();
        switch ((eCampaignType)m_SceneData.type)
        {
            case eCampaignType.eCT_ARENA:
                if (Single<CUIManager>.Instance.UIState != eUIState.eUI_AthleticsWin)
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_AthleticsLose;
                    // The arena lose handler runs only when the fight is not against a real
                    // fighter.
                    if (!GameGlobal.IsRealFighter)
                    {
                        OnArenaLoseEvent();
                    }
                }
                break;
            case eCampaignType.eCT_ECTYPE:
                if (Single<CUIManager>.Instance.UIState != eUIState.eUI_TaskWin)
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskLose;
                }
                break;
            case eCampaignType.eCT_BOSSTOWER:
                if (Single<CUIManager>.Instance.UIState != eUIState.eUI_TaskWin)
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskLose;
                    OnBossTowerLoseEvent();
                }
                break;
            case eCampaignType.eCT_ROB:
                if (Single<CUIManager>.Instance.UIState != eUIState.eUI_TaskWin)
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskLose;
                    OnRobLoseEvent();
                }
                break;
            case eCampaignType.eCT_DEVIL:
            case eCampaignType.eCT_ZOMBIE:
            case eCampaignType.eCT_SKULL:
                // Dark door, trap and fresh-enemy campaigns count a loss with at least one star as
                // a completion; for example, dying at 2 stars calls the completion handler.
                if (ucStarNum == 0)
                {
                    if (Single<CUIManager>.Instance.UIState != eUIState.eUI_TaskWin)
                    {
                        Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskLose;
                    }
                }
                else
                {
                    OnDarkDoorCompleteEvent();
                }
                break;
            case eCampaignType.eCT_TRAP:
                if (ucStarNum == 0)
                {
                    if (Single<CUIManager>.Instance.UIState != eUIState.eUI_TaskWin)
                    {
                        Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskLose;
                    }
                }
                else
                {
                    OnPitfallCompleteEvent();
                }
                break;
            case eCampaignType.eCT_FRESHENEMY:
                if (ucStarNum == 0)
                {
                    if (Single<CUIManager>.Instance.UIState != eUIState.eUI_TaskWin)
                    {
                        Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskLose;
                    }
                }
                else
                {
                    if (GameWindow.Instance != null)
                    {
                        GameWindow.Instance.ClearResurrect();
                    }
                    OnMissionCompleteEvent();
                }
                break;
            // Golden land always ends as completed, whatever the result.
            case eCampaignType.eCT_GOLDENLAND:
                OnGoldenLandCompleteEvent();
                break;
			case eCampaignType.eCT_BIGBOSS:
				OnArmageddonLoseEvent();
				break;
			case eCampaignType.eCT_ARMAGEDDON:
				OnArmageddonLoseEvent();
				break;
            case eCampaignType.eCT_EXPEDITION:
                if (Single<CUIManager>.Instance.UIState != eUIState.eUI_AthleticsWin)
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_AthleticsLose;
                    ucStarNum = 0;
                    OnExpeditionLoseEvent();
                }
                break;
            case eCampaignType.eCT_CITYMASTER:
                OnCityLostEvent();
                break;
            case eCampaignType.eCT_GUILDBOSS:
                // Guild boss fights always finish at 3 stars and completed.
                ucStarNum = 3;
                OnGuildBossCompleteEvent();
                break;
            default:
	            // Single campaigns never get a lose state from this path.
	            if (Single<CUIManager>.Instance.UIState != eUIState.eUI_TaskWin && m_SceneData.type != (int)eCampaignType.eCT_SINGLE)
	            {
		            Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskLose;
	            }
                return;
        }

        // Unloads the ice and fossil textures that OnStartFighting loaded. The references stay
        // assigned after the unload.
        if (Single<CFighterManager>.Instance.iceTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
        }
        if (Single<CFighterManager>.Instance.fossilTexture != null)
        {
            Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
        }

        TDGAMission.OnFailed("副本地图Id:" + m_SceneData.usID, "failed");
    }
}
