/*
 * Drives a popup where the player spends gems to buy extra uses of a counted action, chosen by an
 * eBuyCountType. show stores the type and scene id and opens the main root. ShowCount then reads
 * the limit and gem price for the player's VIP level and fills the labels, and RefreshGoldDesc
 * lists gold lines only for the gold type. The OK handler set in Start checks gems and remaining
 * count against the fields ShowCount set, then sends either a shop refresh or a buy-count request.
 * showHint swaps to childRoot with a message, and the isLook flag it stores decides which pay view
 * onClickTopup opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopupWindow : BaseWindow
{

    /// <summary>
    /// Set in Awake to the most recently awakened window; RefreshGoldDesc reads curState through
    /// this rather than through its own instance.
    /// </summary>
    static public TopupWindow Instance
    {
        get ;
        private set ;
    }

    void Awake()
    {
        TopupWindow.Instance = this ;
        base.Awake(false);
    }
    void OnEnable()
    {
       

        // show activates the object before calling RefreshGoldDesc, so this hide runs first and
        // the gold list comes back only for the gold type.
        ShowGlodDesc(false);
    }
   

    /// <summary>
    /// Parent for the per-line gold labels that RefreshGoldDesc builds and DestoryGrid removes.
    /// </summary>
    public UIGrid gridGold;

    public UISprite sptGoldBg;
   
    void Start () {
        
         UIEventListener.Get(btnCancel).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            this.gameObject.SetActive(false);
        };
        UIEventListener.Get(btnOk).onClick = delegate(GameObject go)
        {

            // For the activity type with counts left, the gem check runs and the window closes
            // before the cap check. At GameGlobal.ActivityMAX a message pops and nothing is sent;
            // below the cap, control falls through to the shared checks, which then pass, and the
            // request is sent.
            if (curState == eBuyCountType.eBCT_Activity && totalCount>curCount)
            {
                if (CAccountData.Instance.m_CoinArray[(int) CAccountData.eCoinType.eCT_Gem] < needGem)
                {
                    showHint(CUIManager.Instance.localText(1941),CUIManager.Instance.localText(1942), false);
                    return;
                }
                this.gameObject.SetActive(false);
                if (CAccountData.Instance.m_usActivityValue >= GameGlobal.ActivityMAX)
                {
                    CUIManager.Instance.UIState = eUIState.eUI_Message;
                    if (MessageWindow.Instance != null)
                        MessageWindow.Instance.PopupMessage(Language.Get("20074"));
                    return;
                }

            }
            // needGem is the price ShowCount picked for the next buy, so this check is only as
            // current as the last ShowCount call.
            if (CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] < needGem)
            {
                showHint(CUIManager.Instance.localText(1941), CUIManager.Instance.localText(1942), false);

                return;
            }
            // With no buys left, the activity type calls showHint with islook false and every
            // other type with true, which later picks the branch taken in onClickTopup.
            if (totalCount <= curCount)
            {

                if (curState == eBuyCountType.eBCT_Activity )
                {
                    showHint(CUIManager.Instance.localText(1943), CUIManager.Instance.localText(1942), false);
                }
                else
                    showHint(CUIManager.Instance.localText(1943), CUIManager.Instance.localText(1944), true);
                return;
            }

            //根据购买次数类型修改相应的数据 ;
            if( StoreWindow.Instance != null && StoreWindow.Instance.gameObject.activeSelf
                && StoreWindow.Instance.m_bRefresh
                && !CAccountData.Instance.m_ShopInfoArray[StoreWindow.Instance.shopType.GetHashCode()].bIsRefreshed )
            {
                // With the store open, flagged for refresh and its current shop not yet refreshed,
                // the press is spent on a shop refresh message instead of a buy-count request. The
                // enum's GetHashCode gives its underlying value, used as the array index. Clearing
                // m_bRefresh sends the next press to the buy branch.
                StoreWindow.Instance.sendCommonMsg( (ushort)StoreWindow.Instance.shopType,1 );
                this.gameObject.SetActive(false);
                StoreWindow.Instance.m_bRefresh = false;
            }
            else
            {
                LevelMusicManager.instance.PlayMusic(18, false, MusicTag.button);
                //购买次数
                CMsgPacket req = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BUYCOUNTS);
                // The buy type travels in the extra byte and the scene id as a 16-bit value;
                // unlike the refresh branch, the window stays open here.
                req.SetMsgExtra((byte)curState);
                req.PushU16(usSceneID);
                req.SendMsgToServer(true, 10f, null);
            }
            

        };
        // The topup button shows only when the VIP unlock check passes.
        btnTopup.SetActive(UnlockManager.CheckLock(LockType.VIP));
        UIEventListener.Get(btnTopup).onClick = onClickTopup;
	}
    /// <summary>
    /// Grid and background are always toggled together.
    /// </summary>
    void ShowGlodDesc(bool bShow)
    {
        gridGold.gameObject.SetActive(bShow);
        sptGoldBg.gameObject.SetActive(bShow) ;
    }
    public void RefreshGoldDesc()
    {
        // An empty gold list hides the panel just as a non-gold type does.
        if (TopupWindow.Instance.curState != eBuyCountType.eBCT_Gold || CAccountData.Instance.GoldList.Count == 0)
        {
            ShowGlodDesc(false) ;
            return ;
        }
        // Old labels are removed first so repeated calls do not stack duplicates.
        DestoryGrid();
        ShowGlodDesc(true);

        sptGoldBg.pivot = UIWidget.Pivot.TopLeft;
        // Forty units per line, for example three lines give height 120; the TopLeft pivot keeps
        // the top edge fixed while the height changes.
        sptGoldBg.height = CAccountData.Instance.GoldList.Count * 40;
        for (LinkedListNode<string> iter = CAccountData.Instance.GoldList.First; iter != null; iter = iter.Next)
        {

            // Each label borrows lblCount's font and resizes to fit its own text.
            GameObject go = new GameObject();
            UILabel lblItem = go.AddComponent<UILabel>();
            lblItem.trueTypeFont = lblCount.trueTypeFont;
            lblItem.pivot = UIWidget.Pivot.Left;
            lblItem.text = iter.Value;
            lblItem.overflowMethod = UILabel.Overflow.ResizeFreely;
            lblItem.fontSize = 20;
            lblItem.effectStyle = UILabel.Effect.Outline;
            // Scale and position are reset after parenting so the grid, not the new object's
            // defaults, decides the layout.
            go.transform.parent = gridGold.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
       }

        // Asks the UIGrid to lay the new children out on its next update.
        gridGold.repositionNow = true;
    }
    /// <summary>
    /// 清理数据内存，避免引用错误
    /// </summary>
    void DestoryGrid()
    {
        // Inactive labels are included, and DestroyImmediate removes them at once, so the grid
        // repositions only the fresh labels.
        UILabel[] labelList = gridGold.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labelList.Length; ++i)
        {
            DestroyImmediate(labelList[i].gameObject);
        }
    }
    public GameObject objAni;
    public GameObject btnCancel;
    public GameObject btnChildCancel;
    public GameObject btnTopup;
    public GameObject btnOk;

    public GameObject root;
    public GameObject childRoot;

    public UILabel lblCount;
    public UILabel lblValue;
    public UILabel lblHint;
    public UILabel lblBtnText;

    /// <summary>
    /// Buys already made for curState; ShowCount reads it from m_BuyCountMap.
    /// </summary>
    byte curCount;
    /// <summary>
    /// Buy limit for the current VIP level, zero when none is configured.
    /// </summary>
    byte totalCount;
    public eBuyCountType curState;
    ushort usSceneID;
    /// <summary>
    /// Gem price of the next buy, picked by ShowCount from the VIP price list.
    /// </summary>
    uint needGem;
    //标示TopupWindow 是否打开childRoot ;
    public bool isOpenChild = false;

    /// <summary>
    /// Stored by showHint and read by onClickTopup to pick the pay view.
    /// </summary>
    bool isLook = false;
    

    bool isHaveVitality;

    /// <summary>
    /// Only when HomeWindow exists does this switch to the pay state and open a pay view: the
    /// recharge event if isLook is set, otherwise the pay view load. In either case this window
    /// closes.
    /// </summary>
    void onClickTopup(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (HomeWindow.Instance != null)
        {
            CUIManager.Instance.UIState = eUIState.eUI_Pay;
            if (isLook)
                PayWindow.Instance.OnRechargeButtonEvent(null);
            else
                PayWindow.Instance.LoadPayView();
        }
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Opens straight into childRoot without calling show, so counts, price and labels keep
    /// whatever the last show set; its cancel only closes the window. It also hides the storehouse
    /// award button when that view exists.
    /// </summary>
    public void showChild()
    {

        isOpenChild = true;
        UIEventListener.Get(btnChildCancel).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            this.gameObject.SetActive(false);
        };
        this.gameObject.SetActive(true);
        root.SetActive(false);
        childRoot.SetActive(true);
        if (StorehouseView.Instance != null)
        {
            StorehouseView.Instance.AwardOpenTen_Button.SetActive(false);
        }
    }
    //state 为购买类型 ,  sceneId 为副本id
	public void show(eBuyCountType state,ushort sceneId = 0)
	{
        // The closure captures state: non-activity types restore root and hide childRoot before
        // closing, so the next open starts on the main view, while activity just closes.
        UIEventListener.Get(btnChildCancel).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            if (state == eBuyCountType.eBCT_Activity)
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                root.SetActive(true);
                childRoot.SetActive(false);
                this.gameObject.SetActive(false);
            }
        };
		curState = state;
        usSceneID = sceneId;

        this.gameObject.SetActive(true);
        root.SetActive(true);
        childRoot.SetActive(false);
        // ShowCount may call showHint, which switches to childRoot and overrides the two lines
        // above.
        ShowCount();

        RefreshGoldDesc();
	}

    void ShowCount()
    {
        // Buy settings are indexed by the type's byte value.
        SBuyCount buyCount = GameConfig.Instance.m_buyCountList[(byte)curState];
        if (buyCount.vipCountList.ContainsKey(CAccountData.Instance.m_ucVIPLevel))
        {
            totalCount = buyCount.vipCountList[CAccountData.Instance.m_ucVIPLevel].btCount;
            // A zero limit, or no entry for this VIP level, shows a hint and returns early.
            // curCount, needGem and the labels keep their values from any earlier call.
            if (totalCount == 0)
            {
                showHint(CUIManager.Instance.localText(1943),CUIManager.Instance.localText(1944),true);
                return;
            }
        }
        else
        {
            totalCount = 0;
            showHint(CUIManager.Instance.localText(1943),CUIManager.Instance.localText(1944),true);
            return;
        }
            

        if (!CAccountData.Instance.m_BuyCountMap.ContainsKey((byte)curState))
        {    
            // The first time a type is seen it gets a count of zero, so the read below succeeds.
            CAccountData.Instance.m_BuyCountMap.Add((byte)curState, 0);
        }
        curCount = CAccountData.Instance.m_BuyCountMap[(byte)curState];
        // This indexes vipCountList after the ContainsKey check above, which has already returned
        // for a VIP level missing from the config.
        List<ushort> priceList = buyCount.vipCountList[CAccountData.Instance.m_ucVIPLevel].costGemList;
        // The price of the next buy is entry curCount, and the last entry is reused once past the
        // list. For example, with prices 10, 20, 50 and curCount 5, the index is min(5, 2) = 2,
        // giving 50.
        needGem = priceList[Mathf.Min(curCount, priceList.Count - 1)];
        switch (curState)
        {
            case eBuyCountType.eBCT_Gold:
                // For example, level 30 with curCount 2 gives (30 + 2 - 1) * 100 + 2000 = 5100.
                int needvalue = (CAccountData.Instance.m_ucLevel + curCount - 1) * 100 + 2000;
                lblValue.text = CUIManager.Instance.localText(1945, needGem, (uint)needvalue) + Language.Get( "20177" );
                break;
            case eBuyCountType.eBCT_Activity:
                lblValue.text = CUIManager.Instance.localText(1946 , needGem , (uint)GameGlobal.AddActivity);
                break;
            case eBuyCountType.eBCT_RobCount:
                lblValue.text = string.Format(Language.Get("20178"), needGem );
                break;
            case eBuyCountType.eBCT_PvP:
                lblValue.text = string.Format(Language.Get("20178"), needGem);
                break;
            case eBuyCountType.eBCT_Ectype:
            case eBuyCountType.eBCT_Arena:
            case eBuyCountType.eBCT_BossTower:
            case eBuyCountType.eBCT_SpiritWorld:
            case eBuyCountType.eBCT_DarkDoor:
            case eBuyCountType.eBCT_ArenaShopRefresh:
            case eBuyCountType.eBCT_GemShopRefresh:
            case eBuyCountType.eBCT_GoldShopRefresh:
            case eBuyCountType.eBCT_FallenNest:
            case eBuyCountType.eBCT_GuildShopRefresh:
            case eBuyCountType.eBCT_CourageShopRefresh:
            case eBuyCountType.eBCT_Expedition:
            case eBuyCountType.eBCT_ProtectBase:
            case eBuyCountType.eBCT_MagicEctype:
            case eBuyCountType.eBCT_Pitfall:
            case eBuyCountType.eBCT_SkyCity:
            case eBuyCountType.eBCT_Elite:
            case eBuyCountType.eBCT_Crystal:
            case eBuyCountType.eBCT_Feather:
            case eBuyCountType.eBCT_SpiritWorld0:
            case eBuyCountType.eBCT_SpiritWorld1:
            case eBuyCountType.eBCT_SpiritWorld2:
            case eBuyCountType.eBCT_SpiritWorld3:
            case eBuyCountType.eBCT_SpiritWorld4:
            case eBuyCountType.eBCT_SpiritWorld5:
            case eBuyCountType.eBCT_SpiritWorld6:
            case eBuyCountType.eBCT_SpiritWorld7:
            case eBuyCountType.eBCT_SpiritWorld8:
            case eBuyCountType.eBCT_SpiritWorld9:
            case eBuyCountType.eBCT_SkyCity1:
            case eBuyCountType.eBCT_SkyCity2:
            case eBuyCountType.eBCT_SkyCity3:
            case eBuyCountType.eBCT_SkyCity4:
            case eBuyCountType.eBCT_SkyCity5:
            case eBuyCountType.eBCT_SkyCity6:
            case eBuyCountType.eBCT_SkyCity7:
            case eBuyCountType.eBCT_SkyCity8:
            case eBuyCountType.eBCT_SkyCity9:
            case eBuyCountType.eBCT_SkyCity10:
                // These types share one text built from the price, the coin name of the configured
                // coin type and the description from GetStrDesc.
                lblValue.text = CUIManager.Instance.localText( 1947 ,needGem, GetStrType( buyCount.coinType ), GetStrDesc( curState ) );
                break;
            // eBCT_MAX and any type not listed leave lblValue unchanged.
            case eBuyCountType.eBCT_MAX:
                break;
            default:
                break;

        }
        if (curState == eBuyCountType.eBCT_Elite)
        {
            // Remaining is limit minus used, computed in int; for example, 5 and 2 show 3 of 5.
            // Elite uses its own text id.
            lblCount.text = CUIManager.Instance.localText(10009, totalCount - curCount, (int)totalCount);
        }
        else
        {
            lblCount.text = CUIManager.Instance.localText(1950, totalCount - curCount, (int)totalCount);
        }
        
    }

    /// <summary>
    /// Returns the localized coin name, or an empty string for coin types not listed.
    /// </summary>
    string GetStrType( CAccountData.eCoinType coinType )
    {
        switch(coinType)
        {
            case CAccountData.eCoinType.eCT_Gold:
                return Language.Get( "20116" );
            case CAccountData.eCoinType.eCT_Gem:
                return Language.Get( "20117" );
            case CAccountData.eCoinType.eCT_ArenaPoints:
                return Language.Get( "20179" );
            case CAccountData.eCoinType.eCT_GuildActivity:
                return Language.Get( "20180" );
            case CAccountData.eCoinType.eCT_CourageShop:
                return Language.Get( "20181" );
            case CAccountData.eCoinType.eCT_DreamStone:
                return Language.Get( "20182" );
            case CAccountData.eCoinType.eCT_LotteryPoints:
                return Language.Get( "20122" );
        }
        return string.Empty ;
    }

    /// <summary>
    /// Shop-refresh types share one text and count types another, with an empty string for the
    /// rest. GoldenLand and Armageddon appear here but not in ShowCount's shared case, which leaves
    /// lblValue untouched for them.
    /// </summary>
    string GetStrDesc( eBuyCountType buyCount )
    {
        switch(buyCount)
        {
            case eBuyCountType.eBCT_ArenaShopRefresh:
            case eBuyCountType.eBCT_GemShopRefresh:
            case eBuyCountType.eBCT_GoldShopRefresh:
            case eBuyCountType.eBCT_GoldenLand:
            case eBuyCountType.eBCT_GuildShopRefresh:
            case eBuyCountType.eBCT_CourageShopRefresh:
            case eBuyCountType.eBCT_Armageddon:
            case eBuyCountType.eBCT_Expedition:
                return Language.Get( "20183" );
            case eBuyCountType.eBCT_Ectype:
            case eBuyCountType.eBCT_Arena:
            case eBuyCountType.eBCT_BossTower:
            case eBuyCountType.eBCT_SpiritWorld:
            case eBuyCountType.eBCT_DarkDoor:
            case eBuyCountType.eBCT_FallenNest:
            case eBuyCountType.eBCT_MagicEctype:
            case eBuyCountType.eBCT_Pitfall:
            case eBuyCountType.eBCT_SkyCity:
            case eBuyCountType.eBCT_Elite:
            case eBuyCountType.eBCT_SpiritWorld0:
            case eBuyCountType.eBCT_SpiritWorld1:
            case eBuyCountType.eBCT_SpiritWorld2:
            case eBuyCountType.eBCT_SpiritWorld3:
            case eBuyCountType.eBCT_SpiritWorld4:
            case eBuyCountType.eBCT_SpiritWorld5:
            case eBuyCountType.eBCT_SpiritWorld6:
            case eBuyCountType.eBCT_SpiritWorld7:
            case eBuyCountType.eBCT_SpiritWorld8:
            case eBuyCountType.eBCT_SpiritWorld9:
            case eBuyCountType.eBCT_SkyCity1:
            case eBuyCountType.eBCT_SkyCity2:
            case eBuyCountType.eBCT_SkyCity3:
            case eBuyCountType.eBCT_SkyCity4:
            case eBuyCountType.eBCT_SkyCity5:
            case eBuyCountType.eBCT_SkyCity6:
            case eBuyCountType.eBCT_SkyCity7:
            case eBuyCountType.eBCT_SkyCity8:
            case eBuyCountType.eBCT_SkyCity9:
            case eBuyCountType.eBCT_SkyCity10:
                return Language.Get( "BUY" );
        }
        return string.Empty ;
    }
    /// <summary>
    /// Changes only which root is shown and leaves the window's own active state alone, so it
    /// relies on show or another caller having activated the window.
    /// </summary>
    public void showHint(string hint,string btnText , bool islook)
    {
        isLook = islook;
        root.SetActive(false);
        childRoot.SetActive(true);
        lblHint.text = hint;
        lblBtnText.text = btnText;
    }
    /// <summary>
    /// The base runs first, then counts and price are recomputed so the labels and needGem follow
    /// the current m_BuyCountMap value.
    /// </summary>
    public override void RefreshCount()
    {
        base.RefreshCount();
        ShowCount();
    }
}
