/*
 * Shows the player's next unclaimed next-day login gift. Send refreshes the window through SetUI,
 * which counts the set bits in the account's bonus flags to pick the next gift entry, fills the
 * icon and description, and either enables the claim button or starts a countdown. Update ticks
 * that countdown and makes the button claimable once it is not running. LoadModel shows a preview
 * model only when the claimed count differs from m_PreCount, and OnDisable resets that count and
 * destroys the model so the next opening reloads it.
 */
using UnityEngine;

/// <summary>
/// 翌日登録報酬
/// </summary>
public class TomorronGiftWindow : RewardActivityBase
{
    private const string BUTTON_GET = "anniu09";
    private const string BUTTON_NOTGET = "anniu8";
    public static TomorronGiftWindow Instance;
    AwardIcon m_AwardIcon;
    UILabel m_lbDes;
    UISprite m_spBtnGet;
    UILabel m_lbBtnGet;
    UILabel m_lbTime;
    CCalculagraph m_CountDown = new CCalculagraph(true);
    CTomorrowGift m_GiftInfo;
    CItem m_ItemInfo;
    /// <summary>
    /// Starts at -1, which a byte count can never equal, so the first SetUI after enabling always
    /// asks for a model load.
    /// </summary>
    int m_PreCount = -1;
    bool m_bReLoadModel;
    public GameObject m_ModelObj;

    void Awake()
    {
        Instance = this;
        m_AwardIcon = MGUtility.GetCompt<AwardIcon>(gameObject, "UIStretchX/AwardIcon");
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/lb_Des");
        m_spBtnGet = MGUtility.GetCompt<UISprite>(gameObject, "UIStretchX/btn_Get");
        m_lbBtnGet = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/btn_Get/lb_BtnGet");
        m_lbTime = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/lb_Time");
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        SetUI();
    }

    private void SetUI()
    {
        if (!Single<CAccountData>.Instance.m_BonusDic.InDic((uint)eRewardActivityType.eRAT_TomorrowGift)) return;
        uint iDdata = Single<CAccountData>.Instance.m_BonusDic[(uint)eRewardActivityType.eRAT_TomorrowGift];
        // The number of set bits is the number of gifts already taken. For example, flags 0b101
        // give a count of 2, so entry 3 is requested below.
        byte count = (byte)GameGlobal.BitOnCount(iDdata);  //玩家数据,1是拿过,0是没拿过 
        m_bReLoadModel = count != m_PreCount;
        m_PreCount = count;
        m_GiftInfo = Single<GameConfig>.Instance.GetTomorrowGiftInfo((byte)(count + 1));
        // No entry for the next index, for example once every gift has been taken, hides the whole
        // window.
        if (m_GiftInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }
        CItem item = Single<GameConfig>.Instance.GetItemInfo(m_GiftInfo.usItemID);
        // Returning here skips LoadModel and keeps the previous m_ItemInfo.
        if (item == null) return;
        m_ItemInfo = item;
        m_AwardIcon.InitICon(item, false, false, (uint)m_GiftInfo.usItemCount);
        m_lbDes.text = StringX.GetStringX(m_GiftInfo.strDes);
        System.DateTime lastLoginTime = GameGlobal.ConvertDateTime(Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Login));
        // The wait is measured from the login time in the account's login counter. With
        // uiRemainTime 3600 and 1000 seconds elapsed, the countdown is set to 2600 seconds.
        if ((GameGlobal.Now - lastLoginTime).TotalSeconds > m_GiftInfo.uiRemainTime)
        {
            m_spBtnGet.spriteName = BUTTON_GET;
            m_lbBtnGet.text = Language.Get("GET");
            m_lbTime.gameObject.SetActive(false);
            UIEventListener.Get(m_spBtnGet.gameObject).onClick = OnGetClick;
        }
        else
        {
            m_spBtnGet.spriteName = BUTTON_NOTGET;
            m_lbBtnGet.text = Language.Get("GET");
            m_lbTime.gameObject.SetActive(true);
            //倒计时时间用累计登陆时间而不用m_Info.end_time
            m_CountDown.SetTime((float)(m_GiftInfo.uiRemainTime - (GameGlobal.Now - lastLoginTime).TotalSeconds));
            UIEventListener.Get(m_spBtnGet.gameObject).onClick = null;
        }

        LoadModel();
    }

    void Update()
    {
        // While the countdown runs, the label is refreshed each time Update reports a change.
        if (m_CountDown.RUN)
        {
            if (m_CountDown.Update())
            {
                m_lbTime.text = m_CountDown.FormatTime() + Language.Get("20063");
            }
        }
        else if (m_GiftInfo != null)
        {
            m_spBtnGet.spriteName = BUTTON_GET;
            m_lbBtnGet.text = Language.Get("GET");
            m_lbTime.gameObject.SetActive(false);
            UIEventListener.Get(m_spBtnGet.gameObject).onClick = OnGetClick;
        }
    }

    void OnGetClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_LOGIN_GIFT);
        // The server identifies the gift by its task id, not by the item.
        msg.PushU8(m_GiftInfo.btTaskID);
        msg.SendMsgToServer();
    }


    void LoadModel()
    {
        if (!m_bReLoadModel) return;
        // m_bCanClick is a lock shared with RewardActivityWindow. The default branch clears it and
        // LoadDoneCallBack sets it again, so no second load starts while one is pending.
        if (!RewardActivityWindow.Instance.m_bCanClick) return;
        if (m_ModelObj != null)
            DestroyImmediate(m_ModelObj);

        eEquip equip = (eEquip)m_ItemInfo.btType;
        switch (equip)
        {
            case eEquip.eEquip_FashionCard:
                {
                    CHeroInfo info = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
                    if (info == null) return;
                    // The fashion reward depends on the hero type of the player's current role.
                    STomorrowFashion sTomorrowFat = m_GiftInfo.FashionDic[info.btHeroType];
                    CFashionSkin fashion = Single<FashionUtility>.Instance.GetFashionSkin(sTomorrowFat.usSuitId, sTomorrowFat.btSkinId);
                    if(fashion == null)
                        return;
                    fashion.InitLoadData(null, 0);
                    fashion.LoadAllModel(0);
                }
                break;
            default:
                {
                    RewardActivityWindow.Instance.m_bCanClick = false;
                    // The asset name is "C" followed by the model id, for example model 12 loads
                    // "C12".
                    AsyncLoadGameObject loader = new AsyncLoadGameObject("C" + m_GiftInfo.usModelID, LoadDoneCallBack);
                    loader.StartLoading();
                }
                break;
        }
    }

    void LoadDoneCallBack(GameObject GmObj, AsyncLoadGameObject loader)
    {
        GameMain.Instance.OnChangeModelLayer(GmObj, "RMB");
        // Removes any model still present when the load finishes, so only one preview exists.
        if (m_ModelObj != null)
            DestroyImmediate(m_ModelObj);
        m_ModelObj = GmObj;
        // The position comes from the gift entry, while the rotation is the same for every gift.
        m_ModelObj.transform.localPosition = m_GiftInfo.Pos;
        m_ModelObj.transform.localEulerAngles = new Vector3(18, 180, -0.2f);
        RewardActivityWindow.Instance.m_bCanClick = true;
    }

    void OnDisable()
    {
        // Forces the next SetUI to reload the model after the window is shown again.
        m_PreCount = -1;
        if (m_ModelObj != null)
            DestroyImmediate(m_ModelObj);
    }

    void OnDestroy()
    {
        // Removes the handler so the button no longer calls into this destroyed window.
        UIEventListener.Get(m_spBtnGet.gameObject).onClick = null;
    }
}
