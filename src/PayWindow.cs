/*
 * Drives a recharge window with two modes: a pay view that lists purchasable items and monthly
 * cards, and a VIP view that browses the privilege text and claimable bonus of each VIP tier.
 * Awake builds the pay items once from the pay config, and the recharge button flips rechargeState
 * between the modes through LoadPayView and ShowVIPFunItem. Each mode switch sets titles and
 * sprites at once but reveals its panels only after m_fDelayTime, through a delayed callback,
 * while OnEnable hides every panel. In the VIP view tmpVIpLevel is the browsed tier; the arrows
 * move it within the config's range, and LoadVipGift records vipIndex, the bonus key the claim
 * button sends to the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PayWindow : BaseWindow
{

    /// <summary>
    /// Set in Awake and cleared in ClearReference, so it refers to the live window only between
    /// those calls.
    /// </summary>
    public static PayWindow Instance
    {
        get;
        private set;
    }
    /// <summary>
    /// RECHARGE marks the pay view as shown and SPECIAL the VIP view; OnRechargeButtonEvent
    /// switches between these two.
    /// </summary>
    public enum RechargeState
    {
        NONE,
        RECHARGE,
        SPECIAL,
    }

	// 充值系统
	private const float m_fDelayTime = 0.2f;
	
	public GameObject objAni;
	public GameObject CloseButton;
	public UILabel topTitleLabel;
	public UILabel topGiftLabel;
	
    /// <summary>
    /// Summary of the account's real VIP level and its progress toward the next tier, filled by
    /// RefreshPlayerInfo.
    /// </summary>
    [Header("VIP进度")]
    public UILabel vipLevelLabel;
    public UILabel vipInfoLabel;
    public GameObject RechargeButton;
    public UILabel RechargeLabel;
    public UISlider vipSlider;
    public UILabel vipSliderLabel;

    [Header("VIP列表")]
	public GameObject vipViewObj;
	public UITable itemTable;
	public PayItem vipItemPrefab;
    /// <summary>
    /// Pool of privilege-line labels created by LoadVIPFun; it only grows, and surplus entries are
    /// hidden rather than destroyed.
    /// </summary>
    List<UILabel> VIpITemArray = new List<UILabel>();
    /// <summary>
    /// Non-monthly pay items created in AddVIPItem; ShowCardOrDiamond restyles each on a tab change
    /// and ClearReference destroys them.
    /// </summary>
    List<PayItem> m_DiamondList = new List<PayItem>();
    /// <summary>
    /// Existing children of Grid_PayCard in hierarchy order; AddVIPItem fills slots 0, 1 and 2 by a
    /// monthly card's remaining time.
    /// </summary>
    List<GameObject> m_CardList = new List<GameObject>();

    [Header("VIP详细信息")]
	public GameObject vipInfoObj;
	public UILabel vipInfoTitleLabel;
	public UILabel lastVipLabel;
	public UISprite lastVipButton;
	public UILabel nextVipLabel;
	public UISprite nextVipButton;

    /// <summary>
    /// Starts as SPECIAL, so a recharge-button press made before either mode has been loaded opens
    /// the pay view.
    /// </summary>
    RechargeState rechargeState = RechargeState.SPECIAL;
    /// <summary>
    /// Current pay tab; until ShowCardOrDiamond runs it holds the enum's default, diamond, which is
    /// what InitUI passes to new items.
    /// </summary>
    private ePayType m_PayType;
    /// <summary>
    /// Tier shown in the VIP view; RefreshPlayerInfo resets it to the account level and the arrow
    /// buttons step it within 0 to m_vipMap.Count - 1.
    /// </summary>
    private byte tmpVIpLevel;
    public GameObject m_objVipGift;
    public UIGrid m_gridVipGift;
    public GameObject m_objGetReward;
    public GameObject m_objAlreadyGet;
    List<GameObject> m_listVipGiftObj = new List<GameObject>();
    List<int> m_listAlreadyGet = new List<int>();
    /// <summary>
    /// Key into vipBonusDic for the browsed tier, set by LoadVipGift and sent by the claim button;
    /// it keeps its previous value when the browsed tier has no bonus.
    /// </summary>
    private byte vipIndex;
    private GameObject m_TopTitle;
    private GameObject m_VipTemplate;
    private UIGrid m_gridVipPrivilege;
    private UIScrollView m_svVipPrivilege;
    public UIGrid m_gridBtn;
    public UISprite m_spBtnCard;
    public UISprite m_spBtnDiamond;
    public UISprite m_spBtnMore;
    public GameObject m_btnWebPay;
    public GameObject m_btnMyCard;
    public UIScrollView m_svPay;

    GameObject m_PayCardRoot;
    GameObject m_PayRoot;

    /// <summary>
    /// Sprite names swapped onto the three pay tabs to mark the selected one.
    /// </summary>
    string BUTTON_SELECT = "renwu_anniu2";
    string BUTTON_NORMAL = "renwu_anniu1";

    public enum ePayType
    { 
        diamond, 
        more, 
        card 
    }
    /// <summary>
    /// InitUI runs here, once, so the pay items reflect the config as loaded at this point; the
    /// path lookups below expect the prefab's MainWidget hierarchy.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        base.Awake(true);
        InitUI();
		IConManager.Instance.ChangeSpt("ChesButton",ref m_objAlreadyGet);
        // The recharge button appears only once the VIP lock is open.
        RechargeButton.SetActive(UnlockManager.CheckLock(LockType.VIP));
		UIEventListener.Get(RechargeButton).onClick = OnRechargeButtonEvent;
		UIEventListener.Get(lastVipButton.gameObject).onClick = OnLastVIpButtonEvent;
		UIEventListener.Get(nextVipButton.gameObject).onClick = OnNextVIpButtonEvent;
		UIEventListener.Get(CloseButton).onClick = OnCloseButtonEvent;
        // The claim request carries vipIndex, the bonus key picked by the last LoadVipGift call.
        UIEventListener.Get(m_objGetReward).onClick = (GameObject obj) =>
            {
                LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);

                CMsgPacket l_msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_VIPLEVEL_BONUS);
                l_msg.PushU8(vipIndex);
                l_msg.SendMsgToServer(true, 10f, null);
            };
        m_TopTitle =  MGUtility.GetObj(gameObject, "MainWidget/UIStretch/TopTitleBar/TopTitle");
        m_gridVipPrivilege = MGUtility.GetCompt<UIGrid>(gameObject, "MainWidget/sv_VipPrivilege/Stretch/Grid");
        m_svVipPrivilege = MGUtility.GetCompt<UIScrollView>(gameObject, "MainWidget/sv_VipPrivilege");
        // Template for privilege labels, instantiated as needed by LoadVIPFun.
        m_VipTemplate = Resources.Load("UI/Template/VIPItem") as GameObject;

        UIEventListener.Get(m_spBtnCard.gameObject).onClick = OnCardClick;
        UIEventListener.Get(m_spBtnDiamond.gameObject).onClick = OnDiamondClick;
        UIEventListener.Get(m_spBtnMore.gameObject).onClick = OnMoreClick;
        UIEventListener.Get(m_btnWebPay).onClick = OnWebPayClick;
        UIEventListener.Get(m_btnMyCard).onClick = OnMyCardClick;

        // The More tab's caption comes from the MorePayWay lock entry; without an entry the prefab
        // text stays.
        CLevelLock l_info = Single<GameConfig>.Instance.GetLevelLockInfo((ushort)LockType.MorePayWay);
        if (l_info != null)
        {
            m_spBtnMore.transform.Find("Label").GetComponent<UILabel>().text = l_info.Desc;
        }
        m_PayCardRoot = MGUtility.GetObj(gameObject, "MainWidget/UIStretch/Pay/Grid_PayCard");
        m_PayRoot = MGUtility.GetObj(gameObject, "MainWidget/UIStretch/Pay");
    }

    void OnCardClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        ShowCardOrDiamond(ePayType.card);
    }

    void OnDiamondClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        ShowCardOrDiamond(ePayType.diamond);
    }

    void OnMoreClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        ShowCardOrDiamond(ePayType.more);
    }

    void OnMyCardClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Both SDK buttons hand payment off with zero amounts; only the last argument differs, 5
        // here and 2 for web pay.
        GameMain.GetSDKManager().doPay(0, 0, true, 5);
    }

    void OnWebPayClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        GameMain.GetSDKManager().doPay(0, 0, true, 2);
    }


    /// <summary>
    /// Reads rechargeState as it is before OnRechargeButtonEvent flips it: leaving the VIP view,
    /// the recharge button gets a red dot if HomeWindow reports a VIP gift; leaving the pay view,
    /// the dot is cleared. Nothing happens without a HomeWindow.
    /// </summary>
    private void ShowVipRedPoint()
    {
        if (HomeWindow.Instance != null)
        {
            if (rechargeState == RechargeState.SPECIAL)
            {
                if (HomeWindow.Instance.JudgeHaveVipGift())
                {
                    HomeWindow.Instance.ShowRedPoint(true, RechargeButton);
                }
                else
                {
                    HomeWindow.Instance.ShowRedPoint(false, RechargeButton);
                }
            }
            else if (rechargeState == RechargeState.RECHARGE)
            {
                HomeWindow.Instance.ShowRedPoint(false, RechargeButton);
            }
        }
    }

    /// <summary>
    /// Lights the previous-tier arrow when some bonus below nVipLevel is unclaimed and within the
    /// account's real VIP level. Example: browsing tier 5 at account level 3, an unclaimed bonus
    /// needing 2 lights it, while one needing 4 does not.
    /// </summary>
    private void ShowLeftRedPoint(int nVipLevel)
    {
        bool bShowLeftRed = false;
        foreach (KeyValuePair<byte, CVIPBonus> KVPair in Single<RewardActivityAll>.Instance.vipBonusDic)
        {
            if (KVPair.Value.ucNeedLevel >= nVipLevel)
            {
                continue;
            }
            if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_VIP, KVPair.Key))
            {
                continue;
            }
            if (KVPair.Value.ucNeedLevel > Single<CAccountData>.Instance.m_ucVIPLevel)
            {
                continue;
            }
            bShowLeftRed = true;
            break;
        }
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.ShowRedPoint(bShowLeftRed, lastVipButton.gameObject);
        }
    }
    /// <summary>
    /// Mirror of ShowLeftRedPoint for tiers above nVipLevel. Example: browsing tier 1 at account
    /// level 3, an unclaimed bonus needing 2 lights the next arrow, while one needing 4 is skipped
    /// as out of reach.
    /// </summary>
    private void ShowRightRedPoint(int nVipLevel)
    {
        bool bShowRightRed = false;
        foreach (KeyValuePair<byte, CVIPBonus> KVPair in Single<RewardActivityAll>.Instance.vipBonusDic)
        {
            if (KVPair.Value.ucNeedLevel <= nVipLevel)
            {
                continue;
            }
            if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_VIP, KVPair.Key))
            {
                continue;
            }
            if (KVPair.Value.ucNeedLevel > Single<CAccountData>.Instance.m_ucVIPLevel)
            {
                continue;
            }
            bShowRightRed = true;
            break;
        }
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.ShowRedPoint(bShowRightRed, nextVipButton.gameObject);
        }
    }


    /// <summary>
    /// Each time the window is shown, all panels start hidden; the delayed callback from
    /// LoadPayView or ShowVIPFunItem reveals the right one.
    /// </summary>
    void OnEnable()
    {
        RefreshPlayerInfo();
        vipViewObj.SetActive(false);
        m_PayRoot.SetActive(false);
        vipInfoObj.SetActive(false);

        m_svVipPrivilege.gameObject.SetActive(false);

        GameMain.Instance.SetScale(objAni);
        ushort l_sTipLock = Single<GameConfig>.Instance.GetLockLevel((ushort)LockType.MorePayWay);
        // The More tab needs its lock open, the account level at or above the lock's level,
        // Android, and MGUtility.IsDNY().
        m_spBtnMore.gameObject.SetActive(UnlockManager.CheckLock(LockType.MorePayWay) && Single<CAccountData>.Instance.m_ucLevel >= l_sTipLock 
            && (Application.platform == RuntimePlatform.Android) && MGUtility.IsDNY());
        // On other platforms the card and diamond tabs keep whatever visibility they had.
        if (Application.platform == RuntimePlatform.Android)
        {
            m_spBtnCard.gameObject.SetActive(UnlockManager.CheckLock(LockType.PayCardAndroid));
            m_spBtnDiamond.gameObject.SetActive(UnlockManager.CheckLock(LockType.PayCardAndroid));
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            m_spBtnCard.gameObject.SetActive(UnlockManager.CheckLock(LockType.PayCardIOS));
            m_spBtnDiamond.gameObject.SetActive(UnlockManager.CheckLock(LockType.PayCardIOS));
        }
        // Re-lays out the tab grid because tab visibility may have changed.
        m_gridBtn.Reposition();
    }

    /// <summary>
    /// Signature fits TimeDelayerCallBack and the arguments are ignored; which pay list is visible
    /// inside m_PayRoot is left to ShowCardOrDiamond.
    /// </summary>
    void DelayShowPay(params object[] obj)
	{
		m_PayRoot.SetActive(true);
		vipInfoObj.SetActive(false);
        m_svVipPrivilege.gameObject.SetActive(false);
    }

	/// <summary>
	/// Hides the whole pay side, including the diamond list, and shows the VIP detail panels.
	/// </summary>
	void DelayShowVip(params object[] obj)
	{
		vipViewObj.SetActive(false);
		m_PayRoot.SetActive(false);
		vipInfoObj.SetActive(true);
		m_svVipPrivilege.gameObject.SetActive(true);
	}


	/// <summary>
	/// Also resets the browsed tier to the account's level and refreshes each pay item's flag
	/// state.
	/// </summary>
	public void RefreshPlayerInfo()
	{
        vipLevelLabel.text = Single<CAccountData>.Instance.m_ucVIPLevel.ToString();
        tmpVIpLevel = Single<CAccountData>.Instance.m_ucVIPLevel;

        HomeWindow.Instance.RefreshPlayerInfo();

		// Progress is measured against the next tier's uiVipLevelUp. Example: level 3 with 500
		// points and tier 4 needing 1000 gives slider 0.5, label 500/1000 and 500 remaining in the
		// info text.
		byte nextLevel = (byte)(Single<CAccountData>.Instance.m_ucVIPLevel + 1);
		//玩家vip等级大于会议表时报错
		if (nextLevel > Single<GameConfig>.Instance.m_vipMap.Count - 1)
		{
            // At the top tier, for example a map holding 0 to 10 at level 10, nextLevel 11 exceeds
            // 10, so the bar measures against the current tier's own threshold and the info text
            // is blanked.
            nextLevel = Single<CAccountData>.Instance.m_ucVIPLevel;
            vipSlider.value = (float)Single<CAccountData>.Instance.m_uiVIPPoints / (float)Single<GameConfig>.Instance.m_vipMap[nextLevel].uiVipLevelUp;
            vipSliderLabel.text = string.Format("{0}/{1}", Single<CAccountData>.Instance.m_uiVIPPoints, Single<GameConfig>.Instance.m_vipMap[nextLevel].uiVipLevelUp);
            vipInfoLabel.text = string.Empty;
        }
        else if(Single<GameConfig>.Instance.m_vipMap.ContainsKey(Single<CAccountData>.Instance.m_ucVIPLevel))
        {
            // Reached only when the current level is a map key; otherwise the bar and labels keep
            // their previous values.
            vipSlider.value = (float)Single<CAccountData>.Instance.m_uiVIPPoints / (float)Single<GameConfig>.Instance.m_vipMap[nextLevel].uiVipLevelUp;
            vipSliderLabel.text = string.Format("{0}/{1}", Single<CAccountData>.Instance.m_uiVIPPoints, Single<GameConfig>.Instance.m_vipMap[nextLevel].uiVipLevelUp);
            vipInfoLabel.text = string.Format(Single<CUIManager>.Instance.localText((ushort)1580), Single<GameConfig>.Instance.m_vipMap[nextLevel].uiVipLevelUp -
                Single<CAccountData>.Instance.m_uiVIPPoints, nextLevel);
        }
            

	
        OnRefreshPayItemState();
	}
	
    /// <summary>
    /// Switches the pay tab and restyles each pay item for it; the card grid shows only for card,
    /// the diamond list for diamond or more, and the web and MyCard buttons only for more with
    /// WebPay unlocked. The table layout and scroll position are then reset for the newly visible
    /// list.
    /// </summary>
    void ShowCardOrDiamond(ePayType type)
    {
        this.m_PayType = type;
        for (int i = 0; i < m_DiamondList.Count; i++)
        {
            m_DiamondList[i].SetBgUI(m_PayType);
        }

        m_spBtnCard.spriteName = m_PayType == ePayType.card ? BUTTON_SELECT : BUTTON_NORMAL;
        m_spBtnDiamond.spriteName = (m_PayType == ePayType.diamond) ? BUTTON_SELECT : BUTTON_NORMAL;
        m_spBtnMore.spriteName = m_PayType == ePayType.more ? BUTTON_SELECT : BUTTON_NORMAL;
        
        
        this.m_PayCardRoot.SetActive(m_PayType == ePayType.card);
        vipViewObj.SetActive(m_PayType == ePayType.more || m_PayType == ePayType.diamond);

        this.m_btnWebPay.SetActive((m_PayType == ePayType.more) && UnlockManager.CheckLock(LockType.WebPay));
        this.m_btnMyCard.SetActive((m_PayType == ePayType.more) && UnlockManager.CheckLock(LockType.WebPay));

        itemTable.Reposition();
        m_svPay.ResetPosition();
    }

    /// <summary>
    /// Enters the pay view. Labels are set now but the panel appears after m_fDelayTime via
    /// DelayShowPay. The default tab is card when the platform's card lock is open, else diamond,
    /// and any non-Android platform is judged by the iOS lock.
    /// </summary>
    public void LoadPayView()
    {
        rechargeState = RechargeState.RECHARGE;
        UISprite buttonSprite = RechargeButton.GetComponent<UISprite>();
        buttonSprite.spriteName = "anniu09";

        topTitleLabel.text = Single<CUIManager>.Instance.localText((ushort)1581);
        RechargeLabel.text = Single<CUIManager>.Instance.localText((ushort)1582);

		Single<CTimeDelayerManager>.Instance.SetTimeDelayer(m_fDelayTime, new TimeDelayer.TimeDelayerCallBack(DelayShowPay));
        if (Application.platform == RuntimePlatform.Android)
        {
            ShowCardOrDiamond(UnlockManager.CheckLock(LockType.PayCardAndroid) ? ePayType.card : ePayType.diamond);
        }
        else
        {
            ShowCardOrDiamond(UnlockManager.CheckLock(LockType.PayCardIOS) ? ePayType.card : ePayType.diamond);
        }
        
        if (HomeWindow.Instance != null)
        {
            if (HomeWindow.Instance.JudgeHaveVipGift())
            {
                HomeWindow.Instance.ShowRedPoint(true, RechargeButton);
            }
            else
            {
                HomeWindow.Instance.ShowRedPoint(false, RechargeButton);
            }
        }
    }

    /// <summary>
    /// Runs once from Awake: collects the card slots, then builds one entry per pay config row in
    /// list order.
    /// </summary>
    private void InitUI()
	{

        Transform trans = base.transform.Find("MainWidget/UIStretch/Pay/Grid_PayCard");
        foreach (Transform kid in trans)
        {
            m_CardList.Add(kid.gameObject);
        }

        for (int i = 0; i < Single<GameConfig>.Instance.m_payList.Count; i++)
        {
            AddVIPItem(Single<GameConfig>.Instance.m_payList[i]);
        }
        itemTable.Reposition();
    }

    void AddVIPItem(SPay data)
    {
        // Rows whose pictureID is the literal text NULL are skipped.
        if (data.pictureID == "NULL")
        {
            return;
        }
        if (data.MonthlyCard)
        {
            // The slot is chosen by exact remaining time: 604800 goes to slot 0, 2592000 to slot 1
            // and any other value to slot 2, so the card grid needs a child at each slot used.
            int index = data.uiRemainTime == 604800u ? 0 : (data.uiRemainTime == 2592000u) ? 1 : 2;
            m_CardList[index].GetComponent<PayCard>().awake(data);
            m_CardList[index].SetActive(true);
            return;
        }
        // Every other row gets its own instance under itemTable, styled for the current m_PayType
        // and first shown with the flag off until OnRefreshPayItemState runs.
        PayItem VipItem = (PayItem)Instantiate(vipItemPrefab);
        MGUtility.Attach(itemTable.gameObject, VipItem.gameObject);

        VipItem.SetUI(data, m_PayType);
        VipItem.RefreshFirstState(false);
        m_DiamondList.Add(VipItem);
    }


    /// <summary>
    /// Walks itemTable's children rather than m_DiamondList, skipping any without a PayItem; each
    /// item's flag is bit btPayLevel of the account's m_ulVIPFlag.
    /// </summary>
    void OnRefreshPayItemState()
    {
        for (int i = 0; i < itemTable.transform.childCount; i++)
        {
            Transform itemTrans = itemTable.transform.GetChild(i);
            if (itemTrans != null)
            {
                PayItem tempItem = itemTrans.gameObject.GetComponent<PayItem>();
                if (tempItem != null)
                {
                    tempItem.RefreshFirstState(GameGlobal.BitIsOn(Single<CAccountData>.Instance.m_ulVIPFlag, (ushort)tempItem.m_Info.btPayLevel));
                }
            }
        }
    }

	/// <summary>
	/// ShowVipRedPoint runs before the state flips. From the pay view this opens the VIP view at
	/// the account's real level, logging instead when that level is missing from m_vipMap; from the
	/// VIP view it goes back to LoadPayView, which sets the state and sprite again.
	/// </summary>
	public void OnRechargeButtonEvent(GameObject obj)
	{
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		Single<AnimatorManager>.Instance.AnimatorPlay(m_TopTitle);
        UISprite buttonSprite = RechargeButton.GetComponent<UISprite>();
        
        ShowVipRedPoint();

        if (rechargeState == RechargeState.RECHARGE)
        {
            rechargeState = RechargeState.SPECIAL;
            buttonSprite.spriteName = "anniu02";
        
            if (Single<GameConfig>.Instance.m_vipMap.ContainsKey(Single<CAccountData>.Instance.m_ucVIPLevel))
            {
                ShowVIPFunItem(Single<CAccountData>.Instance.m_ucVIPLevel);
            }
            else
            {
                LogMgr.Log(" VIP Level Error " + Single<CAccountData>.Instance.m_ucVIPLevel, LogType.Log);
            }

        }
        else if (rechargeState == RechargeState.SPECIAL)
        {
            rechargeState = RechargeState.RECHARGE;
            buttonSprite.spriteName = "anniu09";
            LoadPayView();
        }
    }

	private void OnLastVIpButtonEvent(GameObject obj)
	{
        LevelMusicManager.instance.PlayMusic(9, false, MusicTag.button);
		Single<AnimatorManager>.Instance.AnimatorPlay(m_TopTitle);
        // The guard keeps the byte from wrapping below 0; at tier 0 the view just reloads.
        if (tmpVIpLevel != 0)
        {
            tmpVIpLevel -= 1;
        }
		ShowVIPFunItem(tmpVIpLevel);
	}

	private void OnNextVIpButtonEvent(GameObject obj)
	{
        LevelMusicManager.instance.PlayMusic(9, false, MusicTag.button);
		Single<AnimatorManager>.Instance.AnimatorPlay(m_TopTitle);
        tmpVIpLevel += 1;
        // Clamps to the top tier. Example: with m_vipMap.Count 11, pressing next at 10 gives 11,
        // which is reset to 10.
        if (tmpVIpLevel >= Single<GameConfig>.Instance.m_vipMap.Count - 1)
        {
            tmpVIpLevel = (byte)(Single<GameConfig>.Instance.m_vipMap.Count - 1);
        }

		ShowVIPFunItem(tmpVIpLevel);
	}

    /// <summary>
    /// Enters the VIP view for vipLevel, which also becomes the browsed tier. Labels swap relative
    /// to the pay view (title 1582, button 1581), panels appear after m_fDelayTime via
    /// DelayShowVip, and LoadVIPButtonBar must run after tmpVIpLevel is set because it reads it.
    /// </summary>
    public void ShowVIPFunItem(byte vipLevel)
    {
        rechargeState = RechargeState.SPECIAL;
        UISprite buttonSprite = RechargeButton.GetComponent<UISprite>();
        buttonSprite.spriteName = "anniu02";
        topTitleLabel.text = Single<CUIManager>.Instance.localText((ushort)1582);

		Single<CTimeDelayerManager>.Instance.SetTimeDelayer(m_fDelayTime, new TimeDelayer.TimeDelayerCallBack(DelayShowVip));
		

        tmpVIpLevel = vipLevel;
        LoadVIPButtonBar();

        // This loads the browsed tier (tmpVIpLevel), which was set to the vipLevel argument above.
        LoadVIPFun(tmpVIpLevel);
        RechargeLabel.text = Single<CUIManager>.Instance.localText((ushort)1581);
        topGiftLabel.text = string.Format(Language.Get("20202"), vipLevel);
        // Arrow dots are computed against the browsed tier, while the recharge button's dot is
        // cleared.
        ShowLeftRedPoint(vipLevel);
        ShowRightRedPoint(vipLevel);

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.ShowRedPoint(false, RechargeButton);
        }
    }
	
	/// <summary>
	/// Works on a copy, so tmpVIpLevel is unchanged. An arrow at the range end turns black with an
	/// empty label; otherwise its label names the neighbouring tier, with the two-character
	/// sequence backslash-n from the text table turned into a line break. Example: tier 3 of 0 to
	/// 10 labels 2 and 4, and tier 0 blacks out the previous arrow.
	/// </summary>
	private void LoadVIPButtonBar()
	{
        byte tmpLevel = tmpVIpLevel;
        if (tmpLevel > 0)
        {
            tmpLevel -= 1;
            lastVipButton.color = Color.white;
            lastVipLabel.text = string.Format(Single<CUIManager>.Instance.localText((ushort)1583), tmpLevel).Replace("\\n", "\n");
        }
        else
        {
            lastVipButton.color = Color.black;
            lastVipLabel.text = string.Empty;
        }

        tmpLevel = tmpVIpLevel;
        if (tmpLevel < Single<GameConfig>.Instance.m_vipMap.Count - 1)
        {
            tmpLevel += 1;
            nextVipButton.color = Color.white;
            nextVipLabel.text = string.Format(Single<CUIManager>.Instance.localText((ushort)1583), tmpLevel).Replace("\\n", "\n");
        }
        else
        {
            tmpLevel = (byte)(Single<GameConfig>.Instance.m_vipMap.Count - 1);
            nextVipButton.color = Color.black;
            nextVipLabel.text = string.Empty;
        }
        
	}

	/// <summary>
	/// Shows one label per '|'-separated entry of the tier's text, and indexing m_vipMap[level]
	/// requires level to be a key. Example: with 3 pooled labels and five entries, 2 new labels are
	/// created and all five are shown; a later tier with 2 entries shows 2 and hides the other 3.
	/// </summary>
	public void LoadVIPFun(byte level)
	{
        vipInfoTitleLabel.text = string.Format(Single<CUIManager>.Instance.localText((ushort)1584), level);
        for (int i = 0; i < VIpITemArray.Count; i++)
        {
            VIpITemArray[i].text = string.Empty;
            VIpITemArray[i].gameObject.SetActive(false);
        }

        string[] vipText = StringX.GetStringX(Single<GameConfig>.Instance.m_vipMap[level].text).Split('|');
        if (vipText.Length > VIpITemArray.Count)
        {
            int length = vipText.Length - VIpITemArray.Count;
            for (int i = 0; i < length; i++)
            {
                GameObject obj = Instantiate(m_VipTemplate) as GameObject;
                MGUtility.Attach(m_gridVipPrivilege.gameObject, obj);
                VIpITemArray.Add(obj.GetComponent<UILabel>());
            }
        }
        for (int i = 0; i < vipText.Length; i++)
        {
            VIpITemArray[i].text = vipText[i];
            VIpITemArray[i].gameObject.SetActive(true);
        }
        // repositionNow defers the grid layout to the grid's next update; the scroll view is reset
        // and the tier's gift loaded last.
        m_gridVipPrivilege.repositionNow = true;
        m_svVipPrivilege.ResetPosition();
        LoadVipGift(level);
	}

    /// <summary>
    /// Switches the claim area to its claimed state.
    /// </summary>
    public void HideVipGift(byte index)
    {
        m_objGetReward.SetActive(false);
        m_objAlreadyGet.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the gift icons for a tier, destroying the previous set first.
    /// </summary>
    private void LoadVipGift(byte level)
    {
        for (int i = 0; i < m_listVipGiftObj.Count; i++)
		{
            DestroyImmediate(m_listVipGiftObj[i]);
		}
        m_listVipGiftObj.Clear();

        UISprite buttonSprite = m_objGetReward.GetComponent<UISprite>();
        // Tiers above the account's real level get the disabled sprite and no click collider.
        if (Single<CAccountData>.Instance.m_ucVIPLevel < level)
        {
            buttonSprite.spriteName = "anniu8";
            m_objGetReward.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            buttonSprite.spriteName = "anniu09";
            m_objGetReward.GetComponent<BoxCollider>().enabled = true;
        }

        // Tier 0 hides both buttons, but the bonus loop below can show one again if a bonus needs
        // level 0.
        if (level == 0)
        {
            m_objAlreadyGet.SetActive(false);
            m_objGetReward.SetActive(false);
        }
        else if (level > 0)
        {
            if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_VIP, level))
            {
                m_objAlreadyGet.SetActive(true);
                m_objGetReward.SetActive(false);
            }
            else
            {
                m_objAlreadyGet.SetActive(false);
                m_objGetReward.SetActive(true);
            }
        }

        // Only the first bonus needing exactly this level is used. The GetBonusState check on its
        // key runs after the m_listAlreadyGet check, so it decides which button shows. With no
        // match, vipIndex and the buttons keep what was set earlier and no icons appear.
        foreach (KeyValuePair<byte, CVIPBonus> kvPair in Single<RewardActivityAll>.Instance.vipBonusDic)
        {
            if (kvPair.Value.ucNeedLevel == level)
            {
                vipIndex = kvPair.Key;
                if (m_listAlreadyGet.Contains(vipIndex))
                {
                    m_objAlreadyGet.SetActive(true);
                    m_objGetReward.SetActive(false);
                }
                else
                {
                    m_objAlreadyGet.SetActive(false);
                    m_objGetReward.SetActive(true);
                }
                if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_VIP, vipIndex))
                {
                    m_objAlreadyGet.SetActive(true);
                    m_objGetReward.SetActive(false);
                }
                else
                {
                    m_objAlreadyGet.SetActive(false);
                    m_objGetReward.SetActive(true);
                }
                CVIPBonus l_sVipBonus = Single<RewardActivityAll>.Instance.vipBonusDic[kvPair.Key];
                // Gold and gem icons come first, each only when nonzero, then each item from
                // GetItemMap with its count.
                if (l_sVipBonus.uiGold != 0)
                {
                    setAwardItem(GameGlobal.goldItemID, l_sVipBonus.uiGold);
                }
                m_gridVipGift.repositionNow = true;
                if (l_sVipBonus.uiGem != 0)
                {
                    setAwardItem(GameGlobal.gemItemID, l_sVipBonus.uiGem);
                }
                m_gridVipGift.repositionNow = true;
                foreach (KeyValuePair<ushort, ushort> item in l_sVipBonus.GetItemMap)
                {
                    setAwardItem(item.Key, item.Value);
                }
                m_gridVipGift.repositionNow = true;
                
                break;
            }
        }
    }

    /// <summary>
    /// The parent is set through the transform, so local position and scale are reset to let the
    /// grid place the icon; the object is tracked for removal by the next LoadVipGift.
    /// </summary>
    private void setAwardItem(ushort itemId, uint count)
    {
        CItem item = Single<GameConfig>.Instance.GetItemInfo(itemId);
        GameObject obj = Instantiate(m_objVipGift) as GameObject;
        obj.name = itemId.ToString();
        obj.transform.parent = m_gridVipGift.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        AwardIcon icon = obj.GetComponent<AwardIcon>();
        icon.InitICon(item, false, false, count, null);
        m_listVipGiftObj.Add(obj);
    }


	/// <summary>
	/// Refreshes HomeWindow's skill hint when TopupWindow exists and isn't flagged isOpenChild, and
	/// the store's player info when the store is active. It then hides the window rather than
	/// destroying it, so OnEnable runs again on reopening.
	/// </summary>
	private void OnCloseButtonEvent(GameObject obj)
	{
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        if (TopupWindow.Instance != null && !TopupWindow.Instance.isOpenChild && HomeWindow.Instance != null)
        {
            HomeWindow.Instance.OnRefreshSkillCanLevelUp();
        }
        if (null != StoreWindow.Instance && StoreWindow.Instance.gameObject.activeSelf)
        {
            StoreWindow.Instance.RefreshPlayerInfo();
        }
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        gameObject.SetActive(false);
	}

    /// <summary>
    /// Detaches the close, recharge and arrow handlers set in Awake.
    /// </summary>
    private void ClearEvent()
    {
        UIEventListener.Get(CloseButton).onClick = null;

        UIEventListener.Get(RechargeButton).onClick = null;
        UIEventListener.Get(lastVipButton.gameObject).onClick = null;
        UIEventListener.Get(nextVipButton.gameObject).onClick = null;
    }

    /// <summary>
    /// Destroys the pooled labels, card slots and pay items and nulls their lists, so no method
    /// that uses those lists may run afterwards.
    /// </summary>
    private void ClearReference()
    {
        Instance = null;
        for (int i = 0; i < VIpITemArray.Count; ++i)
        {
            DestroyImmediate(VIpITemArray[i].gameObject);
        }
        VIpITemArray.Clear();
        VIpITemArray = null;
        m_VipTemplate = null;

        foreach (var item in m_CardList)
        {
            DestroyImmediate(item);
        }
        m_CardList.Clear();
        m_CardList = null;

        foreach (var item in m_DiamondList)
        {
            DestroyImmediate(item.gameObject);
        }
        m_DiamondList.Clear();
        m_DiamondList = null;


    }

    /// <summary>
    /// Handlers are detached before the objects are destroyed.
    /// </summary>
    void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }

    /// <summary>
    /// Only defers to BaseWindow.
    /// </summary>
    public override void refresh()
    {
        base.refresh();
    }
}
