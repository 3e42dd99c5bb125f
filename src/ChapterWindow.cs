/*
 * Runs the chapter selection window for stage play: three chapter pages side by side, the stage
 * points of the shown chapter with their open or locked look, the chapter's star chests, and a
 * detail panel for one picked stage from which the player starts a battle or sweeps it. OnEnable
 * reads the last played chapter and point from CAccountData, lays out the pages in
 * UpdateChapterInfo, wires the buttons in BtnEvent and opens a chapter through ShowChapter and
 * OpenChapter. OnLoadChestsView then redraws the chests and calls showCanCombat to mark the stage
 * points. Picking a point in OnSelectMapPointEvent fills SelectMapPoint, selectScene,
 * selectSceneId and selectStartCount, and the start, sweep and Enter paths read them, so a point
 * must be picked before those run. Normal and Elite mode share this code through
 * CAccountData.ectypeType; in Elite mode the lowest reachable chapter index is 1, not 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChapterWindow : BaseWindow
{
    /// <summary>
    /// Set in Awake. Other windows and item icons reach this window through it, so it points at
    /// whichever ChapterWindow awoke last.
    /// </summary>
    public static ChapterWindow Instance { get; private set; }

    public GameObject BackBTN;
    public GameObject NextBTN;
    /// <summary>
    /// Its click goes straight to ChapterWindowDataManage.OnClickCloseBtn. BtnEvent assigns it and
    /// does nothing else here.
    /// </summary>
    public GameObject ClostBtn;
    /// <summary>
    /// Index 0 switches to Normal mode and index 1 to Elite mode. Awake reads a child named "Label"
    /// from both entries, so the array needs at least two buttons.
    /// </summary>
    public GameObject[] LevelTypeBtn;
    public UILabel ChapterName;
    public UISprite TitleBg;

    /// <summary>
    /// Scene info
    /// </summary>
    [Header("地图信息")]
    public GameObject MapInfoGameObject;
    public UILabel MapNameLabel;
    public UILabel MapInfoLabel;
    public UILabel SceneCombatValLabel;
    public UILabel SceneEnergyValLabel;
    public UILabel ScenePayerCountLabel;
    /// <summary>
    /// One row per star condition. Each row must have a child named DifficultyValLabel, which
    /// OnSelectMapPointEvent fills with a condition description.
    /// </summary>
    public UISprite[] MapInfoStarIconSpriteArray = new UISprite[3];
    /// <summary>
    /// setAwardIconPrefab fills these by reward index and only switches them on.
    /// OnCloseMapSceneViewButtonEvent switches all of them off again.
    /// </summary>
    public AwardIcon[] AwardIconPrefabArray = new AwardIcon[5];
    public GameObject StartGameButton;
    public GameObject m_Content;

    public GameObject combatSpecial;
    /// <summary>
    /// Index of the picked point inside the chapter's listMap. OnStartGameButtonEvent and Enter use
    /// it to find the point again and to send it to the server.
    /// </summary>
    private byte selectMapPointIndex = 0;
    private CChapterInfo.CMapPoint SelectMapPoint;
    private CChapterInfo.CMapPoint.CScene selectScene;
    /// <summary>
    /// Stars earned on the picked stage. Zero means the stage is not cleared yet: both sweep
    /// buttons refuse to run and the first-clear reward list is shown.
    /// </summary>
    private int selectStartCount = 0;
    private ushort selectSceneId;

    /// <summary>
    /// Three icons, one for each of the item ids 160, 161 and 162, filled by setAwardIconPrefab and
    /// UpdateExpCardInfo.
    /// </summary>
    public AwardIcon[] ExpIconPrefab = new AwardIcon[3];
    public UILabel[] ExpValLabel = new UILabel[3];

    //扫荡
    public readonly int sweepCount = 5;
    public GameObject wipe_desc;
    public GameObject wipe;
    public UILabel lbl_wipeCount;
    public UIGrid expGrid;

    /// <summary>
    /// Close MapSceneView Button
    /// </summary>
    public GameObject MapSceneViewCloseButton;

    public GameObject MapPointTransforms;
    public GameObject DifficultyRoot;
    private UILabel[] LevelTypeLabel = new UILabel[2];
    /// <summary>
    /// Both fields are refreshed by OnLoadChestsView for the chapter it loads: the chapter's star
    /// total and the stars the player holds in it.
    /// </summary>
    public int StarTotal = 0;
    public uint getCurrnetChapterStar = 0;

    //chestdesc
    public UISlider ChestsProgressSprite;
    public GameObject cloudEffect;
    public UISprite spt_image;
    public ChestsICon[] ChestsIConArray = new ChestsICon[3];

    public GameObject CanExp;
    public Dictionary<ushort, bool> CanExpDic = new Dictionary<ushort, bool>();
    private UILabel m_lbManySweep;
    private GameObject m_btnManySweep;
    private GameObject m_btnCommonSweep;
    private UILabel m_lbVipTip;
    private GameObject m_goLock;

    private GameObject m_EliteEcffect;

    public GameObject combat;
    public GameObject m_effectSpecial1;
    public GameObject m_effectSpecial2;
    /// <summary>
    /// Counts open special points that have no rating yet during one showCanCombat pass. The first
    /// one gets m_effectSpecial1 and each later one gets m_effectSpecial2.
    /// </summary>
    private int m_SpecialNum = 0;

    public UILabel MyCombatVal;
    private int n_PointIndex;
    /// <summary>
    /// Payment kind put into the sweep request. Every path sets it before it calls BattleSweep.
    /// </summary>
    private SweepType mytype;
    /// <summary>
    /// Scene configuration looked up by OnStartGameButtonEvent. Enter reads it after
    /// ComparisonForce calls back, so it must not be changed between those two calls.
    /// </summary>
    private CSceneData SceneTmp;

    /// <summary>
    /// Three chapter pages. UpdateChapterInfo places them; showCanCombat and ActiveMapPointByTask
    /// read page 0 when chapter 0 is shown and page 1 (the centre page) otherwise.
    /// </summary>
    public List<ChapterObject> _chapterObjList = new List<ChapterObject>();

    private void Awake()
    {
        // Instance is set before base.Awake runs, so code reached from the base class can already
        // find this window.
        Instance = this;
        base.Awake(false);

        Single<CCityManager>.Instance.MainRole.Stop();
        // These child lookups use fixed paths into the window prefab. If the prefab hierarchy
        // changes, the paths must change with it.
        m_lbVipTip = MGUtility.GetCompt<UILabel>(this.gameObject, "GameObject/MapViewRoot/UIStretch/Sprite1/combatO/lb_VipTip");
        m_lbVipTip.text = string.Empty;
        m_lbManySweep = MGUtility.GetCompt<UILabel>(this.gameObject, "GameObject/MapViewRoot/UIStretch/Sprite1/combatO/Label");
        m_btnCommonSweep = MGUtility.GetObj(this.gameObject, "GameObject/MapViewRoot/UIStretch/Sprite1/combatF");
        m_btnManySweep = MGUtility.GetObj(this.gameObject, "GameObject/MapViewRoot/UIStretch/Sprite1/combatO");
        m_goLock = MGUtility.GetObj(this.gameObject, "GameObject/Sprite/eliteButton/sp_Lock");
        buyCount = MGUtility.GetObj(this.gameObject, "GameObject/MapViewRoot/UIStretch/ScenePayerCountLabel/BuyCount");

        LevelTypeLabel[0] = LevelTypeBtn[0].transform.Find("Label").GetComponent<UILabel>();
        LevelTypeLabel[1] = LevelTypeBtn[1].transform.Find("Label").GetComponent<UILabel>();

        // Each lock sprite is the "Sprite" child of a sweep button. setWipeInfo and
        // setSpecialWipeInfo switch them on and off to show whether sweeping is open.
        OneSweepLock = MGUtility.GetObj(m_btnCommonSweep, "Sprite");
        TenSweepLock = MGUtility.GetObj(m_btnManySweep, "Sprite");
        // The multi-sweep label depends on the current mode. setWipeInfo sets the same label again
        // each time a stage is picked.
        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            m_lbManySweep.text = Language.Get("10860");
        }
        else
        {
            m_lbManySweep.text = Language.Get("10640");
        }
        // The buy button opens the top-up window for extra Elite plays of the picked scene.
        // setPlayerCount shows it only in Elite mode and only once every play is used.
        UIEventListener.Get(buyCount).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
            if (TopupWindow.Instance != null)
                TopupWindow.Instance.show(eBuyCountType.eBCT_Elite, selectSceneId);
        };
    }

    void OnEnable()
    {
        HomeWindow.Instance.InitMaskUI(-1);
        HomeWindow.Instance.RefreshPlayerInfo();
        // The subscription is removed in OnDisable. Each enable and disable therefore adds and
        // removes exactly one NoftUI handler.
        EventManage.Instance.EventHandler += NoftUI;

        byte chapter;
        byte index;
        // The last played chapter becomes the working ChapterID before UpdateChapterInfo reads it.
        Single<CAccountData>.Instance.GetLastPlayChapterPoint(out chapter, out index);
        ChapterWindowDataManage.Instance.ChapterID = chapter;
        n_PointIndex = index;
        // The lock icon on the elite button stays visible until IsChaoterStar(1) is true.
        m_goLock.SetActive(!Single<CAccountData>.Instance.IsChaoterStar(1));
        CChapterInfo info = ChapterWindowDataManage.Instance.GetChapterData(chapter);
        // If the chapter has no configuration, the method returns here, so the buttons are not
        // wired and no chapter is opened for this enable.
        if (info == null)
            return;
        // The Elite button is drawn black when Elite mode is still closed for the player, either
        // by the chapter-1 star check or by the chapter's elite level.
        if (!Single<CAccountData>.Instance.IsChaoterStar(1) || Single<CAccountData>.Instance.m_ucLevel < info.usElitelevel)
        {
            LevelTypeBtn[1].GetComponent<UISprite>().color = Color.black;
        }
        UpdateChapterInfo();
        BtnEvent();
        ShowChapter();
    }

    /// <summary>
    /// Every handler is assigned with =, not +=, so calling this on each OnEnable replaces the
    /// handlers and never stacks them.
    /// </summary>
    void BtnEvent()
    {
        UIEventListener.Get(BackBTN).onClick = OnClickBackBtn;
        UIEventListener.Get(NextBTN).onClick = OnClickNextBtn;
        UIEventListener.Get(ClostBtn).onClick = go => ChapterWindowDataManage.Instance.OnClickCloseBtn();
        for (int i = 0; i < LevelTypeBtn.Length; i++)
        {
            // The loop index is copied so that each lambda keeps its own button index instead of
            // sharing the loop variable.
            int tmp = i;
            UIEventListener.Get(LevelTypeBtn[i]).onClick = (GameObject go) =>
            {
                LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
                // Clicking the mode that is already active does nothing. Otherwise the mode
                // changes and ShowChapter checks it, and ShowChapter may switch it back to Normal
                // if Elite is still closed.
                if (tmp == 0)
                {
                    if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
                        return;
                    LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
                    Single<CAccountData>.Instance.ectypeType = EctypeType.Normal;
                    ShowChapter();
                }
                else if (tmp == 1)
                {
                    if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
                        return;
                    LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
                    Single<CAccountData>.Instance.ectypeType = EctypeType.Elite;
                    ShowChapter();
                }
            };
        }

        UIEventListener.Get(MapSceneViewCloseButton).onClick = OnCloseMapSceneViewButtonEvent;
        UIEventListener.Get(StartGameButton).onClick = go =>
        {
            // A point must be picked and must have a scene for the current mode. The energy check
            // below then sends the player to the energy screen before OnStartGameButtonEvent runs
            // its own checks.
            if (SelectMapPoint == null || !SelectMapPoint.sceneInfo.ContainsKey(Single<CAccountData>.Instance.ectypeType))
            {
                Debug.LogError("ectype error");
                return;
            }
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (Single<CAccountData>.Instance.m_usActivityValue < SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].usActivity)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Energy;
                return;
            }
            OnStartGameButtonEvent(null);
        };
        // Multi-sweep needs at least one star, a VIP level of at least SweepManyVIPLv and a player
        // level of at least 20, the same gate setWipeInfo uses for the lock sprite.
        UIEventListener.Get(m_btnManySweep).onClick = go =>
        {
            if (selectStartCount == 0)
            {
                MGUtility.Message(Language.Get(10968)); //需达到三星评价
                return;
            }
            if (Single<CAccountData>.Instance.m_ucVIPLevel < GameGlobal.SweepManyVIPLv || Single<CAccountData>.Instance.m_ucLevel < 20)
            {
                MGUtility.Message(string.Format(Language.Get("20162"), GameGlobal.SweepManyVIPLv, 20));
                return;
            }
            // The stock check applies only when the player holds the card item chosen in
            // CanCatdExp. Normal mode needs at least sweepCount of it (5); Elite mode compares it
            // with the plays already used.
            if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
            {
                if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey(ChapterWindowDataManage.Instance.CanCatdExp))
                {
                    if (Single<CAccountData>.Instance.m_ItemMap[ChapterWindowDataManage.Instance.CanCatdExp] < sweepCount)
                    {
                        MGUtility.Message(Language.Get(10970));
                        return;
                    }
                }
            }
            else
            {
                int useCount = Single<CAccountData>.Instance.GetEctypePlayCount(SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].usID, false);
                if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey(ChapterWindowDataManage.Instance.CanCatdExp))
                {
                    if (Single<CAccountData>.Instance.m_ItemMap[ChapterWindowDataManage.Instance.CanCatdExp] < useCount)
                    {
                        MGUtility.Message(Language.Get(10970));
                        return;
                    }
                }
            }
            mytype = SweepType.Ticket;

            // Normal mode asks for sweepCount runs. Elite mode asks for the plays left, for
            // example btCount 3 with 1 used gives 2. BattleSweep then clamps the count again.
            if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
                BattleSweep(sweepCount);
            else
            {
                int playCount = Single<CAccountData>.Instance.GetEctypePlayCount(SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].usID, false);
                BattleSweep(SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].btCount - playCount);
            }
        };
        UIEventListener.Get(m_btnCommonSweep).onClick = go =>
        {
            if (selectStartCount == 0)
            {
                MGUtility.Message(Language.Get(10238));
                return;
            }
            //扫荡卷
            if (selectStartCount < 3 && selectStartCount > 0 && Single<CAccountData>.Instance.m_ucVIPLevel < GameGlobal.SweepOneStarVIPLv)
            {

                ShowSweepChose(SweepType.none);
            }
            else
            {
                mytype = SweepType.Ticket;
                BattleSweep(1);
            }
        };
    }
    /// <summary>
    /// Checks the mode and the level against the last played chapter, may move on to the next
    /// chapter, then opens the chapter through OpenChapter.
    /// </summary>
    public void ShowChapter()
    {
        byte chapter;
        byte index;
        Single<CAccountData>.Instance.GetLastPlayChapterPoint(out chapter, out index);
        CChapterInfo cdata = ChapterWindowDataManage.Instance.GetChapterData(chapter);
        if (cdata == null)
        {
            Debug.LogError("cdata == null");
            return;
        }
        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            // If the first chapter's star check fails, Elite mode is refused: a message is shown,
            // the mode falls back to Normal, and the method returns without opening a chapter.
            if (!Single<CAccountData>.Instance.IsChaoterStar(1))
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(10719, 1));
                Single<CAccountData>.Instance.ectypeType = EctypeType.Normal;
                return;
            }
        }
        // The required level is usElitelevel in Elite mode and uslevel in Normal mode. If the
        // player's level is too low, Elite mode also falls back to Normal.
        if (Single<CAccountData>.Instance.m_ucLevel < (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite ? cdata.usElitelevel : cdata.uslevel))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(10972, (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite ? cdata.usElitelevel : cdata.uslevel) + ""));
            if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
                Single<CAccountData>.Instance.ectypeType = EctypeType.Normal;
            return;
        }
        int count = Single<GameConfig>.Instance.m_CChapterInfos.Count;
        // StarTotal/3 is the number of points in the chapter, at three stars each. With StarTotal
        // 30, a last point of 10 means the chapter is finished, so the next chapter opens if one
        // exists and the player meets its uslevel.
        if (index == cdata.StarTotal / 3 && chapter < count - 1)
        {
            cdata = Single<GameConfig>.Instance.GetChapterInfo((byte)(++chapter));
            if (cdata == null)
            {
                if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
                    Single<CAccountData>.Instance.ectypeType = EctypeType.Normal;
                return;
            }
            if (Single<CAccountData>.Instance.m_ucLevel < cdata.uslevel)
                chapter--;
        }
        // The dungeon menu flag is cleared first, so later openings take the computed chapter
        // rather than m_ChapterIndex.
        if (Single<CUIManager>.Instance.OpenHomeMenuID == (int)eHomeMenuID.eHMID_Dungeon)
        {
            Single<CUIManager>.Instance.OpenHomeMenuID = 0;
            OpenChapter(Single<CAccountData>.Instance.m_ChapterIndex);
            //打开关卡界面 直接定位到最远的关卡
        }
        else
        {
            ChapterWindowDataManage.Instance.ChapterID = chapter;
            OpenChapter(chapter);
        }

    }
    void UpdateChapterInfo()
    {
        int index = ChapterWindowDataManage.Instance.ChapterID;

        //章节场景
        ChapterWindowDataManage.Instance.ChapterID = index;
        // The page spacing is width squared divided by height. For example, 1920 by 1080 gives
        // 3413, which puts the side pages well off screen.
        int width = (int)(Screen.width * 1.0f / Screen.height * Screen.width);
        // For chapter 0 the pages sit at centre, right and left and show chapters 0, 1 and 2. For
        // later chapters they sit at left, centre and right and show index-1, index and index+1.
        if (index == 0)
        {

            _chapterObjList[0].transform.localPosition = new Vector3(0, 0, 0);
            _chapterObjList[1].transform.localPosition = new Vector3(width, 0, 0);
            _chapterObjList[2].transform.localPosition = new Vector3(-width, 0, 0);
            for (int i = 0; i < 3; i++)
            {
                _chapterObjList[i].SetInfo(index + i);
            }
        }
        else if (index > 0)
        {
            _chapterObjList[0].transform.localPosition = new Vector3(-width, 0, 0);
            _chapterObjList[1].transform.localPosition = new Vector3(0, 0, 0);
            _chapterObjList[2].transform.localPosition = new Vector3(width, 0, 0);
            _chapterObjList[0].SetInfo(index - 1);
            _chapterObjList[1].SetInfo(index);
            // The third page is filled only while index is below the chapter count.
            if (index < Single<GameConfig>.Instance.m_CChapterInfos.Count)
                _chapterObjList[2].SetInfo(index + 1);
        }
        // OnLoadChestsView also sets ChapterName from the chapter config. The GetChapterName text
        // written after it is the one that stays.
        OnLoadChestsView(index);

        ChapterName.text = ChapterWindowDataManage.Instance.GetChapterName(index);

    }
    /// <summary>
    /// Moves one chapter back, clamped at 1 in Elite mode and at 0 in Normal mode. It checks the
    /// level, updates the arrow buttons and writes the new ChapterID last.
    /// </summary>
    void OnClickBackBtn(GameObject go)
    {
        int index = ChapterWindowDataManage.Instance.ChapterID;
        index--;
        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            if (index < 1)
                index = 1;
        }
        else if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
            if (index < 0)
                index = 0;
        CChapterInfo cdata = Single<GameConfig>.Instance.GetChapterInfo(index);
        if (cdata == null)
        {
            Debug.LogError(" chapter info is null " + index);
            return;
        }
        if (Single<CAccountData>.Instance.m_ucLevel < (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite ? cdata.usElitelevel : cdata.uslevel))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1422, (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite ? cdata.usElitelevel : cdata.uslevel) + ""));
            return;
        }
        LevelMusicManager.instance.PlayMusic(9, false, MusicTag.button);
        // Turning the title off and on again runs its components' disable and enable steps, which
        // replays whatever they do when enabled.
        TitleBg.gameObject.SetActive(false);
        TitleBg.gameObject.SetActive(true);

        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            // The back arrow is hidden on the first chapter of the current mode, and the next
            // arrow is hidden on the last configured chapter.
            BackBTN.SetActive(index == 1 ? false : true);
        }
        else if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
            BackBTN.SetActive(index == 0 ? false : true);

        NextBTN.SetActive(index == Single<GameConfig>.Instance.m_CChapterInfos.Count - 1 ? false : true);
        ChapterWindowDataManage.Instance.ChapterID = index;
    }
    void OnClickNextBtn(GameObject go)
    {
        int index = ChapterWindowDataManage.Instance.ChapterID;
        byte chapter;
        byte point;
        Single<CAccountData>.Instance.GetLastPlayChapterPoint(out chapter, out point);
        CChapterInfo da = Single<GameConfig>.Instance.GetChapterInfo(chapter);
        // The player can only move forward from a chapter already reached. On the last played
        // chapter, the point must have reached StarTotal/3; for example, point 7 of 10 is refused.
        if (chapter < index)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(Language.Get("1427"));
            return;
        }
        if (chapter == index && point < da.StarTotal / 3)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(Language.Get("1427"));
            return;
        }
        index++;
        // The index is clamped to the last configured chapter, so pressing next on the last
        // chapter keeps it.
        if (index > Single<GameConfig>.Instance.m_CChapterInfos.Count - 1)
            index = Single<GameConfig>.Instance.m_CChapterInfos.Count - 1;

        CChapterInfo cdata = Single<GameConfig>.Instance.GetChapterInfo(index);
        if (cdata == null)
        {
            Debug.LogError(" chapter info is null " + index);
            return;
        }
        if (Single<CAccountData>.Instance.m_ucLevel < (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite ? cdata.usElitelevel : cdata.uslevel))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                // At or above the chapter window's unlock level, a confirm dialog is shown and
                // NetTips closes it. Below that level, only a short popup is shown.
                if (Single<CAccountData>.Instance.m_ucLevel >= Single<GameConfig>.Instance.GetLockLevel((int)eUIState.eUI_Chapter))
                {
                    MessageWindow.Instance.Show(Language.Get("20011"), string.Format(Language.Get("20067"), (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite ? cdata.usElitelevel : cdata.uslevel), Language.Get("20068")), eMessageButtonType.eConfirmButton);
                    MessageWindow.Instance.OnConfirmEvent = NetTips;
                }
                else
                {
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1422, (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite ? cdata.usElitelevel : cdata.uslevel) + ""));
                }

            }
            return;
        }
        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            // In Elite mode, the star check runs on the target chapter index, after the increment.
            if (!Single<CAccountData>.Instance.IsChaoterStar(index))
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(10719, index));
                return;
            }

        }
        LevelMusicManager.instance.PlayMusic(9, false, MusicTag.button);
        TitleBg.gameObject.SetActive(false);
        TitleBg.gameObject.SetActive(true);

        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            BackBTN.SetActive(index == 1 ? false : true);
        }
        else if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
            BackBTN.SetActive(index == 0 ? false : true);
        NextBTN.SetActive(index == Single<GameConfig>.Instance.m_CChapterInfos.Count - 1 ? false : true);
        ChapterWindowDataManage.Instance.ChapterID = index;
    }

    #region 动态加载事件回调

    //动态加载完成的事件回调
    public void NoftUI(params object[] args)
    {
        // Only the "UpdateChapter" event is acted on; every other first argument is ignored.
        // args[0] must not be null because ToString is called on it.
        string str_0 = args[0].ToString();
        switch (str_0)
        {
            case "UpdateChapter":
                UpdateChapterInfo();
                // showCanCombat already runs inside OnLoadChestsView. This second call marks the
                // points again for the same ChapterID.
                showCanCombat(ChapterWindowDataManage.Instance.ChapterID);
                break;
        }
    }

    public void OnSelectMapPointEvent(MapPointICon mapIcon)
    {
        // A point above the player's level only shows a message and leaves the current selection
        // unchanged.
        if (Single<CAccountData>.Instance.m_ucLevel < mapIcon.mapPointInfo.btLevel)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1423, mapIcon.mapPointInfo.btLevel.ToString()));
            return;
        }
        // The content is hidden here and shown again by DelayShow further down in this same call.
        m_Content.SetActive(false);
        MapInfoGameObject.SetActive(true);
        SelectMapPoint = mapIcon.mapPointInfo;

        selectMapPointIndex = mapIcon.MapPointIndex;
        MapNameLabel.text = StringX.GetStringX(mapIcon.mapPointInfo.Name);

        selectStartCount = mapIcon.StarCount;

        // The conditions are looked up by the scene id of the current mode. The point must
        // therefore have a scene entry for that mode.
        List<StarConditionBase> starConditionList = Single<StarConditionController>.Instance.GetList(Single<GameConfig>.Instance.GetStarConditionDic(SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].usID));
        // The star labels show three conditions. With fewer, only the labels that have one are
        // filled.
        if (starConditionList.Count < MapInfoStarIconSpriteArray.Length)
        {
            Debug.LogError("参数少于3个");
        }
        for (int i = 0; i < MapInfoStarIconSpriteArray.Length && i < starConditionList.Count; i++)
        {
            MapInfoStarIconSpriteArray[i].transform.Find("DifficultyValLabel").GetComponent<UILabel>().text = starConditionList[i].GetDesc();
        }

        // The card marks that SetChapterCard may have set are cleared, so no card starts out
        // chosen for the new stage.
        for (int i = 0; i < 3; i++)
        {
            ExpIconPrefab[i].canItem = false;
            ExpIconPrefab[i].CanItemObj.SetActive(false);
        }
        // IsSelectFirst is true only for an unstarred stage whose scene id is 10001. IsFirstGame
        // is true for any unstarred stage.
        Single<CAccountData>.Instance.IsSelectFirst = (selectStartCount == 0 && SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].usID == 10001 ? true : false);
        Single<CAccountData>.Instance.IsFirstGame = (selectStartCount == 0);
        // The chosen card id is reset to 0, and the CanExp marker is moved to x 10000, which is
        // off screen.
        ChapterWindowDataManage.Instance.CanCatdExp = 0;
        CanExp.transform.localPosition = new Vector3(10000, 0, 0);
        if (isFinish)
        {
            return;
        }

        // OnLoadSelectMapViewInfo sets selectScene and selectSceneId, and the special-point branch
        // below reads both, so it must run first.
        OnLoadSelectMapViewInfo();
        isFinish = false;
        // The special badge is shown for special points, except the point whose Index is -1.
        combatSpecial.gameObject.SetActive(mapIcon.mapPointInfo.bSpecial && !(mapIcon.mapPointInfo.Index == -1));
        DelayShow();
        MyCombatVal.text = Single<CAccountData>.Instance.m_uiBattleValue.ToString();
        // For special points the star count is read again from GetEctypeEvaluateMap. Unstarred
        // stages show the first-clear rewards and starred stages show the sweep rewards.
        if (mapIcon.mapPointInfo.bSpecial)
        {
            selectStartCount = Single<CAccountData>.Instance.GetEctypeEvaluateMap(selectSceneId);
            setSpecialWipeInfo(selectStartCount);
            if (selectStartCount == 0)
            {
                setAwardIconPrefab(selectScene.Rewards, true);
            }
            else
            {
                setAwardIconPrefab(selectScene.SweepRewards, false);
            }
        }
        else
        {
            OnLoadSelectSceneReward(selectScene);
        }
    }

    /// <summary>
    /// Only shows the content. The params argument lets it be used as a delayed callback, but here
    /// it is called directly.
    /// </summary>
    private void DelayShow(params object[] obj)
    {
        m_Content.SetActive(true);
    }



    public void RefreshCount()
    {
        // Calls SubEctypePlayCount for the picked scene, reads the used count back and redraws the
        // play counter. A point must already be picked.
        Single<CAccountData>.Instance.SubEctypePlayCount(SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].usID);
        int useCount = Single<CAccountData>.Instance.GetEctypePlayCount(SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].usID, false);
        Debug.Log(useCount);
        setPlayerCount(useCount);
    }

    /// <summary>
    /// 加载地图界面数据
    /// </summary>
    private void OnLoadSelectMapViewInfo()
    {
        // The energy label is later parsed with int.Parse in OnStartGameButtonEvent, so it must
        // always hold the plain number written here.
        int useCount = Single<CAccountData>.Instance.GetEctypePlayCount(SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].usID, false);

        setPlayerCount(useCount);
        SceneEnergyValLabel.text = SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].usActivity.ToString();
        SceneCombatValLabel.text = SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].uiForce.ToString();
        // The energy cost is hidden when the stage costs 0 energy.
        SceneEnergyValLabel.gameObject.SetActive(!(SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].usActivity == 0));
        selectSceneId = SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].usID;
        selectScene = SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType];

        // The picked scene is also handed to CSceneManager so it can be read outside this window.
        Single<CSceneManager>.Instance.selectScene = selectScene;
        MapInfoLabel.text = StringX.GetStringX(SelectMapPoint.SceneText);
        LoadLocalRewardArray(SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType]);
    }




    public void setPlayerCount(int useCount)
    {
        // The label shows plays left over plays total. For example, btCount 5 with 2 used gives
        // "[9DFF00]3[9DFF00]/5"; when none are left, the first number takes the [ef0000] tag
        // instead.
        ScenePayerCountLabel.text = ((SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].btCount == useCount) ? "[ef0000]" : "[9DFF00]")
                                       + (SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].btCount - useCount).ToString() + "[9DFF00]/" + (SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].btCount).ToString();
        // The buy button is always hidden in Normal mode. In Elite mode it appears only when every
        // play is used.
        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
        {
            buyCount.SetActive(false);
        }
        else
        {
            buyCount.gameObject.SetActive(SelectMapPoint.sceneInfo[Single<CAccountData>.Instance.ectypeType].btCount == useCount);
        }
    }


    /// <summary>
    /// 加载客户端随机奖励物品数组
    /// </summary>
    private void LoadLocalRewardArray(CChapterInfo.CMapPoint.CScene sceneData)
    {
        if (Single<CUIManager>.Instance.LocalRewardArray != null)
        {
            Single<CUIManager>.Instance.LocalRewardArray = null;
        }
        else
        {
            Single<CUIManager>.Instance.LocalRewardArray = null;
        }
        // The array always has at least one slot. Slot 0 holds the random reward ID; slots 1 to
        // Rewards.Count-1 each get an index from Random.Range(0, n-1), whose int form leaves out
        // the upper bound, so with a list of 4 each value is 0 to 2.
        Single<CUIManager>.Instance.LocalRewardArray = new ushort[Mathf.Max(1, sceneData.Rewards.Count)];
        if (Single<GameConfig>.Instance.m_RandRewardDic.ContainsKey(sceneData.usClientRand))
        {
            SRandReward rewardDict = Single<GameConfig>.Instance.m_RandRewardDic[sceneData.usClientRand];
            Single<CUIManager>.Instance.LocalRewardArray[0] = rewardDict.ID;
            for (int i = 1; i < sceneData.Rewards.Count; i++)
            {
                int index = UnityEngine.Random.Range(0, rewardDict.RandRewardList.Count - 1);
                Single<CUIManager>.Instance.LocalRewardArray[i] = (ushort)index;
            }
        }
        else
        {
            // When the random reward id is missing, the array is left as newly created, holding
            // only zeros.
            Debug.LogError(" RandPacket Data Load Error Id " + sceneData.usClientRand);
            return;
        }
    }

    //special
    private void setSpecialWipeInfo(int startCount)
    {
        // Three stars make combatSpecial clickable and hide the multi-sweep lock; fewer stars
        // disable its collider and show the lock. In both cases, wipe_desc stays hidden for the
        // point whose Index is -1.
        if (startCount == 3)
        {
            wipe_desc.GetComponent<UILabel>().text = Language.Get("NO_NEED_SWEEP_TICKET");
            wipe_desc.SetActive(!(SelectMapPoint.Index == -1));
            wipe.SetActive(false);
            combatSpecial.GetComponent<UISprite>().spriteName = "anniu05";
            combatSpecial.GetComponent<BoxCollider>().enabled = true;
            TenSweepLock.SetActive(false);
            getWipeCount();
        }
        else
        {
            wipe_desc.GetComponent<UILabel>().text = Language.Get("THREE_STAR_OPEN_SWEEP");
            wipe_desc.SetActive(!(SelectMapPoint.Index == -1));
            wipe.SetActive(false);
            combatSpecial.GetComponent<BoxCollider>().enabled = false;
            TenSweepLock.SetActive(true);
            getWipeCount();
        }
    }

    /// <summary>
    /// 加载地图界面宝箱奖励
    /// </summary>
    private void setAwardIconPrefab(List<SItemCountInfo> Rewards, bool isFirst = false)
    {
        // One icon is filled per reward, by position. A reward whose item is missing is skipped,
        // and its icon keeps whatever it showed before.
        for (int i = 0; i < Rewards.Count; i++)
        {
            CItem iteminfo = Single<GameConfig>.Instance.GetItemInfo(Rewards[i].usItemId);
            if (iteminfo == null)
            {
                Debug.LogError(" Item not Find ID: " + Rewards[i]);
                continue;
            }
            AwardIconPrefabArray[i].gameObject.SetActive(true);
            AwardIconPrefabArray[i].InitICon(iteminfo, false, isFirst, Rewards[i].usCount, null);
        }
        for (int i = 0; i < 3; i++)
        {
            CItem iteminfo = Single<GameConfig>.Instance.GetItemInfo((ushort)(160 + i));
            if (iteminfo == null)
            {
                Debug.LogError(" Item not Find ID: " + (ushort)(160 + i));
                continue;
            }
            // The bonus shown is usGetActivityValue minus 100, as a percent. For example, a value
            // of 150 shows "+50%".
            ExpValLabel[i].text = Language.Get(10183) + "[b2ff00]+" + (iteminfo.usGetActivityValue - 100u) + "%";
            ExpIconPrefab[i].gameObject.SetActive(true);
            // A card icon shows its count in colour only when the player holds more than 0 of it;
            // otherwise it is greyed with a count of 0.
            if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey((ushort)(160 + i)))
            {
                if (Single<CAccountData>.Instance.m_ItemMap[(ushort)(160 + i)] > 0)
                {
                    ColorEffect.changeGrey(ExpIconPrefab[i].AwardIconSprite, false);
                    ExpIconPrefab[i].InitICon(iteminfo, false, false, (uint)Single<CAccountData>.Instance.m_ItemMap[(ushort)(160 + i)], null);
                }
                else
                {
                    ColorEffect.changeGrey(ExpIconPrefab[i].AwardIconSprite, true);
                    ExpIconPrefab[i].InitICon(iteminfo, false, false, 0, null);
                }
            }
            else
            {
                ColorEffect.changeGrey(ExpIconPrefab[i].AwardIconSprite, true);
                ExpIconPrefab[i].InitICon(iteminfo, false, false, 0, null);
            }

        }
    }
    /// <summary>
    /// Refreshes the three card icons after the item counts change. It stops at the first item id
    /// missing from the config, so the icons after it are not refreshed.
    /// </summary>
    public void UpdateExpCardInfo()
    {
        for (int i = 0; i < ExpIconPrefab.Length; i++)
        {
            CItem iteminfo = Single<GameConfig>.Instance.GetItemInfo((ushort)(160 + i));
            if (iteminfo == null)
            {
                Debug.LogError(" Item not Find ID: " + i);
                return;
            }
            if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey(iteminfo.uiID))
            {
                ExpIconPrefab[i].InitICon(iteminfo, false, false, (uint)Single<CAccountData>.Instance.m_ItemMap[iteminfo.uiID], null);
                // A count of 0 or less is drawn again as 0.
                if (Single<CAccountData>.Instance.m_ItemMap[iteminfo.uiID] <= 0)
                {
                    ExpIconPrefab[i].InitICon(iteminfo, false, false, 0, null);
                }
            }
            else
            {
                ExpIconPrefab[i].InitICon(iteminfo, false, false, 0, null);
            }
            ExpIconPrefab[i].UpdateItemInfo(iteminfo);
        }
    }

    /// <summary>
    /// Marks only the icon whose m_ItemInfo equals item under ==, and clears the mark on every
    /// other icon, so at most the matching icons stay marked.
    /// </summary>
    public void SetChapterCard(CItem item)
    {
        for (var i = 0; i < ExpIconPrefab.Length; i++)
        {
            ExpIconPrefab[i].canItem = false;
            ExpIconPrefab[i].CanItemObj.SetActive(false);
            if (ExpIconPrefab[i].m_ItemInfo == item)
            {
                ExpIconPrefab[i].canItem = true;
                ExpIconPrefab[i].CanItemObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 加载选择的地图场景的信息
    /// </summary>
    /// <param name="scene"></param>
    private void OnLoadSelectSceneReward(CChapterInfo.CMapPoint.CScene scene)
    {
        // An unstarred stage gets its first-clear Rewards with isFirst set. A starred stage gets
        // SweepRewards.
        setWipeInfo(selectStartCount);
        if (selectStartCount == 0)
        {
            setAwardIconPrefab(scene.Rewards, true);
        }
        else
        {
            setAwardIconPrefab(scene.SweepRewards, false);
        }
    }

    public void getWipeCount()
    {
        // Shows the stock of item 102, the same stock BattleSweep checks for ticket sweeps.
        lbl_wipeCount.text = Single<CAccountData>.Instance.ItemCount(102).ToString(); //扫荡券
    }

    private void setWipeInfo(int startCount)
    {
        // With no stars, both lock sprites are shown. With stars, the single sweep is unlocked,
        // and the multi-sweep is unlocked only for VIP level at least SweepManyVIPLv and player
        // level at least 20, matching the click check.
        if (startCount == 0)
        {
            if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
            {
                m_lbManySweep.text = Language.Get("10860");
            }
            else
            {
                m_lbManySweep.text = Language.Get("10640");
            }
            OneSweepLock.SetActive(true);
            TenSweepLock.SetActive(true);
            wipe_desc.SetActive(false);
            wipe.SetActive(true);
            getWipeCount();
        }
        else
        {
            wipe_desc.SetActive(false);
            wipe.SetActive(true);
            getWipeCount();
            if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
            {
                m_lbManySweep.text = Language.Get("10860");
            }
            else
            {
                m_lbManySweep.text = Language.Get("10640");
            }
            m_btnManySweep.SetActive(true);
            OneSweepLock.SetActive(false);
            m_btnCommonSweep.GetComponent<UISprite>().spriteName = "anniu06";
            if (Single<CAccountData>.Instance.m_ucVIPLevel < GameGlobal.SweepManyVIPLv || Single<CAccountData>.Instance.m_ucLevel < 20)
            {
                TenSweepLock.SetActive(true);
                m_lbVipTip.gameObject.SetActive(true);
            }
            else
            {
                TenSweepLock.SetActive(false);
                m_btnManySweep.GetComponent<UISprite>().spriteName = "anniu05";
                m_lbVipTip.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// 关闭地图场景界面 点击
    /// </summary>
    /// <param name="obj"></param>
    private void OnCloseMapSceneViewButtonEvent(GameObject obj)
    {
        // All reward icons are switched off here, because setAwardIconPrefab only switches icons
        // on and would otherwise leave icons from the last stage visible.
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        for (int i = 0; i < AwardIconPrefabArray.Length; i++)
        {
            AwardIconPrefabArray[i].gameObject.SetActive(false);
        }
        MapInfoGameObject.SetActive(false);
    }

    /// <summary>
    /// 开始游戏按钮点击
    /// </summary>
    /// <param name="obj"></param>
    public override void OnStartGameButtonEvent(GameObject obj)
    {
        // Runs checks in order: scene config, plays left, energy, chapter config, stage level, the
        // point's open condition (enforced only in Normal mode) and the Elite chapter stars. The
        // last step is ComparisonForce, which receives Enter as its callback.
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        SceneTmp = Single<GameConfig>.Instance.GetSceneInfo(selectSceneId);
        if (SceneTmp == null)
        {
            Debug.LogError(" Task Local Config Error, Can't find EctypeData Data, EctypeModleID:" + selectSceneId);
            return;
        }

        // The gold value is written into the config object that GetSceneInfo returned, so Enter
        // and PrepairEctypeData see the gold from the picked stage.
        SceneTmp.uiEctypeGold = selectScene.uiGetGold;      // 关卡金币从界面数据读取

        int useCount = Single<CAccountData>.Instance.GetEctypePlayCount(selectScene.usID, false);
        if (useCount >= selectScene.btCount)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1425));
            return;
        }
        // The required energy comes from the label text that OnLoadSelectMapViewInfo set from
        // usActivity. Too little energy opens the energy top-up instead.
        if (Single<CAccountData>.Instance.m_usActivityValue < int.Parse(SceneEnergyValLabel.text))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
            if (TopupWindow.Instance != null)
                TopupWindow.Instance.show(eBuyCountType.eBCT_Activity, 0);
            return;
        }

        CChapterInfo chapterInfo = Single<GameConfig>.Instance.GetChapterInfo(ChapterWindowDataManage.Instance.ChapterID);
        if (chapterInfo == null) return;
        // The point is looked up again by selectMapPointIndex in the chapter named by ChapterID,
        // so ChapterID must still be the chapter the point was picked in.
        CChapterInfo.CMapPoint mapPoint = chapterInfo.listMap[selectMapPointIndex];
        if (Single<CAccountData>.Instance.m_ucLevel < selectScene.btLevel)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1426));
            return;
        }
        if (mapPoint.OpenCondition != null)
        {
            if (!Single<CAccountData>.Instance.IsChapterStarOn(mapPoint.OpenCondition.btChapterID, mapPoint.OpenCondition.btStarIndex))
            {
                if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                    if (MessageWindow.Instance != null)
                        MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1427));
                    return;
                }
            }
        }

        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            if (!Single<CAccountData>.Instance.IsChaoterStar(ChapterWindowDataManage.Instance.ChapterID))
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(10719, ChapterWindowDataManage.Instance.ChapterID));
                return;
            }
        }
        Single<GameConfig>.Instance.ComparisonForce(selectSceneId, selectScene.uiForce, Enter);
    }

    private void Enter()
    {
        // Records the scene and chapter indices and prepares the scene change before sending the
        // request. The packet carries a u8 chapter, a u8 point, a u16 scene id and a u16 card
        // item.
        Single<CAccountData>.Instance.m_PointIndex = selectSceneId;
        Single<CUIManager>.Instance.selectMapId = SceneTmp.usID;
        Single<CUIManager>.Instance.ShowLoadingWindow(false);

        Single<CCityManager>.Instance.Clear();

        Single<CSceneManager>.Instance.PrepairEctypeData(SceneTmp);
        Single<CSceneManager>.Instance.usGiftID = selectScene.usGiftID;

        Single<CMsgFactory>.Instance.m_bIsChangingScene = true;

        Single<CAccountData>.Instance.m_ChapterIndex = (byte)ChapterWindowDataManage.Instance.ChapterID;
        Single<CAccountData>.Instance.m_MapPointIndex = selectMapPointIndex;

        GameMain.Instance.ResetAngle();

        GameMain.Instance.changeSceneBackcolor(selectScene.uSceneColor);

        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_GT2M_REQ_MAIN_TASK);
        packet.PushU8((byte)ChapterWindowDataManage.Instance.ChapterID);
        packet.PushU8(selectMapPointIndex);
        packet.PushU16(selectSceneId);
        // The card id is sent only when the player holds more than 0 of it; otherwise 0 is sent.
        ushort tmp = 0;
        if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey(ChapterWindowDataManage.Instance.CanCatdExp))
        {
            if (Single<CAccountData>.Instance.m_ItemMap[ChapterWindowDataManage.Instance.CanCatdExp] > 0)
            {
                tmp = ChapterWindowDataManage.Instance.CanCatdExp;
            }
        }
        packet.PushU16(tmp);
        packet.SendMsgToServer(true, 10f, null);
    }

    #endregion

    //通过章节刷选出可以点击的关卡
    private void showCanCombat(int index)
    {
        // Splits the points of the shown page into normal and special points, then colours them
        // open or locked and places the marker effects on them.
        int count = 0;
        combat.SetActive(false);
        m_effectSpecial1.SetActive(false);
        m_effectSpecial2.SetActive(false);
        int cindex = ChapterWindowDataManage.Instance.ChapterID;
        byte chapter;
        byte indexstar;
        Single<CAccountData>.Instance.GetLastPlayChapterPoint(out chapter, out indexstar);
        byte lastChapter = chapter;
        chapter = (byte)cindex;
        // In Elite mode chapter 0 becomes chapter 1, and that value is written back to ChapterID.
        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite && chapter == 0)
        {
            chapter = (byte)1;
            cindex = 1;
        }
        ChapterWindowDataManage.Instance.ChapterID = cindex;

        count = cindex == 0 ? 0 : 1;
        List<MapPointICon> mapPoints = new List<MapPointICon>();
        List<MapPointICon> mappoint = new List<MapPointICon>();
        // Passing true also collects points on inactive objects.
        MapPointICon[] tmmp = _chapterObjList[count].GetComponentsInChildren<MapPointICon>(true);
        for (int i = 0; i < tmmp.Length; i++)
        {
            if (!tmmp[i].mapPointInfo.bSpecial)
            {
                mapPoints.Add(tmmp[i]);
            }
            else
            {
                mappoint.Add(tmmp[i]);
            }
        }
        bool isMove = false;
        CChapterInfo cdata = Single<GameConfig>.Instance.GetChapterInfo(cindex);
        if (cdata == null)
        {
            Debug.LogError(" chapter info is null " + index);
            return;
        }
        m_SpecialNum = 0;
        for (int j = 0; j < mappoint.Count; j++)
        {
            // A special point opens when the last played chapter lies beyond this one, or when the
            // last point is past btStarIndex/3. For example, btStarIndex 9 needs a last point of 4
            // or more. A locked point also loses its click handler.
            if (lastChapter > cindex)
            {
                mappoint[j].transform.GetComponent<UISprite>().color = Color.white;
                mappoint[j].isOpen = true;
                ColorEffect.changeTextureGrey(mappoint[j].animationUI.GetComponent<UITexture>(), false);
                ColorEffect.changeGrey(mappoint[j].m_bgIcon.GetComponent<UISprite>(), false);
            }
            else if (chapter == cindex && indexstar > mappoint[j].mapPointInfo.OpenCondition.btStarIndex / 3)
            {
                mappoint[j].transform.GetComponent<UISprite>().color = Color.white;
                mappoint[j].isOpen = true;
                ColorEffect.changeTextureGrey(mappoint[j].animationUI.GetComponent<UITexture>(), false);
                ColorEffect.changeGrey(mappoint[j].m_bgIcon.GetComponent<UISprite>(), false);
            }
            else
            {
                UIEventListener.Get(mappoint[j].gameObject).onClick = null;
                mappoint[j].isOpen = false;
                mappoint[j].transform.GetComponent<UISprite>().color = Color.black;
                ColorEffect.changeTextureGrey(mappoint[j].animationUI.GetComponent<UITexture>(), true);
                ColorEffect.changeGrey(mappoint[j].m_bgIcon.GetComponent<UISprite>(), true);
            }
            if (mappoint[j].isOpen)
            {
                // An open special point that has no rating, or a rating of 0, gets a special
                // marker.
                if (!Single<CAccountData>.Instance.m_EctypeEvaluateMap.ContainsKey(mappoint[j].mapPointInfo.sceneInfo[Single<CAccountData>.Instance.ectypeType].usID) || Single<CAccountData>.Instance.m_EctypeEvaluateMap[mappoint[j].mapPointInfo.sceneInfo[Single<CAccountData>.Instance.ectypeType].usID] == 0)
                {
                    m_SpecialNum += 1;
                    if (m_SpecialNum == 1)
                    {
                        setSelectCombat(mappoint[j], m_effectSpecial1);
                    }
                    else
                    {
                        setSelectCombat(mappoint[j], m_effectSpecial2);
                    }
                }
            }
        }


        for (int j = 0; j < mapPoints.Count; j++)
        {
            // A normal point opens in any of three cases: it lies beyond the first StarTotal/3
            // points and the chapter's stars exceed its btStarIndex; it is the first unstarred
            // point, which gets the combat marker; or it already has stars. Otherwise it is
            // locked.
            mapPoints[j].SetMapCompleteLevel(j);
            if (j > (cdata.StarTotal / 3 - 1) && chapter == cindex && Single<CAccountData>.Instance.GetChapterStarCount((byte)cindex) > mapPoints[j].mapPointInfo.OpenCondition.btStarIndex)
            {
                mapPoints[j].transform.GetComponent<UISprite>().color = Color.white;
                mapPoints[j].isOpen = true;
                ColorEffect.changeTextureGrey(mapPoints[j].animationUI.GetComponent<UITexture>(), false);
                ColorEffect.changeGrey(mapPoints[j].m_bgIcon.GetComponent<UISprite>(), false);
            }
            else if ((chapter == cindex && mapPoints[j].StarCount == 0 && !isMove) ||
                    (indexstar == cdata.StarTotal / 3 && mapPoints[j].StarCount == 0 && !isMove))//没有1关是开启拉  是后一个拉。还是当是已开地图。满3拉，最高关不手指
            {
                setSelectCombat(mapPoints[j], combat);
                mapPoints[j].isOpen = true;
                mapPoints[j].transform.GetComponent<UISprite>().color = Color.white;
                ColorEffect.changeTextureGrey(mapPoints[j].animationUI.GetComponent<UITexture>(), false);
                ColorEffect.changeGrey(mapPoints[j].m_bgIcon.GetComponent<UISprite>(), false);
                // The point whose Index is -1 does not set isMove. The combat marker is one object
                // that setSelectCombat re-parents, so the next unstarred point takes it over.
                if (mapPoints[j].mapPointInfo.Index != -1)
                    isMove = true;
            }
            else if (mapPoints[j].StarCount > 0)
            {
                mapPoints[j].transform.GetComponent<UISprite>().color = Color.white;
                mapPoints[j].isOpen = true;
                ColorEffect.changeTextureGrey(mapPoints[j].animationUI.GetComponent<UITexture>(), false);
                ColorEffect.changeGrey(mapPoints[j].m_bgIcon.GetComponent<UISprite>(), false);
            }
            else
            {
                UIEventListener.Get(mapPoints[j].gameObject).onClick = null;
                mapPoints[j].isOpen = false;
                mapPoints[j].transform.GetComponent<UISprite>().color = Color.black;
                ColorEffect.changeTextureGrey(mapPoints[j].animationUI.GetComponent<UITexture>(), true);
                ColorEffect.changeGrey(mapPoints[j].m_bgIcon.GetComponent<UISprite>(), true);
            }
        }
    }
    private void setSelectCombat(MapPointICon t, GameObject effect)
    {
        // The effect is re-parented under the point and placed 60 below it, shifted 2 to the right
        // when the head sprite is "ditu_icon01".
        effect.SetActive(true);
        effect.transform.parent = t.gameObject.transform;
        if (t.MapHeadSprite.spriteName == "ditu_icon01")
        {
            effect.transform.localPosition = new Vector3(2, -60, 0);
        }
        else
        {
            effect.transform.localPosition = new Vector3(0, -60, 0);
        }
    }

    #region 星级奖励
    //更新宝箱信息
    public void RefreshChests(byte tmp)
    {
        // Redraws the chests, and through OnLoadChestsView the point marks, for the chapter index
        // given.
        OnLoadChestsView(tmp);
    }

    private void OnLoadChestsView(int chapterIndex)
    {
        // The difficulty block is hidden for chapter 0. The chest list depends on the mode:
        // eliteChestList in Elite mode, ChestList in Normal mode.
        DifficultyRoot.gameObject.SetActive(0 != chapterIndex);
        CChapterInfo chapterInfo = Single<GameConfig>.Instance.GetChapterInfo(chapterIndex);
        List<SItemCountInfo> ChestList = null;
        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            BackBTN.SetActive(chapterIndex == 1 ? false : true);
            ChestList = chapterInfo.eliteChestList;
        }
        else if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
        {
            BackBTN.SetActive(chapterIndex == 0 ? false : true);
            ChestList = chapterInfo.ChestList;
        }
        ClearCacheChestsItem();
        #region 设置TITLE
        ChapterName.text = StringX.GetStringX(chapterInfo.name);
        StarTotal = chapterInfo.StarTotal;
        getCurrnetChapterStar = Single<CAccountData>.Instance.GetChapterStarCount((byte)chapterIndex);
        #endregion

        // For each chest: item id, name "dt_lj" plus its 1-based number, the stars it needs and
        // its status. With 12 stars and a chest that needs 15, the label reads
        // "[AB000D]12/[83F300]15".
        for (int i = 0; i < ChestList.Count; i++)
        {
            ChestsIConArray[i].gameObject.SetActive(true);
            ChestsIConArray[i].usAwardId = ChestList[i].usItemId;
            ChestsIConArray[i].name = "dt_lj" + (i + 1);
            ChestsIConArray[i].StarCount = (byte)ChestList[i].usCount;
            ChestsIConArray[i].index = i;
            ChestsIConArray[i].InitUI(Single<CAccountData>.Instance.GetChestStatus((byte)chapterIndex, (byte)i));
            uint curUint = Single<CAccountData>.Instance.GetChapterStarCount((byte)chapterIndex);
            ChestsIConArray[i].ChestsStarLabel.text = string.Format(@"{0}/{1}", (ChestList[i].usCount > curUint ? "[AB000D]" + curUint : "[83F300]" + curUint), "[83F300]" + ChestList[i].usCount);
            // The progress is stars divided by StarTotal, for example 12/30 = 0.4. Every pass of
            // the loop sets the same value.
            float rate = (float)(Single<CAccountData>.Instance.GetChapterStarCount((byte)chapterIndex) * 1.0f / chapterInfo.StarTotal);
            ChestsProgressSprite.value = rate;
        }
        showCanCombat(chapterIndex);
        // The red dots are cleared first, then set on a visible arrow whose neighbouring chapter
        // has a chest that can be opened.
        HomeWindow.Instance.ShowRedPoint(false, NextBTN, BackBTN);
        if (BackBTN.gameObject.activeSelf && pageRed(chapterIndex - 1))
        {
            if (HomeWindow.Instance != null)
                HomeWindow.Instance.ShowRedPoint(true, BackBTN);
        }
        if (NextBTN.gameObject.activeSelf && pageRed(chapterIndex + 1))
        {
            if (HomeWindow.Instance != null)
                HomeWindow.Instance.ShowRedPoint(true, NextBTN);
        }
    }

    private void ClearCacheChestsItem()
    {
        for (int i = 0, length = ChestsIConArray.Length; i < length; i++)
            ChestsIConArray[i].gameObject.SetActive(false);
    }

    private bool pageRed(int index)
    {
        // Returns true when any chest of that chapter in the current mode can be opened. An index
        // with no chapter config, such as -1 or one past the end, gives false.
        CChapterInfo chapterInfo = Single<GameConfig>.Instance.GetChapterInfo(index);
        if (chapterInfo == null)
            return false;
        List<SItemCountInfo> ChestList = null;
        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            ChestList = chapterInfo.eliteChestList;
        }
        else if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
        {
            ChestList = chapterInfo.ChestList;
        }

        for (int i = 0; i < ChestList.Count; i++)
        {
            if (Single<CAccountData>.Instance.GetChestStatus((byte)index, (byte)i) == eChestStatus.eCS_CanOpen)
            {
                return true;
            }
        }
        return false;
    }


    public void ActiveMapPointByTask(int ChapterIndex, int MapPointIndex)
    {
        int index = 0;
        int cindex = ChapterIndex;
        // Jumps to a chapter and picks one of its points. MapPointIndex indexes the page's
        // MapPointICon array, which holds normal and special points in hierarchy order, so it must
        // lie inside that array.
        ChapterWindowDataManage.Instance.ChapterID = ChapterIndex;
        int count = Single<GameConfig>.Instance.m_CChapterInfos.Count;
        OnLoadChestsView(ChapterIndex);

        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            BackBTN.SetActive(ChapterIndex == 1 ? false : true);
        }
        else if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
            BackBTN.SetActive(ChapterIndex == 0 ? false : true);
        NextBTN.SetActive(ChapterIndex == count - 1 ? false : true);

        index = cindex == 0 ? 0 : 1;
        Debug.Log("MapIndex = " + index + " MapPointIndex = " + MapPointIndex);
        MapPointICon[] mapPoints = _chapterObjList[index].GetComponentsInChildren<MapPointICon>(true);
        OnSelectMapPointEvent(mapPoints[MapPointIndex]);
    }

    /// <summary>
    /// 4.获取宝箱响应
    /// </summary>
    public void GetChestAwardEvent(int ChestsIndex)
    {

        //根据章节来去该章节的宝箱状态
        int chapterIndex = ChapterWindowDataManage.Instance.ChapterID;
        // The message extra carries the mode, followed by a u8 chapter index and a u8 chest index.
        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_GET_STARCHEST);
        packet.SetMsgExtra((byte)Single<CAccountData>.Instance.ectypeType);
        packet.PushU8((byte)chapterIndex);
        packet.PushU8((byte)ChestsIndex);
        packet.SendMsgToServer(true, 10f, null);
    }
    #endregion

    private bool isFinish = false;
    private int cardIndex = 0;

    private void OnDisable()
    {
        // Removes the handler that OnEnable added and refreshes the home window's player info if
        // that window exists.
        EventManage.Instance.EventHandler -= NoftUI;
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
    }

    private void NetTips()
    {
        // Used as the confirm callback of the level dialog in OnClickNextBtn. It only hides the
        // message window.
        MessageWindow.Instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// 根据难度打开章节
    /// </summary>
    public void OpenChapter(int index)
    {
        //检查是否开启精英副本
        ChapterWindowDataManage.Instance.ChapterID = index;
        // ChapterID is written before the Elite clamp. For index 0 in Elite mode, the clamped 1
        // goes to m_ChapterIndex and OnLoadChestsView, and showCanCombat then writes 1 into
        // ChapterID.
        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            if (!Single<CAccountData>.Instance.IsChaoterStar(1))
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(10719, 1));
                Single<CAccountData>.Instance.ectypeType = EctypeType.Normal;
                return;
            }
            else
            {
                if (index < 1)
                    index = 1;

            }
        }
        Single<CAccountData>.Instance.m_ChapterIndex = (byte)index;

        OnLoadChestsView(index);
        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            TitleBg.spriteName = "xin_dt_btl2";
            BackBTN.SetActive(index == 1 ? false : true);
            // The two mode buttons swap sprites so that the active mode looks selected.
            LevelTypeBtn[0].GetComponent<UISprite>().spriteName = "jszh_anniu1";
            LevelTypeBtn[1].GetComponent<UISprite>().spriteName = "jszh_anniu2";
        }
        else if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
        {
            TitleBg.spriteName = "xin_dt_btl2";
            BackBTN.SetActive(index == 0 ? false : true);
            LevelTypeBtn[0].GetComponent<UISprite>().spriteName = "jszh_anniu2";
            LevelTypeBtn[1].GetComponent<UISprite>().spriteName = "jszh_anniu1";
        }
        // Turning the title off and on again replays its enable steps after the sprite change.
        TitleBg.gameObject.SetActive(false);
        TitleBg.gameObject.SetActive(true);
        NextBTN.SetActive(index == Single<GameConfig>.Instance.m_CChapterInfos.Count - 1 ? false : true);
    }

    private GameObject m_objSweepChose;
    private GameObject buyCount;
    private GameObject OneSweepLock;
    private GameObject TenSweepLock;

    private void BattleSweep(int combatCount)
    {
        // Energy is checked against the count limited to the plays left. A 5-sweep on a stage
        // with 2 plays left needs 2 times usActivity in energy.
        if (Single<CAccountData>.Instance.m_usActivityValue < selectScene.usActivity * Math.Min(combatCount, selectScene.btCount - Single<CAccountData>.Instance.GetEctypePlayCount(selectScene.usID, false)))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Energy;
            return;
        }
        // When every play is used, a played-out message is shown and no request is sent.
        if (Single<CAccountData>.Instance.GetEctypePlayCount(selectScene.usID, false) == selectScene.btCount)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(sLocalStrID.eLS_ectypeInfoPlayedOut));
            return;
        }
        // The count is clamped to the plays left. For example, btCount 5 with 3 used turns a
        // request for 5 into 2.
        if ((int)selectScene.btCount - (int)Single<CAccountData>.Instance.GetEctypePlayCount(selectScene.usID, false) < combatCount)
        {
            combatCount = (byte)((int)selectScene.btCount - (int)Single<CAccountData>.Instance.GetEctypePlayCount(selectScene.usID, false));
        }
        // A ticket sweep needs at least as many of item 102 as runs. A gem sweep needs at least as
        // many gems as runs.
        if (mytype == SweepType.Ticket && Single<CAccountData>.Instance.ItemCount(102) < combatCount)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1421));
            return;
        }
        if (mytype == SweepType.Diamonds && (long)Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] < combatCount)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
                MessageWindow.Instance.PopupMessage(Language.Get("20163"));
            return;
        }
        // The stage's gift id must be in m_CGiftInfos before SetTriggerCount is called with it.
        if (Single<GameConfig>.Instance.m_CGiftInfos.ContainsKey(selectScene.usGiftID) == false)
        {
            Debug.LogError("GiftInfo is empty:" + selectScene.usGiftID);
            return;
        }
        uint s;
        // SetTriggerCount gets the run count and the gift id and returns s, which is sent in the
        // request as a single byte.
        Single<CLottery>.Instance.SetTriggerCount((byte)combatCount, selectScene.usGiftID, out s);

        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // The extra field carries the campaign type for the mode. It is followed by a u8 payment
        // kind, a u16 scene id, a u8 run count, a u8 s, a u16 gift id and a u16 card item.
        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_BM_REQ_SWEEP_ECTYPE);
        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            packet.SetMsgExtra((int)eCampaignType.eCT_SENIOR_ECTYPE);
        }
        else if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
        {
            packet.SetMsgExtra((int)eCampaignType.eCT_ECTYPE);
        }
        packet.PushU8((byte)mytype);
        packet.PushU16((ushort)selectSceneId);
        packet.PushU8((byte)combatCount);
        packet.PushU8((byte)s);
        packet.PushU16((ushort)selectScene.usGiftID);
        ushort tmp = 0;
        if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey(ChapterWindowDataManage.Instance.CanCatdExp))
        {
            if (Single<CAccountData>.Instance.m_ItemMap[ChapterWindowDataManage.Instance.CanCatdExp] > 0)
            {
                tmp = ChapterWindowDataManage.Instance.CanCatdExp;
            }
        }
        packet.PushU16(tmp);
        packet.SendMsgToServer(true, 10f, null);
    }

    private void ShowSweepChose(SweepType type)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // The dialog is built and set up only when m_objSweepChose is null. Later calls leave the
        // existing object as it is and only play the sound.
        if (m_objSweepChose == null)
        {
            m_objSweepChose = Instantiate(Resources.Load("UI/Template/TemplatSweepChose")) as GameObject;
            m_objSweepChose.transform.parent = this.transform;
            m_objSweepChose.transform.localScale = new Vector3(1, 1, 1);
            m_objSweepChose.transform.localPosition = new Vector3(0, 0, 0);
            UIPanel panel = m_objSweepChose.GetComponent<UIPanel>();
            // The dialog panel is placed 30 above this window, and the home mask panel 9 above the
            // dialog.
            panel.depth = this.gameObject.GetComponent<UIPanel>().depth + 30;
            HomeWindow.Instance.maskPanel.depth = panel.depth + 9;
            TemplateSweepChose ts = m_objSweepChose.GetComponent<TemplateSweepChose>();
            // The dialog offers at most 5 runs, or fewer if fewer plays are left. For example,
            // btCount 10 with 7 used gives 3.
            byte maxCount = (byte)((int)selectScene.btCount - (int)Single<CAccountData>.Instance.GetEctypePlayCount(selectScene.usID, false)) >= 5 ? (byte)5 : (byte)((int)selectScene.btCount - (int)Single<CAccountData>.Instance.GetEctypePlayCount(selectScene.usID, false));
            ts.SetSweepChose(type, maxCount, selectScene, selectSceneId);
        }
    }
}
