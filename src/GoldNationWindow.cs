/*
 * Lists Gold Nation difficulties from configuration, lets the player select one they have reached
 * the required level for, and starts it after a power comparison. Selection looks up the entry's
 * scene data, fills combat, energy and reward displays, and refreshes the remaining count for the
 * fixed id 12701. The add-count button appears only when plays are used up and the configuration
 * allows buying. Starting stores the looked-up scene data in SceneTmp. Enter then uses it to
 * prepare the client scene state and send a main task request, so Enter depends on
 * OnStartGameButtonEvent having run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoldNationWindow : BaseWindow
{
    public static GoldNationWindow Instance { get; private set; }

    //格子和难度设置
    public UIGrid gird;

    //难度图标
    private GameObject difficultyItem;

    //退出窗体按钮
    public GameObject CloseButton;

    //显示图片所挂的父控件
    public GameObject selectObj;
    /// <summary>
    /// Public, but InitUI replaces it with a new array sized to the configured difficulty list.
    /// </summary>
    public GameObject[] difficultyArray;//存储列表

    public UILabel lblTitle;
    public UILabel SceneCombatValLabel;
    public UILabel SceneEnergyValLabel;
    public UILabel ScenePayerCountLabel;
    public GameObject StartGameButton;
    public GameObject btnAddCount;
    //掉落界面
    public AwardIcon[] AwardIconPrefabArray = new AwardIcon[4];

    //当前选择的黑暗传送门难度索引
    private int selectDarkIndex;
    //当前选择的难度索引
    private int selectDiffuseIndex;
    //基地Id
    private UInt16 selectSceneId;
    //已挑战次数
    private UInt16 selectScenePlayCount;
    //临时地图Id
    private UInt16 selectScennTmpId;

    //是否播放音效
    private bool m_bPlayMusic; 

    private int index;

    /// <summary>
    /// Set by OnStartGameButtonEvent just before ComparisonForce and read by Enter; it holds the
    /// scene data for the selected id.
    /// </summary>
    private CSceneData SceneTmp;

    /// <summary>
    /// Instance is set first and the prefab is loaded before InitUI, which clones it.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        difficultyItem = Resources.Load<GameObject>("DifficultyItem");

        base.Awake(false);

        UIEventListener.Get(StartGameButton).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            OnStartGameButtonEvent(null);
        };
        UIEventListener.Get(CloseButton).onClick = OnCloseButtonEvent;
        IConManager.Instance.ChangeSpt("return", ref CloseButton);

        // Switches the UI to the top-up state and opens the count purchase for the fixed id 12701.
        UIEventListener.Get(btnAddCount).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
            if (TopupWindow.Instance != null)
            {
                TopupWindow.Instance.show(eBuyCountType.eBCT_ProtectBase, 12701);
            }
        };

        InitUI();
    }

    /// <summary>
    /// Auto-selects entry 0 with the click sound suppressed; the selection handler refreshes the
    /// count itself.
    /// </summary>
    void OnEnable()
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.InitMaskUI(-1);
        }

        //选中第一个点位
        m_bPlayMusic = false;
        OnSelectDarkPortalDifficultyEvent(difficultyArray[0]);
        m_bPlayMusic = true;
    }

    /// <summary>
    /// Same build as the Fallen Nest window: one entry per configured difficulty, named by index,
    /// skipped entirely when btSceneType is 0.
    /// </summary>
    private void InitUI()
    {
        if (Single<GameConfig>.Instance.m_GoldNationInfo.btSceneType == 0)
        {
            Debug.LogError(" m_GoldNationInfo Load Error ");
            return;
        }
        int i = 0;
        difficultyArray = new GameObject[Single<GameConfig>.Instance.m_GoldNationInfo.GoldNationDiffuseList.Count];
        foreach (sDiffuse tmp in Single<GameConfig>.Instance.m_GoldNationInfo.GoldNationDiffuseList)
        {
            GameObject go = Instantiate(difficultyItem) as GameObject;
            go.name = i.ToString();
            go.transform.parent = gird.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.GetComponent<DifficultyItem>().initDifficulty(tmp.diffuseText, tmp.diffuseLevel, tmp.iconName);
            UIEventListener.Get(go).onClick = OnSelectDarkPortalDifficultyEvent;
            difficultyArray[i] = go;
            i++;
        }
        gird.repositionNow = true;
    }
    
    /// <summary>
    /// 选择难度事件
    /// </summary>
    /// <param name="obj"></param>
    private void OnSelectDarkPortalDifficultyEvent(GameObject obj)
    {
        // Entries whose diffuseLevel is above the account level ignore clicks and leave the
        // current selection unchanged.
        if (Single<GameConfig>.Instance.m_GoldNationInfo.GoldNationDiffuseList[int.Parse(obj.name)].diffuseLevel > Single<CAccountData>.Instance.m_ucLevel)//按照等级来解锁
        {
            return;
        }
        selectDiffuseIndex = int.Parse(obj.name);
        selectObj.transform.parent = obj.transform;
        // Places the highlight 11 units above the clicked item's origin.
        selectObj.transform.localPosition = new Vector3(0, 11, 0.0f);
        selectObj.gameObject.SetActive(true);
        lblTitle.text = StringX.GetStringX(Single<GameConfig>.Instance.m_GoldNationInfo.title);
        //基地Id
        selectSceneId = Single<GameConfig>.Instance.m_GoldNationInfo.GoldNationDiffuseList[selectDiffuseIndex].usSceneId;
        // If the scene is missing from configuration, selectSceneId and selectDiffuseIndex are
        // already updated but the labels, count and rewards keep their previous values.
        CSceneData sceneTmp = Single<GameConfig>.Instance.GetSceneInfo(selectSceneId);
        if (sceneTmp == null)
        {
            Debug.LogError(" Task Local Config Error, Can't find EctypeData Data, EctypeModleID:" + selectSceneId);
            return;
        }
        selectScennTmpId = sceneTmp.usID;
        SceneCombatValLabel.text = Single<GameConfig>.Instance.m_GoldNationInfo.GoldNationDiffuseList[selectDiffuseIndex].SceneCombatVal.ToString();
        SceneEnergyValLabel.text = Single<GameConfig>.Instance.m_GoldNationInfo.GoldNationDiffuseList[selectDiffuseIndex].SceneEnergyVal.ToString();
        refreshCount();
        LoadDarkPortalAward(Single<GameConfig>.Instance.m_GoldNationInfo.GoldNationDiffuseList[selectDiffuseIndex].Rewards);
        if (m_bPlayMusic)
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        }
    }

    /// <summary>
    /// 根据奖励列表，加载出奖励预览
    /// </summary>
    /// <param name="Rewards"></param>
    private void LoadDarkPortalAward(List<UInt16> Rewards)
    {
        // Slot i shows reward i; any unknown item stays hidden without shifting later rewards.
        for (int i = 0; i < AwardIconPrefabArray.Length; ++i)
        {
            AwardIconPrefabArray[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < Rewards.Count; ++i)
        {
            CItem tmpItem = Single<GameConfig>.Instance.GetItemInfo(Rewards[i]);

            if (tmpItem == null)
            {
                Debug.LogError(" Item not Find ID: " + Rewards[i]);
                continue;
            }
            AwardIconPrefabArray[i].gameObject.SetActive(true);
            AwardIconPrefabArray[i].InitICon(tmpItem);
        }
    }

    //刷新剩余次数
    public void refreshCount()
    {
        // Shows remaining over total in plain text. For example, 3 allowed and 1 played gives
        // "2/3".
        selectScennTmpId = 12701;
        selectScenePlayCount = Single<CAccountData>.Instance.GetEctypePlayCount(selectScennTmpId);
        ScenePayerCountLabel.text = string.Format("{0}/{1}", Single<GameConfig>.Instance.m_GoldNationInfo.ScenePayerCount - selectScenePlayCount, Single<GameConfig>.Instance.m_GoldNationInfo.ScenePayerCount.ToString());
        btnAddCount.gameObject.SetActive(Single<GameConfig>.Instance.m_GoldNationInfo.ScenePayerCount == selectScenePlayCount && Single<GameConfig>.Instance.m_GoldNationInfo.IsCanBuy);
    }

    /// <summary>
    /// Tints child widgets except "selectObj"; widgets named "Label" and "diffuseLevel" only toggle
    /// their gradient, off for black.
    /// </summary>
    private void ChangeColor(GameObject obj, Color color)
    {
        UIWidget[] listSprites = obj.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < listSprites.Length; i++)
        {
            if (listSprites[i].gameObject.name == "selectObj")
            {
                continue;
            }
            if (listSprites[i].gameObject.name != "Label" && listSprites[i].gameObject.name != "diffuseLevel")
            {
                listSprites[i].color = color;
            }
            else
            {
                UILabel lbl = listSprites[i].gameObject.GetComponent<UILabel>();
                lbl.applyGradient = color != Color.black;
            }
        }
    }

    /// <summary>
    /// Checks run in this order: no selection, level lock, plays used up, energy short, missing
    /// scene data. Used-up plays show the localized played-out message rather than a purchase.
    /// Energy is parsed from the label the selection wrote.
    /// </summary>
    public override void OnStartGameButtonEvent(GameObject obj)
    {
        if (selectSceneId == 0)
        {
            return;
        }
        if (Single<GameConfig>.Instance.m_GoldNationInfo.GoldNationDiffuseList[selectDiffuseIndex].diffuseLevel > Single<CAccountData>.Instance.m_ucLevel)//按照等级来解锁
        {
            return;
        }
        if (selectScenePlayCount >= Single<GameConfig>.Instance.m_GoldNationInfo.ScenePayerCount)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(sLocalStrID.eLS_ectypeInfoPlayedOut));
            }
            return;
        }
        if (Single<CAccountData>.Instance.m_usActivityValue < int.Parse(SceneEnergyValLabel.text))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
            if (TopupWindow.Instance != null)
            {
                TopupWindow.Instance.show(eBuyCountType.eBCT_Activity, 0);
            }
            return;
        }
        SceneTmp = Single<GameConfig>.Instance.GetSceneInfo(selectSceneId);
        if (SceneTmp == null)
        {
            Debug.LogError(" Task Local Config Error, Can't find EctypeData Data, EctypeModleID:" + selectSceneId);
            return;
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        Single<GameConfig>.Instance.ComparisonForce(selectSceneId, Single<GameConfig>.Instance.m_GoldNationInfo.GoldNationDiffuseList[selectDiffuseIndex].SceneCombatVal, Enter);
    }

    /// <summary>
    /// Before sending the request, writes the selected point and map into account, UI and scene
    /// managers. It marks the scene data with type 11 and gift id 100, shows the loading window,
    /// clears the city manager, prepares ectype data and flags a scene change. The request carries
    /// two zero bytes and the scene id. The window is not closed here.
    /// </summary>
    private void Enter()
    {
        Single<CAccountData>.Instance.m_PointIndex = selectSceneId;
        Single<CUIManager>.Instance.selectMapId = SceneTmp.usID;
        Single<CSceneManager>.Instance.m_SceneData = SceneTmp;
        Single<CSceneManager>.Instance.m_SceneData.type = 11;
        Single<CUIManager>.Instance.ShowLoadingWindow(false);
        Single<CSceneManager>.Instance.usGiftID = 100;
        Single<CCityManager>.Instance.Clear();
        Single<CSceneManager>.Instance.PrepairEctypeData(Single<CSceneManager>.Instance.m_SceneData);
        Single<CMsgFactory>.Instance.m_bIsChangingScene = true;

        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_GT2M_REQ_MAIN_TASK);
        msg.PushU8(0);
        msg.PushU8(0);
        msg.PushU16(selectSceneId);
        msg.SendMsgToServer(true, 10.0f, null);
    }

    /// <summary>
    /// 进入副本后，减少本地的次数记录
    /// </summary>
    public void AddScenePlayerCount()
    {
        // Adjusts the stored count for the id set by refreshCount and redraws the label and add
        // button.
        Single<CAccountData>.Instance.SubEctypePlayCount(selectScennTmpId);
        selectScenePlayCount = Single<CAccountData>.Instance.GetEctypePlayCount(selectScennTmpId);
        refreshCount();
    }

    /// <summary>
    /// Reopens the home action lock root only when no MagicArrayWindow exists or it is not active
    /// in the hierarchy.
    /// </summary>
    private void OnCloseButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        gameObject.SetActive(false);
        if (HomeWindow.Instance != null)
        {
            if (MagicArrayWindow.Instance == null || !MagicArrayWindow.Instance.gameObject.activeInHierarchy)
            {
                HomeWindow.Instance.OpenActionLockRoot();
            }
        }
    }

    /// <summary>
    /// Detaches click handlers from the difficulty items and the start and close buttons.
    /// </summary>
    private void ClearEvent()
    {
        for (int i = 0; i < difficultyArray.Length; ++i)
        {
            UIEventListener.Get(difficultyArray[i]).onClick = null;
        }
        UIEventListener.Get(StartGameButton).onClick = null;
        UIEventListener.Get(CloseButton).onClick = null;
        UIEventListener.Get(CloseButton).onClick = null;
    }

    private void ClearReference()
    {
        Instance = null;
    }

    /// <summary>
    /// Clears listeners and then the static handle when the window is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }
}
