/*
 * Builds one selectable entry for each difficulty in the Fallen Nest configuration and lets the
 * player pick one whose required level they have reached. A selection shows the entry's combat
 * value, energy cost, description and rewards, and enables or disables sweeping. The start and
 * sweep buttons send server requests using the stored scene id. Awake creates the entries and
 * wires the buttons. OnEnable selects entry 0 without a click sound, refreshes the remaining-count
 * label and reveals the panels after a short delay. The start and sweep checks read the energy
 * cost back from SceneEnergyValLabel, so a selection must have filled that label before either
 * button runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FallenNestInfoWindow : BaseWindow
{
    /// <summary>
    /// Static handle to the live window, set in Awake and cleared in OnDestroy.
    /// </summary>
    public static FallenNestInfoWindow Instance { get; private set; }

    public GameObject CloseButton;

    public GameObject rootGo;

    //显示图片所挂的父控件
    public GameObject selectObj;
    
    /// <summary>
    /// Prefab loaded from Resources in Awake and cloned once per difficulty entry in InitUI.
    /// </summary>
    private GameObject difficultyItem;

    public UILabel SceneCombatValLabel;
    public UILabel SceneEnergyValLabel;
    public UILabel ScenePayerCountLabel;
    public GameObject StartGameButton;
    public GameObject btnAddCount;
    //掉落界面
    public AwardIcon[] AwardIconPrefabArray = new AwardIcon[4];
    public GameObject lblRoot;
    public GameObject lb_NoNeedSdj;
    //扫荡
    public GameObject btnSweep;

    //当前选择的黑暗传送门难度索引
    private int selectDarkIndex;
    //当前选择的难度索引
    private int selectDiffuseIndex;
    //基地Id
    public UInt16 selectSceneId;
    //当前所选择的点位次数
    private UInt16 selectScenePlayCount;
    //临时地图Id
    private UInt16 selectScennTmpId;
    //难度数组
    private GameObject[] difficultyArray;
    
    public UILabel lb_Des;

    public UIGrid gird;

    /// <summary>
    /// Child named "ViewPanel", found in Awake; OnCloseButtonEvent hides it and RefreshAni shows it
    /// again after the enable delay.
    /// </summary>
    private GameObject m_svDifficulty;

    private int index;

    //是否播放音效
    private bool m_bPlayMusic; 

    /// <summary>
    /// InitUI runs at the end of Awake so that difficultyArray is filled before OnEnable, which
    /// Unity calls after Awake and which reads element 0.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        base.Awake(false);

        difficultyItem = Resources.Load<GameObject>("DifficultyItem");

        m_svDifficulty = MGUtility.GetObj(gameObject, "ViewPanel");
        
        // Plays the click sound, then runs the same checks as OnStartGameButtonEvent.
        UIEventListener.Get(StartGameButton).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            OnStartGameButtonEvent(null);
        };

        IConManager.Instance.ChangeSpt("return", ref CloseButton);
        UIEventListener.Get(CloseButton).onClick = OnCloseButtonEvent;

        UIEventListener.Get(btnAddCount).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            AddCount();
        };

        // Sweep checks run in this order: nothing selected does nothing; too little energy opens
        // the energy top-up; remaining plays above zero sends the sweep request; otherwise the
        // count purchase opens.
        UIEventListener.Get(btnSweep).onClick = delegate(GameObject go)
        {
            if (selectSceneId == 0)
            {
                return;
            }
            // The energy cost is parsed from the label text that the last selection wrote. An
            // entry with zero energy hides the label but leaves "0" in it, so this comparison
            // still passes.
            if (Single<CAccountData>.Instance.m_usActivityValue < int.Parse(SceneEnergyValLabel.text))
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
                if (TopupWindow.Instance != null)
                {
                    TopupWindow.Instance.show(eBuyCountType.eBCT_Activity, 0);
                }
                return;
            }
            // Remaining plays are the configured total minus the played count. For example, 5
            // allowed and 3 played leaves 2, so the request is sent; 5 played leaves 0, so
            // AddCount runs instead.
            if (Single<GameConfig>.Instance.m_FallenNestInfo.ScenePayerCount - selectScenePlayCount > 0)
            {
                LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
                // The message extra value and the pushed values after the scene id are fixed; only
                // selectSceneId varies between requests.
                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_SWEEP_SPIRITWORLD);
                msg.SetMsgExtra(9);
                msg.PushU16(selectSceneId);
                msg.PushU8(1);
                msg.PushU8(0);
                msg.PushU16((byte)0);
                msg.SendMsgToServer(true, 10.0f, null);
            }
            else
            {
                AddCount();
            }
        };

        InitUI();
    }

    /// <summary>
    /// Switches the UI to the top-up state and opens the Fallen Nest count purchase for the fixed
    /// id 11500, the same id refreshCount reads the played count from.
    /// </summary>
    private void AddCount()
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
        if (TopupWindow.Instance != null)
        {
            TopupWindow.Instance.show(eBuyCountType.eBCT_FallenNest, 11500);
        }
    }

    void OnEnable()
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.InitMaskUI(-1);
        }

        //选中第一个点位
        m_bPlayMusic = false;
        // Auto-selects the first entry. If its required level is above the player's level, the
        // handler returns early and the previous selection stays.
        OnSelectDarkPortalDifficultyEvent(difficultyArray[0]);
        m_bPlayMusic = true;
        refreshCount();
        // Schedules RefreshAni after 0.3 seconds; the root and difficulty panels stay hidden until
        // then.
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(0.3f, RefreshAni, 1, false, true, new object[0]);
    }

    /// <summary>
    /// Re-applies the sweep collider for the current scene, enabled only when the account's
    /// evaluation value for it equals 3.
    /// </summary>
    void RefreshAni(params object[] obj)
    {
        rootGo.gameObject.SetActive(true);
        m_svDifficulty.SetActive(true);
        byte evaluateMap = Single<CAccountData>.Instance.GetEctypeEvaluateMap(selectSceneId);
        btnSweep.GetComponent<BoxCollider>().enabled = evaluateMap == 3;
    }

    /// <summary>
    /// A btSceneType of 0 is treated as configuration not loaded: the error is logged and no
    /// entries are built. Each entry's GameObject is named with its list index; the selection
    /// handler parses that name back into the index, so names must stay numeric and in list order.
    /// </summary>
    private void InitUI()
    {
        if (Single<GameConfig>.Instance.m_FallenNestInfo.btSceneType == 0)
        {
            Debug.LogError(" FallenNestInfo Load Error ");
            return;
        }
        difficultyArray = new GameObject[Single<GameConfig>.Instance.m_FallenNestInfo.NestDiffuseList.Count];
        int i = 0;
        foreach (sDiffuse tmp in Single<GameConfig>.Instance.m_FallenNestInfo.NestDiffuseList)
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
        // Asks the UIGrid to lay out the newly added children on its next update.
        gird.repositionNow = true;
    }
    
    /// <summary>
    /// 选择难度事件
    /// </summary>
    /// <param name="obj"></param>
    private void OnSelectDarkPortalDifficultyEvent(GameObject obj)
    {
        // Example: the third item created is named "2" and maps to NestDiffuseList[2].
        int curIndex = int.Parse(obj.name);
        if (Single<GameConfig>.Instance.m_FallenNestInfo.NestDiffuseList[curIndex].diffuseLevel > Single<CAccountData>.Instance.m_ucLevel)//按照等级来解锁
        {
            return;
        }
        selectDiffuseIndex = curIndex;
        //基地Id
        selectScennTmpId = 11500;

        // Reparents the highlight under the clicked item and centers it there.
        selectObj.transform.parent = obj.transform;
        selectObj.transform.localPosition = new Vector3(0, 0.0f, 0.0f);
        selectObj.gameObject.SetActive(true);
        // Start and sweep both read this id and do nothing while it is 0.
        selectSceneId = Single<GameConfig>.Instance.m_FallenNestInfo.NestDiffuseList[selectDiffuseIndex].usSceneId;
        lb_Des.text = Single<GameConfig>.Instance.m_FallenNestInfo.NestDiffuseList[selectDiffuseIndex].strIntroduction.ToString();
        SceneCombatValLabel.text = Single<GameConfig>.Instance.m_FallenNestInfo.NestDiffuseList[selectDiffuseIndex].SceneCombatVal.ToString();
        SceneEnergyValLabel.text = Single<GameConfig>.Instance.m_FallenNestInfo.NestDiffuseList[selectDiffuseIndex].SceneEnergyVal.ToString();
        SceneEnergyValLabel.gameObject.SetActive(Single<GameConfig>.Instance.m_FallenNestInfo.NestDiffuseList[selectDiffuseIndex].SceneEnergyVal != 0);
        //扫荡按钮状态
        byte evaluateMap = Single<CAccountData>.Instance.GetEctypeEvaluateMap(selectSceneId);
        // Evaluation 3 gives the sweep button the "anniu06" sprite and an active collider; any
        // other value gives "anniu10" with the collider off.
        if (evaluateMap == 3)
        {
            btnSweep.GetComponent<UISprite>().spriteName = "anniu06";
        }
        else
        {
            btnSweep.GetComponent<UISprite>().spriteName = "anniu10";
        }
        btnSweep.GetComponent<BoxCollider>().enabled = evaluateMap == 3;
        // The count does not depend on the chosen entry, because refreshCount always uses the
        // fixed id 11500.
        refreshCount();
        LoadDarkPortalAward(Single<GameConfig>.Instance.m_FallenNestInfo.NestDiffuseList[selectDiffuseIndex].Rewards);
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
        // All four slots are hidden first, then reward i fills slot i. A reward missing from the
        // item table is logged and its slot stays hidden, so later rewards keep their own slots.
        // For example, rewards [a, missing, c] show only slots 0 and 2.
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
        // The remaining count uses an NGUI color tag, [ef0000] when none remain and [9DFF00]
        // otherwise. For example, 5 allowed and 2 played gives "[9DFF00]3[9DFF00]/5"; 5 played
        // gives "[ef0000]0[9DFF00]/5" and shows the add button, which only appears when played
        // equals allowed exactly.
        selectScennTmpId = 11500;
        selectScenePlayCount = Single<CAccountData>.Instance.GetEctypePlayCount(selectScennTmpId);
        btnAddCount.SetActive(Single<GameConfig>.Instance.m_FallenNestInfo.ScenePayerCount == selectScenePlayCount);
        ScenePayerCountLabel.text = (Single<GameConfig>.Instance.m_FallenNestInfo.ScenePayerCount == selectScenePlayCount ? "[ef0000]" : "[9DFF00]") + (Single<GameConfig>.Instance.m_FallenNestInfo.ScenePayerCount - selectScenePlayCount) + "[9DFF00]/" + Single<GameConfig>.Instance.m_FallenNestInfo.ScenePayerCount;
    }

    /// <summary>
    /// Tints every UIWidget under obj except one named "selectObj". Widgets named "Label" or
    /// "diffuseLevel" keep their color; their gradient is turned off when color is black and on
    /// otherwise.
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
    /// Checks run in this order: no selection; level lock, checked again here; plays used up, which
    /// opens AddCount; energy short, which opens the energy top-up. Only if all pass is
    /// ComparisonForce called, with the scene id, the entry's combat value and Enter as the
    /// callback.
    /// </summary>
    public override void OnStartGameButtonEvent(GameObject obj)
    {
        if (selectSceneId == 0)
        {
            return;
        }
        int curIndex = selectDiffuseIndex;
        if (Single<GameConfig>.Instance.m_FallenNestInfo.NestDiffuseList[curIndex].diffuseLevel > Single<CAccountData>.Instance.m_ucLevel)//按照等级来解锁
        {
            return;
        }
        if (selectScenePlayCount >= Single<GameConfig>.Instance.m_FallenNestInfo.ScenePayerCount)
        {
            AddCount();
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
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        Single<GameConfig>.Instance.ComparisonForce(selectSceneId, Single<GameConfig>.Instance.m_FallenNestInfo.NestDiffuseList[selectDiffuseIndex].SceneCombatVal, Enter);
    }

    /// <summary>
    /// Sends the campaign start request with the configured btSceneType as extra and the scene id,
    /// then closes the window through the normal close handler, including its close sound.
    /// </summary>
    private void Enter()
    {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_START_CAMPAIGN);
        msg.SetMsgExtra(Single<GameConfig>.Instance.m_FallenNestInfo.btSceneType);
        msg.PushU16(selectSceneId);
        msg.SendMsgToServer(true, 10.0f, null);
        OnCloseButtonEvent(null);
    }

    /// <summary>
    /// 进入副本后，减少本地的次数记录
    /// </summary>
    public void AddScenePlayerCount()
    {
        // Adjusts the account's stored count for the fixed id, then rereads it so the label and
        // add button match.
        Single<CAccountData>.Instance.SubEctypePlayCount(selectScennTmpId);
        selectScenePlayCount = Single<CAccountData>.Instance.GetEctypePlayCount(selectScennTmpId);
        refreshCount();
    }

    /// <summary>
    /// Hides the window and reopens the home screen's action lock root. It also hides rootGo and
    /// the difficulty panel, so the next enable reveals them again only after the RefreshAni delay.
    /// </summary>
    private void OnCloseButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        gameObject.SetActive(false);
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.OpenActionLockRoot();
        }
        rootGo.gameObject.SetActive(false);
        m_svDifficulty.SetActive(false);
    }

    /// <summary>
    /// Removes click handlers from the created difficulty items and the start and close buttons
    /// before the window is destroyed.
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

    private void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }

    /// <summary>
    /// Runs the base refresh, then updates this window's remaining-count label and add button.
    /// </summary>
    public override void RefreshCount()
    {
        base.RefreshCount();
        refreshCount();
    }
}
