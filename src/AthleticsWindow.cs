///
/// 2014-11-17
/// 
/// 竞技场选择界面
///

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the arena selection screen. On each enable it spawns a flag scene that renders into a
/// texture shared by the four opponent slots, plays the flag and bubble animations, asks the server
/// to enter the arena, and fills the player's own panel. Opponent data comes in through
/// SetAthleticsData, which appends to the list that Init empties, and InitData then sorts that list
/// and lays out the slots. Update copies the global arena countdown into isAthleticsCDFinish, which
/// gates the start-battle button. OnDisable destroys what OnEnable created.
/// </summary>
public class AthleticsWindow : BaseWindow
{
    #region Public Property

    /// <summary>
    /// Set in Awake and cleared in ClearReference; OnStartGameButtonEvent checks it before reading
    /// the cooldown flag.
    /// </summary>
    public static AthleticsWindow Instance { get; private set; }

    #endregion

    #region Public Variable

    public GameObject clearCD;              // 清除CD按钮
    public UILabel lblHistory;
    /// <summary>
    /// Four opponent slots. Each slot needs a UITexture for the flag render and a TweenPosition for
    /// the drop-in, and InitData fills no more slots than this length.
    /// </summary>
    public AthleticsItem[] AthleticsItemArray = new AthleticsItem[4];
    public UILabel plyaeRankLabel;
    public UILabel plyaerAttackLabel;
    public UILabel plyaerNameLabel;
    public UILabel lblDesc;
    public GameObject ReturnButton;
    public UILabel challengeLabel;          // 挑战次数UILabel
    public GameObject addChallengeCountButton;
    public GameObject athleticsReport;
    /// <summary>
    /// Bubble icons faded in by ShowFlagAni; each one must carry a TweenAlpha.
    /// </summary>
    public UIWidget[] iconWidget = new UIWidget[4];

    [Header("战报")]
    public FightingReport fightingReport;
    public GameObject storeButton;
    public UISprite refreshCDButton;
    public GameObject refreshButton;
    public GameObject CheckButton;
    public GameObject CheckObj;

    #endregion

    #region Private Variable

    private Animation m_aniFlag;
    public UILabel m_lbCountDown;                    // 倒计时显示 Label
    /// <summary>
    /// Sent with the start-battle request; nothing shown here assigns it.
    /// </summary>
    public uint rankIndex;
    /// <summary>
    /// Page number for sendRankList; page n asks for ranks n*RankCount+1 through (n+1)*RankCount.
    /// </summary>
    private int index = 0;
    /// <summary>
    /// Opponents received since the last Init or report request, sorted by CArenaMember.index in
    /// InitData.
    /// </summary>
    private List<CArenaMember> CArenaMemberList = new List<CArenaMember>(4);

    /// <summary>
    /// Slot i drops to x = -150 + i*200, so the four slots land at -150, 50, 250 and 450.
    /// </summary>
    private Vector3 AthleticsItemPos = new Vector3(-150, -1.6f, 0);
    private float itemGap = 200;

    #region 战报
    public UILabel NameLabel;
    public UISprite sptImage;
    #endregion
    /// <summary>
    /// True while the three-second refresh cooldown tween runs; OnRefreshButtonEvent ignores clicks
    /// until OnRefreshEffectFinish sets it back to false.
    /// </summary>
    private bool isRefreshCDFinish = false;
    private bool isInRank = false;
    /// <summary>
    /// Written by Update from the shared arena timer; it is true only while that timer is not
    /// running.
    /// </summary>
    public bool isAthleticsCDFinish = false;
    /// <summary>
    /// Created in ShowArenaFlag and destroyed in OnDisable, so each enable makes a fresh render
    /// target.
    /// </summary>
    RenderTexture rendTur;
    private GameObject m_objFlag;
    /// <summary>
    /// Holds the latest ShowFlagAni run so OnDisable can stop it.
    /// </summary>
    private IEnumerator m_coroutine;

    #endregion

    #region Prvate Property

    #endregion

    #region Unity Message

    private void Awake()
    {
        Single<CCityManager>.Instance.MainRole.Stop();
        Instance = this;
        base.Awake(false);
        IConManager.Instance.ChangeSpt("return", ref ReturnButton);
        UIEventListener.Get(ReturnButton).onClick = OnReturnButtonEvent;
        UIEventListener.Get(storeButton).onClick = OnStoreButtonEvent;
        UIEventListener.Get(refreshButton).onClick = OnRefreshButtonEvent;
        UIEventListener.Get(addChallengeCountButton).onClick = OnChallengeCountButtonEvent;
        UIEventListener.Get(athleticsReport).onClick = OnAthleticsReportButtonEvent;
        UIEventListener.Get(CheckButton).onClick = (GameObject go) =>
        {
            CheckObj.SetActive(true);
        };
        // Asks the player to confirm clearing the challenge cooldown and shows a cost computed
        // from the arena config and the account's play count.
        UIEventListener.Get(clearCD).onClick = (GameObject go) =>
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                ushort count = Single<GameConfig>.Instance.arenaChallenge.GetClearCD(Single<CAccountData>.Instance.GetEctypePlayCount(11001, false));
                MessageWindow.Instance.Show(Language.Get(20011), string.Format(Language.Get(10955), count), eMessageButtonType.eOKCancelButton);
                MessageWindow.Instance.OnOkEvent = new MessageWindow.OnOkButton(() =>
                {
                    // Creating the message on confirm sends the clear-cooldown request.
                    MsgAreanClearCD msg = new MsgAreanClearCD();
                });
                // Cancel only closes the dialog.
                MessageWindow.Instance.OnCancelEvent = new MessageWindow.OnCancelButton(() =>
                {
                    MessageWindow.Instance.Hide();
                });
            }
        };
        refreshButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Order matters here. ShowArenaFlag must run before ShowFlagAni starts, because the coroutine
    /// plays the flag Animation that it finds. Init then sends the enter-arena request and empties
    /// the member list. If the account's hero entry is missing, the method returns early and leaves
    /// the portrait, the attack label and the slot tweens untouched.
    /// </summary>
    private void OnEnable()
    {
        CheckObj.SetActive(false);
        ShowArenaFlag();
        m_coroutine = ShowFlagAni();
        StartCoroutine(m_coroutine);
        ShowDareCount();
        RefreshPlayerInfo();
        Init();
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.InitMaskUI(-1);
        }

        // NameLabel shows the account level; the nickname goes to plyaerNameLabel.
        NameLabel.text = Single<CAccountData>.Instance.m_ucLevel.ToString();
        plyaerNameLabel.text = Single<CAccountData>.Instance.NickName;
        CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
        if (null == heroInfo)
        {
            Debug.LogError("Not find HeroInfo ID : " + Single<CAccountData>.Instance.m_usRoleID);
            return;
        }
        sptImage.atlas = IConManager.Instance.UIAtlas;
        sptImage.spriteName = heroInfo.PictureName;
        plyaerAttackLabel.text = Single<CAccountData>.Instance.GetCombatValue().ToString("f0");

        // Replays the slot drop-ins only if the list still holds members at this point.
        if (CArenaMemberList.Count > 0)
        {
            CustomInit();
        }
    }

    private void ShowArenaFlag()
    {
        // The flag prefab carries its own camera; rendering it into one texture lets all four
        // slots show the same flag.
        m_objFlag = Instantiate(Resources.Load("ArenaFlag")) as GameObject;
        Camera cam = MGUtility.GetCompt<Camera>(m_objFlag, "Camera");
        m_aniFlag = MGUtility.GetCompt<Animation>(cam.gameObject, "jingjichangqizi");
        rendTur = new RenderTexture(512, 512, 10);
        cam.targetTexture = rendTur;
        for (int i = 0; i < AthleticsItemArray.Length; ++i)
        {
            UITexture texture = AthleticsItemArray[i].GetComponent<UITexture>();
            texture.mainTexture = rendTur;
        }
    }

    /// <summary>
    /// Releases the flag object and the render texture made in OnEnable, stops the bubble animation
    /// and refreshes the home window's player info.
    /// </summary>
    private void OnDisable()
    {
        Destroy(m_objFlag);
        DestroyImmediate(rendTur);
        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
        }
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
    }

    /// <summary>
    /// 汽泡显示动画
    /// </summary>
    IEnumerator ShowFlagAni()
    {
        // Hides every bubble and rewinds its tween first, so the fade-in starts again from zero on
        // every run.
        for (int i = 0; i < iconWidget.Length; ++i)
        {
            iconWidget[i].alpha = 0;
            TweenAlpha tween = iconWidget[i].GetComponent<TweenAlpha>();
            tween.ResetToBeginning();
            tween.gameObject.SetActive(false);
            tween.enabled = true;
        }
        // Waits m_fDelayTime, two seconds unless set in the inspector, before the sound and the
        // flag start.
        yield return new WaitForSeconds(m_fDelayTime);
        LevelMusicManager.instance.PlayMusic(25, false, MusicTag.button);//音乐
        if (m_aniFlag != null)
        {
            // When Born is the default clip it is stopped first. Born then plays, and Idle is
            // queued after it unless Idle is the default clip.
            m_aniFlag.enabled = false;
            m_aniFlag.enabled = true;
            if (m_aniFlag.clip.name == "Born")
            {
                m_aniFlag.Stop();
            }
            m_aniFlag.Play("Born");
            if (m_aniFlag.clip.name != "Idle")
            {
                m_aniFlag.PlayQueued("Idle");
            }
        }
        // Reactivating the rewound tweens fades each bubble from 0 to 1.
        for (int i = 0; i < iconWidget.Length; ++i)
        {
            TweenAlpha tween = iconWidget[i].GetComponent<TweenAlpha>();
            tween.gameObject.SetActive(true);
            tween.enabled = true;
            tween.from = 0;
            tween.to = 1;
        }

        yield break;
    }

    #region Arena
    public float m_fDelayTime = 2.0f;
    #endregion

    /// <summary>
    /// Refreshes the countdown label only on frames where the timer's Update returns true. While
    /// the timer is stopped, the label is hidden and battles are allowed.
    /// </summary>
    private void Update()
    {
        if (GameMain.Instance.AthleticsTime.RUN)
        {
            if (GameMain.Instance.AthleticsTime.Update())
            {
                isAthleticsCDFinish = false;
                m_lbCountDown.text = Single<CUIManager>.Instance.localText(1040, GameMain.Instance.AthleticsTime.FormatTime());
                m_lbCountDown.gameObject.SetActive(true);
            }
        }
        else
        {
            m_lbCountDown.gameObject.SetActive(false);
            m_lbCountDown.text = string.Empty;
            isAthleticsCDFinish = true;
        }
    }
    #endregion

    #region Coroutine Method
    /// <summary>
    /// 刷新排行榜的方法
    /// </summary>
    void sendRankList()
    {
        // Requests one page of the arena ranking. With index 0 the range is 1..RankCount; with
        // index 1 it is RankCount+1..2*RankCount.
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_RANKLIST);
        msg.SetMsgExtra((byte)eRankType.RankType_Arena);
        msg.PushU32((uint)(1 + index * GameGlobal.RankCount));
        msg.PushU32((uint)((1 + index) * GameGlobal.RankCount));
        msg.SendMsgToServer();
    }
    #endregion

    #region Public Method
    /// <summary>
    /// Passes the call to the home window, when one exists, so the shared player header updates.
    /// </summary>
    public void RefreshPlayerInfo()
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
    }

    /// <summary>
    /// Toggling the GameObject runs OnEnable or OnDisable, which rebuild or tear down the flag and
    /// resend the requests.
    /// </summary>
    public void Active(bool tag)
    {
        gameObject.SetActive(tag);
    }
    #endregion

    #region Private Method
    /// <summary>
    /// Sends the enter-arena request and empties the opponent list, so that replies can fill it
    /// again through SetAthleticsData.
    /// </summary>
    private void Init()
    {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ENTER_ARENA);
        msg.SendMsgToServer();
        CArenaMemberList.Clear();
    }

    /// <summary>
    /// Appends the member as given; a repeated member takes two places until the next Init or
    /// report request clears the list.
    /// </summary>
    public void SetAthleticsData(CArenaMember tmp)
    {
        CArenaMemberList.Add(tmp);
    }

    /// <summary>
    /// Replays the drop-in tween on all four slots with the data they already show.
    /// </summary>
    private void CustomInit()
    {
        for (int i = 0; i < AthleticsItemArray.Length; ++i)
        {
            OnItemViewEffect(AthleticsItemArray[i].gameObject, i);
        }
    }

    /// <summary>
    /// Sorts the members by index and fills the slots in that order. Members past the fourth are
    /// skipped by the continue, and slots with no member keep their previous state. The local index
    /// shadows the field, so the rank page is untouched. The novice guide resumes once the slots
    /// are set.
    /// </summary>
    public void InitData()
    {
        CArenaMemberList.Sort(new Comparison<CArenaMember>(Comparison));
        int index = 0;
        foreach (CArenaMember messageBody in CArenaMemberList)
        {
            if (index > AthleticsItemArray.Length - 1)
                continue;
            AthleticsItemArray[index].gameObject.SetActive(true);
            AthleticsItemArray[index].InitUI(messageBody);            
            OnItemViewEffect(AthleticsItemArray[index].gameObject, index);
            index++;
        }
        Single<NoviceGuide>.Instance.Resume();
    }

    private void OnItemViewEffect(GameObject obj, int index)
    {
        // Sets the slot to drop from y 595 to the resting row; for index 2 that is (250, 595, 0)
        // to (250, -1.6, 0). A tweenFactor of 0 restarts the drop from the top on each call.
        TweenPosition comp = obj.GetComponent<TweenPosition>();
        comp.from = new Vector3(AthleticsItemPos.x + index * itemGap, 595, AthleticsItemPos.z);
        comp.worldSpace =false;
        comp.method = UITweener.Method.EaseInOut;
        comp.tweenFactor = 0;
        comp.enabled = true;
        comp.to = new Vector3(AthleticsItemPos.x + index * itemGap, AthleticsItemPos.y, AthleticsItemPos.z);
        comp.duration = 0;
        comp.eventReceiver = gameObject;
    }

    #region 事件绑定
    /// <summary>
    /// 开始战斗按钮事件
    /// </summary>
    public override void OnStartGameButtonEvent(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);//音乐

        // While the arena cooldown runs, it shows message 1021 and stops. Otherwise it hides the
        // window and sends rankIndex with the start-battle request.
        if (Instance != null && Instance.isAthleticsCDFinish == false)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1021));
            }
            return;
        }

        if (Instance != null)
        {
            Instance.Active(false);
        }

        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_START_BATTLE);
        msg.PushU32(rankIndex);
        msg.SendMsgToServer();
    }

    /// <summary>
    /// Orders members by ascending index. Equal indexes compare as 0, so List.Sort leaves their
    /// relative order unfixed.
    /// </summary>
    private static int Comparison(CArenaMember a, CArenaMember b)
    {
        if (a.index == b.index)
        {
            return 0;
        }
        return a.index < b.index ? -1 : 1;
    }

    /// <summary>
    /// 初始化左边的选手信息
    /// </summary>
    /// <param name="index"></param>
    public void InitPlayer(uint index)
    {
        // Shows the given rank and a default reward line from the entry keyed 999. The loop below
        // may then overwrite that line.
        plyaeRankLabel.text = index.ToString();
        plyaerAttackLabel.text = Single<CAccountData>.Instance.GetCombatValue().ToString("f0");
        SArenaReward sar = Single<GameConfig>.Instance.ArenaRewardDic[999];
        lblDesc.text = Single<CUIManager>.Instance.localText(1041, sar.usLimitStart, sar.usLimitEnd,
                      (uint)sar.usArenaPoints, (uint)sar.usGem); ;
       // Seeds the best-rank counter with 0 so the lookup below cannot throw on a new account.
       if(!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)(eActionCountType.eACT_ArenaRank)))
       {
            Single<CAccountData>.Instance.m_TotalCountMap[(ushort)(eActionCountType.eACT_ArenaRank)] = 0;
       }
        // A stored best rank of 0 is shown as 1000, while a stored 37 stays 37.
        var BestRanking = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)
                (eActionCountType.eACT_ArenaRank)] == 0 ? 1000 : Single<CAccountData>.Instance.m_TotalCountMap[(ushort)
            (eActionCountType.eACT_ArenaRank)];
        lblHistory.text = "[fff600]" + BestRanking;

        // Takes the first reward entry, in dictionary enumeration order, whose key is at least the
        // rank. Because it returns on a match, ShowDareCount runs only when no key reaches the
        // rank.
        foreach (var each in Single<GameConfig>.Instance.ArenaRewardDic)
        {
            if (index <= each.Key)
            {
                sar = each.Value;
                // A single-rank band uses text 20289 with one rank; a range such as 4 to 10 uses
                // text 1042 with both ends.
                if (sar.usLimitStart == sar.usLimitEnd)
                {
                    lblDesc.text = string.Format(Language.Get("20289"), sar.usLimitEnd,
                               sar.usArenaPoints, sar.usGem);
                }
                else
                {
                    lblDesc.text = Single<CUIManager>.Instance.localText(1042, sar.usLimitStart, sar.usLimitEnd,
                               (uint)sar.usArenaPoints, (uint)sar.usGem);
                }
               
                return;
            }
        }
        ShowDareCount();
    }

    /// <summary>
    /// 显示挑战次数
    /// </summary>
    public void ShowDareCount()
    {
        // The top-up button appears only when no challenges remain; for example, 0 left with
        // ArenaCount 5 gives "0/5" and shows the button.
        addChallengeCountButton.gameObject.SetActive(Single<CAccountData>.Instance.m_btArenaPlayCount == 0);
        challengeLabel.text = string.Format("{0}/{1}", Single<CAccountData>.Instance.m_btArenaPlayCount, GameGlobal.ArenaCount);
    }

    /// <summary>
    /// 商店按钮事件
    /// </summary>
    /// <param name="obj"></param>
    private void OnStoreButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);//音乐

        // Switches the UI state to the store, then loads the arena-points shop if the store window
        // exists.
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Store;
        if (StoreWindow.Instance != null)
        {
            StoreWindow.Instance.loadItemData(CAccountData.eCoinType.eCT_ArenaPoints, eBuyCountType.eBCT_ArenaShopRefresh, eShopType.eST_ArenaPointShop);
        }
    }


    private void OnReturnButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);//音乐
        // Restores the arena window's buttons before hiding this one.
        if(AthWindow.Instance!=null)
        {
            AthWindow.Instance.SetBtnType(true);
            AthWindow.Instance.Init();
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新按钮事件
    /// </summary>
    private void OnRefreshButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);//音乐

        // Ignores clicks during the refresh cooldown. Otherwise it replays the bubble animation,
        // starts the three-second cooldown sweep and sends the enter-arena request again.
        if (isRefreshCDFinish)
        {
            return;
        }

        // Replaces m_coroutine without stopping an earlier run, so OnDisable stops only the latest
        // one.
        m_coroutine = ShowFlagAni();
        StartCoroutine(m_coroutine);

        isRefreshCDFinish = true;
        OnRefreshEffect(refreshCDButton, 1, 0);
        Init();
    }

    /// <summary>
    /// 点击战报按钮
    /// </summary>
    private void OnAthleticsReportButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);//音乐
        // Requests the battle report list and empties the opponent list.
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_BM_REQ_ARENA_REPORT);
        msg.SendMsgToServer();
        CArenaMemberList.Clear();
    }

    private void OnChallengeCountButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);//音乐
        // Opens the top-up window for buying arena challenges.
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
        if (TopupWindow.Instance != null)
        {
            TopupWindow.Instance.show(eBuyCountType.eBCT_Arena);
        }
    }

    private void OnRefreshEffect(UISprite targetObj, float fromVal, float toVal)
    {
        // Adds a new TweenCDTime on each call. It sweeps the sprite from fromVal to toVal over
        // three seconds, then calls OnRefreshEffectFinish on this window.
        TweenCDTime _tweenCDTime = targetObj.gameObject.AddComponent<TweenCDTime>();
        _tweenCDTime.duration = 3f;
        _tweenCDTime.from = fromVal;
        _tweenCDTime.to = toVal;
        _tweenCDTime.eventReceiver = gameObject;
        _tweenCDTime.callWhenFinished = "OnRefreshEffectFinish";
    }

    private void OnRefreshEffectFinish(TweenCDTime comp)
    {
        // Destroys the finished tween so components do not pile up, then allows refreshing again.
        DestroyImmediate(comp);
        isRefreshCDFinish = false;
    }
    #endregion

    #region Dispose&Clear Method

    /// <summary>
    /// Detaches the button handlers bound in Awake, removes the listeners and drops the button
    /// references.
    /// </summary>
    private void ClearEvent()
    {
        UIEventListener.Get(ReturnButton).onClick = null;
        UIEventListener.Get(ReturnButton).onClick = null;
        UIEventListener.Get(storeButton).onClick = null;
        UIEventListener.Get(refreshButton).onClick = null;
        UIEventListener.Get(addChallengeCountButton).onClick = null;
        UIEventListener.Get(athleticsReport).onClick = null;

        UIEventListener.Remove(ReturnButton);
        UIEventListener.Remove(storeButton);
        UIEventListener.Remove(refreshButton);
        UIEventListener.Remove(addChallengeCountButton);
        UIEventListener.Remove(athleticsReport);

        ReturnButton = null;
        storeButton = null;
        refreshButton = null;
        addChallengeCountButton = null;
        athleticsReport = null;
    }

    /// <summary>
    /// Nulls Instance so the static accessor stops returning this destroyed window.
    /// </summary>
    private void ClearReference()
    {
        Array.Clear(AthleticsItemArray, 0, AthleticsItemArray.Length);
        AthleticsItemArray = null;
        CArenaMemberList.Clear();
        CArenaMemberList = null;
        Instance = null;
    }

    /// <summary>
    /// ClearEvent runs before ClearReference; both run only when Unity destroys the window.
    /// </summary>
    private void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }

    #endregion


    /// <summary>
    /// Updates the challenge count after the base class refresh.
    /// </summary>
    public override void RefreshCount()
    {
        base.RefreshCount();
        ShowDareCount();
    }

    #endregion
}
