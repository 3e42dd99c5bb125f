/*
 * Drives the arena window. On enable it fills the player's stats and fight count from config and
 * account data, wires its buttons, and requests rank entries 1 to 10 from the server. Rank data
 * arrives as an "UpdateAbattoirRank" notification through EventManage, and ClearItem turns the
 * entries in GameConfig.adbttoirRankData into AbattoirItem rows. Dragging to the bottom of the
 * list requests the next block of ten. "DeleteItem" wipes the rows and resets paging, and
 * "AddTimes" refreshes the counts. OnDisable removes the drag and event subscriptions and clears
 * both the rows and the shared rank data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AbattoirWindow : BaseWindow
{
    public UILabel _myComent;
    public UILabel _myRankLabel;
    public UILabel _myScore;
    public UILabel _myMarkLabel;
    public UILabel _myComtWin;
    public UILabel _currentComtWin;

    public UILabel _fightCount;
    public UILabel _openTime;
    public UILabel _fightSeason;

    public GameObject _fightRecordBtn;
    public GameObject _fightAwardBtn;
    public GameObject _statrFightBtn;
    public GameObject _buyTimesBtn;

    public GameObject _checkPlaneObj;
    public GameObject _closeBtn;
    public GameObject _FightInfoObj;
    public GameObject _findPlayer;

    public UIScrollView _rankScrollView;
    public UIGrid _grid;

    /// <summary>
    /// Set in Awake so other scripts can reach the live window; closing the window does not clear
    /// it.
    /// </summary>
    public static AbattoirWindow Instance = null;

    public int _myRank;
    /// <summary>
    /// Page counter for the rank list: page n covers ranks n*10+1 through n*10+10.
    /// </summary>
    private uint _index;
    private uint _buyTimes;
    void Awake()
    {
        Instance = this;
        base.Awake(false);
        IConManager.Instance.ChangeSpt("return", ref _closeBtn);
    }

    void OnEnable()
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.InitMaskUI(-1);
        }
        _checkPlaneObj.SetActive(false);
        _FightInfoObj.SetActive(false);
        _findPlayer.SetActive(false);

        // BtnEvent assigns each onClick with "=", so reopening the window replaces the handlers
        // instead of stacking them.
        BtnEvent();
        Init();
        _index = 0;
        // Paging restarts at zero on every open, so the first request is always for ranks 1 to 10.
        UpRankInfo(1, 10);
        // The subscription is added only when _buyTimesBtn is assigned. OnDisable removes it
        // unconditionally, which works because delegates for the same target and method compare
        // equal.
        if (_buyTimesBtn)
	    {
	        EventManage.Instance.EventHandler+=new EventManage.UIHandler(NoftUI);
	    }
        // This is paired with the removal in OnDisable, so each open leaves exactly one drag
        // handler attached.
        _rankScrollView.onDragFinished += OnDragFinished;
       
    }

    void OnDisable()
    {
        _rankScrollView.onDragFinished -= OnDragFinished;
        AbattoirItem[] items = _grid.GetComponentsInChildren<AbattoirItem>(true);
        for (int i = 0; i < items.Length; i++)
        {
            DestroyImmediate(items[i].gameObject);
        }
        // Emptying the shared rank list here means a later open starts with none of this session's
        // entries.
        Single<GameConfig>.Instance.adbttoirRankData.Clear();
        EventManage.Instance.EventHandler-=new EventManage.UIHandler(NoftUI);
    }

    void BtnEvent()
    {

        UIEventListener.Get(_fightRecordBtn).onClick = delegate(GameObject go)
        {
            CMsgPacket msg=new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_PVPREPORT);
            msg.SendMsgToServer();
        };

        UIEventListener.Get(_fightAwardBtn).onClick = delegate(GameObject go)
        {
            _checkPlaneObj.SetActive(true);
            Debug.Log("_fightAwardBtn");
        };
        UIEventListener.Get(_statrFightBtn).onClick = delegate(GameObject go)
        {

            // Before showing _findPlayer, the checks run in this order: config is loaded, the
            // current hour is inside the open window, scene 15900 is configured, and fights
            // remain.
            CAbattoirInfoData infoData = Single<GameConfig>.Instance.m_CAbattoirInfoData;
            if (infoData == null)
            {
                return;
            }
            Debug.Log(GameGlobal.Now.Hour);
            Debug.Log(infoData.StartTime);
            Debug.Log(infoData.EndTime);
            // The window is start-inclusive and end-exclusive: StartTime 12 and EndTime 14 allow
            // hours 12 and 13, while hour 14 shows text 20071.
            if (GameGlobal.Now.Hour < infoData.StartTime || GameGlobal.Now.Hour >= infoData.EndTime)
            {
                MGUtility.Message(Language.Get(20071));
                return;
            }
            CSceneData sceneData = Single<GameConfig>.Instance.GetSceneInfo(15900);
            if (sceneData == null)
            {
                return;
            }
            byte curCount = 0;
            // Fights used are read from m_EctypeCountMap, keyed by the scene's usID; a missing key
            // counts as zero used.
            if (Single<CAccountData>.Instance.m_EctypeCountMap.ContainsKey(sceneData.usID))
            {
                curCount = Single<CAccountData>.Instance.m_EctypeCountMap[sceneData.usID];
            }

            // With Count 5 and 5 used the difference is 0, so the out-of-fights message shows and
            // the search panel stays hidden.
            if (infoData.Count - curCount <= 0)
            {
                MGUtility.Message(Language.Get(1020));
                return;
            }
            _findPlayer.SetActive(true);
            Debug.Log("_statrFightBtn");
        };
        UIEventListener.Get(_buyTimesBtn).onClick = delegate(GameObject go)
        {
            CSceneData sceneData = Single<GameConfig>.Instance.GetSceneInfo(15900);
            if (sceneData == null)
            {
                return;
            }
            // The UI state switches to top-up before the PvP buy dialog opens; if TopupWindow has
            // no instance, only the state changes.
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
            if (TopupWindow.Instance != null)
            {
                TopupWindow.Instance.show(eBuyCountType.eBCT_PvP, sceneData.usID);
            }
        };
        IConManager.Instance.ChangeSpt("return", ref _closeBtn);
        UIEventListener.Get(_closeBtn).onClick = delegate(GameObject go)
        {
            gameObject.SetActive(false);
            // Closing returns control to AthWindow, re-initialising it and setting its button type
            // when it exists.
            if (AthWindow.Instance != null)
            {
                AthWindow.Instance.Init();
                AthWindow.Instance.SetBtnType(true);
            }
        };

    }
    /// <summary>
    /// 更新排名
    /// </summary>
    public void UpRankInfo(uint start,uint end)
    {
        // The request carries the start rank and then the end rank, each as a U32, after extra
        // value 9.
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_PVP_RANKLIST);
        msg.SetMsgExtra(9);
        msg.PushU32(start);
        msg.PushU32(end);
        msg.SendMsgToServer();
    }
    void OnDragFinished()
    {
        // Passing bounds.min as both corners measures how far the content's lower edge must move
        // to fit the clip area; a y offset of 1 or less is treated as the list having been dragged
        // to its bottom.
        Vector3 co=_rankScrollView.panel.CalculateConstrainOffset(_rankScrollView.bounds.min, _rankScrollView.bounds.min);
        if (co.y <= 1f)
        {
            _index++;
            // Example: the first bottom drag raises _index to 1 and requests ranks 11 to 20, the
            // next requests ranks 21 to 30.
            UpRankInfo(1 + _index * 10, 10 + _index * 10);
        }
    }
    public void Init()
    {
        CAbattoirInfoData infoData = Single<GameConfig>.Instance.m_CAbattoirInfoData;
        if (infoData == null)
        {
            return;
        }
        // Win, loss and win-streak totals come from the account's action counters.
        uint pvpWinCount = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_PVPWin);
        uint pvpLoseCount = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_PVPLose);
        uint pvpSeriesWin = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_PVPSeriesWin);
       
       
        _myComent.text = Single<CAccountData>.Instance.m_uiBattleValue.ToString();
        _currentComtWin.text = string.Format(Language.Get(15017), Single<CAccountData>.Instance.currentPvpWin);
        _myComtWin.text = string.Format(Language.Get(15015), pvpSeriesWin);
        _myMarkLabel.text = string.Format(Language.Get(15014), pvpWinCount, pvpLoseCount);

        CSceneData sceneData=Single<GameConfig>.Instance.GetSceneInfo(15900);
        if (sceneData==null)
        {
            return;
        }
        byte curCount = 0;
        if (Single<CAccountData>.Instance.m_EctypeCountMap.ContainsKey(sceneData.usID))
        {
            curCount = Single<CAccountData>.Instance.m_EctypeCountMap[sceneData.usID];
        }
        // The buy button appears only once the fights used reach the configured Count.
        _buyTimesBtn.SetActive(curCount >= infoData.Count);
        // Example: Count 5 with 2 used shows "3/5"; with 5 used it shows "0/5".
        if (infoData.Count - curCount <= 0)
        {
            _fightCount.text =string.Empty+0+"/"+infoData.Count.ToString();
        }
        else
        {
            _fightCount.text = (infoData.Count - curCount).ToString() + "/" + infoData.Count.ToString();
        }

        _openTime.text = string.Format(Language.Get(15010), infoData.StartTime, infoData.EndTime);
        _fightSeason.text = string.Format(Language.Get(15011));
      
    }

    /// <summary>
    /// Receives every EventManage broadcast while the window is subscribed; args[0] names the
    /// event, and names not listed below are ignored.
    /// </summary>
    public void NoftUI(params object[] args)
    {
        string type;
        type = args[0].ToString();
        switch (type)
        {
            case "UpdateAbattoirRank":
                // args[1] and args[2] must be values whose ToString parses as an int, or int.Parse
                // throws; only start is used to number the rows.
                int start = int.Parse(args[1].ToString());
                int end = int.Parse(args[2].ToString());
                ClearItem(start,end);
                Init();
                
                break;
            // Sent from FindPlayer.OnDisable. With _index back at 0, the next bottom drag asks for
            // ranks 11 to 20.
            case "DeleteItem":
                AbattoirItem[] tiems = _grid.GetComponentsInChildren<AbattoirItem>(true);
                for (int i = 0; i < tiems.Length; i++)
                {
                    DestroyImmediate(tiems[i].gameObject);
                }
                Single<GameConfig>.Instance.adbttoirRankData.Clear();
                _index = 0;
                break;
            case "AddTimes":
                Init();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Appends one AbattoirItem row per entry currently in adbttoirRankData without removing
    /// existing rows, numbering them from start; e.g. start 11 labels them 11, 12 and so on. It
    /// then refreshes the player's own score and rank from AthWindow.
    /// </summary>
    public void ClearItem(int start, int end)
    {
        GameObject prefab = Resources.Load("AbattoirRankItem") as GameObject;
        List<AbattoirDataInfo> data = Single<GameConfig>.Instance.adbttoirRankData;
        if (prefab == null)
        {
            // Without the prefab, no rows are built and the player's score and rank labels are not
            // refreshed either.
            return;
        }
        for (int i = 0; i < data.Count; i++)
        {
            GameObject goItem = Instantiate(prefab) as GameObject;
            goItem.transform.parent = _grid.transform;
            goItem.transform.localScale = Vector3.one;
            goItem.transform.localPosition = Vector3.zero;
            goItem.GetComponent<AbattoirItem>().SetInfo(data[i], i + start);
        }

        Debug.Log("Count = " + AthWindow.Instance._pvpRank);
        // A _pvpRank of -1 means unranked: the score shows "0" and the rank shows text 15006.
        // Otherwise the zero-based rank plus one is shown, e.g. 0 shows "1".
        _myScore.text = AthWindow.Instance._pvpRank == -1 ? "0" : Single<CAccountData>.Instance.m_uiPvpScroce.ToString();
        string myRank = AthWindow.Instance._pvpRank==-1 ? Language.Get(15006) : string.Empty + (AthWindow.Instance._pvpRank + 1);
        _myRankLabel.text = myRank;
        _grid.repositionNow = true;
        _grid.Reposition();
    }
   
}
