/*
 * Keeps the state of one character in the city scene (the main role, another player or an NPC) and
 * drives its model, movement, camera and overhead UI. A load callback (LoadDoneCallBack,
 * LoadDoneCallBack1 or OnReloadCallBack) must run first, because it stores the model in
 * gameObject, adds the NavMeshAgent and starts async loads for weapons, wings, artifact, textures,
 * pets and the magic array. Each finished part either calls loadOver, which counts against
 * usLoadTotalCount until the HomeWindow button unlocks, or reports to
 * CSceneManager.AddCurrentResource. After that, JoyMove/CameraUpdate handle joystick motion,
 * Move/Pathing handle click-to-walk through the agent, and NameUpdate, PlotChatUpdate and
 * BubbleUpdate place UI over the model; each returns early or does nothing useful while gameObject
 * is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plain class, not a component. It reaches its scene object only through gameObject, which is
/// null until a load callback assigns it and is set back to null by clear().
/// </summary>
public class CCityCharacter
{
    public uint uiBattleValue;
    public byte ucSendState;
    public byte ucHeartState;
    public byte ucTitle;
    public string m_stNickName;
    public byte btNameColor;
    public string PlayerIcon;
    public byte btLevel;
    public uint uiID;
    /// <summary>
    /// NPC table data. PlotChatUpdate returns when it is null, and NameUpdate falls back to the
    /// controller height without it.
    /// </summary>
    public CNPC NpcInfo;
    public uint uiCharID;
    public uint uiLastLoginTime;
    public ushort usHeroID;
    /// <summary>
    /// Every model load callback clears this once the model is in place.
    /// </summary>
    public bool bDownloading;
    public bool bRemove;
    /// <summary>
    /// Pets keyed by pet ID. Dictionary.Add throws on a duplicate key, so both ChangePet overloads
    /// remove an existing entry before loading a replacement.
    /// </summary>
    public Dictionary<ushort, Pets> m_Pet = new Dictionary<ushort, Pets>();
    public GameObject gameObject;
    public string PlayerName { get { return m_stNickName; } }
    /// <summary>
    /// Where LoadDoneCallBack places a fresh model; InitPos and StopAt overwrite it with the
    /// position they snap to.
    /// </summary>
    public Vector3 StartPosition;
    /// <summary>
    /// Walking goal. LookAt, Move, MoveUpdate and Pathing's arrival distance check all read it.
    /// </summary>
    public Vector3 TargetPosition;
    /// <summary>
    /// SetMove stores both times as absolute Time.time values: a call at time 10 with tm 1.5 gives
    /// fStartTime 10 and fReachTime 11.5.
    /// </summary>
    public float fStartTime;
    public float fReachTime;
    public ushort usWeaponID;
    public ushort usWingID;
    public ushort usArmorID;
    /// <summary>
    /// True when this character's uiID equals the logged-in account ID. The load callbacks use it
    /// to choose between the full main-role setup and the plain setup for others.
    /// </summary>
    public bool IsMainRole { get { return uiID == Single<CAccountData>.Instance.m_uiAccountID; } }
    public GameObject NameLable;
    public GameObject PlotChat;
    public GameObject PlayerBubble;
    public ushort MoveToNPCId;
    public bool isPathing;
    /// <summary>
    /// One slot per FashionType value, indexed by the enum's numeric value. SetMesh fills a slot
    /// before a texture load starts, and OnCreateTextrue/OnCreateTextrue1 read the same slot when
    /// the texture arrives.
    /// </summary>
    SkinnedMeshRenderer[] skinendMeshs = new SkinnedMeshRenderer[FashionType.Max.GetHashCode()];
    MeshRenderer[] meshRenders = new MeshRenderer[FashionType.Max.GetHashCode()];
    /// <summary>
    /// Joystick heading in degrees, written by JoyMove and turned into the model's rotation each
    /// CameraUpdate while m_bMoveing is set.
    /// </summary>
    public float m_JoyAngle;
    public bool m_bMoveing;
    private bool isFashionShop;
    /// <summary>
    /// Captured in Move from the novice guide state. While it is true, Pathing ignores mouse
    /// clicks, so a guided walk can't be cancelled.
    /// </summary>
    private bool isGuide;
    #region
    /// <summary>
    /// Attach points found by tag scan or by bone path in the load callbacks. CreateFashionAll and
    /// OnlyChangeFashion destroy their children before new parts go on.
    /// </summary>
    public Transform FashionWings;
    public Transform LeftHand;
    public Transform RightHand;
    public GameObject m_goMagicArray;
    /// <summary>
    /// usLoadCount counts finished parts and usLoadTotalCount is the target; loadOver compares the
    /// two for exact equality.
    /// </summary>
    public ushort usLoadCount;
    public ushort usLoadTotalCount;
    /// <summary>
    /// Only added to models whose layer is not "NPC", so it stays null for NPC characters.
    /// </summary>
    public NavMeshAgent NavMeshAgentController;
    /// <summary>
    /// Its height sets how far above the model the name, chat and bubble UI are projected.
    /// </summary>
    public CharacterController characterControllert;
    #endregion

    public void JoyMove(float angle)
    {
        // Nothing to steer before a model has loaded.
        if (this.gameObject == null)
            return;
        // Clearing isPathing hands control from click-to-walk to the joystick. Pathing's
        // not-pathing branch then stops the agent and hides the way-finding label.
        isPathing = false;
        m_JoyAngle = angle;
        m_bMoveing = true;
    }

    public void JoyStop()
    {
        // The guard makes one release send one stop message, even if JoyStop is called repeatedly.
        if (m_bMoveing)
        {
            m_bMoveing = false;
            // Tells the server where the character came to rest, as the x and z floats of its
            // current position; y is not sent.
            CMsgPacket stop = new CMsgPacket(eServerPrivate.MSG_CBG_MOVE);
            stop.PushFloat(this.gameObject.transform.position.x);            
            stop.PushFloat(this.gameObject.transform.position.z);
            stop.SendMsgToServer(false, -1f, null);
            // Switches to Idle only if Run is playing, so a different animation that is running is
            // not cut off.
            if (this.gameObject.animation.IsPlaying("Run"))
                this.gameObject.animation.CrossFade("Idle");
        }
    }

    public void SetMove(float x, float y, float tm)
    {      
        // The target and timing are stored even without a model, so a later InitPos or StopAt can
        // still face TargetPosition.
        TargetPosition = GameGlobal.VectorXZ(x, y);
        fStartTime = Time.time;
        fReachTime = fStartTime + tm;

        if (gameObject == null)
            return;
        gameObject.transform.LookAt(TargetPosition);

    }

    public void InitPos(float x, float y)
    {
        if(gameObject == null)
            return;
        // A zero vector means no road position has been saved, so the server coordinates are used.
        // Otherwise the x and z saved by Pathing on arrival are used and the model's own height is
        // kept.
        if (Single<GameConfig>.Instance.m_objMainRoadPos == Vector3.zero)
        {
            gameObject.transform.position = GameGlobal.VectorXZ(x, y);
        }
        else
        {
            gameObject.transform.position = new Vector3(Single<GameConfig>.Instance.m_objMainRoadPos.x, gameObject.transform.position.y, Single<GameConfig>.Instance.m_objMainRoadPos.z);
        }
        StartPosition = gameObject.transform.position;
        // Places every pet of the main role half a unit behind this model: rotation times
        // Vector3.back times 0.5. A model facing +z puts them at z minus 0.5.
        if (Single<CCityManager>.Instance.MainRole.m_Pet.Count != 0)
        {
            foreach (KeyValuePair<ushort, Pets> pets in Single<CCityManager>.Instance.MainRole.m_Pet)
            {
                pets.Value.gameObject.transform.position = StartPosition + (gameObject.transform.rotation * Vector3.back * 0.5f);
            }
        }
        
        gameObject.transform.LookAt(TargetPosition);
        // The magic array is pinned to the ground plane (y = 0) under the model's x and z.
        if (m_goMagicArray != null)
        {
            m_goMagicArray.transform.position = new Vector3(gameObject.transform.position.x, 0f, gameObject.transform.position.z);
        }

        gameObject.SetActive(true);
        // The agent is enabled, stopped and resumed after the teleport so it is active again from
        // the new position.
        NavMeshAgentController.enabled = true;
        NavMeshAgentController.Stop(true);
        NavMeshAgentController.Resume();

    }

    /// <summary>
    /// Snaps the model to server coordinates without walking and makes that the new StartPosition,
    /// keeping the facing toward the last TargetPosition.
    /// </summary>
    public void StopAt(float x, float y)
    {
        if (gameObject == null)
            return;

        gameObject.transform.position = GameGlobal.VectorXZ(x, y);
        StartPosition = gameObject.transform.position;
        gameObject.transform.LookAt(TargetPosition);
    }

    public void CameraUpdate()
    {
        if(gameObject == null)
            return;

        if (m_bMoveing)
        {
            // The agent may have been disabled by Pathing, so joystick movement re-enables it
            // every frame.
            if (!NavMeshAgentController.enabled)
                NavMeshAgentController.enabled = true;

            NavMeshAgentController.Stop(true);
            NavMeshAgentController.Resume();
            gameObject.animation.CrossFade("Run");
            // The rotation comes straight from the joystick angle, replacing any facing the agent
            // had set.
            gameObject.transform.rotation = Quaternion.Euler(GameGlobal.VectorY(m_JoyAngle));

            // Steps 2.5 units per second along the facing. At a deltaTime of 0.02 that is 0.05
            // units this frame, with y zeroed so the step stays horizontal.
            MoveVec = gameObject.transform.rotation * Vector3.forward * 2.5f * Time.deltaTime;
            MoveVec.y = 0;
            NavMeshAgentController.Move(MoveVec);

            NavMeshAgentController.updatePosition = true;
            NavMeshAgentController.updateRotation = true;
            if (m_goMagicArray != null)
            {
                m_goMagicArray.transform.position = new Vector3(gameObject.transform.position.x, 0f, gameObject.transform.position.z);
            }

        }

        // The camera aims at a point 0.7 units above the model's feet. RayerPos, cr and positon
        // are fields reused every frame.
        RayerPos = gameObject.transform.position; RayerPos.y += 0.7f;
        cr = Quaternion.Euler(GameMain.Instance.ErlaAngle);
        // This first positon uses the previous frame's distance, but only its direction is used by
        // the ray below, so that value does not change the result.
        positon = RayerPos + cr * Vector3.back * (GameMain.Instance.distance);
        LayerMask mask = 1 << LayerMask.NameToLayer("Wall");
        // The distance is reset to the default every frame and only shortened by a wall hit, so
        // the camera swings back out once the wall is gone.
        GameMain.Instance.distance = GameMain.Instance.DISTANCE_DEAFULT;

        RaycastHit hit;
        // Casts from the aim point toward the camera on the "Wall" layer only, up to the default
        // distance. With a default of 5 and a wall 3 units away, the camera is placed 3 units
        // back.
        if (Physics.Raycast(new Ray(RayerPos, (positon - RayerPos).normalized), out hit, GameMain.Instance.DISTANCE_DEAFULT, mask))
        {
            GameMain.Instance.distance = Vector3.Distance(hit.point, RayerPos);
            if (GameMain.Instance.distance > GameMain.Instance.DISTANCE_DEAFULT)
                GameMain.Instance.distance = GameMain.Instance.DISTANCE_DEAFULT;
        }

        positon = RayerPos + cr * Vector3.back * (GameMain.Instance.distance);
        // Lerp with factor 3 times deltaTime moves the camera part of the way each frame. At
        // deltaTime 0.02 it closes 6% of the remaining gap.
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, positon, 3 * Time.deltaTime);
        Camera.main.transform.LookAt(RayerPos);
    }

    public void ResetCamera()
    {
        // Sets both the current and the default distance to 5, pitch to 5 and yaw to 180. It then
        // places the camera at once, with no lerp, using a local cr rather than the field.
        GameMain.Instance.distance = GameMain.Instance.DISTANCE_DEAFULT = 5f;
        GameMain.Instance.ErlaAngle.x = 5f;
        GameMain.Instance.ErlaAngle.y = 180f;
        GameMain.Instance.EULERANGLE_DEFAULT = Vector3.zero;

        Single<CameraHelper>.Instance.MovePos = Vector3.zero;

        RayerPos = gameObject.transform.position; RayerPos.y += 0.7f;
        Quaternion cr = Quaternion.Euler(GameMain.Instance.ErlaAngle);
        Camera.main.transform.position = RayerPos + cr * Vector3.back * (GameMain.Instance.distance);

    }
    public void Move(Vector3 pos, eClickBtnMove type = eClickBtnMove.None)
    {
        // The walk goal comes from GameGlobal.GetRangePosition with the current position, the
        // clicked point and 0.8, not from the clicked point itself.
        TargetPosition = GameGlobal.GetRangePosition(gameObject.transform.position, pos, 0.8f);
        isPathing = true;
        if (!NavMeshAgentController.enabled)
            NavMeshAgentController.enabled = true;

        gameObject.animation.CrossFade("Run");
        // Clears any old path before the new destination, so a second click replaces the first
        // route.
        NavMeshAgentController.ResetPath();
        NavMeshAgentController.SetDestination(TargetPosition);
        // Read once per walk; Pathing uses it to decide whether mouse input may cancel.
        isGuide = Single<NoviceGuide>.Instance.IsOpenGuide();
        if (HomeWindow.Instance != null)
		{
            HomeWindow.Instance.WayFinding.gameObject.SetActive(true);
			HomeWindow.Instance.WayFinding.text = Language.Get("20137");
            // Puts the mask panel at the home window's own depth while the way-finding label is
            // shown.
            HomeWindow.Instance.maskPanel.depth = HomeWindow.Instance.gameObject.GetComponent<UIPanel>().depth;
            
        }
        gameObject.transform.LookAt(TargetPosition);
        HomeWindow.Instance.WayFinding.collider.enabled = true;
    }

    public void MoveUpdate()
    {
        // When a city exists, a Door-layer model (a city building or city NPC) plays "Idle2". That
        // layer is then skipped by the movement block below.
        if (this.gameObject != null && CityDataManage.Instance.IsHaveCity && gameObject.layer == LayerMask.NameToLayer("Door"))
            this.gameObject.animation.CrossFade("Idle2");
        // Only active models on layers other than NPC and Door are walked by the agent here.
        if (this.gameObject != null && gameObject.layer != LayerMask.NameToLayer("NPC") && gameObject.activeSelf && gameObject.layer != LayerMask.NameToLayer("Door"))
        {
            if (NavMeshAgentController == null)
                return;

            if (!NavMeshAgentController.enabled)
                NavMeshAgentController.enabled = true;

            // The destination is pushed again on every call, so a TargetPosition changed by
            // SetMove or Move is followed at once.
            NavMeshAgentController.SetDestination(TargetPosition);
            // Idle is chosen only when the path is complete and exactly zero distance remains.
            // "Acting3" is left to finish rather than being replaced by Idle.
            if (NavMeshAgentController.enabled &&
              NavMeshAgentController.pathStatus == NavMeshPathStatus.PathComplete &&
              NavMeshAgentController.remainingDistance == 0f)
            {
                if (!gameObject.animation.IsPlaying("Acting3"))
                    gameObject.animation.CrossFade("Idle");
            }
            else
            { 
                gameObject.animation.CrossFade("Run");
            }
            if (m_goMagicArray != null)
            {
                m_goMagicArray.transform.position = new Vector3(gameObject.transform.position.x, 0f, gameObject.transform.position.z);
            }

        }
    }

    public void Pathing()
    {
        // While a click-walk is active, this method handles cancel, arrival and the action tied to
        // the clicked button.
        if (isPathing)
		{
            // Outside the guide, any left or right mouse press stops the walk, disables the agent
            // and clears the pending button action, so nothing fires on arrival.
            if (!isGuide)
            {
                HomeWindow.Instance.WayFinding.collider.enabled = false;
                if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
                {
                    HomeWindow.Instance.WayFinding.gameObject.SetActive(false);
                    isPathing = false;
                    HomeWindow.Instance._eClickBtnMove = eClickBtnMove.None;
                    NavMeshAgentController.Stop();
                    NavMeshAgentController.enabled = false;
                    gameObject.animation.CrossFade("Idle");
                    return;
                }
            }
            // Arrival needs both a complete path with under 0.01 remaining and the model within 1
            // unit of TargetPosition. A path that ends short of that leaves isPathing set.
            if (NavMeshAgentController.pathStatus == NavMeshPathStatus.PathComplete &&
                NavMeshAgentController.remainingDistance < 0.01)
            {
                gameObject.animation.CrossFade("Idle");
                float dis = Vector3.Distance(gameObject.transform.position, TargetPosition);
                if (Mathf.Abs(dis) < 1f)
                {
                    // Saves the arrival point, which InitPos uses the next time the character is
                    // placed.
                    Single<GameConfig>.Instance.m_objMainRoadPos = gameObject.transform.position;
                    // The button the walk started from decides what opens on arrival. Each case
                    // resumes the novice guide, and eClickBtnMove.None opens nothing.
                    switch (HomeWindow.Instance._eClickBtnMove)
                    {
                        case eClickBtnMove.FightStart:
                            Single<CUIManager>.Instance.UIState = eUIState.eUI_Chapter;
                            Single<NoviceGuide>.Instance.Resume();
                            break;
                        case eClickBtnMove.ArenaStart:
                            // Restores normal speed and ties the physics step to it: 0.02 times a
                            // scale of 1 gives a fixedDeltaTime of 0.02.
                            Time.timeScale = 1.0f;

                            UnityEngine.Time.fixedDeltaTime = 0.02f * Time.timeScale;
                            Single<CUIManager>.Instance.UIState = eUIState.eUI_Athletics;
                            // The menu ID recorded when the walk began picks which athletics panel
                            // to show (5 or 23). The ID is reset to 0 afterwards so it is used
                            // once.
                            if (Single<CUIManager>.Instance.OpenHomeMenuID == 5)
                            {
                                if (AthWindow.Instance != null)
                                {
                                    AthWindow.Instance._athObj.gameObject.SetActive(true);
                                    AthWindow.Instance.SetBtnType(false);
                                }
                            }
                            else if (Single<CUIManager>.Instance.OpenHomeMenuID == 23)
                            {
                                if (AthWindow.Instance != null)
                                {
                                    AthWindow.Instance._pvpObj.gameObject.SetActive(true);
                                    AthWindow.Instance.SetBtnType(false);
                                }
                            }
                            Single<CUIManager>.Instance.OpenHomeMenuID = 0;
                            Single<NoviceGuide>.Instance.Resume();
                            break;
                        case eClickBtnMove.ChallengeStart:
                            // Depths are stacked relative to the home window: mask at +17, lock
                            // root at +18 and challenge panel at +19, so the challenge panel draws
                            // on top.
                            HomeWindow.Instance.ActionLockRoot.gameObject.SetActive(true);
                            HomeWindow.Instance.ActionLockRoot.GetComponent<UIPanel>().depth = HomeWindow.Instance.gameObject.GetComponent<UIPanel>().depth + 18;
                            HomeWindow.Instance.m_panChangell.depth = HomeWindow.Instance.gameObject.GetComponent<UIPanel>().depth + 19;
                            HomeWindow.Instance.maskPanel.depth = HomeWindow.Instance.gameObject.GetComponent<UIPanel>().depth + 17;
                            Single<NoviceGuide>.Instance.Resume();
                            break;
                        case eClickBtnMove.Npc:
                            // Opens the chat of the NPC that receives the current plot task. If
                            // the task or NPC is missing from config, it quietly skips and, unlike
                            // the other cases, doesn't resume the guide.
                            CPlotTastInfo plotInfo = Single<GameConfig>.Instance.GetPlotTaskInfo(Single<CAccountData>.Instance.m_CurrentPlotTaskID);
                            if (plotInfo == null)
                                break;
                            CNPC npc = Single<GameConfig>.Instance.GetNpcInfo(plotInfo.usSubmitNPC);
                            if (npc == null)
                                break;
                            Plot_Home.Instance.SetChatUI(npc, false);
                            Single<NoviceGuide>.Instance.Resume();
                            break;
                        case eClickBtnMove.NpcEctype:
                             Single<NoviceGuide>.Instance.Resume();
                            Single<CAccountData>.Instance.ectypeType = EctypeType.Normal;
                            Single<CUIManager>.Instance.UIState = eUIState.eUI_Chapter;
                            byte lastChapter;
                            byte lastPoint;
                            Single<CAccountData>.Instance.GetLastPlayChapterPoint(out lastChapter, out lastPoint);

                            CPlotTastInfo plotTaskInfo = Single<GameConfig>.Instance.GetPlotTaskInfo(Single<CAccountData>.Instance.m_CurrentPlotTaskID);
                            if (plotTaskInfo == null)
                                break;

                            // The task's target chapter and point start at 0. Types other than
                            // collect, kill and pass keep them at chapter 0, point 0.
                            byte plotChapter = 0;
                            byte plotPoint = 0;
                            switch ((ePlotType)plotTaskInfo.btType)
                            {
                                case ePlotType.collect:
                                case ePlotType.kill:
                                    plotChapter = plotTaskInfo.btTraceChapterID;
                                    // Stars are counted three per point, so btStarNum 7 gives
                                    // point 2 by integer division.
                                    plotPoint = (byte)(plotTaskInfo.btStarNum / 3);
                                    break;
                                case ePlotType.pass:
                                    plotChapter = (byte)plotTaskInfo.uiParam1;
                                    // pass tasks carry the chapter in uiParam1 and stars in
                                    // uiParam2: uiParam2 9 gives point 3.
                                    plotPoint = (byte)(plotTaskInfo.uiParam2 / 3);
                                    break;
                                default:
                                    break;
                            }  
                            CChapterInfo info = Single<GameConfig>.Instance.GetChapterInfo(lastChapter);
                            if (info == null)
                                break;
                                                                         
                            
                            // The task's map point is opened only when the player has reached it:
                            // a later chapter than the task, the same chapter at or past the
                            // point, or the next chapter's first point when the last chapter is
                            // fully starred.
                            if (lastChapter > plotChapter)
                            {
                                ChapterWindow.Instance.ActiveMapPointByTask(plotChapter, plotPoint);
                            }
                            else if (lastChapter == plotChapter && lastPoint >= plotPoint)
                            {
                                ChapterWindow.Instance.ActiveMapPointByTask(plotChapter, plotPoint);
                            }
                            else if (lastChapter + 1 == plotChapter && (info.StarTotal / 3) == info.listMap.Count && plotPoint == 0)
                            {
                                ChapterWindow.Instance.ActiveMapPointByTask(plotChapter, plotPoint);
                            }
                                                  
                            break;
                    }
                    // After any arrival the walk ends, the button action is cleared, the agent is
                    // disabled and the label is hidden.
                    isPathing = false;
                    HomeWindow.Instance._eClickBtnMove = eClickBtnMove.None;
                    NavMeshAgentController.Stop();
                    NavMeshAgentController.enabled = false;
                    HomeWindow.Instance.WayFinding.gameObject.SetActive(false);

                    return;
                }
                // Near the end of the path but still 1 unit or more from the target: position
                // updates stay on and the walk continues next call.
                NavMeshAgentController.updatePosition = true;
            }            
            else
            {
                // Still en route, so Run keeps playing and the magic array follows on the ground.
                gameObject.animation.CrossFade("Run");
                if (m_goMagicArray != null)
                {
                    m_goMagicArray.transform.position = new Vector3(gameObject.transform.position.x, 0f, gameObject.transform.position.z);
                }

            }
		}
        else
        {
            // When no walk is active, every call re-shows the home window, clears and hides the
            // label and disables an enabled agent.
            if(HomeWindow.Instance != null)
            {
                HomeWindow.Instance.gameObject.SetActive(true);
                HomeWindow.Instance.WayFinding.text = string.Empty;
                HomeWindow.Instance.WayFinding.gameObject.SetActive(false);
                HomeWindow.Instance._eClickBtnMove = eClickBtnMove.None;                
                if (NavMeshAgentController != null && NavMeshAgentController.enabled)
                {
                    NavMeshAgentController.Stop();
                    NavMeshAgentController.enabled = false;

                }
            }
                

        }
    }
    /// <summary>
    /// Unlike JoyStop, this always sends the server stop message, whether or not the character was
    /// moving.
    /// </summary>
    public void Stop()
    {
        isPathing = false;
        CMsgPacket stop = new CMsgPacket(eServerPrivate.MSG_CBG_MOVE);
        stop.PushFloat(this.gameObject.transform.position.x);
        stop.PushFloat(this.gameObject.transform.position.z);
        stop.SendMsgToServer(false, -1f, null);
        if (this.gameObject.animation.IsPlaying("Run"))
            this.gameObject.animation.CrossFade("Idle");

        if (NavMeshAgentController != null && !NavMeshAgentController.enabled)
            NavMeshAgentController.enabled = true;

        // A stopping distance of 0 makes the agent halt exactly at its target on later moves.
        NavMeshAgentController.stoppingDistance = 0;
        NavMeshAgentController.Stop();

    }

    #region

    /// <summary>
    /// Sets up the city model variant from CityArena data. Each part reports progress through
    /// AddCurrentResource instead of loadOver, and the model and its parts all go on the "Door"
    /// layer.
    /// </summary>
    public void LoadDoneCallBack1(GameObject GmObj, AsyncLoadGameObject loader)
    {
        gameObject = GmObj;
        characterControllert = GmObj.GetComponent<CharacterController>();
        Single<CSceneManager>.Instance.AddCurrentResource(1);
        // With no city data the model faces yaw 0; otherwise it takes the configured lord
        // rotation's y.
        if (Single<GameConfig>.Instance.m_cityData == null)
        {
            gameObject.transform.localEulerAngles = GameGlobal.VectorY(0);
        }
        else
        {
            gameObject.transform.localEulerAngles = GameGlobal.VectorY(Single<GameConfig>.Instance.m_cityData.LordRotation.y);
        }

        AsyncLoadGameCharacter asyncLoadGameCharacter = (AsyncLoadGameCharacter)loader;
        CHeroInfo HeroInfo = (CHeroInfo)asyncLoadGameCharacter.Info;
        GmObj.transform.position = asyncLoadGameCharacter.Position;
        // Uniform scale from the loader: size 1.2 gives (1.2, 1.2, 1.2).
        GmObj.transform.localScale = Vector3.one * loader.size;
        CFashionSkin FashionWeaponInfo = Single<GameConfig>.Instance.GetFashionSkin(CityDataManage.Instance.CityArena.usWeaponID, CityDataManage.Instance.CityArena.m_EquipArray, CityDataManage.Instance.CityArena.usGodID);
        if (FashionWeaponInfo == null)
        {
            Debug.LogError("skin id is none" + Single<CAccountData>.Instance.m_usFashionWeaponID);
        }
        if (loader.usTextureID != 0)
        {
            LoadTex1(gameObject.transform, FashionType.Armor, loader.usTextureID);
        }


        if (FashionWeaponInfo.usFashionRWeapon != 0)
        {
            // Right and left weapons both use the skin's weapon texture ID, applied by LoadTex1
            // once the model arrives.
            new AsyncLoadGameObject("W" + FashionWeaponInfo.usFashionRWeapon, OnLoadDonePlayerRightWeapon1) { usTextureID = FashionWeaponInfo.usTextrueWeaponID }.StartLoading();
        }

        if (FashionWeaponInfo.usFashionLWeapon != 0)
        {
            new AsyncLoadGameObject("W" + FashionWeaponInfo.usFashionLWeapon, OnLoadDonePlayerLeftWeapon1) { usTextureID = FashionWeaponInfo.usTextrueWeaponID }.StartLoading();
        }
        if (Single<WingUtility>.Instance.GetModelID(CityDataManage.Instance.CityArena.usWingsID) != 0)
        {
            Single<CSceneManager>.Instance.usResourceTotal++;
            new AsyncLoadGameObject("W" + Single<WingUtility>.Instance.GetModelID(CityDataManage.Instance.CityArena.usWingsID), OnLoadDoneWings1) { usTextureID = FashionWeaponInfo.usTextrueWingID }.StartLoading();
        }
        if (FashionWeaponInfo.usGodID != 0)
        {
            AsyncLoadGameObject loa1 = new AsyncLoadGameObject("W" + FashionWeaponInfo.usGodID, OnLoadGod1);
            loa1.StartLoading();
        }

        LoadMagicArrayInScene(CityDataManage.Instance.CityArena.btMagicArrayID);



        GmObj.layer = LayerMask.NameToLayer("Door");
        // Passing true includes inactive children, so hidden parts also move to the Door layer.
        Transform[] trans = GmObj.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = GmObj.layer;
        }

        // Registers this model as the city's main object in CityDataManage.
        CityDataManage.Instance.CityMast = GmObj;

    }
    #endregion




    #region 
    public void LoadDoneCallBack(GameObject GmObj, AsyncLoadGameObject loader)
    {
        gameObject = GmObj;
        // Both counters start from zero for a fresh model; the branches below add to the total as
        // they queue loads.
        usLoadCount = 0;
        usLoadTotalCount = 0;

        characterControllert = GmObj.GetComponent<CharacterController>();
        GmObj.transform.localScale = GameGlobal.VectorXYZ(loader.size, loader.size, loader.size);
        gameObject.transform.position = StartPosition;
        bDownloading = false;

        if (GmObj.layer != LayerMask.NameToLayer("NPC"))
        {
            // Agent size and speed are fixed here. It is added disabled and only switched on by
            // movement code such as JoyMove/CameraUpdate, Move or InitPos.
            NavMeshAgentController = gameObject.AddComponent<NavMeshAgent>();

            NavMeshAgentController.radius = 0.25f;
            NavMeshAgentController.height = 1f;
            NavMeshAgentController.speed = GameGlobal.MoveSpeed;
            NavMeshAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            NavMeshAgentController.enabled = false;
        }	

        if (IsMainRole)  //mainRole
        {
            // A contract-card form skips weapons, wings, pets and the magic array; it only reports
            // the loader's progress amount.
            if (Single<CAccountData>.Instance.m_usContractCardID != 0)
            {
                if (loader.btIncreate != 0)
                {
                    Single<CSceneManager>.Instance.AddCurrentResource(loader.btIncreate);
                }

                return;
            }
            // Finds attach points by tag. If a tag repeats, the last match wins; the asserts below
            // flag repeated or missing tags on the model.
            Transform[] trans = gameObject.GetComponentsInChildren<Transform>();
            int LHandCount = 0;
            int RHandCount = 0;
            int ChestCount = 0;
            for (int i = 0; i < trans.Length; i++)
            {
                if (trans[i].CompareTag("LHand"))
                {
                    LeftHand = trans[i];
                    LHandCount++;
                }
                if (trans[i].CompareTag("RHand"))
                {
                    RightHand = trans[i];
                    RHandCount++;
                }
                if (trans[i].CompareTag("Back"))
                {
                    FashionWings = trans[i];
                    ChestCount++;
                }
            }
            if (LHandCount > 1)
            {
                UAssert.Assert(false, "美术", new string[] { GmObj.name + "LHandTag数目不对" });
            }
            if (RHandCount > 1)
            {
                UAssert.Assert(false, "美术", new string[] { GmObj.name + "RHandTag数目不对" });
            }
            if (ChestCount > 1)
            {
                UAssert.Assert(false, "美术", new string[] { GmObj.name + "ChestTag数目不对" });
            }

            if (RightHand == null)
            {
                UAssert.Assert(false, "美术", new string[] { GmObj.name + "没有RightHand" });
            }

            if (LeftHand == null)
            {
                UAssert.Assert(false, "美术", new string[] { GmObj.name + "没有LeftHand" });
            }
            if (FashionWings == null)
            {
                UAssert.Assert(false, "美术", new string[] { GmObj.name + "没有FashionWings" });
            }


            // The Player layer is what BubbleUpdate requires before it shows a bubble.
            gameObject.layer = LayerMask.NameToLayer("Player");
            CFashionSkin FashionWeaponInfo = Single<GameConfig>.Instance.GetFashionSkin(Single<CAccountData>.Instance.m_usFashionWeaponID, Single<CAccountData>.Instance.m_EquipArray, Single<CAccountData>.Instance.m_ArtifactId);
            if (FashionWeaponInfo == null)
            {
                Debug.LogError("skin id is none" + Single<CAccountData>.Instance.m_usFashionWeaponID);
            }
            // The skin's LoadCount goes into the expected total before any part is queued, so
            // loadOver can't reach the total early.
            usLoadTotalCount += FashionWeaponInfo.LoadCount;

            if (loader.usTextureID != 0)
            {
                LoadTex(gameObject.transform, FashionType.Armor, loader.usTextureID);
            }
            // Clears the attach points and queues weapons, wings and artifact for the main role's
            // skin.
            ChangeFashion(FashionWeaponInfo, Single<CAccountData>.Instance.m_usWingID);

            if (loader.btIncreate != 0)
            {
                Single<CSceneManager>.Instance.AddCurrentResource(loader.btIncreate);
            }
            LoadMagicArrayInCity(Single<CAccountData>.Instance.m_MagicArrayLevel);
            if (GameGlobal.IsShowPet && Single<CSceneManager>.Instance.CanPetBattle())
            {
                // Each non-zero pet slot adds one to the total. LoadPetModel then loads every slot
                // that has pet data in a single call.
                for (ushort i = 0; i < Single<CAccountData>.Instance.currentPetID.Count; i++)
                {
                    if (Single<CAccountData>.Instance.currentPetID[i] != 0)
                    {
                        usLoadTotalCount++;
                    }
                }
                if (Single<CCityManager>.Instance.MainRole != null)
                {
                    Single<CCityManager>.Instance.MainRole.LoadPetModel();
                }
            }

        }
        else
        {
            // Non-main characters are either NPCs (eRT_NPC) or other players, told apart by the
            // loader's resource type.
            AsyncLoadGameCharacter asyncLoadGameCharacter = (AsyncLoadGameCharacter)loader;
            if (asyncLoadGameCharacter.ResourceType == eResourceType.eRT_NPC)
            {
                Single<CSceneManager>.Instance.AddCurrentResource(1);
                CNPC npc = (CNPC)asyncLoadGameCharacter.Info;
                // An NPC's facing, scale and local position come from its table entry, overriding
                // the scale set above.
                gameObject.transform.localEulerAngles = GameGlobal.VectorY(npc.fFace);
                gameObject.transform.localScale = GameGlobal.VectorXYZ(npc.size, npc.size, npc.size);
                gameObject.transform.localPosition = npc.vPos;
                if (npc.usWeaponID != 0)
                {
                    CFashionSkin FashionWeaponInfo = Single<GameConfig>.Instance.GetFashionSkin(npc.usWeaponID, null, 0);
                    if (FashionWeaponInfo == null)
                    {
                        Debug.LogError("LoadDoneCallBack not find Weapon" + npc.usWeaponID);
                        return;
                    }


                    ChangeFashion(FashionWeaponInfo, npc.usWingID);
                }

                if (npc.usPetID != 0)
                {
                    CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(npc.usPetID);
                    if (petInfo == null)
                    {
                        Debug.LogError("pet data is null:" + npc.usPetID);
                        return;
                    }
                    // The NPC's pet is placed half a unit behind it, using the NPC's facing.
                    new AsyncLoadPets("H" + petInfo.usModelID, OnLoadDoneCityPet) { Info = npc.usPetID, bActive = true, Position = npc.vPos + gameObject.transform.rotation * Vector3.back * 0.5f }.StartLoading();
                }
                //npc
                if (npc.isCity)
                {
                    gameObject.layer = LayerMask.NameToLayer("Door");
                    Transform[] trans = GmObj.GetComponentsInChildren<Transform>(true);
                    for (int i = 0; i < trans.Length; i++)
                    {
                        trans[i].gameObject.layer = GmObj.layer;
                    }
                }
                else
                {
                    GameMain.Instance.OnChangeModelLayer(gameObject, "Door");
                }
                // Once a city exists, a freshly loaded city NPC model is destroyed. Before that,
                // the city NPC model becomes CityMast.
                if (CityDataManage.Instance.IsHaveCity)
                {
                    if (npc.isCity)
                    {
                        UnityEngine.GameObject.Destroy(gameObject);
                    }
                }
                else
                {
                    if (npc.isCity)
                    {
                        CityDataManage.Instance.CityMast = gameObject;
                    }
                }
            }
            else
            {
                SMsgS2CEnterEyeshort Info = (SMsgS2CEnterEyeshort)asyncLoadGameCharacter.Info;
                gameObject.SetActive(asyncLoadGameCharacter.bActive);

                // Other players' pets load only when pets are shown and CSceneManager allows pet
                // battle.
                if (GameGlobal.IsShowPet && Single<CSceneManager>.Instance.CanPetBattle())
                {
                    CreateCityPet(Info.m_usCurrentPetID, asyncLoadGameCharacter.bActive);
                }

                // A contract form returns before the magic array and fashion parts load. A weapon
                // ID of 0 returns after the magic array.
                if (Info.m_usContractCardID != 0)
                {
                    return;
                }
                LoadMagicArrayInCity(Info.m_btMagicArrayID);

                if (Info.m_usWeaponID == 0)
                {
                    return;
                }

                CFashionSkin FashionArmorInfo = Single<GameConfig>.Instance.GetFashionSkin(Info.m_usWeaponID, null, Info.m_usGodID);
                if (FashionArmorInfo == null)
                {
                    Debug.LogError("LoadDoneCallBack not find Weapon" + Info.m_usWeaponID);
                    return;
                }
                // Other players use the same counters as the main role: skin LoadCount plus one
                // for wings.
                usLoadTotalCount += FashionArmorInfo.LoadCount;
                if (loader.usTextureID != 0)
                {
                    LoadTex(gameObject.transform, FashionType.Armor, loader.usTextureID);
                }
                if (Single<WingUtility>.Instance.GetModelID(Info.m_usWingID) != 0)
                {
                    usLoadTotalCount++;
                    new AsyncLoadGameObject("W" + Single<WingUtility>.Instance.GetModelID(Info.m_usWingID), OnLoadDoneWings) { usTextureID = FashionArmorInfo.usTextrueWingID }.StartLoading();
                }

                if (FashionArmorInfo.usFashionRWeapon != 0)
                {
                    new AsyncLoadGameObject("W" + FashionArmorInfo.usFashionRWeapon, OnLoadDonePlayerRightWeapon) { usTextureID = FashionArmorInfo.usTextrueWeaponID }.StartLoading();
                }

                if (FashionArmorInfo.usFashionLWeapon != 0)
                {
                    new AsyncLoadGameObject("W" + FashionArmorInfo.usFashionLWeapon, OnLoadDonePlayerLeftWeapon) { usTextureID = FashionArmorInfo.usTextrueWeaponID }.StartLoading();
                }

                if (FashionArmorInfo.usGodID != 0)
                {
                    AsyncLoadGameObject loa1 = new AsyncLoadGameObject("W" + FashionArmorInfo.usGodID, OnLoadGod);
                    loa1.StartLoading();
                }
            }
        }
    }
    public void LoadPetModel()
    {
        // Loads each slot that has pet data, half a unit behind the main role. A pet ID missing
        // from config logs and returns, so later slots aren't loaded.
        for (ushort i = 0; i < Single<CAccountData>.Instance.currentPetID.Count; i++)
        {
            CPetData petData = null;
            if (Single<CAccountData>.Instance.m_PetDataDic.TryGetValue(Single<CAccountData>.Instance.currentPetID[i], out petData))
            {
                CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(Single<CAccountData>.Instance.currentPetID[i]);
                if (petInfo == null)
                {
                    Debug.LogError("pet data is null:" + Single<CAccountData>.Instance.currentPetID[i]);
                    return;
                }
                new AsyncLoadPets("H" + petInfo.usModelID, OnLoadDonePet) { Info = petData, Position = Single<CCityManager>.Instance.MainRole.gameObject.transform.position + (Single<CCityManager>.Instance.MainRole.gameObject.transform.rotation * Vector3.back * 0.5f) }.StartLoading();
            }
        }

    }
    /// <summary>
    /// Destroys the existing pet object and removes its entry from m_Pet. OnLoadDonePet then adds
    /// the same key again.
    /// </summary>
    public void ChangePet(ushort usChangePetID)
    {
        if (m_Pet.ContainsKey(usChangePetID))
        {
            UnityEngine.GameObject.DestroyImmediate(m_Pet[usChangePetID].gameObject);
            m_Pet.Remove(usChangePetID);
        }
        CPetData petData = null;
        // Reloads only if the account owns data for this pet. Otherwise the pet is simply removed.
        if (Single<CAccountData>.Instance.m_PetDataDic.TryGetValue(usChangePetID, out petData))
        {
            CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(usChangePetID);
            if (petInfo == null)
            {
                Debug.LogError("pet data is null:" + Single<CAccountData>.Instance.currentPetID);
                return;
            }
            new AsyncLoadPets("H" + petInfo.usModelID, OnLoadDonePet) { Info = petData, Position = Single<CCityManager>.Instance.MainRole.gameObject.transform.position + (Single<CCityManager>.Instance.MainRole.gameObject.transform.rotation * Vector3.back * 0.5f) }.StartLoading();
        }
    }

    public void CreateCityPet(ushort ID, bool bAcitve)
    {
        // ID 0 means no pet. The loader carries the bare ID, which is what OnLoadDoneCityPet
        // expects, and no position is set.
        if (ID == 0)
        {
            return;
        }
        CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(ID);
        if (petInfo == null)
        {
            Debug.LogError("pet data is null:" + ID);
            return;
        }
        new AsyncLoadPets("H" + petInfo.usModelID, OnLoadDoneCityPet) { Info = ID, bActive = bAcitve }.StartLoading();
    }
    /// <summary>
    /// Empties the three attach points, then moves the account's stored hand and wing objects onto
    /// them. Each goes on the Default layer with zero local position and rotation and unit scale.
    /// </summary>
    public void OnlyChangeFashion()
    {
        if (RightHand != null)
        {
            for (int i = 0; i < RightHand.childCount; i++)
            {
                GameObject.DestroyImmediate(RightHand.GetChild(i).gameObject);
            }
        }

        if (LeftHand != null)
        {
            for (int i = 0; i < LeftHand.childCount; i++)
            {
                GameObject.DestroyImmediate(LeftHand.GetChild(i).gameObject);
            }
        }

        if (FashionWings != null)
        {
            for (int i = 0; i < FashionWings.childCount; i++)
            {
                GameObject.DestroyImmediate(FashionWings.GetChild(i).gameObject);
            }
        }

        GameMain.Instance.OnChangeModelLayer(Single<CAccountData>.Instance.RightHand.gameObject, "Default");
        Single<CAccountData>.Instance.RightHand.transform.parent = RightHand;
        Single<CAccountData>.Instance.RightHand.transform.localPosition = Vector3.zero;
        Single<CAccountData>.Instance.RightHand.transform.localEulerAngles = Vector3.zero;
        Single<CAccountData>.Instance.RightHand.transform.localScale = Vector3.one;

        GameMain.Instance.OnChangeModelLayer(Single<CAccountData>.Instance.LeftHand.gameObject, "Default");
        Single<CAccountData>.Instance.LeftHand.transform.parent = LeftHand;
        Single<CAccountData>.Instance.LeftHand.transform.localPosition = Vector3.zero;
        Single<CAccountData>.Instance.LeftHand.transform.localEulerAngles = Vector3.zero;
        Single<CAccountData>.Instance.LeftHand.transform.localScale = Vector3.one;

        GameMain.Instance.OnChangeModelLayer(Single<CAccountData>.Instance.FashionWings.gameObject, "Default");
        Single<CAccountData>.Instance.FashionWings.transform.parent = FashionWings;
        Single<CAccountData>.Instance.FashionWings.transform.localPosition = Vector3.zero;
        Single<CAccountData>.Instance.FashionWings.transform.localEulerAngles = Vector3.zero;
        Single<CAccountData>.Instance.FashionWings.transform.localScale = Vector3.one;

    }
    public void ChangeFashion(CFashionSkin FashionWeaponInfo, ushort wingID)
    {
        CreateFashionAll(FashionWeaponInfo, wingID);
    }


    /// <summary>
    /// Rebuilds the main role with a new outfit. The old model is destroyed after its position is
    /// saved, and the replacement arrives in OnReloadCallBack.
    /// </summary>
    public void ChangeFashionClothes(ushort usitemID)
    {
        // A contract form reloads the contract's hero model at that hero's size and expects a
        // single load.
        if (Single<CAccountData>.Instance.m_usContractCardID != 0)
        {
            ContractData cardData = Single<GameConfig>.Instance.GetContractInfo(Single<CAccountData>.Instance.m_usContractCardID);
            CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(cardData.HeroID);
            Vector3 tempPos = gameObject.transform.position;
            GameObject.DestroyImmediate(gameObject);
            AsyncLoadGameCharacter loa = new AsyncLoadGameCharacter("H" + cardData.Model, OnReloadCallBack);
            loa.size = heroInfo.fSize;
            loa.btIncreate = 0;
            loa.Position = tempPos;
            usLoadCount = 0;
            usLoadTotalCount = 1;
            loa.StartLoading();
            return;
        }

        CHeroInfo HeroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
        CFashionSkin FashionWeaponInfo = Single<GameConfig>.Instance.GetFashionSkin(usitemID, Single<CAccountData>.Instance.m_EquipArray, Single<CAccountData>.Instance.m_ArtifactId);
        Vector3 tempPos1 = gameObject.transform.position;

        GameObject.DestroyImmediate(gameObject);

        usLoadCount = 0;
        usLoadTotalCount = 0;
        // The armor model is "C" plus the armor ID, and its texture ID goes on the loader. Note
        // that loadOver runs at once: with LoadCount 3, usLoadCount is already 1 when this
        // returns.
        usLoadTotalCount += FashionWeaponInfo.LoadCount;
        AsyncLoadGameCharacter loa1 = new AsyncLoadGameCharacter("C" + FashionWeaponInfo.usFashionArmorID, OnReloadCallBack);
        loa1.usTextureID = FashionWeaponInfo.usTextrueArmorID;
        loa1.size = HeroInfo.fSize;
        loa1.btIncreate = 0;
        loa1.Position = tempPos1;
        loa1.StartLoading();
        loadOver();



    }
    /// <summary>
    /// Finishes a reload from ChangeFashionClothes. Unlike LoadDoneCallBack, it keeps the counters,
    /// leaves the new agent enabled and sets the Player layer before the contract check.
    /// </summary>
    public void OnReloadCallBack(GameObject GmObj, AsyncLoadGameObject loader)
    {
        gameObject = GmObj;
        characterControllert = GmObj.GetComponent<CharacterController>();
        AsyncLoadGameCharacter asyncLoadGameCharacter = (AsyncLoadGameCharacter)loader;
        GmObj.transform.localScale = GameGlobal.VectorXYZ(loader.size, loader.size, loader.size);
        gameObject.transform.position = asyncLoadGameCharacter.Position;
        bDownloading = false;
        if (GmObj.layer != LayerMask.NameToLayer("NPC"))
        {
            NavMeshAgentController = gameObject.AddComponent<NavMeshAgent>();

            NavMeshAgentController.radius = 0.25f;
            NavMeshAgentController.height = 1f;
            NavMeshAgentController.speed = GameGlobal.MoveSpeed;
            NavMeshAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;


        }

        if (IsMainRole) //mainRole
        {
            gameObject.layer = LayerMask.NameToLayer("Player");
            if (Single<CAccountData>.Instance.m_usContractCardID != 0)
            {
                return;
            }
            // Same tag scan and checks as in LoadDoneCallBack, comparing tag strings directly.
            Transform[] trans = gameObject.GetComponentsInChildren<Transform>();
            int LHandCount = 0;
            int RHandCount = 0;
            int ChestCount = 0;
            for (int i = 0; i < trans.Length; i++)
            {
                if (trans[i].tag == "LHand")
                {
                    LeftHand = trans[i];
                    LHandCount++;
                }
                if (trans[i].tag == "RHand")
                {
                    RightHand = trans[i];
                    RHandCount++;
                }
                if (trans[i].tag == "Back")
                {
                    FashionWings = trans[i];
                    ChestCount++;
                }
            }
            if (LHandCount > 1)
            {
                UAssert.Assert(false, "美术", new string[] { GmObj.name + "LHandTag数目不对" });
            }
            if (RHandCount > 1)
            {
                UAssert.Assert(false, "美术", new string[] { GmObj.name + "RHandTag数目不对" });
            }
            if (ChestCount > 1)
            {
                UAssert.Assert(false, "美术", new string[] { GmObj.name + "ChestTag数目不对" });
            }

            if (RightHand == null)
            {
                UAssert.Assert(false, "美术", new string[] { GmObj.name + "没有RightHand" });
            }

            if (LeftHand == null)
            {
                UAssert.Assert(false, "美术", new string[] { GmObj.name + "没有LeftHand" });
            }
            if (FashionWings == null)
            {
                UAssert.Assert(false, "美术", new string[] { GmObj.name + "没有FashionWings" });
            }


            CFashionSkin FashionWeaponInfo = Single<GameConfig>.Instance.GetFashionSkin(Single<CAccountData>.Instance.m_usFashionWeaponID, Single<CAccountData>.Instance.m_EquipArray, Single<CAccountData>.Instance.m_ArtifactId);
            // If the skin is missing, it asserts and stops, so no textures, pets, magic array or
            // fashion parts are loaded.
            if (FashionWeaponInfo == null)
            {
                UAssert.Assert(false, "程序", new string[] { "FashionWeaponInfo找不到" + Single<CAccountData>.Instance.m_usFashionWeaponID });
                return;
            }
            if (loader.usTextureID != 0)
            {
                LoadTex(gameObject.transform, FashionType.Armor, loader.usTextureID);
            }

            // Each non-zero pet slot adds one expected load before LoadPetModel runs.
            if (GameGlobal.IsShowPet && Single<CSceneManager>.Instance.CanPetBattle())
            {
                for (ushort i = 0; i < Single<CAccountData>.Instance.currentPetID.Count; i++)
                {
                    if (Single<CAccountData>.Instance.currentPetID[i] != 0)
                    {
                        usLoadTotalCount++;
                    }
                }
                if (Single<CCityManager>.Instance.MainRole != null)
                {
                    Single<CCityManager>.Instance.MainRole.LoadPetModel();
                }
            }

            LoadMagicArrayInCity(Single<CAccountData>.Instance.m_MagicArrayLevel);
            ChangeFashion(FashionWeaponInfo, Single<CAccountData>.Instance.m_usWingID);
        }
    }
    /// <summary>
    /// Replaces the magic array. The total is passed by ref so GameMain.LoadMagicArray can adjust
    /// it.
    /// </summary>
    private void LoadMagicArrayInCity(byte id)
    {
        if (m_goMagicArray != null)
        {
            GameObject.DestroyImmediate(m_goMagicArray);
        }
        GameMain.Instance.LoadMagicArray(id, delegate(GameObject go)
        {
            // Counts as finished even when the character is gone and the object is discarded.
            loadOver();
            if (this.gameObject == null)
            {
                GameObject.DestroyImmediate(go);
                return;
            }
            m_goMagicArray = go;
            m_goMagicArray.transform.position = new Vector3(gameObject.transform.position.x, 0f, gameObject.transform.position.z);
            // The magic array takes the place of the model's "shadow" child, which is hidden.
            if (this.gameObject.transform.Find("shadow") != null)
            {
                this.gameObject.transform.Find("shadow").gameObject.SetActive(false);
            }
            // Shown for the main role always, and for other characters only when the sysOTHER
            // system option is on.
            m_goMagicArray.SetActive(Single<CAccountData>.Instance.isSystem[(int)sysType.sysOTHER] || Single<CCityManager>.Instance.MainRole == this);
        }, ref usLoadTotalCount, "Default");
    }

    /// <summary>
    /// Scene version for LoadDoneCallBack1. It reports to CSceneManager instead of loadOver and
    /// always leaves the array visible.
    /// </summary>
    private void LoadMagicArrayInScene(byte id)
    {
        if (m_goMagicArray != null)
        {
            GameObject.DestroyImmediate(m_goMagicArray);
        }
        GameMain.Instance.LoadMagicArray(id, delegate(GameObject go)
        {
            Single<CSceneManager>.Instance.AddCurrentResource(1);
            if (this.gameObject == null)
            {
                GameObject.DestroyImmediate(go);
                return;
            }
            m_goMagicArray = go;
            m_goMagicArray.transform.position = new Vector3(gameObject.transform.position.x, 0f, gameObject.transform.position.z);
            if (this.gameObject.transform.Find("shadow") != null)
            {
                this.gameObject.transform.Find("shadow").gameObject.SetActive(false);
            }
        }, ref usLoadTotalCount, "Default");
    }

    /// <summary>
    /// If the character was cleared while loading, the part is destroyed and not counted. Otherwise
    /// it is attached at "Bip01/shenbing", and FashionWings now points to that node.
    /// </summary>
    public void OnLoadGod(GameObject GmObj, AsyncLoadGameObject loader)
    {
        if (this.gameObject == null)
        {
            GameObject.Destroy(GmObj);
            return;
        }
        FashionWings = this.gameObject.transform.Find("Bip01/shenbing");

        GmObj.transform.parent = FashionWings;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localEulerAngles = Vector3.zero;
        loadOver();
    }
    public void OnLoadDoneWings(GameObject GmObj, AsyncLoadGameObject loader)
    {
        if (this.gameObject == null)
        {
            GameObject.Destroy(GmObj);
            return;
        }
        // Wings hang from the Back bone at zero local offset. loadOver counts the model; the
        // texture from LoadTex counts again when it arrives.
        FashionWings = this.gameObject.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Back");

        GmObj.transform.parent = FashionWings;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localEulerAngles = Vector3.zero;
        loadOver();
        LoadTex(FashionWings, FashionType.Wings, loader.usTextureID);
    }
    /// <summary>
    /// Scene variant of the left weapon. It keeps unit scale, puts the weapon on Door like the body
    /// and reports progress to CSceneManager.
    /// </summary>
    public void OnLoadDonePlayerLeftWeapon1(GameObject GmObj, AsyncLoadGameObject loader)
    {
        if (this.gameObject == null)
        {
            GameObject.Destroy(GmObj);
            return;
        }
        LeftHand = this.gameObject.transform.Find("Bip01/Bip01 Prop2");

        // With no "Bip01 Prop2" bone, the weapon is left unparented and not counted.
        if (LeftHand == null)
        {
            Debug.LogError("LeftHand is null");
            return;
        }
        GmObj.transform.parent = LeftHand;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localEulerAngles = Vector3.zero;
        GmObj.transform.localScale = Vector3.one;
        GmObj.layer = LayerMask.NameToLayer("Door");
        Transform[] trans = GmObj.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = GmObj.layer;
        }
        Single<CSceneManager>.Instance.AddCurrentResource(1);
        LoadTex1(LeftHand, FashionType.LWeapon, loader.usTextureID);
    }
    /// <summary>
    /// Scene artifact attach. It is counted through AddCurrentResource, and no texture is loaded
    /// for it.
    /// </summary>
    public void OnLoadGod1(GameObject GmObj, AsyncLoadGameObject loader)
    {
        if (this.gameObject == null)
        {
            GameObject.Destroy(GmObj);
            return;
        }
       
        FashionWings = this.gameObject.transform.Find("Bip01/shenbing");

        GmObj.transform.parent = FashionWings;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localEulerAngles = Vector3.zero;
        GmObj.transform.localScale = Vector3.one;
        Single<CSceneManager>.Instance.AddCurrentResource(1);
    }
    /// <summary>
    /// Scene wings: unit scale, scene progress, then the wing texture through LoadTex1.
    /// </summary>
    public void OnLoadDoneWings1(GameObject GmObj, AsyncLoadGameObject loader)
    {
        if (this.gameObject == null)
        {
            GameObject.Destroy(GmObj);
            return;
        }
        FashionWings = this.gameObject.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Back");

        GmObj.transform.parent = FashionWings;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localEulerAngles = Vector3.zero;
        GmObj.transform.localScale = Vector3.one;
        Single<CSceneManager>.Instance.AddCurrentResource(1);
        LoadTex1(FashionWings, FashionType.Wings, loader.usTextureID);
    }
    /// <summary>
    /// Scene right weapon, attached at "Bip01 Prop1" with the same layer and progress handling as
    /// the left one.
    /// </summary>
    public void OnLoadDonePlayerRightWeapon1(GameObject GmObj, AsyncLoadGameObject loader)
    {
        if (this.gameObject == null)
        {
            GameObject.Destroy(GmObj);
            return;
        }
        RightHand = this.gameObject.transform.Find("Bip01/Bip01 Prop1");

        if (RightHand == null)
        {
            Debug.LogError("RightHand is null");
            return;
        }

        GmObj.transform.parent = RightHand;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localEulerAngles = Vector3.zero;
        GmObj.transform.localScale = Vector3.one;
        GmObj.layer = LayerMask.NameToLayer("Door");
        Transform[] trans = GmObj.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = GmObj.layer;
        }
        Single<CSceneManager>.Instance.AddCurrentResource(1);

        LoadTex1(RightHand, FashionType.RWeapon, loader.usTextureID);
    }
    /// <summary>
    /// City right weapon. It keeps its loaded scale and counts through loadOver before its texture
    /// load.
    /// </summary>
    public void OnLoadDonePlayerRightWeapon(GameObject GmObj, AsyncLoadGameObject loader)
    {
        if (this.gameObject == null)
        {
            GameObject.Destroy(GmObj);
            return;
        }
        RightHand = this.gameObject.transform.Find("Bip01/Bip01 Prop1");

        if (RightHand == null)
        {
            Debug.LogError("RightHand is null");
            return;
        }

        GmObj.transform.parent = RightHand;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localEulerAngles = Vector3.zero;
        loadOver();
        LoadTex(RightHand, FashionType.RWeapon, loader.usTextureID);
    }

    /// <summary>
    /// Finds the renderer that will take the texture for this part type. A skinned renderer is
    /// preferred; if one is found, meshRenders keeps whatever its slot held before.
    /// </summary>
    void SetMesh(Transform trans, FashionType type)
    {
        int index = type.GetHashCode();
        // clear() nulls both arrays, so they are rebuilt here if a part loads afterward.
        if (skinendMeshs == null)
        {
            skinendMeshs = new SkinnedMeshRenderer[FashionType.Max.GetHashCode()];
        }
        if (meshRenders == null)
        {
            meshRenders = new MeshRenderer[FashionType.Max.GetHashCode()];
        }

        skinendMeshs[index] = trans.GetComponentInChildren<SkinnedMeshRenderer>();
        if (skinendMeshs[index] == null)
        {
            meshRenders[index] = trans.GetComponentInChildren<MeshRenderer>();
            if (meshRenders[index] == null)
            {
                Debug.Log("not find skinMesh and MeshRender");
                return;
            }
        }
    }

    /// <summary>
    /// Texture ID 0 means no custom texture, and no load is counted. Otherwise the file is "T" plus
    /// the ID plus ".jpg", such as "T12.jpg" for 12.
    /// </summary>
    void LoadTex(Transform ts, FashionType type, ushort textrueID)
    {
        if (textrueID == 0)
            return;

        SetMesh(ts, type);

        // The part type is passed as the index, so the callback writes to the slot SetMesh just
        // filled.
        AsyncLoadTexture loa = new AsyncLoadTexture((int)type, "T" + textrueID + ".jpg", OnCreateTextrue);
        loa.StartLoading();
    }

    void LoadTex1(Transform ts, FashionType type, ushort textrueID)
    {
        if (textrueID == 0)
            return;

        SetMesh(ts, type);

        AsyncLoadTexture loa = new AsyncLoadTexture((int)type, "T" + textrueID + ".jpg", OnCreateTextrue1);
        loa.StartLoading();
    }
    /// <summary>
    /// Scene callback: sets the texture on whichever renderer is in the slot and reports progress
    /// to CSceneManager.
    /// </summary>
    private void OnCreateTextrue1(int index, Texture2D texture, int index1 = 0)
    {
        if (skinendMeshs[index] != null)
        {
            // Reading .material gives the renderer its own material instance, so other models
            // sharing the asset keep their texture.
            skinendMeshs[index].material.mainTexture = texture;
        }
        if (meshRenders[index] != null)
        {
            meshRenders[index].material.mainTexture = texture;
        }

        Single<CSceneManager>.Instance.AddCurrentResource(1);
    }
    /// <summary>
    /// City callback: same texture assignment, counted through loadOver.
    /// </summary>
    private void OnCreateTextrue(int index, Texture2D texture, int index1 = 0)
    {
        if (skinendMeshs[index] != null)
        {
            skinendMeshs[index].material.mainTexture = texture;
        }
        if (meshRenders[index] != null)
        {
            meshRenders[index].material.mainTexture = texture;
        }

        loadOver();
    }
    /// <summary>
    /// City left weapon, the counterpart of OnLoadDonePlayerRightWeapon on "Bip01 Prop2".
    /// </summary>
    public void OnLoadDonePlayerLeftWeapon(GameObject GmObj, AsyncLoadGameObject loader)
    {
        if (this.gameObject == null)
        {
            GameObject.Destroy(GmObj);
            return;
        }
        LeftHand = this.gameObject.transform.Find("Bip01/Bip01 Prop2");

        if (LeftHand == null)
        {
            Debug.LogError("LeftHand is null");
            return;
        }
        GmObj.transform.parent = LeftHand;
        GmObj.transform.localPosition = Vector3.zero;
        GmObj.transform.localEulerAngles = Vector3.zero;
        loadOver();
        LoadTex(LeftHand, FashionType.LWeapon, loader.usTextureID);
    }
    /// <summary>
    /// The HomeWindow button unlocks only when the count equals the total exactly. With a total of
    /// 3, the third call unlocks it; a fourth would not.
    /// </summary>
    private void loadOver()
    {

        usLoadCount++;
        if (usLoadCount == usLoadTotalCount && HomeWindow.Instance != null && HomeWindow.Instance.gameObject.activeSelf)
        {
            HomeWindow.Instance.isOpenBtn = true;
        }
    }

    /// <summary>
    /// Clears the three attach points, then queues each non-zero part of the skin. Only the wing
    /// adds to usLoadTotalCount here.
    /// </summary>
    public void CreateFashionAll(CFashionSkin ItemInfo, ushort wingID)
    {
        if (RightHand != null)
        {
            for (int i = 0; i < RightHand.childCount; i++)
            {
                GameObject.DestroyImmediate(RightHand.GetChild(i).gameObject);
            }
        }

        if (LeftHand != null)
        {
            for (int i = 0; i < LeftHand.childCount; i++)
            {
                GameObject.DestroyImmediate(LeftHand.GetChild(i).gameObject);
            }
        }

        if (FashionWings != null)
        {
            for (int i = 0; i < FashionWings.childCount; i++)
            {
                GameObject.DestroyImmediate(FashionWings.GetChild(i).gameObject);
            }
        }


        // Both weapons share the skin's weapon texture ID.
        if (ItemInfo.usFashionRWeapon != 0)
        {
            new AsyncLoadGameObject("W" + ItemInfo.usFashionRWeapon, OnLoadDonePlayerRightWeapon) { usTextureID = ItemInfo.usTextrueWeaponID }.StartLoading();
        }

        if (ItemInfo.usFashionLWeapon != 0)
        {
            new AsyncLoadGameObject("W" + ItemInfo.usFashionLWeapon, OnLoadDonePlayerLeftWeapon) { usTextureID = ItemInfo.usTextrueWeaponID }.StartLoading();
        }
        if (Single<WingUtility>.Instance.GetModelID(wingID) != 0)
        {
            usLoadTotalCount++;
            new AsyncLoadGameObject("W" + Single<WingUtility>.Instance.GetModelID(wingID), OnLoadDoneWings) { usTextureID = ItemInfo.usTextrueWingID }.StartLoading();
        }
        if (ItemInfo.usGodID != 0)
        {
            AsyncLoadGameObject loa1 = new AsyncLoadGameObject("W" + ItemInfo.usGodID, OnLoadGod);
            loa1.StartLoading();
        }

    }
    public void OnLoadDonePet(GameObject GmObj, AsyncLoadGameObject loader)
    {
        // Main-role pet: copies level, position and the first 10 skill IDs, then binds the pet to
        // this model with the main-role flag set.
        AsyncLoadPets LoadPets = loader as AsyncLoadPets;
        Pets pets = GmObj.AddComponent<Pets>();
        CPetData petData = (CPetData)LoadPets.Info;
        pets.btPetLevel = petData.btLevel;
        pets.transform.position = LoadPets.Position;
        for (int i = 0; i < 10; i++)
        {
            pets.m_skillVec[i] = petData.usSkillArray[i];
        }
        pets.InitPets(petData.usPetID, gameObject.transform, true);

        pets.gameObject.layer = LayerMask.NameToLayer("Pet");

        // Add throws if the pet ID is already present, so ChangePet removes the old entry first.
        m_Pet.Add(petData.usPetID, pets);
        loadOver();
    }
    /// <summary>
    /// Pet for an NPC or another player. The loader carries a bare ushort ID, and activity follows
    /// the loader's bActive.
    /// </summary>
    public void OnLoadDoneCityPet(GameObject GmObj, AsyncLoadGameObject loader)
    {
        if (GmObj == null)
        {
            LogMgr.Log("PetTransform is null", LogType.Log);
            return;
        }
        AsyncLoadPets LoadPets = loader as AsyncLoadPets;
        ushort petID = (ushort)LoadPets.Info;
        Pets pets = GmObj.AddComponent<Pets>();
        if (pets == null)
        {
            LogMgr.Log("Gameobject is null ,PetID:" + petID, LogType.Log);
            return;
        }
        pets.transform.position = LoadPets.Position;
        // If the owner's model is gone, the pet object is left unregistered and not bound.
        if (gameObject == null)
        {
            LogMgr.Log("this.gameObject is null", LogType.Log);
            return;
        }
        pets.InitPets(petID, gameObject.transform, false);

        pets.gameObject.layer = LayerMask.NameToLayer("Pet");
        pets.gameObject.SetActive(LoadPets.bActive);
        m_Pet.Add(petID, pets);
    }
    /// <summary>
    /// Only active NPC-layer models with NpcInfo get a chat prompt. The first call only asks
    /// Plot_Home to create it.
    /// </summary>
    public void PlotChatUpdate()
    {
        if (this.gameObject == null || !gameObject.activeSelf || gameObject.layer != LayerMask.NameToLayer("NPC") || NpcInfo == null)
        {
            return;
        }
        if (PlotChat == null)
        {
            if (Plot_Home.Instance != null && this.gameObject != null)
            {
                Plot_Home.Instance.CreateChatUI(this);
            }
        }
        else
        {
            if (Single<CCityManager>.Instance.MainRole.gameObject != null)
            {
                // Projects a point at name height (fNameHeight, or the controller height when that
                // is 0) times the model's y scale, plus 0.3 more, into screen space.
                GameGlobal.TempVector = Camera.main.WorldToScreenPoint(gameObject.transform.position + GameGlobal.VectorY((NpcInfo.fNameHeight == 0 ?
                    characterControllert.height : NpcInfo.fNameHeight) * gameObject.transform.localScale.y) + new Vector3(0, 0.3f, 0));
                Vector3 mainPos = Single<CCityManager>.Instance.MainRole.gameObject.transform.position;
                Vector3 pos = gameObject.transform.position;
                // Shown when the point is in front of the camera (z > 0) and the main role is
                // within 1 unit on the ground plane. For example, a 0.8 gap shows it and 1.2 hides
                // it.
                if (GameGlobal.TempVector.z > 0 && Vector2.Distance(new Vector2(mainPos.x, mainPos.z), new Vector2(pos.x, pos.z)) <= 1)
                {
                    PlotChat.gameObject.SetActive(true);
                    PlotChat.transform.position = GameMain.Instance.UI_Camera.ScreenToWorldPoint(GameGlobal.ModifyZ(0));
                }
                else
                {
                    PlotChat.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// The first call asks HomeWindow to create the label. Later calls move it to the projected
    /// head point through the UI camera.
    /// </summary>
    public void NameUpdate()
    {
        if (this.gameObject == null || !gameObject.activeSelf)
        {
            return;
        }

        if (NameLable == null)
        {
            if (HomeWindow.Instance != null && this.gameObject != null)
            {
                HomeWindow.Instance.OnInitCharacterLabel(this, gameObject.transform.position, PlayerName);
            }
        }
        else
        {

            GameGlobal.TempVector = Camera.main.WorldToScreenPoint(gameObject.transform.position + GameGlobal.VectorY(characterControllert.height * gameObject.transform.localScale.y));

            // Door and NPC models use the NPC's name height when set, in place of the controller
            // height.
            if (gameObject.layer == LayerMask.NameToLayer("Door") ||
                gameObject.layer == LayerMask.NameToLayer("NPC"))
            {
                GameGlobal.TempVector = Camera.main.WorldToScreenPoint(gameObject.transform.position + GameGlobal.VectorY((NpcInfo == null || NpcInfo.fNameHeight == 0 ?
                    characterControllert.height : NpcInfo.fNameHeight) * gameObject.transform.localScale.y));
            }
            if (GameGlobal.TempVector.z > 0)
            {
                NameLable.gameObject.SetActive(true);
                NameLable.transform.position = GameMain.Instance.UI_Camera.ScreenToWorldPoint(GameGlobal.ModifyZ(0));
                // The magic array is shown and hidden together with the label, overriding the
                // visibility chosen in LoadMagicArrayInCity.
                if (m_goMagicArray != null)
                {
                    m_goMagicArray.SetActive(true);
                }
            }
            else
            {
                NameLable.gameObject.SetActive(false);
                if (m_goMagicArray != null)
                {
                    m_goMagicArray.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Cleared by BubbleUpdate when the bubble hides; RayerPos, MoveVec, cr and positon are scratch
    /// values for the camera methods.
    /// </summary>
    public bool isScope;
    Vector3 RayerPos;
    Vector3 MoveVec;
    Quaternion cr;
    Vector3 positon;
    /// <summary>
    /// Only active Player-layer models get a bubble, created on the first call through Plot_Home.
    /// </summary>
    public void BubbleUpdate()
    {
        if (this.gameObject == null || !gameObject.activeSelf ||
            gameObject.layer != LayerMask.NameToLayer("Player") ||
            characterControllert.gameObject == null)
        {
            return;
        }
        if (PlayerBubble == null)
        {
            if (Plot_Home.Instance != null)
            {
                Plot_Home.Instance.CreatePlayerUI(this);
            }
        }
        else
        {
            if (Single<CCityManager>.Instance.MainRole.gameObject != null)
            {
                GameGlobal.TempVector = Camera.main.WorldToScreenPoint(gameObject.transform.position + GameGlobal.VectorY(characterControllert.height / 2));

                Vector3 mainPos = Single<CCityManager>.Instance.MainRole.gameObject.transform.position;
                Vector3 pos = gameObject.transform.position;
                // Renderers are fetched on every call so the outline covers parts attached since
                // the last frame.
                SkinnedMeshRenderer[] sks = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

                // Within 1 unit of the main role and in front of the camera, the bubble shows and
                // the outline turns pale yellow. Otherwise both are hidden or set to black.
                if (GameGlobal.TempVector.z > 0 && Vector2.Distance(new Vector2(mainPos.x, mainPos.z), new Vector2(pos.x, pos.z)) <= 1)
                {
                    PlayerBubble.SetActive(true);
                    for (int i = 0; i < sks.Length; i++)
                    {
                        sks[i].material.SetColor("_OutlineColor", new Color(0.99f, 0.98f, 0.58f));
                    }
                    PlayerBubble.transform.position = GameMain.Instance.UI_Camera.ScreenToWorldPoint(GameGlobal.ModifyZ(0));
                }
                else
                {
                    PlayerBubble.SetActive(false);
                    isScope = false;
                    for (int i = 0; i < sks.Length; i++)
                    {
                        sks[i].material.SetColor("_OutlineColor", new Color(0f, 0f, 0f));
                    }
                }

            }
        }
    }
    public void clear()
    {
        foreach(KeyValuePair<ushort, Pets> pet in m_Pet)
        {
            Single<BundleManager>.Instance.DestoryObject(pet.Value.gameObject);
            // Detaches each pet from its master as it is released through BundleManager.
            pet.Value.m_master = null;
            m_Pet = null;
        }
        

        // Releases the label, model and magic array, then drops every reference to the model, so
        // the update methods return early until a new model loads.
        if (NameLable != null)
        {
            GameObject.DestroyImmediate(NameLable.gameObject);
            NameLable = null;
        }
        if (gameObject != null)
        {
            Single<BundleManager>.Instance.DestoryObject(gameObject);
            gameObject = null;
        }

        if (m_goMagicArray != null)
        {
            Single<BundleManager>.Instance.DestoryObject(m_goMagicArray);
            m_goMagicArray = null;
        }
        FashionWings = null;
        LeftHand = null;
        RightHand = null;
        NavMeshAgentController = null;
        characterControllert = null;
        skinendMeshs = null;
        meshRenders = null;

    }

    /// <summary>
    /// Bundle version of a wing change: removes the old wing root object and loads the model for
    /// this wing level by "W" plus its ID.
    /// </summary>
    public void ChangeWing(ushort wingLevel)
    {
        Transform back = gameObject.transform.Find(BundleManager.WingRoot);
        if (back != null)
        {
            Single<BundleManager>.Instance.DestoryObject(back.gameObject);
        }

        ushort wingId = Single<WingUtility>.Instance.GetModelID(wingLevel);
        BundleManager.PartObject partObject = new BundleManager.PartObject();
        partObject.AddMain("W" + wingId);
        partObject.StartLoading(LoadWingCallBack);
    }

    private void LoadWingCallBack(GameObject go,CBundleBase bundleBase)
    {
        // Parents the wing only if the wing root still exists in the model; otherwise it is left
        // where it loaded.
        Transform back = gameObject.transform.Find(BundleManager.WingRoot);
        if (back != null)
        {
            go.transform.SetDefParent(back);
        }
    }

    /// <summary>
    /// Releases the old magic array and loads "P" plus the ID through BundleManager.
    /// </summary>
    public void ChangeMagic(ushort magicId)
    {
        if (m_goMagicArray != null)
        {
            Single<BundleManager>.Instance.DestoryObject(m_goMagicArray);
            m_goMagicArray = null;
        }

        BundleManager.PartObject partObject = new BundleManager.PartObject();
        partObject.AddMain("P" + magicId);
        partObject.StartLoading(LoadMagicCallBack);
    }

    private void LoadMagicCallBack(GameObject go, CBundleBase bundleBase)
    {
        m_goMagicArray = go;
        // Unlike the other placement code, this copies the full position, including y, not the
        // ground-pinned x and z.
        m_goMagicArray.transform.position = gameObject.transform.position;
    }

    /// <summary>
    /// Replaces the object under GodRoot with model "W" plus modelId.
    /// </summary>
    public void ChangeArtifact(ushort modelId)
    {
        Transform back = gameObject.transform.Find(BundleManager.GodRoot);
        if (back != null)
        {
            Single<BundleManager>.Instance.DestoryObject(back.gameObject);
        }

        BundleManager.PartObject partObject = new BundleManager.PartObject();
        partObject.AddMain("W" + modelId);
        partObject.StartLoading(LoadArtifactCallBack);
    }

    private void LoadArtifactCallBack(GameObject go, CBundleBase bundleBase)
    {
        Transform back = gameObject.transform.Find(BundleManager.GodRoot);
        if (back != null)
        {
            go.transform.SetDefParent(back);
        }
    }

    /// <summary>
    /// Bundle version of a pet change. CPetBundle carries the pet ID and main-role flag through to
    /// LoadPetCallBack.
    /// </summary>
    public void ChangePet(ushort petId, bool isMainPet)
    {
        if (m_Pet.ContainsKey(petId))
        {
            Single<BundleManager>.Instance.DestoryObject(m_Pet[petId].gameObject);
            m_Pet.Remove(petId);
        }

        CPetBundle bundle = new CPetBundle();
        bundle.bMainRole = isMainPet;
        bundle.petId = petId;
        CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(petId);

        BundleManager.PartObject partObject = new BundleManager.PartObject(bundle);
        partObject.AddMain("H" + petInfo.usModelID);
        partObject.StartLoading(LoadPetCallBack);
    }

    private void LoadPetCallBack(GameObject go, CBundleBase bundleBase)
    {
        // Puts the pet on the Pet layer, binds it to this model with the flag and registers it
        // under its ID.
        CPetBundle bundle = bundleBase as CPetBundle;
        go.layer = LayerMask.NameToLayer("Pet");
        Pets pets = go.AddComponent<Pets>();
        pets.InitPets(bundle.petId, gameObject.transform, bundle.bMainRole);

        m_Pet.Add(bundle.petId,pets);
    }


    #endregion
}
