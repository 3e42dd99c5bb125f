/*
 * Runs the timed lottery window: the event countdown, award tiers, point chests with a progress
 * bar, a paged points ranking and draw requests. Enabling it clears old cells, requests ranking
 * page 0, then either asks the server for the event info or builds the UI from the cached info.
 * Rank rows arrive as CMsg data through AddReawerScoreRankDic, and scrolling the ranking to its
 * end requests the next page. Spawned cells are tracked in m_RankList, m_BoxList and m_RankReward,
 * and both OnEnable and the close button destroy them.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimitLotteryWindow : BaseWindow
{
    private const int DEFAULT_GIFT_COUNT = 7;

    public static LimitLotteryWindow Instance;

    private CCalculagraph m_cdRemainTime;
    /// <summary>
    /// Highest btIndex among gifts whose required points are reached; SetFillAmount recomputes it.
    /// </summary>
    private int m_FillAmount;

   public bool m_bFree = false;

    private GameObject m_btnClose;

    public GameObject m_panelMain;
    private UILabel m_lbCurrentScore;
    private UILabel m_lbCurrentRank;
    private UILabel m_lbRemainTime;

    private UIScrollView m_svAward;
    private UIGrid m_gridAward;
    private GameObject m_templateAward;

    private Dictionary<ushort, GameObject> m_AwardDic = new Dictionary<ushort,GameObject>();
    private Dictionary<ushort, GameObject> m_ScoreDic = new Dictionary<ushort,GameObject>();
    private Dictionary<ushort, GameObject> m_GiftDic = new Dictionary<ushort,GameObject>();
    private Dictionary<uint, LimitLotteryRank> m_RankDic = new Dictionary<uint,LimitLotteryRank>();
    private Dictionary<ushort, CLimitLotteryGiftInfo> m_RankReaward = new Dictionary<ushort, CLimitLotteryGiftInfo>();
    private Dictionary<ushort, SItemCountInfo> tempAwardDic = new Dictionary<ushort,SItemCountInfo>();

    private UIScrollView m_svScore;
    private UIGrid m_gridScore;
    private GameObject m_templateScore;
    public UIScrollView scrollView;
    public UIGrid arenaGrid;
    /// <summary>
    /// 0-based ranking page; CallRank requests this page and OnDragFinished advances it.
    /// </summary>
    private int m_index = 0;
    /// <summary>
    /// True only after a ranking page produced rows; it gates OnDragFinished so that only one page
    /// request is pending at a time.
    /// </summary>
    private bool m_isDrag;

    private Dictionary<byte, CLimitLotteryAwardInfo> m_LimitRrawardBoxDic = new Dictionary<byte, CLimitLotteryAwardInfo>();

    public List<GameObject> m_RankList = new List<GameObject>();
    public List<GameObject> m_BoxList = new List<GameObject>();
    public List<GameObject> m_RankReward = new List<GameObject>();
    public LimitLottery_Middle m_Middle;
    public float m_fDelayTime = 0.3f;

    private UISprite m_spProgress;

    private UIGrid m_gridGift;
    private GameObject m_templateGift;

    public LimitLottery_PanelShow m_panelShow;
    public LimitLottery_PanelAward m_panelAward;
    

    private Dictionary<ushort, SMsgLevelRank> tempScoreDic = new Dictionary<ushort, SMsgLevelRank>();

    /// <summary>
    /// m_Middle.awake() is called here, so the middle section is ready before OnEnable or SetUI
    /// uses it.
    /// </summary>
    private void Awake()
    {
        base.Awake(false);
        Instance = this;

        m_btnClose = MGUtility.GetObj(gameObject, "btn_Cloth");
        IConManager.Instance.ChangeSpt("return", ref m_btnClose);

        m_panelMain = MGUtility.GetObj(gameObject, "UIStretchX");
        m_lbCurrentScore = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/RankReward/lb_CurrentScore");
        m_lbCurrentRank = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/RankReward/lb_CurrentRank");
        m_lbRemainTime = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/RankReward/lb_RemainTime");

        m_svAward = MGUtility.GetCompt<UIScrollView>(gameObject, "ScrollView_Award");
        m_gridAward = MGUtility.GetCompt<UIGrid>(gameObject, "ScrollView_Award/UIStretchX/Grid_Award");
        m_templateAward = Resources.Load("UI/Template/LimitLotteryAwardItem") as GameObject;

        m_svScore = MGUtility.GetCompt<UIScrollView>(gameObject, "ScrollView_Score");
        m_gridScore = MGUtility.GetCompt<UIGrid>(gameObject, "ScrollView_Score/UIStretchX/Grid_Score");
        m_templateScore = Resources.Load("UI/Template/LimitLotteryScoreItem") as GameObject;

        m_spProgress = MGUtility.GetCompt<UISprite>(gameObject, "UIStretchX/BoxReward/sp_Progress");
        m_gridGift = MGUtility.GetCompt<UIGrid>(gameObject, "UIStretchX/BoxReward/Grid_Gift");
        m_templateGift = Resources.Load("UI/Template/LimitLotteryGift") as GameObject;

        m_panelShow = MGUtility.GetCompt<LimitLottery_PanelShow>(gameObject, "Panel_Show");
        m_panelAward = MGUtility.GetCompt<LimitLottery_PanelAward>(gameObject, "Panel_Award");

        m_Middle = GetComponent<LimitLottery_Middle>();
        m_Middle.awake();

        UIEventListener.Get(m_btnClose).onClick = OnBtnCloseClick;
    }
    private void OnEnable()
    {

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
            HomeWindow.Instance.InitMaskUI(-1);
         }

        // Rows and cells left from a previous showing are cleared so the window starts again from
        // page 0.
        DestroyScoreCell();
        for (int i = 0; i < m_BoxList.Count; i++)
        {
            DestroyImmediate(m_BoxList[i]);
        }
        m_BoxList.Clear();
        for (int i = 0; i < m_RankReward.Count; i++)
        {
            DestroyImmediate(m_RankReward[i]);
        }
        m_RankReward.Clear();
        m_index = 0;

        CallRank();
        
        // SetUI dereferences the cached event info, so the UI is only built here when that info
        // exists.
        if (Single<CAccountData>.Instance.m_LimitLotteryInfo == null)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_TIMED_LOTTERY_INFO);
            msg.SendMsgToServer(true);
        }
        else
        {
            SetUI();
        }
        // Added here and removed in OnDisable, so each enable holds one handler.
        scrollView.onDragFinished += OnDragFinished;
        

    }

    private void OnDisable()
    {
        scrollView.onDragFinished -= OnDragFinished;
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
    }

    /// <summary>
    /// Page m_index asks for ranks 1 + m_index * RankCount through (1 + m_index) * RankCount; with
    /// RankCount N, page 0 is 1..N and page 1 is N+1..2N.
    /// </summary>
    public void CallRank()
    {
        CMsgPacket msg1 = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_RANKLIST);
        msg1.SetMsgExtra((byte)eRankType.RankType_Point);
        msg1.PushU32((uint)(1 + m_index * GameGlobal.RankCount));
        msg1.PushU32((uint)((1 + m_index) * GameGlobal.RankCount));
        msg1.SendMsgToServer(true);
    }

    /// <summary>
    /// The label is rewritten only when the countdown's Update reports a change, and it is emptied
    /// once the countdown stops running.
    /// </summary>
    void Update()
    {
        if (m_cdRemainTime != null)
        {
            if (m_cdRemainTime.RUN)
            {
                if (m_cdRemainTime.Update())
                {
                    m_lbRemainTime.text = m_cdRemainTime.FormatTimeDHMS();
                }
            }
            else
            {
                m_lbRemainTime.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// 销毁所有排名条目
    /// </summary>
    public void DestroyScoreCell()
    {
        for (int i = 0; i < m_RankList.Count; i++)
        {
            DestroyImmediate(m_RankList[i]);
        }
        m_RankList.Clear();
    }

    /// <summary>
    /// Deactivating the window runs OnDisable first. The rank, chest and award cells are then
    /// destroyed and the page reset, matching the cleanup in OnEnable.
    /// </summary>
    void OnBtnCloseClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        gameObject.SetActive(false);
        for (int i = 0; i < m_RankList.Count; i++)
        {
            DestroyImmediate(m_RankList[i]);
        }
        m_RankList.Clear();

        for (int i = 0; i < m_BoxList.Count; i++)
        {
           DestroyImmediate(m_BoxList[i]);
        }
        m_BoxList.Clear();

        for (int i = 0; i < m_RankReward.Count; i++)
        {
            DestroyImmediate(m_RankReward[i]);
        }
        m_RankReward.Clear();
        m_index = 0;
    }

    /// <summary>
    /// ShowItemUI hides these parts together while the award panel is open.
    /// </summary>
    public void SetUIActive( bool show)
    {
        m_panelMain.SetActive(show);
        scrollView.gameObject.SetActive(show);
        m_svAward.gameObject.SetActive(show);
        m_btnClose.SetActive(show);
    }



    /// <summary>
    /// Requires m_LimitLotteryInfo to be set. Hides the show and award panels, starts the countdown
    /// from the event's start time and last day, builds award and chest cells and refreshes the
    /// middle section. It sizes the progress bar last, once the chest cells exist.
    /// </summary>
    public void SetUI()
    {
        m_panelShow.gameObject.SetActive(false);
        m_panelAward.gameObject.SetActive(false);
        SetUIActive(true);
        MGUtility.SetCountdown(Single<CAccountData>.Instance.m_LimitLotteryInfo.uiStartTime, Single<CAccountData>.Instance.m_LimitLotteryInfo.btLastDay, ref m_cdRemainTime);
        HideCell(m_AwardDic);
        CreateAwardCell();

         m_Middle.SetUI();

        HideCell(m_ScoreDic);

        HideCell(m_GiftDic);
        CreateGiftCell();
        SetFillAmount();
    }

    /// <summary>
    /// 奖励条目
    /// </summary>
    private void CreateAwardCell()
    {
        // One cell per configured award tier; cells go into m_RankReward so the next enable or
        // close destroys them.
        foreach (KeyValuePair<ushort, CLimitLotteryAwardInfo> pair in Single<GameConfig>.Instance.GetLimitLotteryReawardBoxData())
        {
            GameObject cell = Instantiate(Resources.Load("UI/Template/LimitLotteryAwardItem")) as GameObject;
            MGUtility.Attach(m_gridAward.gameObject, cell);
            cell.GetComponent<LimitLotteryAwardItem>().SetUI(pair.Value);
            m_RankReward.Add(cell);   
        }
        m_gridAward.Reposition();
        m_svAward.ResetPosition();
    }
    /// <summary>
    /// 排名条目
    /// </summary>
    private void CreateScoreCell(int nNum, CMsg Msg)
    {
        // Reads nNum rank records in sequence from Msg, so each LimitLotteryRank must take exactly
        // one record. With nNum 0 no row is made and m_isDrag stays false, so later drags request
        // nothing.
        m_isDrag = false;
        for (ushort i = 0; i < nNum; i++)
        {
                GameObject cell = Instantiate(Resources.Load("UI/Template/LimitLotteryScoreItem")) as GameObject;
                MGUtility.Attach(m_gridScore.gameObject, cell);
                m_RankList.Add(cell);
                LimitLotteryRank rankInfo = new LimitLotteryRank(Msg);
                cell.GetComponent<LimitLotteryScoreItem>().SetUI(rankInfo.RankBase, rankInfo.uiRewardScore);
                if (i == nNum - 1)
                {
                    m_isDrag = true;
                }
             
        }
        m_gridScore.repositionNow = true;
        m_svScore.ResetPosition();
    }

    /// <summary>
    /// 宝箱条目
    /// </summary>
    private void CreateGiftCell()
    {
        // num is the 0-based enumeration position, which LimitLotteryGift uses as its claimed-bit
        // index.
        ushort num = 0;
        foreach (KeyValuePair<byte, CLimitLotteryGiftInfo> pair in Single<GameConfig>.Instance.GetLimitLotteryGiftData())
        {
            GameObject cell = Instantiate(Resources.Load("UI/Template/LimitLotteryGift")) as GameObject; ;
            MGUtility.Attach(m_gridGift.gameObject, cell);
            cell.GetComponent<LimitLotteryGift>().SetUI(pair.Value, num);
            m_BoxList.Add(cell);
            num++;
        }
        // Integer division spreads the cells over a width of 945, e.g. 7 gifts give a cell width
        // of 135.
        m_gridGift.cellWidth = 945/ Single<GameConfig>.Instance.GetLimitLotteryGiftData().Count;
        m_gridGift.repositionNow = true;
    }

    private void HideCell(Dictionary<ushort, GameObject> dic)
    {
        foreach (KeyValuePair<ushort, GameObject> pair in dic)
        {
            pair.Value.SetActive(false);
        }
    }

    private void DestroyCell(Dictionary<ushort, GameObject> dic)
    {
        foreach (KeyValuePair<ushort, GameObject> pair in dic)
        {
            DestroyImmediate(pair.Value);
        }
        dic.Clear();
    }

    /// <summary>
    /// 进度条长度
    /// </summary>
    private void SetFillAmount()
    {
        // m_FillAmount becomes the highest reached btIndex, lastMax its points, and giftMax the
        // points of the first unreached gift met. For btIndex 1 to 4 needing 100, 200, 300 and 400
        // in that order, with 250 points: m_FillAmount 2, lastMax 200, giftMax 300, so fill =
        // (2-1)/3 + (250-200)/(300-200) * 1/3 = 0.5. When every gift is reached, count stays 0 and
        // the fill is (N-1)/(N-1) = 1.
        float openMax = 0f;
        float lastMax = 0f;
        float last = 0f;
        m_FillAmount =0;
        int count = 0;
        float giftMax = 0f;
        foreach (KeyValuePair<byte, CLimitLotteryGiftInfo> pair in Single<GameConfig>.Instance.GetLimitLotteryGiftData())
        {
            if (openMax < pair.Value.uiNeedPoint)
            {
                openMax = pair.Value.uiNeedPoint;
            }
            if (Single<CAccountData>.Instance.m_uiLotteryPoint >= pair.Value.uiNeedPoint && m_FillAmount< pair.Value.btIndex)
            {
                m_FillAmount = pair.Value.btIndex;
                lastMax = pair.Value.uiNeedPoint;
            }
            else if (count == 0)
            {
                giftMax = pair.Value.uiNeedPoint;
                count++;
            }
        }

        last = (float)(m_FillAmount - 1) / (Single<GameConfig>.Instance.GetLimitLotteryGiftData().Count - 1);
        if (count != 0)
        {
            last += ((float)Single<CAccountData>.Instance.m_uiLotteryPoint - lastMax) / (giftMax - lastMax) * (1f / (Single<GameConfig>.Instance.GetLimitLotteryGiftData().Count - 1));
        }
        m_spProgress.fillAmount = last;
    }

    /// <summary>
    /// Counts 1 and 10 are checked against the single and ten-draw gem prices; too few gems opens
    /// the top-up window instead of sending. Other counts skip the price check.
    /// </summary>
    public void OnLotteryClick(int count)
    {
        if ((count == 1 && Single<CAccountData>.Instance.m_LimitLotteryInfo.uiOnePrice > Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem])
            || (count == 10 && Single<CAccountData>.Instance.m_LimitLotteryInfo.uiTenPrice > Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
            if (TopupWindow.Instance != null)
            {
                TopupWindow.Instance.showChild();
            }
            return;
        }
        // Emptied before the request because AddRewardData uses Dictionary.Add, which throws on a
        // key already present.
        Instance.ClearTempAwardDic();
        uint combo = 0;
        Single<CLottery>.Instance.SetTriggerCount( 1, 65530, out combo);
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_TIMED_LOTTERY_BOX);
        msg.PushU16((ushort)count);
        msg.PushU8((byte)combo);
        msg.SendMsgToServer(true);
    }

    /// <summary>
    /// UpdateFlag then recomputes every chest and the progress bar from the current points.
    /// </summary>
    public void ShowItemUI(int count)
    {
        SetUIActive(false);
        m_panelAward.gameObject.SetActive(true);
        m_panelAward.SetUI(count);
        UpdateFlag();
    }

    private void OnDestroy()
    {
        UIEventListener.Get(m_btnClose).onClick = null;
        DestroyCell(m_AwardDic);
        DestroyCell(m_GiftDic);
        DestroyCell(m_ScoreDic);     
        m_RankList.Clear();
        m_RankList = null;
        m_templateAward = null;
        m_templateScore = null;
        m_templateGift = null;
        m_cdRemainTime = null;
        Instance = null;
    }

    public void AddRewardData(ushort k, SItemCountInfo data)
    {
        tempAwardDic.Add(k, data);
    }

    /// <summary>
    /// Throws KeyNotFoundException when k was not added since the last ClearTempAwardDic.
    /// </summary>
    public SItemCountInfo GetRewardData(ushort k)
    {
       return tempAwardDic[k];
    }

    public void ClearTempAwardDic()
    {
        Instance.tempAwardDic.Clear();
    }

    /// <summary>
    /// Runs after the ranking scroll view is released. When the constrain offset from the content's
    /// lower bound has a y of at most 1, the next page is requested. Once m_index reaches 5 it
    /// returns with no request, so only pages 0 to 4 are fetched.
    /// </summary>
    void OnDragFinished()
    {

        if (!m_isDrag)
        {
            return;
        }

        Debug.Log("刷新！！");
        Vector3 correctSpringPosition = scrollView.panel.CalculateConstrainOffset(scrollView.bounds.min, scrollView.bounds.min);
        if (correctSpringPosition.y <= 1f)
        {
                
                m_index++;
                if (m_index >= 5)
                { return; }
                // Cleared until the next page's rows arrive, so repeated drags send no duplicate
                // requests.
                m_isDrag = false;
                CallRank();
                flushArenaRank(arenaGrid);
        }
    }

    public void flushArenaRank(UIGrid grid)
    {
        grid.GetComponent<UIGrid>().Reposition();
        grid.GetComponent<UIGrid>().repositionNow = true;
        NGUITools.SetDirty(grid);
    }

    /// <summary>
    /// 排名列表
    /// </summary>
    public void AddReawerScoreRankDic(int nNum, CMsg Msg)
    {
        CreateScoreCell(nNum, Msg);
    }

    /// <summary>
    /// 自己信息
    /// </summary>
    public void UpdatePlayer(uint index, CMsg Msg)
    {
        // Index 0 shows a localized text in place of a rank number; the score label always shows
        // the account's current lottery points.
        m_lbCurrentScore.text = Single<CAccountData>.Instance.m_uiLotteryPoint.ToString();
        m_lbCurrentRank.text = index == 0 ? Language.Get("20172") : index.ToString();
    }

    /// <summary>
    /// Hides TaskAwardWindow, then reapplies each chest cell by enumeration position, so m_BoxList
    /// must hold one cell per gift in the order CreateGiftCell built them.
    /// </summary>
    public  void UpdateFlag()
    {
        if (TaskAwardWindow.Instance != null)
        {
            TaskAwardWindow.Instance.gameObject.SetActive(false);
        }

        if (Single<GameConfig>.Instance.GetLimitLotteryGiftData() != null)
        {
            int i = 0;
            foreach (KeyValuePair<byte, CLimitLotteryGiftInfo> pair in Single<GameConfig>.Instance.GetLimitLotteryGiftData())
            {

                m_BoxList[i].GetComponent<LimitLotteryGift>().SetUI(pair.Value, (ushort)i);
                m_BoxList[i].GetComponent<LimitLotteryGift>().GetBoxType(pair.Value, (ushort)i);
                i++;
            }
            SetFillAmount();
        }
    }
}
