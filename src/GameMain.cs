/*
 * Acts as the persistent hub of the game: Awake configures the device, registers the static
 * Instance, creates the SDK manager and UI manager, and keeps itself and the UI root alive across
 * scene loads. Update ticks the shared singleton managers, the countdown timers behind the
 * home-screen red points, clicks on 3D models and the Android back key; FixedUpdate pumps the
 * network and server messages. A disconnect opens a dialog whose OK path tears the UI down and
 * reloads Scene999 back to the login state. Magic-array models are loaded once into m_ModelDic as
 * inactive templates and handed out as active clones. Awake must run before Start, which reaches
 * the disconnect handler through Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GameMain : MonoBehaviour
{
    /// <summary>
    /// Drives the opening story animation; Update watches layer 0 of it until it ends, and ShowAnim
    /// replays the clip it recorded.
    /// </summary>
    public Animator anim;

    /// <summary>
    ///转屏要播放的特效
    /// </summary>
    public GameObject TransEffect = null;
    /// <summary>
    ///高度
    /// </summary>
    public float m_fHeight;
    /// <summary>
    ///距离
    /// </summary>
    public float m_fDistance;
    /// <summary>
    ///方位角
    /// </summary>
    public float m_fRuleAngle;
    /// <summary>
    ///最近距离
    /// </summary>
    public float m_fMinDistance;
    /// <summary>
    ///最远距离
    /// </summary>
    public float m_fMaxDistance;
    /// <summary>
    ///速度
    /// </summary>
    public float m_fCameraSpeed;
    /// <summary>
    ///偏移角
    /// </summary>
    public float m_fOffsetAngle;
    /// <summary>
    ///偏移
    /// </summary>
    public Vector3 m_LookOffset;
    /// <summary>
    /// Kept alive across scene loads in Awake, together with this object.
    /// </summary>
    public GameObject UI_Root;
    /// <summary>
    /// Passed to CUIManager.InitUI in Awake together with GameStageUIObj.
    /// </summary>
    public UnityEngine.Camera UI_Camera;
	public shabi sb;

    /// <summary>
    /// Parent for the lazily created tip and mask, and the stage object handed to
    /// CUIManager.InitUI.
    /// </summary>
    public GameObject GameStageUIObj;
    /// <summary>
    /// Both audio sources are stopped when the player chooses to reconnect; the stage source also
    /// loses its clip when that happens outside the city.
    /// </summary>
    public AudioSource UIAudioSourceComp;
    public AudioSource GameStageAudioSourceComp;
    /// <summary>
    /// Hidden by OnSceneLoadDone once the Scene999 reload finishes.
    /// </summary>
    public LoadingWindow loadingWindow;
    /// <summary>
    /// Hidden as soon as a disconnect is reported, so the loading view does not sit under the
    /// dialog.
    /// </summary>
    public GameObject loadData;
    /// <summary>
    /// Not a MonoBehaviour tick of its own here; Update calls its Update method once per frame.
    /// </summary>
    public GameBroadcast gameBroadcast;
    public GameObject soundManager;

    #region 核心参数
    public string strVersion;
    public Vector3 lookAtPoint;        //摄像机看的位置
    public eCameraState cameraState;             //摄像机状态机
    //剧情战斗相关
    public AnimationCurve m_CameraX;
    public AnimationCurve m_CameraY;
    public AnimationCurve m_CameraZ;
    public AnimationCurve m_LookAtX;
    public AnimationCurve m_LookAtY;
    public AnimationCurve m_LookAtZ;
    public static GameMain Instance { get; private set; }
    public Vector3 cameraVelocity = Vector3.zero;
    public GameObject target;        //摄像机跟随的角色 
    public float RotateX;            //鼠标拉伸摄像机方向
    public float RotateY;            //鼠标拉伸摄像机方向
    public CFighter CameraLockTarget;     //镜头锁定的目标
    /// <summary>
    /// Copied into distance during Awake, so changing it later has no effect on the current
    /// distance.
    /// </summary>
    public float DISTANCE_DEAFULT = 5f;
    /// <summary>
    /// Copied into m_fSmoothSpeed during Awake.
    /// </summary>
    public float SMOOTHSPEED_DEFAULT = 0.3f;
    public float distance;         //摄像机到人物的距离
    public float dragOffset = 5f;     //影响departure的小偏移量
    public float m_fSmoothSpeed;    //摄像机移动的平滑速度,值越小越平滑
    public Vector3 ErlaAngle;         //视角的三维坐标
    public Vector3 EULERANGLE_DEFAULT = Vector3.zero;
    /// <summary>
    /// Start resets this to false whatever the inspector holds.
    /// </summary>
    public bool IsConnected = false;  //是否连入网络
    #endregion

    #region 界面震动
    //进入震动
    public CTimeLocker Timeup_Shake = new CTimeLocker();
    //开始与结束的震动
    public Vector3 vShakeStart = Vector3.zero;
    public Vector3 vShakeEnd = Vector3.zero;
    //震动的位置偏移量
    private Vector3 shakePos = Vector3.zero;
    #endregion

    #region 签订合约按钮
    public Dictionary<byte, bool> BtnRootIsOpenDic = new Dictionary<byte, bool>();
    #endregion

    #region SDK
    public TDGAAccount TDAccount;
    /// <summary>
    /// 添加各种SDK数据接口
    /// </summary>
    private static SDKManager g_SDKManager = null;
    /// <summary>
    /// Multicast handler type for task completion; Awake builds m_Listener from two handlers.
    /// </summary>
    public delegate void TaskEventListener(eTaskCompleteType type);
    /// <summary>
    /// Invoking this runs ActivityUtility.ListenRedPoint first and ListenByType second, the order
    /// in which Awake adds them.
    /// </summary>
    public TaskEventListener m_Listener;
    public bool m_bGetNewPet;
    /// <summary>
    /// Receives the active, layer-adjusted clone produced by LoadMagicArray.
    /// </summary>
    public delegate void LoadOverCallBack(GameObject go);
    /// <summary>
    /// Returns the manager created in InitSDKMgr; before Awake has run it is still null.
    /// </summary>
    public static SDKManager GetSDKManager()
    {
        return g_SDKManager;
    }
    /// <summary>
    /// Creates a SDKMgr object that survives scene loads, attaches SDKManager to it and stores it
    /// statically, then loads gameconfig. A failed load only switches the UI to the message state
    /// and pops a localized text; Awake carries on regardless, and AddDevice later stops on its own
    /// if no config is available.
    /// </summary>
    public void InitSDKMgr()
    {
        GameObject sdkGameObject = new GameObject("SDKMgr");
        DontDestroyOnLoad(sdkGameObject);
        g_SDKManager = sdkGameObject.AddComponent<SDKManager>();

        ///先加载一下gameconfig
        if (!Single<FenleVexConfig>.Instance.Load("gameconfig"))
        {
            // The UI state is switched before the popup so the message window is the active UI
            // when the text appears.
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            MessageWindow.Instance.PopupMessage(Language.Get("20124"));
        }
    }
    #endregion

    /// <summary>
    /// The order matters here: Instance is set before InitUI and before Start needs it, and
    /// InitSDKMgr must run before InitTalkData and InitTestin because both calls go through
    /// g_SDKManager.
    /// </summary>
    void Awake()
    {
        //配置
        Application.targetFrameRate = 30;
        // Keeps Update and FixedUpdate, and therefore the network pump, running while the app is
        // unfocused.
        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The tables write numbers with a point, so they are parsed alike whatever the device's culture.
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

        //旋转
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // The screen starts in LandscapeLeft, and autorotation is allowed only between the two
        // landscape sides.
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;

        //管理类初始化
        Instance = this;
        m_Listener += Single<ActivityUtility>.Instance.ListenRedPoint;
        m_Listener += ListenByType;

        // AddDevice starts a coroutine that reads the config loaded just above, so it must follow
        // InitSDKMgr.
        InitSDKMgr();
        AddDevice();
        g_SDKManager.InitTalkData();
        g_SDKManager.InitTestin();

        // Saves the main camera's background color so ResetAngle can restore it after
        // changeSceneBackcolor; a main camera must exist when Awake runs.
        tmpColor = Camera.main.backgroundColor;

		sb = new shabi ();

        // This and UI_Root must survive the Scene999 reload triggered by OnMessageAgainEvent.
        DontDestroyOnLoad(this);
        DontDestroyOnLoad(UI_Root);

        // Runs after Instance is assigned, so UI code started from here can reach
        // GameMain.Instance.
        Single<CUIManager>.Instance.InitUI(UI_Camera, GameStageUIObj);

        //初始化专用变量
        distance = DISTANCE_DEAFULT;
        m_fSmoothSpeed = SMOOTHSPEED_DEFAULT;
    }
    private Color tmpColor;
    //调用这个监听这个Map
    private void ListenByType(eTaskCompleteType type)
    {
        // Only eTaskCompleteType.ALL triggers a refresh; every other type passes through
        // untouched. Each window is refreshed only if its singleton currently exists.
        switch (type)
        {
            case eTaskCompleteType.ALL:
                if (Home_ForeNotice.Instance != null)
                {
                    Home_ForeNotice.Instance.SetUI();
                }

                if (HomeWindow.Instance != null)
                {
                    HomeWindow.Instance.OnRefreshMagicArray();
                }

                if (Plot_Home.Instance != null)
                {
                    Plot_Home.Instance.SetHomeUI();
                }
                break;
        }
    }

    /// <summary>
    /// Shows SDK errors in a confirm-only dialog. Any message that contains the text "1000" is
    /// dropped silently.
    /// </summary>
    public void OnSDKErrorFun(string errroMsg)
    {
        if (!errroMsg.Contains("1000"))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.Show(Language.Get("20125"), errroMsg, eMessageButtonType.eConfirmButton);
                // Assigned with = rather than +=, so this replaces whatever confirm handler the
                // window had before.
                MessageWindow.Instance.OnConfirmEvent = new MessageWindow.OnConfirmButton(OnSDKErrorConfirmEvent);
            }
        }
    }

    /// <summary>
    /// Shared confirm handler for SDK and payment errors: it keeps the message UI state and
    /// deactivates the window object.
    /// </summary>
    private void OnSDKErrorConfirmEvent()
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same filter and dialog as OnSDKErrorFun, differing only in the title text key; it reuses the
    /// SDK confirm handler.
    /// </summary>
    public void OnPayErrorFun(string errroMsg)
    {
        if (!errroMsg.Contains("1000"))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.Show(Language.Get("20126"), errroMsg, eMessageButtonType.eConfirmButton);
                MessageWindow.Instance.OnConfirmEvent = new MessageWindow.OnConfirmButton(OnSDKErrorConfirmEvent);
            }
        }
    }

    /// <summary>
    /// These camera values overwrite whatever the inspector set; Start runs after every Awake, so
    /// Instance is already valid here.
    /// </summary>
    void Start()
    {

        m_fHeight = 1.5f;
        m_fMinDistance = 4.0f;
        m_fMaxDistance = 8f;
        m_fCameraSpeed = 100.0f;
        m_fOffsetAngle = 25.0f;
        m_LookOffset = Vector3.up;

        IsConnected = false;
        // Through this callback, a dropped connection reaches OnEventDisConnect.
        Single<CNetwork>.Instance.m_DisCallBack = new CNetwork.DisconnectCallBack(Instance.OnEventDisConnect);

        // Gives BundleManager a MonoBehaviour it can use while this object persists.
        Single<BundleManager>.Instance.MonoBehaviourInstance = this;
        // The sound, music and other toggles saved on this device.
        Single<CAccountData>.Instance.getSystemInfo();
    }
    bool _isOpenCtiy = false;
    //劳模的hack代码
    string first_animationName;
    /// <summary>
    /// Gate for StoreHouseTimeUpdate; while false the storehouse red points are not refreshed at
    /// all.
    /// </summary>
    public bool IsRunTimeUpdate = false;
    AnimatorStateInfo animatorInfo;//用于存储动作状态信息

    /// <summary>
    /// Each frame: finish the opening animation, tick the shared managers and red-point timers in a
    /// fixed order, handle model clicks, then the Android back key.
    /// </summary>
    void Update()
    {
        if (anim.enabled)
        {
            // Layer 0 is the only layer checked.
            animatorInfo = Instance.anim.GetCurrentAnimatorStateInfo(0);

            // normalizedTime passes 0.99 at the end of the first play of a clip; a 3 s clip at
            // 2.98 s gives about 0.993 and triggers this. The clip name is captured before the
            // animator is disabled so ShowAnim can replay it.
            if (animatorInfo.normalizedTime > 0.99f)
            {
                first_animationName = anim.GetCurrentAnimationClipState(0)[0].clip.name;
                GameGlobal.IsFirstStory = false;
                anim.enabled = false;
                if (HomeWindow.Instance != null)
                {
                    HomeWindow.Instance.gameObject.SetActive(true);
                    Single<NoviceGuide>.Instance.OnEventCheckGuide();
                }
            }
        }
        Single<ActivityUtility>.Instance.Update();
        gameBroadcast.Update();
        UpdateTimedLotteryCD();
        UpdateGodTreeTime();
        UpdateTomorrowGiftCD();
        StoreHouseTimeUpdate();
        Single<CTimeDelayerManager>.Instance.Update();
        Single<CSceneManager>.Instance.Update();
        Single<CStoryManager>.Instance.Update();

        ClickModel();
        // Counts down every frame, past zero into negative values, so a back press after a long
        // pause is accepted at once.
        CoolDown -= Time.deltaTime;
        // GetKey is true on every frame the key is held, so this branch runs repeatedly during a
        // long press.
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            // Without an SDK, the game's own quit dialog is shown and rebound on every frame the
            // key is held.
            if (g_SDKManager.m_eSDKType == ESDKType.ESDK_None)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.Show(Language.Get("20016"), Language.Get("20127"), eMessageButtonType.eOKCancelButton);
                    MessageWindow.Instance.OnOkEvent = new MessageWindow.OnOkButton(OnMessageQuitEvent);
                    MessageWindow.Instance.OnCancelEvent = new MessageWindow.OnCancelButton(OnMessageCancelEvent);
                }
            }
            else
            {
                // With an SDK, doExit fires at most once per 1.5 s. Holding the key fires it when
                // CoolDown reaches zero, resets CoolDown to 1.5, and blocks the next 1.5 s of
                // frames. Because CoolDown starts at 1.5, presses in the first 1.5 s after startup
                // do nothing.
                if (CoolDown <= 0)
                {
                    CanClick = true;
                    CoolDown = 1.5f;
                }
                else
                {
                    CanClick = false;
                }

                if (CanClick)
                {
                    g_SDKManager.doExit();
                }
            }
        }
        PvPTest();
    }
    private bool CanClick = true;
    private float CoolDown = 1.5f;

    /// <summary>
    /// On a left click, casts a ray from the main camera through the mouse and reacts only to
    /// objects on layer 13, provided the NGUI hovered object is not on layer 31.
    /// </summary>
    private void ClickModel()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Camera Camera = UnityEngine.Camera.main;
            Ray ray;        //射线通过鼠标来实现
            ray = Camera.ScreenPointToRay(Input.mousePosition);
            // City data supplies the unlock level below, so clicks are ignored with an error until
            // it is loaded.
            if (Single<GameConfig>.Instance.m_cityData == null)
            {
                Debug.LogError("m_cityData == null");
                return;
            }
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo))
            {
                if (UICamera.hoveredObject != null && UICamera.hoveredObject.GetComponent<Collider>().gameObject.layer != 31)
                {
                    Debug.DrawLine(ray.origin, hitInfo.point);
                    GameObject gameObject = hitInfo.collider.gameObject;
                    int modelLayer = gameObject.layer;
                    if (modelLayer == 13)
                    {
                        // A player below UnlockLevel gets a message that includes the required
                        // level; for example, level 5 against UnlockLevel 10 shows 10 and stops
                        // before any music or state change.
                        if (Single<CAccountData>.Instance.m_ucLevel < Single<GameConfig>.Instance.m_cityData.UnlockLevel)
                        {
                            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                            if (MessageWindow.Instance != null)
                            {
                                MessageWindow.Instance.PopupMessage(string.Format(Language.Get(10824), Single<GameConfig>.Instance.m_cityData.UnlockLevel));
                            }
                            return;
                        }
                        LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
                        Single<CUIManager>.Instance.UIState = eUIState.eUI_City;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs at the physics rate rather than the 30 fps frame rate set in Awake.
    /// </summary>
    void FixedUpdate()
    {
        // Pumps the network before ServerMsgUpdate so messages received in this step can be
        // handled in the same step.
        Single<CNetwork>.Instance.NetworkUpdate();
        if (Single<CFighterManager>.Instance != null)
        {
            Single<CFighterManager>.Instance.CheckAnyEnemyOutOfSight();
        }
        Single<CMsgFactory>.Instance.ServerMsgUpdate();
    }

    /// <summary>
    /// 服务器断开处理
    /// </summary>
    public void OnEventDisConnect()
    {
        //Loading不需要显示
        Instance.loadData.gameObject.SetActive(false);
        // The connection is closed while the dialog is shown. OK runs OnMessageAgainEvent with its
        // default of true, and Cancel quits the app; both handlers are added with +=.
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.Show(Language.Get("20016"), Language.Get("20128"), eMessageButtonType.eOKCancelButton);
            MGUtility.CloseConnected();
            MessageWindow.Instance.OnOkEvent += () => OnMessageAgainEvent();
            MessageWindow.Instance.OnCancelEvent += OnMessageQuitEvent;
        }
    }

    /// <summary>
    /// Return-to-login flow: closes the connection when reconnected is true, silences both audio
    /// sources, destroys the lose, role-select and home popups and the guide, and outside the city
    /// frees the stage clip and prepares scene 1 data. It then clears linked UI and loads Scene999
    /// asynchronously; OnSceneLoadDone finishes the flow.
    /// </summary>
    public void OnMessageAgainEvent(bool reconnected = true)
    {        
        // A caller that passes false leaves the connection as it is.
        if (reconnected)
        {
            MGUtility.CloseConnected();
        }

        //播放音频的停止播放
        if (UIAudioSourceComp.isPlaying)
        {
            UIAudioSourceComp.Stop();
        }
        //场景音频的停止播放
        if (GameStageAudioSourceComp.isPlaying)
        {
            GameStageAudioSourceComp.Stop();
        }
        //界面隐藏
        if (LoseWindow.Instance != null)
        {
            Single<CUIManager>.Instance.DesortyPopupUI(eUIState.eUI_TaskLose, true);
        }
        if (RoleSelectWindow.Instance != null)
        {
            Single<CUIManager>.Instance.DesortyPopupUI(eUIState.eUI_CreateRole, true);
        }
        if (HomeWindow.Instance != null)
        {
            Single<CUIManager>.Instance.DesortyPopupUI(eUIState.eUI_Home, true);
        }
        if (UI_GuideWindow.Instance != null && UI_GuideWindow.Instance.gameObject.activeSelf)
        {
            UI_GuideWindow.Instance.DestoryObj();
            UI_GuideWindow.Instance.Reset();
        }
        //判断城市场景，回到出生点的记录在LoginWindow的OnRoleMessageFromServer里回调
        if (!Single<CSceneManager>.Instance.IsCity())
        {
            if (Instance.GameStageAudioSourceComp.clip != null)
            {
                Instance.GameStageAudioSourceComp.Stop();
                // Passing true to DestroyImmediate lets it destroy the clip asset itself; nulling
                // the field afterwards keeps later checks from seeing a destroyed clip.
                GameObject.DestroyImmediate(Instance.GameStageAudioSourceComp.clip, true);
                Instance.GameStageAudioSourceComp.clip = null;
            }

            // Prepares data for the scene with id 1; if the config has no such scene, the
            // preparation is skipped.
            CSceneData cSceneData = Single<GameConfig>.Instance.GetSceneInfo(1);
            if (cSceneData != null)
            {
                Single<CSceneManager>.Instance.PrepairEctypeData(cSceneData);
            }
        }
        Single<CUIManager>.Instance.ClearLinked();
        AsyncLoadScene asyncLoader = new AsyncLoadScene("Scene999", new AsyncLoadScene.LoadDoneCallBack(OnSceneLoadDone));
        asyncLoader.StartLoading();
    }

    /// <summary>
    /// Completion callback of the Scene999 load: hides the loading window if it is shown and puts
    /// the UI into the login state.
    /// </summary>
    private void OnSceneLoadDone(AsyncLoadScene loader)
    {
        if (Instance.loadingWindow.gameObject.activeSelf)
        {
            Instance.loadingWindow.gameObject.SetActive(false);
        }
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Login;
    }

    /// <summary>
    /// Undoes changeSceneBackcolor and any camera rotation, using the color saved in Awake.
    /// </summary>
    public void ResetAngle()
    {
        Camera.main.transform.localEulerAngles = Vector3.zero;
        Camera.main.backgroundColor = tmpColor;
    }

    /// <summary>
    /// 修改场景背景色
    /// </summary>
    public void changeSceneBackcolor(Color color)
    {
        // Lasts until ResetAngle restores the color saved in Awake.
        Camera.main.backgroundColor = color;
    }

    void OnApplicationQuit()
    {
        MGUtility.CloseConnected();
    }

    /// <summary>
    /// Moves the object and all its children, inactive ones included, to the named layer.
    /// LayerMask.NameToLayer returns -1 for an unknown name.
    /// </summary>
    public void OnChangeModelLayer(GameObject obj, string layerName)
    {
        int layer = LayerMask.NameToLayer(layerName);
        Transform[] modelTransList = obj.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < modelTransList.Length; i++)
        {
            modelTransList[i].gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Raises the message panel depth before hiding it, then quits; Application.Quit has no effect
    /// in the editor.
    /// </summary>
    public void OnMessageQuitEvent()
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;

        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.gameObject.GetComponent<UIPanel>().depth = 999999;
            MessageWindow.Instance.Hide();
        }
        Application.Quit();
    }

    /// <summary>
    /// Closes the dialog without quitting, leaving the UI in the message state.
    /// </summary>
    public void OnMessageCancelEvent()
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;

        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.Hide();
        }
    }

    //******************************商店宝物计时相关
    bool isFreeOpenSmallBoxFlag = false; //是否可免费抽取小宝箱
    /// <summary>
    /// These three flags mean that a free draw is available; StoreHouseInit seeds them and
    /// StoreHouseTimeUpdate recomputes them every frame.
    /// </summary>
    bool isFreeOpenBigBoxFlag = false; //是否可免费抽取大宝箱
    bool isFreeOpenHunXiaBoxFlag = false; //是否可免费抽取魂匣
    /// <summary>
    /// Stays null until StoreHouseInit and again after ClearTime; while any of the three box timers
    /// is null, StoreHouseTimeUpdate does nothing.
    /// </summary>
    public CCalculagraph biglTime; //抽取大宝箱计时器 
    public CCalculagraph smallTime; //抽取小宝箱计时器
    public CCalculagraph hunxiaTime; //抽取魂匣计时器
    public CCalculagraph AthleticsTime; //竞技场挑战免费次数计数器
    public CCalculagraph AthleticsShopTiem; //竞技场商店计数器
    public CCalculagraph godTreeTime; //众神殿计数器
    public CCalculagraph cardCDTime; //抽卡CD计数器
    /// <summary>
    /// Remaining seconds computed in StoreHouseInit, never negative.
    /// </summary>
    float bigtimeVal = 0;
    float smalltimeVal = 0;
    float hunxiatimeVal = 0;
    /// <summary>
    /// Created with the object so the update methods pass their null checks before the Set methods
    /// have run.
    /// </summary>
    private CCalculagraph m_TimedLotteyCD = new CCalculagraph(true);
    private CCalculagraph m_TomorrowGiftCD = new CCalculagraph(true);

    //初始化时间管理器
    public void StoreHouseInit()
    {
        //开服竞技场计时器设置
        AthleticsTime = new CCalculagraph(true);
        // The arena timers are created without a time; SetAthleticsTime sets AthleticsTime later.
        AthleticsShopTiem = new CCalculagraph(true);

        //小宝箱时间计时器设置
        smallTime = new CCalculagraph(true);
        // fTimeup is measured on the realtimeSinceStartup clock. With fTimeup 1200 and a clock at
        // 1000 the timer gets 200 s; with fTimeup 900 the value is 0, the timer is left unset and
        // a free draw is flagged.
        smalltimeVal = Single<CAccountData>.Instance.SmallGiftBox.fTimeup > Time.realtimeSinceStartup ? (Single<CAccountData>.Instance.SmallGiftBox.fTimeup - Time.realtimeSinceStartup) : 0;
        if (smalltimeVal > 0)
        {
            smallTime.SetTime(smalltimeVal);
        }
        else
        {
            isFreeOpenSmallBoxFlag = true;
        }

        //大宝箱时间计时器设置
        biglTime = new CCalculagraph(true);
        // Same clamp as the small box, applied to the big box.
        bigtimeVal = Single<CAccountData>.Instance.BigGiftBox.fTimeup > Time.realtimeSinceStartup ? (Single<CAccountData>.Instance.BigGiftBox.fTimeup - Time.realtimeSinceStartup) : 0;
        if (bigtimeVal > 0)
        {
            biglTime.SetTime(bigtimeVal);
        }
        else
        {
            isFreeOpenBigBoxFlag = true;
        }

        //魂匣时间计时器设置
        hunxiaTime = new CCalculagraph(true);
        // Same clamp again, for the soul box.
        hunxiatimeVal = Single<CAccountData>.Instance.HunxiaBox.fTimeup > Time.realtimeSinceStartup ? (Single<CAccountData>.Instance.HunxiaBox.fTimeup - Time.realtimeSinceStartup) : 0;
        if (hunxiatimeVal > 0)
        {
            hunxiaTime.SetTime(hunxiatimeVal);
        }
        else
        {
            isFreeOpenHunXiaBoxFlag = true;
        }
    }

    //时间值变化，刷新红点
    public void StoreHouseTimeUpdate()
    {
        //小宝箱时间刷新
        if (smallTime == null)
        {
            return;
        }
        if (biglTime == null)
        {
            return;
        }
        if (hunxiaTime == null)
        {
            return;
        }
        // Even with all timers present, nothing refreshes until IsRunTimeUpdate is set to true.
        if (!IsRunTimeUpdate)
        {
            return;
        }

        //小宝箱抽取只减至0，不刷新
        if (Single<CAccountData>.Instance.SmallGiftBox.ucCounts != 0)
        {
            // The small box is free only while draws remain (ucCounts not 0) and its timer has
            // stopped; at zero draws it stays unflagged even after the timer ends.
            isFreeOpenSmallBoxFlag = !smallTime.RUN;
        }
        else
        {
            isFreeOpenSmallBoxFlag = false;
        }

        // The big and soul boxes are flagged free whenever their timers are not running.
        isFreeOpenBigBoxFlag = !biglTime.RUN;
        isFreeOpenHunXiaBoxFlag = !hunxiaTime.RUN;

        if (HomeWindow.Instance != null)
        {
            if (HomeWindow.Instance.storeButton != null)
            {
                if (HomeWindow.Instance.storeButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
                {
                    // The store button shows a red point if any box is free. The three tab bars
                    // are updated only while the storehouse view is active.
                    if (isFreeOpenBigBoxFlag || isFreeOpenSmallBoxFlag || isFreeOpenHunXiaBoxFlag)
                    {
                        HomeWindow.Instance.ShowRedPoint(true, HomeWindow.Instance.storeButton);

                        if (StorehouseView.Instance != null && StorehouseView.Instance.gameObject.activeSelf)
                        {
                            if (isFreeOpenSmallBoxFlag)
                            {
                                HomeWindow.Instance.ShowRedPoint(true, StorehouseView.Instance.MysticalBar);
                            }
                            else
                            {
                                HomeWindow.Instance.ShowRedPoint(false, StorehouseView.Instance.MysticalBar);
                            }
                            if (isFreeOpenBigBoxFlag)
                            {
                                HomeWindow.Instance.ShowRedPoint(true, StorehouseView.Instance.DevildomBar);
                            }
                            else
                            {
                                HomeWindow.Instance.ShowRedPoint(false, StorehouseView.Instance.DevildomBar);
                            }
                            if (isFreeOpenHunXiaBoxFlag)
                            {
                                HomeWindow.Instance.ShowRedPoint(true, StorehouseView.Instance.PetBar);
                            }
                            else
                            {
                                HomeWindow.Instance.ShowRedPoint(false, StorehouseView.Instance.PetBar);
                            }
                        }
                    }
                    else if (!isFreeOpenBigBoxFlag && !isFreeOpenSmallBoxFlag && !isFreeOpenHunXiaBoxFlag)
                    {
                        // Reached exactly when no box is free: it clears the store button and, if
                        // the view exists even while inactive, all three bars in one call.
                        HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.storeButton);
                        if (StorehouseView.Instance != null)
                        {
                            HomeWindow.Instance.ShowRedPoint(false, StorehouseView.Instance.MysticalBar, StorehouseView.Instance.DevildomBar, StorehouseView.Instance.PetBar);
                        }
                    }
                }
            }
        }
    }

    //设置竞技场开服免费时间
    public void SetAthleticsTime(float time)
    {
        if (AthleticsTime != null)
        {
            // Converts an absolute time on the realtimeSinceStartup clock into remaining seconds,
            // clamped at 0; it does nothing before StoreHouseInit has created AthleticsTime.
            float timeVal = time > Time.realtimeSinceStartup ? (time - Time.realtimeSinceStartup) : 0;

            LogMgr.Log(" timeVal " + timeVal, LogType.Log);

            AthleticsTime.SetTime(timeVal);
        }
    }

    /// <summary>
    /// Drops the three box timers and flags, so StoreHouseTimeUpdate stays idle until
    /// StoreHouseInit runs again.
    /// </summary>
    public void ClearTime()
    {
        isFreeOpenSmallBoxFlag = false;
        isFreeOpenBigBoxFlag = false;
        isFreeOpenHunXiaBoxFlag = false;
        if (biglTime != null)
        {
            biglTime = null;
        }
        if (smallTime != null)
        {
            smallTime = null;
        }
        if (hunxiaTime != null)
        {
            hunxiaTime = null;
        }
        bigtimeVal = 0;
        smalltimeVal = 0;
        hunxiatimeVal = 0;
    }

    /// <summary>  
    /// 称号时间
    /// </summary> 
    public void SetTitleTime()
    {
        foreach (var pair in Single<GameConfig>.Instance.m_TitleinfoList)
        {
            if (pair.Value.timeType == CTitleinfo.TimeType.limit && pair.Value.Param2 != 0)
            {
                DateTime now = GameGlobal.Now;
                // Targets minute 1 of hour Param2 today. A Param2 outside 0 to 23 makes the
                // DateTime constructor throw ArgumentOutOfRangeException.
                DateTime limitTime = new DateTime(now.Year, now.Month, now.Day, (int)pair.Value.Param2, 1, 0);
                // Delay example: at 14:30 with Param2 22 the delay is 27,060 s until 22:01, when a
                // refresh-title request goes to the server. If that time has already passed today,
                // the delay is negative.
                Single<CTimeDelayerManager>.Instance.SetTimeDelayer((float)(limitTime - GameGlobal.Now).TotalSeconds, (TimeDelayer.TimeDelayerCallBack)((object[] par) =>
                    {
                        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_MBC_REQ_REFRESH_TITLE);   
                        msg.SendMsgToServer(false);
                    }));
                // Only the first matching limited title is scheduled.
                break;
            }
        }
    }

    //******************************抽卡时间相关Begin
    //抽卡时间
    public void SetCardTime()
    {
        // With no current contract the method returns and cardCDTime keeps its previous value.
        if (!Single<CAccountData>.Instance.m_ContractMap.ContainsKey(Single<CAccountData>.Instance.m_ulCurContractID))
        {
            return;
        }

        cardCDTime = new CCalculagraph(true);
        CContractData tmp = Single<CAccountData>.Instance.m_ContractMap[Single<CAccountData>.Instance.m_ulCurContractID];
        // The card id must exist in m_changeCardDic, or the indexer throws. A PublicCD of 0
        // selects the contract's own CD; any other value selects the shared contract CD.
        if (Single<GameConfig>.Instance.m_changeCardDic[tmp.usCardID].PublicCD == 0)
        {
            //抽卡CD,判断是否大于服务器时间
            uint serverTime = Single<CAccountData>.Instance.m_ContractMap[Single<CAccountData>.Instance.m_ulCurContractID].uiCD;
            DateTime cd = GameGlobal.ConvertDateTime(serverTime);
            //开始抽卡计时
            double secondsLeft = (cd - GameGlobal.Now).TotalSeconds;
            // The cast truncates: 90.7 s left becomes 90, and a CD already past becomes 0.
            uint remainTime = secondsLeft > 0 ? (uint)secondsLeft : 0;
            cardCDTime.SetTime(remainTime);
        }
        else//公共CD
        {
            uint servertime = Single<CAccountData>.Instance.m_uiContractCommCD;
            DateTime cd = GameGlobal.ConvertDateTime(servertime);
            //开始抽卡计时
            double secondsLeft = (cd - GameGlobal.Now).TotalSeconds;
            uint remainTime = secondsLeft > 0 ? (uint)secondsLeft : 0;
            cardCDTime.SetTime(remainTime);
        }
    }
    //定时器抽卡
    public void UpdateCardCDTime()
    {
        // Needs SetCardTime to have created cardCDTime first; it only logs the seconds when Update
        // returns true.
        if (cardCDTime.RUN)
        {
            if (cardCDTime.Update())
            {
                Debug.Log("time = " + cardCDTime.Second);
            }
        }
    }
    //******************************抽卡时间相关End


    //众神殿开始计时和停止计时
    public void SetGodTreeTime()
    {
        godTreeTime = new CCalculagraph(true);
        // Seeds a missing entry with 0 so the indexer below cannot throw; 0 is then converted like
        // any stored time.
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_TreePlantTime))
        {
            Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreePlantTime] = 0;
        }
        uint time = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreePlantTime];
        DateTime CDTime = GameGlobal.ConvertDateTime(time);
        if (CDTime > GameGlobal.Now)
        {
            // A future CD runs for the remaining seconds; otherwise the timer is set to 0.
            godTreeTime.SetTime((float)(CDTime - GameGlobal.Now).TotalSeconds);
        }
        else
        {
            godTreeTime.SetTime(0);
        }
    }

    //更新众神殿的时间
    private void UpdateGodTreeTime()
    {
        if (HomeWindow.Instance == null)
        {
            return;
        }
        // While running, the red point is cleared whenever Update returns true; once stopped, it
        // follows GodLocalityOpen.
        if (godTreeTime.RUN)
        {
            if (godTreeTime.Update())
            {
                HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.GodLocalityButton);
            }
        }
        else
        {
            HomeWindow.Instance.ShowRedPoint(HomeWindow.Instance.GodLocalityOpen(), HomeWindow.Instance.GodLocalityButton);
        }
    }

    //限时限抢抽卡免费
    public void SetTimedLotteryFreeTime()
    {
        // Seeds a missing free-lottery entry with 0 before MGUtility.SetCountdown reads it; the
        // ref argument lets SetCountdown replace m_TimedLotteyCD.
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_TimedLotteryFree))
        {
            Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TimedLotteryFree] = 0;
        }
        //设置限时限抢时间
        MGUtility.SetCountdown(Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TimedLotteryFree], (byte)eActiveLevelInfo.eALI_Lottery, ref m_TimedLotteyCD);
    }

    //刷新限时限抢抽卡免费
    private void UpdateTimedLotteryCD()
    {
        // Does nothing unless the limited-lottery button exists and is open.
        if (HomeWindow.Instance == null || HomeWindow.Instance.LimitLotteryBtn == null)
        {
            return;
        }
        if (!HomeWindow.Instance.LimitLotteryBtn.GetComponent<BtnItem>().m_levelInfo.isOpen || m_TimedLotteyCD == null)
        {
            return;
        }

        // A stopped timer means the free draw is ready, so the red point is shown every frame
        // until the timer runs again.
        if (m_TimedLotteyCD.RUN)
        {
            //停止计时设置红点
            if (m_TimedLotteyCD.Update())
            {
                HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.LimitLotteryBtn);
            }
        }
        else
        {
            //计时器关闭时显示红点
            HomeWindow.Instance.ShowRedPoint(true, HomeWindow.Instance.LimitLotteryBtn);
        }
    }

    /// <summary>
    /// 明日有惊喜计时初始化
    /// </summary>
    public void SetTomorrowGiftTime()
    {
        // The m_BonusDic entry for the tomorrow gift must exist, or the indexer throws.
        uint giftBit = Single<CAccountData>.Instance.m_BonusDic[(byte)eRewardActivityType.eRAT_TomorrowGift];
        byte bit = (byte)GameGlobal.BitOnCount(giftBit);
        // Selects the entry one past the value from BitOnCount; a result of 2 selects gift entry
        // 3. No entry means nothing is set.
        CTomorrowGift currTomorrow = Single<GameConfig>.Instance.GetTomorrowGiftInfo((byte)(bit + 1));
        if (currTomorrow == null)
        {
            return;
        }
        DateTime loginTime = GameGlobal.ConvertDateTime
            (Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Login));
        // Remaining time equals uiRemainTime minus the seconds since the login timestamp; 86,400
        // with a login 3,600 s ago gives 82,800. Once more time has passed than uiRemainTime, the
        // value is negative.
        m_TomorrowGiftCD.SetTime((float)(currTomorrow.uiRemainTime - (GameGlobal.Now - loginTime).TotalSeconds));
    }

    //更新明日有惊喜的红点和计时
    private void UpdateTomorrowGiftCD()
    {
        if (HomeWindow.Instance == null || m_TomorrowGiftCD == null)
        {
            return;
        }
        // Nothing happens while the activity has no button.
        GameObject TomorrowGiftButton = Single<ActivityUtility>.Instance.GetBtn(eRewardActivityType.eRAT_TomorrowGift);
        if(TomorrowGiftButton == null)
        {
            return;
        }

        // Same pattern as the lottery: a running timer clears the point when Update returns true,
        // and a stopped timer keeps it shown.
        if (m_TomorrowGiftCD.RUN)
        {
            //停止计时设置红点
            if (m_TomorrowGiftCD.Update())
            {
                HomeWindow.Instance.ShowRedPoint(false, TomorrowGiftButton);
            }
        }
        else
        {
            //计时器关闭时显示红点
            HomeWindow.Instance.ShowRedPoint(true, TomorrowGiftButton);
        }
    }



    #region ui相关

    /// <summary>
    /// Instantiates the tip prefab from Resources under GameStageUIObj and leaves it hidden until
    /// ShowTip.
    /// </summary>
    private void InitTip()
    {
        GameObject tipObj = Instantiate(Resources.Load("UI/Template/Tip")) as GameObject;
        m_Tip = tipObj.GetComponent<Tip>();
        MGUtility.Attach(GameStageUIObj, m_Tip.gameObject);
        m_Tip.gameObject.SetActive(false);
    }

    Tip m_Tip = null;
    public void ShowTip(string name, string des, Vector3 pos, int depth, bool top = true)
    {
        if (m_Tip == null)
        {
            InitTip();
        }

        // The name passes through StringX.GetStringX before display; the first call also creates
        // the tip.
        m_Tip.ShowTip(StringX.GetStringX(name), des, pos, depth, top);
    }

    //限制调整Tip位置，保持Tip的显示在屏幕内
    public void ResetTipPosition()
    {
        // Needs ShowTip to have run first, since m_Tip is created there. It centers the tip
        // horizontally and lifts it by half its background height.
        m_Tip.transform.localPosition = new Vector3(0, m_Tip.BgHeight / 2, 0);
    }

    #region 遮罩
    /// <summary>
    /// Same lazy setup as the tip, using the mask prefab.
    /// </summary>
    private void InitMask()
    {
        GameObject maskObj = Instantiate(Resources.Load("UI/Template/Mask")) as GameObject;
        m_Mask = maskObj.GetComponent<Mask>();
        MGUtility.Attach(GameStageUIObj, m_Mask.gameObject);
        m_Mask.gameObject.SetActive(false);
    }

    Mask m_Mask = null;
    /// <summary>
    /// The first call creates the mask; later calls reuse it.
    /// </summary>
    public void ShowMask(UIPanel panel, bool show)
    {
        if (m_Mask == null)
        {
            InitMask();
        }

        m_Mask.ShowMask(panel, show);
    }
    #endregion
    #endregion

    #region atlas相关

    /// <summary>
    /// Closes the network connection and ends the TalkingData session when this persistent object
    /// is destroyed.
    /// </summary>
    void OnDestroy()
    {
        MGUtility.CloseConnected();
        TalkingDataGA.OnEnd();
    }

    /// <summary>
    /// Fire-and-forget: the device report runs as a coroutine on this object.
    /// </summary>
    private void AddDevice()
    {
        StartCoroutine(AddDeviceInterFace());
    }

    /// <summary>
    /// Reports the device to the web service with the current channel config; without a config it
    /// shows an error and stops.
    /// </summary>
    private IEnumerator AddDeviceInterFace()
    {
        CConfig config = Single<FenleVexConfig>.Instance.GetCurConfig();

        if (config == null)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            MessageWindow.Instance.PopupMessage(Language.Get("READ_CHANNEL_ERROR"));
            yield break;
        }

        // A description containing "dny" switches the base URL before the request is built.
        if (config.m_strDesc.Contains("dny"))
        {
            GameGlobal.WeblocationUrl = GameGlobal.weblocationUrlDny;
        }

        string url = string.Empty + GameGlobal.WeblocationUrl + "/AddDevice.aspx";
        string str_params = string.Empty;

        string version = string.Empty;
        string deviceid = SystemInfo.deviceUniqueIdentifier;
        string username = string.Empty;
        string channelid = config.m_iId.ToString();
        string fgame = config.m_strUrlArea;

        // Sent as a form-urlencoded POST; version and username are always empty here.
        str_params = "version=" + version + "&username=" + username + "&channelid=" + channelid + "&deviceid=" + deviceid + "&fgame=" + fgame;
        byte[] post_data = Encoding.UTF8.GetBytes(str_params);
        Hashtable headers = new Hashtable();
        headers.Add("Content-Type", "application/x-www-form-urlencoded");
        WWW www_instance = new WWW(url, post_data, headers);
        yield return www_instance;
        // On error it logs and switches to the message state; either way the response body is not
        // read.
        if (www_instance.error != null)
        {
            LogMgr.Log(www_instance.error, LogType.Log);
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            yield break;
        }
        else
        {
            yield break;
        }
    }

    private System.Action ScaleAction = null;

    /// <summary>
    /// Pops the object in from 0.6 to full scale over 0.15 s. Only one pending action is kept, so a
    /// second call before the tween ends replaces the first action.
    /// </summary>
    public void SetScale(GameObject obj, System.Action action = null)
    {
        obj.transform.localScale = Vector3.one * 0.6f;
        TweenScale tween;
        tween = TweenScale.Begin(obj, 0.15f, Vector3.one);

        if (action == null)
        {
            // Without an action, the finish callback is cleared but eventReceiver is left as it
            // was.
            tween.callWhenFinished = null;
            return;
        }

        // NGUI's tween sends the named message to this object's GameObject when it finishes, which
        // reaches OnScaleFinish.
        tween.eventReceiver = Instance.gameObject;
        tween.callWhenFinished = "OnScaleFinish";
        ScaleAction = action;
    }

    /// <summary>
    /// Runs the stored action once and clears it, so a later finish without a new action does
    /// nothing.
    /// </summary>
    private void OnScaleFinish(TweenScale ts)
    {
        if (ScaleAction != null)
        {
            ScaleAction();
            ScaleAction = null;
        }
    }

    /// <summary>
    /// 等级提升延时
    /// </summary>
    private static TimeDelayer.TimeDelayerCallBack jh = null;
    /// <summary>
    /// Its arguments are ignored; it switches to the level-up UI and plays the animation if the
    /// window exists.
    /// </summary>
    public void InitDelay(params object[] obj)
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_PlayerLevelUP;
        if (PlayerLeveUpWindow.Instance != null)
        {
            PlayerLeveUpWindow.Instance.OnPlayLevelup();
        }
    }
    #endregion

    #region 魔法阵加载部分
    /// <summary>
    /// 加载所有的魔法阵
    /// </summary>
    public void LoadAllModel()
    {
        // Preloads every magic array in the config into m_ModelDic. Each entry adds exactly one to
        // the current resource count, either at once when already cached or in the load callback.
        foreach (var pair in Single<GameConfig>.Instance.m_MagicArrayDic)
        {
            // Copying the key into a local gives every callback its own id to capture.
            byte id = pair.Key;
            if (m_ModelDic.ContainsKey(pair.Key) && m_ModelDic[pair.Key] != null)
            {
                Single<CSceneManager>.Instance.AddCurrentResource(1);
            }
            else
            {
                // A template cached by another load in the meantime wins: the new object is
                // destroyed; otherwise it is stored inactive as the template.
                AsyncLoadGameObject asyn = new AsyncLoadGameObject("P" + pair.Value.strEffectName, (GameObject GmObj, AsyncLoadGameObject loader) =>
                {
                    Single<CSceneManager>.Instance.AddCurrentResource(1);
                    if (m_ModelDic.ContainsKey(id) && m_ModelDic[id] != null)
                    {
                        DestroyImmediate(GmObj);
                        return;
                    }
                    GmObj.SetActive(false);
                    m_ModelDic[id] = GmObj;
                });
                asyn.StartLoading();
            }
        }
    }

    /// <summary>
    /// Magic-array id mapped to an inactive template object; callers always receive Instantiate
    /// clones, never the template.
    /// </summary>
    public Dictionary<byte, GameObject> m_ModelDic = new Dictionary<byte, GameObject>();
    /// <summary>
    /// Id 0 means no magic array and is ignored.
    /// </summary>
    public void LoadMagic(byte id, AsynGameObject.LoadDoneCallBack loadcb)
    {
        if (id == 0)
        {
            return;
        }
        if (m_ModelDic.ContainsKey(id) && m_ModelDic[id] != null)
        {
            GameObject obj = Instantiate(m_ModelDic[id]) as GameObject;
            obj.SetActive(true);
            if (loadcb != null)
                loadcb(obj);
        }
        else
        {
            CMagicArrayInfo info = Single<GameConfig>.Instance.GetMagicArrayInfo(id);
            if (info == null)
            {
                Debug.LogError("not find magic ID " + id);
                return;
            }
            // Uncached ids load through CModel instead of the cache; ushort.Parse throws
            // FormatException if the effect name is not numeric.
            CModel cm = new CModel(ushort.Parse(info.strEffectName), loadcb, eLoadType.P);
            cm.LoadCollectiveModel();
        }
    }

    /// <summary>
    /// 自动加载魔法阵，加入加载队列
    /// </summary>
    /// <param name="id"></param>
    /// <param name="del"></param>
    //添加totalCount 用于给魔法阵加载计数加1 只在主城界面调用 预加载魔法阵中不调用防止重复+1
    public void LoadMagicArray(byte id, LoadOverCallBack del, ref ushort totalCount, string layer)
    {
        // Id 0 is ignored without touching totalCount.
        if (id == 0)
        {
            return;
        }
        // Counted before loading; the count is given back below when the id has no config entry,
        // so totalCount only counts valid requests.
        totalCount++;
        //消除主城中出现无效编号的魔法阵
        if (m_ModelDic.ContainsKey(id) && m_ModelDic[id] != null)
        {
            GameObject obj = Instantiate(m_ModelDic[id]) as GameObject;
            obj.SetActive(true);
            OnChangeModelLayer(obj, layer);
            if (del != null)
            {
                del(obj);
            }
        }
        else
        {
            CMagicArrayInfo info = Single<GameConfig>.Instance.GetMagicArrayInfo(id);
            if (info == null)
            {
                totalCount--;
                return;
            }
            
            //加入异步加载队列
            AsyncLoadGameObject asyn = new AsyncLoadGameObject("P" + info.strEffectName, (GameObject GmObj, AsyncLoadGameObject loader) =>
            {
                // Loads of the same id can overlap: the first result becomes the template, later
                // ones are destroyed, and every caller still gets a clone.
                if (m_ModelDic.ContainsKey(id) && m_ModelDic[id] != null)
                {
                    DestroyImmediate(GmObj);
                }
                else
                {
                    GmObj.SetActive(false);
                    m_ModelDic[id] = GmObj;
                }

                // Cloned from the cache rather than GmObj, so the clone is correct even when GmObj
                // was just destroyed.
                GameObject obj = Instantiate(m_ModelDic[id]) as GameObject;
                obj.SetActive(true);
                OnChangeModelLayer(obj, layer);
                if (del != null)
                {
                    del(obj);
                }
            });
            asyn.StartLoading();
        }
    }
    #endregion

    #region pvp 1v1快速测试场景
	public void PvPTest()
    {
	}

    /// <summary>
    /// Replays the clip recorded when the opening animation ended, from time 0; Update(0) applies
    /// its first frame immediately instead of waiting for the next frame.
    /// </summary>
    internal void ShowAnim(bool p)
    {
        anim.enabled = p;
        anim.Play(first_animationName,0,0);
        anim.Update(0);
    }
    #endregion
}
