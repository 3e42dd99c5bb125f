/*
 * Shows the boss tower screen: it lists every configured layer in a grid, marks the boss bars of
 * the account's current layer as cleared, current or locked, and sends server requests to fight,
 * sweep, move to the next layer or claim a layer bonus. Each time the window is enabled,
 * showBossTowerInfo runs initDate, which runs setCurLevelAndIndex to copy the account's tower
 * level and index into m_ucTowerLevel and m_ucTowerIndexInLevel. Most later checks read those two
 * fields. The stage picked for play is held in selectBar and selectBossTowerInfo, and the fight
 * and sweep handlers do nothing until both are set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BossTowerWindow : BaseWindow
{
    public UIGrid grid;
    public GameObject gotoRoot;
    public GameObject layerGet;
    public GameObject layerClose;
    public GameObject selectObj;
    public GameObject m_goTip;
    public UILabel lbl_desc;
    public GameObject btnAddCount;
    public GameObject StartGameButton;
    public GameObject BattleButton;
    public GameObject CloseButton;
    public UILabel lbl_surplusCount;
    public UILabel lblBattleValue;
    private bool isShowDesc;
    private GameObject layerPrefab;
    /// <summary>
    /// Prefab loaded from Resources in Awake and cloned once per layer in initDate.
    /// </summary>
    private GameObject selectLayer;
    /// <summary>
    /// Maps a 1-based layer number to its cloned layer object, so later initDate calls
    /// re-initialise existing objects instead of adding duplicates to the grid.
    /// </summary>
    private Dictionary<int, GameObject> layerDic;
    /// <summary>
    /// Bar of the current stage, set by showBossTowerInfo; while it is null, ShowDareCount and both
    /// start handlers return early.
    /// </summary>
    public BossTowerBar selectBar;
    /// <summary>
    /// Data of the selected stage, read by the count labels and start handlers; it is set to null
    /// when the current layer is fully cleared.
    /// </summary>
    public CBossTowerInfo selectBossTowerInfo;
    public UILabel lbl_startGame;
    public GameObject ruleRoot;
    public GameObject btnRule;
    /// <summary>
    /// Copied from the account data; a stage whose position is below m_ucTowerIndexInLevel counts
    /// as cleared, so an index equal to the layer's stage count means the whole layer is cleared.
    /// </summary>
    public byte m_ucTowerLevel;
    public byte m_ucTowerIndexInLevel;
    /// <summary>
    /// When true, a sweep asks for every remaining run of the day instead of one; SetStartGame
    /// resets it to false.
    /// </summary>
    private bool isAuto;
    public AwardIcon[] TaskAwardItemArray = new AwardIcon[3];
    /// <summary>
    /// Indexed by stage position within a layer in showBossTowerInfo, so a layer can show at most
    /// ten stages.
    /// </summary>
    public BossTowerBar[] bossTowerBar = new BossTowerBar[10];
    public UISprite[] spt_NodeArray = new UISprite[10];
    public AwardIcon[] AwardIconArray = new AwardIcon[4];

    public static BossTowerWindow Instance { get; private set; }

    void Awake()
    {
        // Published before any other setup so other windows can reach this one through Instance.
        Instance = this;
        base.Awake(false);
        m_goTip = MGUtility.GetObj(gameObject, "UIStretch/Border/background/lb_Tip");

        // The battle button plays a click and then goes through the same checks as
        // OnStartGameButtonEvent.
        UIEventListener.Get(BattleButton).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(LevelMusicTag.btsound, false, MusicTag.button);

            OnStartGameButtonEvent(null);
        };
        UIEventListener.Get(StartGameButton).onClick = StartGameButtonEvent;

        // CloseButton is passed by ref, so the listener below attaches to whatever object the
        // field holds after this call.
        IConManager.Instance.ChangeSpt("return", ref CloseButton);
        UIEventListener.Get(CloseButton).onClick = CloseButtonEvent;

        UIEventListener.Get(btnAddCount).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(LevelMusicTag.btsound, false, MusicTag.button);

            // The UI state is switched before the top-up window is asked to show the boss tower
            // purchase.
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;

            if (TopupWindow.Instance != null)
            {
                TopupWindow.Instance.show(eBuyCountType.eBCT_BossTower, 0);
            }
        };

        UIEventListener.Get(btnRule).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(LevelMusicTag.closebtn, false, MusicTag.button);

            ruleRoot.SetActive(false);
        };

        UIEventListener.Get(this.layerClose).onClick = (GameObject go) => {

            LevelMusicManager.instance.PlayMusic(LevelMusicTag.closebtn, false, MusicTag.button);

            gotoRoot.SetActive(false);
        };

        selectLayer = Resources.Load<GameObject>("BoosTowerLayer");

        layerDic = new Dictionary<int, GameObject>();

        // Every bar slot must be assigned in the scene, because each one is called here without a
        // null check.
        for (int i = 0; i < bossTowerBar.Length; i++)
        {
            bossTowerBar[i].awake();
        }
    }

    /// <summary>
    /// Creates or refreshes one layer entry per configured layer, numbering them 1 to Count; with
    /// three layers it fills keys 1, 2 and 3, and on a later call it only re-initialises those
    /// three objects.
    /// </summary>
    void initDate()
    {
        setCurLevelAndIndex();

        if (selectLayer == null)
        {
            Debug.LogError("BoosTowerLayer is none:" + selectLayer);
        }

        for (int i = 0; i < Single<GameConfig>.Instance.m_BossTowerDicByLayer.Count; i++)
        {
            if (!layerDic.ContainsKey(i + 1))
            {
                GameObject tempgo = Instantiate(selectLayer) as GameObject;

                tempgo.transform.parent = grid.transform;

                tempgo.transform.localPosition = Vector3.zero;

                tempgo.transform.localScale = Vector3.one;

                tempgo.GetComponent<bossTowerLayer>().InitBossTowerLayer(i+1, m_ucTowerLevel);
                
                layerDic.Add(i+1, tempgo);
            }
            else
            {
                layerDic[i + 1].GetComponent<bossTowerLayer>().InitBossTowerLayer(i + 1, m_ucTowerLevel);
            }
        }

        // Tells the grid to lay out its children again, including any clones added above.
        grid.repositionNow = true;
    }

    /// <summary>
    /// Runs each time the window is shown, so the tower view is rebuilt from the current account
    /// data on every opening.
    /// </summary>
    private void OnEnable()
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.InitMaskUI(-1);
        }

        selectObj.gameObject.SetActive(false);
        RefreshPlayerInfo();
        showBossTowerInfo();
    }

    /// <summary>
    /// Reads the account's position and, if that layer is fully cleared, asks the server to
    /// advance. Example: layer 2 has five stages and the index is 5, so gotoNextBtn sends its
    /// request.
    /// </summary>
    private void setCurLevelAndIndex()
    {
        m_ucTowerLevel = Single<CAccountData>.Instance.m_ucTowerLevel;

        m_ucTowerIndexInLevel = Single<CAccountData>.Instance.m_ucTowerIndexInLevel;

        if (Single<GameConfig>.Instance.m_BossTowerDicByLayer.ContainsKey(m_ucTowerLevel)
            && Single<GameConfig>.Instance.m_BossTowerDicByLayer[m_ucTowerLevel].Count == m_ucTowerIndexInLevel)
        {
            gotoNextBtn(null);

            if (!Single<GameConfig>.Instance.m_BossTowerDicByLayer.ContainsKey(m_ucTowerLevel))
            {
                m_ucTowerLevel = Single<CAccountData>.Instance.m_ucTowerLevel;
                m_ucTowerIndexInLevel = Single<CAccountData>.Instance.m_ucTowerIndexInLevel;
            }
        }
    }

    /// <summary>
    /// Ignored until showBossTowerInfo has chosen a current bar.
    /// </summary>
    public void ShowDareCount(CBossTowerInfo tmpData)
    {
        if (selectBar == null)
        {
            return;
        }
        selectBossTowerInfo = tmpData;
        ShowCount();
    }

    public void ShowCount()
    {
        // The remaining count is allowed runs minus runs played today; with 3 allowed and 1 played
        // the label reads "2/3". The bracketed hex prefixes are NGUI colour codes.
        byte tempCount = Single<CAccountData>.Instance.GetEctypePlayCount(selectBossTowerInfo.usSceneID);
        btnAddCount.SetActive(false);
        lbl_surplusCount.text = "[AEFF00]" + (selectBossTowerInfo.btPlayCount - tempCount) + "/" + selectBossTowerInfo.btPlayCount;
        lblBattleValue.text = "[FFC411]" + selectBossTowerInfo.uiFighterValue;
    }

    public void RefreshPlayerInfo()
    {

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
    }

    /// <summary>
    /// Stops with localized message 1083 when the config has no layer after the current one. For
    /// example, at level 4 with no key 5, no request is sent.
    /// </summary>
    public void gotoNextBtn(GameObject go)
    {
        if (!Single<GameConfig>.Instance.m_BossTowerDicByLayer.ContainsKey((byte)(m_ucTowerLevel + 1)))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1083));
            return;
        }
        // Reads the stage at index minus one, the last cleared stage, so at least one stage must
        // be cleared; that stage must be a boss before the advance request goes out.
        if (Single<GameConfig>.Instance.m_BossTowerDicByLayer[m_ucTowerLevel][m_ucTowerIndexInLevel - 1].eBossType != CBossTowerInfo.eBossTowerType.Boss)
        {
            Debug.LogError("no boss");
            return;
        }
        CMsgPacket msgNextTowerLevelReq = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_GOTO_NEXT_TOWERLEVEL);
        // The server is told which boss scene was cleared, by its scene ID.
        msgNextTowerLevelReq.PushU16(Single<GameConfig>.Instance.m_BossTowerDicByLayer[m_ucTowerLevel][m_ucTowerIndexInLevel - 1].usSceneID);
        msgNextTowerLevelReq.SendMsgToServer(true);
    }

    /// <summary>
    /// 判断关卡层层数，从而确定进入boss显示界面
    /// </summary>
    public void showBossTowerInfo()
    {
        // Hides the layer bonus panel, which initLayerReward opens.
        gotoRoot.gameObject.SetActive(false);

        initDate();

        if (Single<GameConfig>.Instance.m_BossTowerDicByLayer.ContainsKey(m_ucTowerLevel))
        {
            
            // Sets each stage's bar by its position. Example: with index 2 and four stages, bars 0
            // and 1 are unlocked, bar 2 is initialised and becomes selectBar, and bar 3 is locked.
            for (int i = 0; i < Single<GameConfig>.Instance.m_BossTowerDicByLayer[m_ucTowerLevel].Count; i++)
            {
                CBossTowerInfo tmpData = Single<GameConfig>.Instance.GetBossTowerInfo(Single<GameConfig>.Instance.m_BossTowerDicByLayer[m_ucTowerLevel][i].usSceneID);

                if (tmpData != null)
                {
                    bossTowerBar[i].gameObject.SetActive(true);

                    if (i < m_ucTowerIndexInLevel)
                    {
                        bossTowerBar[i].unLock(tmpData, i);
                    }
                    else if (i == m_ucTowerIndexInLevel)
                    {
                        selectBar = bossTowerBar[i];
                        bossTowerBar[i].Init(Single<GameConfig>.Instance.m_BossTowerDicByLayer[m_ucTowerLevel][i].usSceneID, tmpData, i);
                    }
                    else
                    {
                        bossTowerBar[i].Lock(tmpData, i);
                    }
                }
                else
                {
                    btnAddCount.SetActive(false);
                }
            }

            // When every stage on the layer is cleared, the count labels, description and rewards
            // are blanked and selectBossTowerInfo is set to null, so both start handlers return
            // early.
            if (Single<GameConfig>.Instance.m_BossTowerDicByLayer[m_ucTowerLevel].Count == m_ucTowerIndexInLevel)
            {
                btnAddCount.SetActive(false);

                lbl_surplusCount.text = string.Empty;

                lblBattleValue.text = string.Empty;

                lbl_desc.text = string.Empty;

                selectBossTowerInfo = null;

                for (int i = 0; i < AwardIconArray.Length; i++)
                {
                    AwardIconArray[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            Debug.LogError("no find:" + m_ucTowerLevel);
        }

    }


    public void LoadBossReward(CBossTowerInfo tmpData, byte count)
    {

        // All four icons are hidden first, so slots from a previously shown stage do not linger.
        for (int i = 0; i < AwardIconArray.Length; i++)
        {
            AwardIconArray[i].gameObject.SetActive(false);
        }

        lbl_desc.text = StringX.GetStringX(tmpData.BossDepict);

        ShowDareCount(tmpData);

        setAutoBtn(tmpData, count);

        // At most three rewards are shown; an item ID missing from the config leaves its slot
        // hidden and the loop moves on.
        for (int i = 0; i < 3; i++)
        {
            if (i < tmpData.RewardArray.Count)
            {
                CItem tmpitem = Single<GameConfig>.Instance.GetItemInfo(tmpData.RewardArray[i].usItemId);

                if (tmpitem == null)
                {
                    Debug.LogError(" Item not Find ID: " + tmpData.RewardArray[i].usItemId);
                    continue;
                }
                AwardIconArray[i].gameObject.SetActive(true);
                AwardIconArray[i].InitICon(tmpitem, false, false, (uint)tmpData.RewardArray[i].usCount, null);
            }
        }
    }

    /// <summary>
    /// Sweeping is allowed only when the stage's layer and tower ID are both no higher than the
    /// current level and index. Example: at level 3 and index 2, stage (3,2) is enabled and stage
    /// (3,3) is greyed out with its collider off.
    /// </summary>
    public void setAutoBtn(CBossTowerInfo tmpData, byte count)
    {
        //是否开启扫荡
        if (tmpData.btLayerID <= m_ucTowerLevel && tmpData.btTowerID <= m_ucTowerIndexInLevel)
        {
            StartGameButton.GetComponent<BoxCollider>().enabled = true;

            ColorEffect.changeGrey(StartGameButton.GetComponent<UISprite>(), false);

            lbl_startGame.text = Language.Get("20143");
        }
        else
        {
            StartGameButton.GetComponent<BoxCollider>().enabled = false;

            ColorEffect.changeGrey(StartGameButton.GetComponent<UISprite>(), true);

            lbl_startGame.text = Language.Get("20144");
        }
    }

    /// <summary>
    /// Shows the battle button only for a new start; the sweep button is hidden in both cases.
    /// </summary>
    public void SetStartGame(bool isNewStart)
    {
        isAuto = false;

        if (isNewStart)
        {
            BattleButton.SetActive(true);
            StartGameButton.SetActive(false);
        }
        else
        {
            BattleButton.SetActive(false);
            StartGameButton.SetActive(false);
        }
    }



    /// <summary>
    /// Sends a sweep request after repeating the unlock check from setAutoBtn and checking the
    /// daily play limit.
    /// </summary>
    void StartGameButtonEvent(GameObject obj)
    {
        if (selectBar == null || selectBossTowerInfo == null)
        {
            return;
        }
        if (selectBossTowerInfo.btLayerID <= m_ucTowerLevel && selectBossTowerInfo.btTowerID <= m_ucTowerIndexInLevel)
        {
            if (Single<CAccountData>.Instance.GetEctypePlayCount(selectBossTowerInfo.usSceneID) < selectBossTowerInfo.btPlayCount) //每日挑战次数判断
            {
                LevelMusicManager.instance.PlayMusic(LevelMusicTag.btsound, false, MusicTag.button);

                // The played count here is read through selectBar's scene ID, while the limit
                // check above uses selectBossTowerInfo's scene ID.
                byte tempCount = Single<CAccountData>.Instance.GetEctypePlayCount(selectBar.m_sceneId);

                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_BM_REQ_SWEEP_BOSSTOWER);
                msg.SetMsgExtra(3);

                // Example: 5 runs allowed and 2 used gives 3 when isAuto is set, otherwise 1. The
                // fields after it follow in order: layer, tower, then scene ID.
                msg.PushU8(isAuto ? (byte)(selectBossTowerInfo.btPlayCount - tempCount) : (byte)1);
                msg.PushU8(selectBossTowerInfo.btLayerID);
                msg.PushU8(selectBossTowerInfo.btTowerID);
                msg.PushU16(selectBossTowerInfo.usSceneID);
                msg.SendMsgToServer(true);

            }
            else
            {
                // Localized message 1660 reports that no runs are left today.
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1660));
                return;
            }

        }
    }

    /// <summary>
    /// Checks run in order: a stage is selected, its limit dictionary is met (or the limit text is
    /// shown), and runs remain today. Only then is Enter passed as the callback to ComparisonForce.
    /// </summary>
    public override void OnStartGameButtonEvent(GameObject go)
    {
        if (selectBar == null || selectBossTowerInfo == null)
        {
            return;
        }

        if (DicX.IsLimit(selectBossTowerInfo.LimitDic) == false)
        {
            MGUtility.Message(DicX.LimitToString(selectBossTowerInfo.LimitDic));
            return;
        }

        if (Single<CAccountData>.Instance.GetEctypePlayCount(selectBossTowerInfo.usSceneID) >= selectBossTowerInfo.btPlayCount)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null) MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1660));
            return;
        }

        LevelMusicManager.instance.PlayMusic(LevelMusicTag.btsound, false, MusicTag.button);

        Single<GameConfig>.Instance.ComparisonForce(selectBar.m_sceneId, selectBossTowerInfo.uiFighterValue, Enter);
    }

    /// <summary>
    /// Looks the stage up again by selectBar's scene ID, returns silently if it is not found, and
    /// otherwise requests the campaign start and closes the window.
    /// </summary>
    void Enter()
    {
        CBossTowerInfo CBossTowerInfo = Single<GameConfig>.Instance.GetBossTowerInfo(selectBar.m_sceneId);

        if (CBossTowerInfo == null)
            return;

        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_START_CAMPAIGN);
        msg.SetMsgExtra(3);
        msg.PushU16(CBossTowerInfo.usSceneID);
        msg.SendMsgToServer(true);

        OnClose();
    }


    /// <summary>
    /// Besides closing, reopens the home window's action lock root.
    /// </summary>
    void CloseButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(LevelMusicTag.closebtn, false, MusicTag.button);
        OnClose();

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.OpenActionLockRoot();
        }
    }

    /// <summary>
    /// Only deactivates the window, so OnEnable rebuilds the view the next time it opens.
    /// </summary>
    void OnClose()
    {
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // Empties the arrays and removes the click listeners set in Awake before dropping the
        // references.
        System.Array.Clear(bossTowerBar, 0, bossTowerBar.Length);
        System.Array.Clear(TaskAwardItemArray, 0, TaskAwardItemArray.Length);
        System.Array.Clear(spt_NodeArray, 0, spt_NodeArray.Length);
        System.Array.Clear(AwardIconArray, 0, AwardIconArray.Length);

        UIEventListener.Get(BattleButton).onClick = null;
        UIEventListener.Get(StartGameButton).onClick = null;
        UIEventListener.Get(CloseButton).onClick = null;
        UIEventListener.Get(btnAddCount).onClick = null;
        UIEventListener.Get(btnRule).onClick = null;

        BattleButton = null;
        StartGameButton = null;
        CloseButton = null;
        btnAddCount = null;
        btnRule = null;

        selectLayer = null;

        layerDic.Clear();
        layerDic = null;
    }

    /// <summary>
    /// Shows the bonus panel for a layer: it fills the task award icons from the item map of the
    /// scene's level box item, then binds the claim button.
    /// </summary>
    internal void initLayerReward(ushort sceneID)
    {
        gotoRoot.gameObject.SetActive(true);

        if (!Single<GameConfig>.Instance.m_BossTowerDic.ContainsKey(sceneID))
        {
            Debug.LogError("Error not find sceneID: " + sceneID);
            return;
        }

        ushort AwardItem = Single<GameConfig>.Instance.m_BossTowerDic[sceneID].usLevelBox;

        CItem tmpitem = Single<GameConfig>.Instance.GetItemInfo(AwardItem);

        if (tmpitem == null)
        {
            Debug.LogError(" OnLoadMapChestsAwardItem Error  ItemInfo not find ID: " + AwardItem);
            return;
        }
        if (tmpitem.GetItemMap.Count == 0)
        {
            Debug.LogError("Load ChestsAwardItem Count is null ");
            return;
        }

        for (int i = 0; i < TaskAwardItemArray.Length; i++)
        {
            TaskAwardItemArray[i].gameObject.SetActive(false);
        }

        int index = 0;

        // Each map entry is an item ID and its count. An unknown ID stops the method here, leaving
        // earlier icons shown and the claim button listener unchanged.
        foreach (KeyValuePair<ushort, ushort> pair in tmpitem.GetItemMap)
        {
            CItem item = Single<GameConfig>.Instance.GetItemInfo(pair.Key);
            if (item == null)
            {
                Debug.LogError(" OnLoadPlayerEquipInfo Error  EquipInfo not find ID: " + pair.Key);
                return;
            }

            AddTaskAwardItem(item, pair.Value, index);
            index++;
        }

        // The listener is replaced on every call, so the claim request always carries the sceneID
        // of the latest call.
        UIEventListener.Get(layerGet).onClick = (GameObject go)=>
        {
            CMsgPacket msgNextTowerLevelReq = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BOSSTOWER_LEVEL_BONUS);
            msgNextTowerLevelReq.PushU16(sceneID);
            msgNextTowerLevelReq.SendMsgToServer(true);
        };
    }

    /// <summary>
    /// Entries beyond the three icon slots are logged and skipped.
    /// </summary>
    void AddTaskAwardItem(CItem item, ushort count, int index)
    {
        if (index > TaskAwardItemArray.Length - 1)
        {
            Debug.LogError(" TaskAwardItem Index Error");
            return;
        }

        TaskAwardItemArray[index].InitICon(item, true, false, count, null);
        TaskAwardItemArray[index].gameObject.SetActive(true);
    }

    /// <summary>
    /// After the base refresh, the remaining-count labels are redrawn for the selected stage.
    /// </summary>
    public override void RefreshCount()
    {
        base.RefreshCount();

        ShowCount();
    }
}
