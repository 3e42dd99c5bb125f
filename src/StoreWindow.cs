/*
 * Drives an NGUI shop window that switches among several currency shops, builds item rows and asks
 * the server for each shop's item list. Awake wires the tab, guild sub-tab, close, refresh and tip
 * buttons once. A tab click goes through OnButtonClick to loadItemData, which records the shop,
 * coin and buy-count types, updates the labels in showText and then calls CreateItemPackage. The
 * VIP shop is built straight from config; the other shops send an open-shop request carrying the
 * shop type and the current package index. Rows, buy-state flags and refresh times come in later
 * through calls to showShopItem, updateShopItem and SetRefreshTime. objList holds every spawned
 * row until clearChild or OnDestroy destroys it.
 */
using UnityEngine;
using System.Collections.Generic;


public class StoreWindow : BaseWindow
{
    /// <summary>
    /// Set in Awake and cleared in ClearReference, so it is null before the window wakes and after
    /// it is destroyed.
    /// </summary>
    static public StoreWindow Instance { get; private set; }                //逻辑实例
    /// <summary>
    /// Gate for tab clicks: OnButtonClick clears it on each shop switch, and only OnEnable, the VIP
    /// branch of CreateItemPackage and SetRefreshTime set it back.
    /// </summary>
    public bool canOpen = true;

    /// <summary>
    /// Guild sub-tab sprites indexed by eGuildShopType value: Awake casts each list index to that
    /// enum, so element 0 opens the shop sub-tab and element 1 the explore sub-tab.
    /// </summary>
    public List<UISprite> guildItem;
    public UIGrid guildGrid;
    const string BUTTON_SELECT = "Tab01";
    const string BUTTON_NORMAL = "Tab02";
    /// <summary>
    /// Tab sprites keyed by child object name; the names must match eShopType member names, since
    /// SetButton and OnButtonClick parse them with Enum.Parse and loadItemData looks them up by
    /// shopType.ToString().
    /// </summary>
    Dictionary<string, UISprite> m_ButtonDic = new Dictionary<string,UISprite>();

    public UIGrid grid;

    public UIScrollView scroll; 
    public UILabel lblTitle;
    public UILabel lblValue;
    GameObject shopItemPrefab;

    public GameObject Close_Button;
    public GameObject refreshButton;
    public UISprite sptBuyState;
    
    public GameObject m_goExclamatory;

    public UISprite sptCoin;

    StoreCommonInfo m_CommonInfo;
    StoreVipInfo m_VIPInfo;

    UILabel m_lbRefreshTime;
    //key
    ushort m_ItemID;
    private void Awake()
    {
        Instance = this;
        base.Awake(false);

        shopItemPrefab = Resources.Load("ShopItemBar") as GameObject;
        objList = new List<GameObject>();

        m_lbRefreshTime = MGUtility.GetCompt<UILabel>(gameObject,"GameObject/UIStretch/timeLabel");

        for (int i = 0; i < guildItem.Count; i++)
        {
            // Copies the loop counter so each click handler captures its own index rather than the
            // final value of i.
            int index = i;
            UIEventListener.Get(guildItem[i].gameObject).onClick = (go) => ShowGuildShop((eGuildShopType)index);
        }

        IConManager.Instance.ChangeSpt("return", ref Close_Button);
        UIEventListener.Get(Close_Button).onClick = OnCloseButtonEvent;

        // Opens the top-up window for the current buyCountType and sets m_bRefresh, which OnEnable
        // clears again.
        UIEventListener.Get(refreshButton).onClick = (go) =>
            {
                LevelMusicManager.instance.PlayMusic((int)eMusicSE.UI_ButtonClick, false, MusicTag.button);
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
                if (TopupWindow.Instance != null) TopupWindow.Instance.show(buyCountType, 0);
                m_bRefresh = true;
            };

        UIEventListener.Get(m_goExclamatory).onClick = (go) =>
            {
                CItem item = Single<GameConfig>.Instance.GetItemInfo(m_ItemID);
                if (item == null)
                    return;
                GameMain.Instance.ShowTip(item.sName, StringX.GetStringX(item.sIntroduction), go.transform.position, this.gameObject.GetComponentInParent<UIPanel>().depth, true);
            };

        m_gridButton = MGUtility.GetCompt<UIGrid>(this.gameObject, "GameObject/UIStretch/Button");

        //初始化按钮函数
        foreach (Transform child in m_gridButton.transform)
        {
            // Dictionary.Add throws on a repeated key, so every child of the Button grid needs a
            // unique name.
            m_ButtonDic.Add(child.name, child.GetComponent<UISprite>());
            UIEventListener.Get(child.gameObject).onClick = OnButtonClick;
        }

        m_CommonInfo = MGUtility.GetCompt<StoreCommonInfo>(this.gameObject, "GameObject/UIStretch/Panel_CommonInfo");
        m_CommonInfo.awake();
        // awake() runs before the panel is hidden, so each info panel is set up even though it
        // starts inactive.
        m_CommonInfo.gameObject.SetActive(false);
        m_VIPInfo = MGUtility.GetCompt<StoreVipInfo>(this.gameObject, "GameObject/UIStretch/Panel_VipInfo");
        m_VIPInfo.awake();
        m_VIPInfo.gameObject.SetActive(false);
        m_goVIPDes = MGUtility.GetObj(this.gameObject, "GameObject/UIStretch/lb_VipDes");
        // Starts on the plain guild shop; loadItemData also resets to this value on every shop
        // switch.
        currentGuildShopType = eGuildShopType.shop;
    }

    private void OnEnable()
    {
        canOpen = true;
        m_bRefresh = false;
        // Reset on each opening; showText sets it back to zero again for several shop types.
        useValue = 0;           // 一开始花费的值为0，   商店的商品 购买使用用的值会根据货币的类型来改变
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.InitMaskUI(-1);
            HomeWindow.Instance.RecoverMaskUI(true);
        }
        // Rerun on every enable so the tabs follow VIP level, guild membership and unlocked home
        // buttons, which may change while the window is closed.
        SetButton();
        autoSellItem.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        if (HomeWindow.Instance != null)
            HomeWindow.Instance.RefreshPlayerInfo();
    }

    #region 公会商店切换

    /// <summary>
    /// 公会限定商店类型
    /// </summary>
    public enum eGuildShopType
    {
        shop,       //公会商店
        explore,     //公会探险商店
    }
    /// <summary>
    /// 当前公会商店类型
    /// </summary>
    public eGuildShopType currentGuildShopType;


    void ShowGuildShop(eGuildShopType state)
    {
        // Clicking the sub-tab already shown does nothing, so no sound plays and no request is
        // sent.
        if (currentGuildShopType == state) return;
        LevelMusicManager.instance.PlayMusic((int)eMusicSE.UI_ButtonClick, false, MusicTag.button);
        currentGuildShopType = state;
        //刷新界面
        m_lbRefreshTime.gameObject.SetActive(!((coinType == CAccountData.eCoinType.eCT_GuildActivity && eGuildShopType.explore == currentGuildShopType)));
        CreateItemPackage((byte)eShopType.eST_GuildShop);
    }

    #endregion

    public void SetButton()
    {
        foreach (var item in m_ButtonDic)
        {
            item.Value.gameObject.SetActive(true);
            // Enum.Parse throws if a tab's sprite name is not an eShopType member name.
            eShopType btType = (eShopType)System.Enum.Parse(typeof(eShopType), item.Value.name);
            // The indexer needs each tab's shop type in m_ShopItemInfoDic; a VIP level below
            // btVipDemand hides the tab and skips every later check.
            if (Single<CAccountData>.Instance.m_ucVIPLevel < Single<GameConfig>.Instance.m_ShopItemInfoDic[(byte)btType].btVipDemand)
            {
                item.Value.gameObject.SetActive(false);
                continue;
            }

            GameObject btnButton = null;
            switch (btType)
            {
                case eShopType.eST_GoldShop:
                    btnButton = HomeWindow.Instance.goldShopButton;
                    break;
                case eShopType.eST_VIPShop:
                    // The VIP shop has no home-screen button to check, so its tab stays visible
                    // once the VIP demand is met.
                    continue;
                case eShopType.eST_ArenaPointShop:
                    btnButton = HomeWindow.Instance.athleticsButton;
                    break;
                case eShopType.eST_ExpeditionShop:
                    {
                        btnButton = HomeWindow.Instance.ExpeditionButton;
                    }
                    break;
                case eShopType.eST_GuildShop:
                    // A guild ID of 0 hides the guild tab, since there is no guild shop to open.
                    if (Single<CAccountData>.Instance.m_uiGuildID == 0)
                    {
                        item.Value.gameObject.SetActive(false);
                        continue;
                    }
                    btnButton = HomeWindow.Instance.guildButton;
                    break;
                case eShopType.eST_CourageShop:
                    btnButton = HomeWindow.Instance.LastDayButton;
                    // The courage shop tab is hidden here whatever the later isOpen check finds.
                    item.Value.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }

            // Tabs tied to a home-screen button stay only while that button's BtnItem reports
            // isOpen; the cases that read HomeWindow.Instance need it to be non-null.
            if (btnButton != null && !btnButton.GetComponent<BtnItem>().m_levelInfo.isOpen)
            {
                item.Value.gameObject.SetActive(false);
            }
        }
        // Repositions the grid so hidden tabs leave no gaps.
        m_gridButton.Reposition();
    }

    void OnButtonClick(GameObject go)
    {
        // Clicking the selected tab returns before canOpen changes, so it neither blocks nor
        // reloads anything.
        if (go.name == shopType.ToString())
            return;
        if (!canOpen)
            return;
        // Cleared before loading so further tab clicks are ignored until canOpen is set again.
        canOpen = false;
        // 播放音效
        LevelMusicManager.instance.PlayMusic((int)eMusicSE.UI_ButtonClick, false, MusicTag.button);
        eShopType currentShopType = (eShopType)System.Enum.Parse(typeof(eShopType), go.name);
        // Each shop maps to the coin shown in its balance and the buy-count type that the refresh
        // button passes to the top-up window.
        switch (currentShopType)
        {
            case eShopType.eST_GoldShop:
                {
                    loadItemData(CAccountData.eCoinType.eCT_Gold, eBuyCountType.eBCT_GoldShopRefresh, eShopType.eST_GoldShop);
                }
                break;
            case eShopType.eST_VIPShop:
                loadItemData(CAccountData.eCoinType.eCT_Gem, eBuyCountType.eBCT_GemShopRefresh, eShopType.eST_VIPShop);
                break;

            case eShopType.eST_ArenaPointShop:
                loadItemData(CAccountData.eCoinType.eCT_ArenaPoints, eBuyCountType.eBCT_ArenaShopRefresh, eShopType.eST_ArenaPointShop);
                break;

            case eShopType.eST_ExpeditionShop:
                loadItemData(CAccountData.eCoinType.eCT_DreamStone, eBuyCountType.eBCT_Expedition, eShopType.eST_ExpeditionShop);
                break;

            case eShopType.eST_GuildShop:
                loadItemData(CAccountData.eCoinType.eCT_GuildActivity, eBuyCountType.eBCT_GuildShopRefresh, eShopType.eST_GuildShop);
                break;
            case eShopType.eST_CrystalShop:
                loadItemData(CAccountData.eCoinType.eCT_Crystal, eBuyCountType.eBCT_Crystal, eShopType.eST_CrystalShop);
                break;
            case eShopType.eST_Feather:
                loadItemData(CAccountData.eCoinType.eCT_Feather, eBuyCountType.eBCT_Feather, eShopType.eST_Feather);
                break;
        }
    }
    //清除子节点
    public void clearChild()
    {
        // Empty list: nothing to destroy.
        if (objList.Count == 0)
            return;

        for (int i = 0; i < objList.Count; i++)
        {
            // DestroyImmediate removes the rows at once, so rows added in the same frame are the
            // only grid children seen by updateShopItem's childCount and UpdateVipItem's Find.
            DestroyImmediate(objList[i].gameObject);
        }
        objList.Clear();
    }

    
    public void RefreshPlayerInfo()
    {
        HomeWindow.Instance.RefreshPlayerInfo();
        // Reloads the home player info first, then rewrites this window's title, coin and balance.
        showText();
    }
    
    //显示文本
    void showText()
    {
        // Defaults applied before the switch: VIP description and tip hidden, refresh button
        // shown; the VIP case overrides them.
        m_goVIPDes.SetActive(false);
        m_goExclamatory.SetActive(false);
        m_lbRefreshTime.gameObject.SetActive(!((coinType == CAccountData.eCoinType.eCT_GuildActivity && eGuildShopType.explore == currentGuildShopType)));
        refreshButton.SetActive(true);
        switch (shopType)
        {
            // The box and wing shop types leave the title, coin sprite and balance unchanged.
            case eShopType.eST_SmallBoxSingle:  // 普通点
                break;
            case eShopType.eST_BigBoxSingle:
                break;
            case eShopType.eST_FirstSmallBox:
                break;
            case eShopType.eST_FirstBigBox:
                break;
            case eShopType.eST_SmallBoxTen:
                break;
            case eShopType.eST_BigBoxTen:
                break;
            case eShopType.eST_FashionWing:
                break;
            case eShopType.eST_ArenaPointShop: //竞技点商店
                // Titles come either from numeric local text IDs or from Language keys, depending
                // on the shop.
                lblTitle.text = Single<CUIManager>.Instance.localText((ushort)1880);
                sptCoin.spriteName = "jifen";
                m_ItemID = 9;
                // Each balance is read from m_CoinArray at the shop's coin type index.
                lblValue.text = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_ArenaPoints].ToString();
                break;
            case eShopType.eST_GoldShop:    // 金钱商店
                lblTitle.text = Single<CUIManager>.Instance.localText((ushort)1881);
                sptCoin.spriteName = "gold";
                m_ItemID = 7;
                lblValue.text = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold].ToString();
                break;
            case eShopType.eST_VIPShop: // 元宝商店
                lblTitle.text = Single<CUIManager>.Instance.localText((ushort)1882);
                sptCoin.spriteName = "gem";
                m_ItemID = 8;
                lblValue.text = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem].ToString();
                // The VIP shop has no timed refresh: the refresh label and button hide and the VIP
                // description shows.
                m_lbRefreshTime.gameObject.SetActive(false);
                refreshButton.SetActive(false);
                HomeWindow.Instance.RefreshPlayerInfo();
                m_goVIPDes.SetActive(true);
                break;
            case eShopType.eST_GuildShop:
                lblTitle.text = Language.Get("GUILD_SHOP");
                sptCoin.spriteName = "liveness";
                m_ItemID = 10;
                lblValue.text = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity].ToString();
                useValue = 0;
                break;
            case eShopType.eST_CourageShop:
                lblTitle.text = Language.Get("COURAGE_SHOP");
                sptCoin.spriteName = "yqzs";
                lblValue.text = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_CourageShop].ToString();
                break;
            case eShopType.eST_ExpeditionShop:  //梦境探险商店
                lblTitle.text = Language.Get("EXPEDITION_SHOP");
                sptCoin.spriteName = "yzhb";
                lblValue.text = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_DreamStone].ToString();
                useValue = 0;
                break;
            case eShopType.eST_CrystalShop:  //水晶商店
                lblTitle.text = Language.Get("CRYSTAL_SHOP");
                sptCoin.spriteName = "crystal";
                lblValue.text = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Crystal].ToString();
                useValue = 0;
                break;
            case eShopType.eST_Feather:  //羽毛商店
                lblTitle.text = Language.Get("FEATHER_SHOP");
                sptCoin.spriteName = "feather";
                lblValue.text = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Feather].ToString();
                useValue = 0;
                break;
            case eShopType.eST_MAX:
                break;
            default:
                break;
        }
    }

    public CAccountData.eCoinType coinType = CAccountData.eCoinType.eCT_CoinTypeMax;
    public uint useValue = 0;
    public void loadItemData(CAccountData.eCoinType _coinType, eBuyCountType _buyCountType, eShopType _shoptype)
    {
        // Skips un-highlighting while shopType still holds the enum's zero value, as it does
        // before any shop is chosen.
        if (shopType != default(eShopType))
            m_ButtonDic[shopType.ToString()].spriteName = BUTTON_NORMAL;
        // Throws KeyNotFoundException if no tab is named after _shoptype.
        m_ButtonDic[_shoptype.ToString()].spriteName = BUTTON_SELECT;
        coinType = _coinType;
        buyCountType = _buyCountType;
        shopType = _shoptype;

        // Guild sub-tabs appear only in the guild shop, and every shop switch starts again on the
        // plain guild sub-shop.
        guildGrid.gameObject.SetActive(shopType == eShopType.eST_GuildShop);
        currentGuildShopType = eGuildShopType.shop;
        // showText must follow the assignments above, since it switches on shopType and reads
        // coinType.
        showText();
        CreateItemPackage((byte)shopType);
    }


    public eBuyCountType buyCountType;
    public eShopType shopType;
    public void sendCommonMsg(ushort type, byte extra = 0)
    {
        // The buy-state sprite is hidden before each request.
        SetBuyState(false);
        // Packet layout: the extra byte, then the shop type and usIndex, each as 16 bits; usIndex
        // must already be set by CreateItemPackage.
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_OPEN_SHOPMENU);
        msg.SetMsgExtra(extra);
        msg.PushU16(type);
        msg.PushU16(usIndex);
        msg.SendMsgToServer(true);
    }

    //通知服务器刷新
    void CreateItemPackage(byte btType)
    {
        // VIP branch: rows come from config, no request is sent and canOpen is restored at once.
        if (btType == (byte)eShopType.eST_VIPShop)
        {
            canOpen = true;
            clearChild();
            foreach (var info in Single<GameConfig>.Instance.m_VipShopItemDic)
            {
                ShowVipItem(info.Value);
            }
            JudgeCanBuyVIP();
        }
        else
        {
            for (int i = 0; i < guildItem.Count; i++)
            {
                // Highlights the selected guild sub-tab; this runs for every non-VIP shop,
                // although guildGrid is only visible in the guild shop.
                guildItem[i].spriteName = i == (int)currentGuildShopType ? "renwu_anniu2" : "renwu_anniu1";
            }

            if (btType == (byte)eShopType.eST_GuildShop && currentGuildShopType == eGuildShopType.explore)
            {
                //请求工会探险商店
                SMsgC2SGuildExploreShop msgC2S = new SMsgC2SGuildExploreShop();
                return;
            }

            CShopInfo sInfo = Single<CAccountData>.Instance.m_ShopInfoArray[(int)btType];
            // The account's current package ID for this shop is sent along with the open request.
            usIndex = sInfo.usCurPackageID;
            shopTmp = Single<GameConfig>.Instance.m_ShopItemInfoDic[btType];
            // Logs and stops before sending when no config entry is found for this shop.
            if (shopTmp == null)
            {
                Debug.LogError("shopItemInfo is none");
                return;
            }
            // Sends the shopType field rather than btType; from ShowGuildShop they agree, since
            // the guild sub-tabs are shown only while shopType is the guild shop.
            sendCommonMsg((ushort)shopType);        // 请求开启商店
        }
    }

    private void OnCloseButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic((int)eMusicSE.UI_ButtonReturn, false, MusicTag.button);
        // Rows are destroyed before the window goes inactive, so reopening starts with an empty
        // grid.
        clearChild();
        this.gameObject.SetActive(false);
        // The home mask is restored only when the courage or expedition shop closes back into its
        // own active window.
        if ((shopType == eShopType.eST_CourageShop && LayoutLastDayBattle.Instance != null && LayoutLastDayBattle.Instance.gameObject.activeInHierarchy) || 
            (shopType == eShopType.eST_ExpeditionShop && ExpeditionWindow.Instance != null && ExpeditionWindow.Instance.gameObject.activeInHierarchy))
        {
            if (HomeWindow.Instance != null)
                HomeWindow.Instance.RecoverMaskUI(false);
        }

        Single<CUIManager>.Instance.refreshBaseFormPetWindow();
    }

    void ClearEvent()
    {
        // Only the close and refresh handlers are detached; the tab and tip handlers stay on their
        // objects.
        UIEventListener.Get(Close_Button).onClick = null;
        UIEventListener.Get(refreshButton).onClick = null;
    }

    public void JudgeCanBuyVIP()
    {
        foreach (var item in Single<GameConfig>.Instance.m_VipShopItemDic)
        {
            // One VIP item still under its limit is enough: max 3 with 1 sold sets the state to
            // false and stops; only when every item is sold out does it pass true.
            if (item.Value.usMaxBuyNum > Single<CAccountData>.Instance.GetVipShopSoldInfo(item.Value.usItemId))
            {
                SetBuyState(false);
                return;
            }
        }
        SetBuyState(true);
    }

    public void UpdateVipItem(ushort itemID)
    {
        CVipShopItemInfo itemInfo = Single<GameConfig>.Instance.GetVipShopItem(itemID);
        if (itemInfo == null)
            return;

        // Finds the row by the item ID name that ShowVipItem gave it; an unknown ID or a missing
        // row does nothing.
        Transform child = grid.transform.Find(itemID.ToString());
        if (child == null)
            return;

        child.GetComponent<ShopItem>().SetVipItemInfo(itemInfo);
    }

    #region 根据服务器

    //刷新物品购买状态
    public void updateShopItem(uint Flag)
    {
        // Bit i of Flag belongs to grid child i: Flag 0b101 over three rows marks rows 0 and 2,
        // count becomes 2, and the state is set to false since not all three are marked.
        int count = 0;
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            if (GameGlobal.BitIsOn(Flag, (byte)i))
            {
                count++;
            }
            grid.transform.GetChild(i).GetComponent<ShopItem>().updateBtnState(GameGlobal.BitIsOn(Flag, (byte)i));
        }
        SetBuyState(count == grid.transform.childCount);
    }

    void ShowVipItem(CVipShopItemInfo itemInfo)
    {
        GameObject goItem = (GameObject)GameObject.Instantiate(shopItemPrefab);
        MGUtility.Attach(this.grid.gameObject, goItem);
        // The item ID name is what UpdateVipItem later finds the row by.
        goItem.name = itemInfo.usItemId.ToString();
        goItem.GetComponent<ShopItem>().SetVipItemInfo(itemInfo);
        objList.Add(goItem);
        grid.repositionNow = true;
        // Snaps the scroll spring back to zero and resets the view so the list starts at the top
        // after each row is added.
        SpringPanel panel = scroll.GetComponent<SpringPanel>();
        if (panel != null)
        {
            panel.target = Vector3.zero;
            panel.enabled = true;
        }
        // VIP rows are laid out at once, while showShopItem only flags repositionNow for the
        // grid's next update.
        grid.Reposition();
        scroll.ResetPosition();
    }

    internal void showShopItem(SItemCountInfo p, CAccountData.eCoinType coinType)
    {
        CItem item = Single<GameConfig>.Instance.GetItemInfo(p.usItemId);

        if (item == null)
        {
            Debug.LogWarning(" On Load EnchantBead Error  Item  not find ID:" + p.usItemId);
            return;
        }

        GameObject goItem = (GameObject)GameObject.Instantiate(shopItemPrefab);
        // Reset local position and scale so the row keeps its prefab layout under the grid.
        goItem.transform.parent = this.grid.transform;
        goItem.transform.localPosition = Vector3.zero;
        goItem.transform.localScale = Vector3.one;
        // Named by the config item ID, found through the message's usItemId.
        goItem.name = item.uiID.ToString();
        goItem.GetComponent<ShopItem>().SetItemInfo(item, coinType, (uint)p.usCount);
        objList.Add(goItem);
        grid.repositionNow = true;
        SpringPanel panel = scroll.GetComponent<SpringPanel>();
        if (panel != null)
        {
            panel.target = Vector3.zero;
            panel.enabled = true;
        }
        grid.repositionNow = true;
        scroll.ResetPosition();
    }

    /// <summary>
    /// 展示商品物品
    /// </summary>
    /// <param name="p">物品信息</param>
    /// <param name="isBuy">是否可购买</param>
    /// <param name="coinType">物品货币类型</param>
    internal void showShopItem(SMsgShopItemList msgShopItem, SItemCountInfo p, bool isBuy, CAccountData.eCoinType coinType, byte vipDemand)
    {
        CItem item = Single<GameConfig>.Instance.GetItemInfo(p.usItemId);

        if (item == null)
        {
            Debug.LogWarning(" On Load EnchantBead Error  Item  not find ID:" + p.usItemId);
            return;
        }

        GameObject goItem = (GameObject)GameObject.Instantiate(shopItemPrefab);
        goItem.transform.parent = this.grid.transform;
        goItem.transform.localPosition = Vector3.zero;
        goItem.transform.localScale = Vector3.one;
        goItem.name = item.uiID.ToString();
        // This overload also passes the buy flag, the message and the VIP demand through to the
        // row.
        goItem.GetComponent<ShopItem>().SetItemInfo(item, isBuy, coinType, (byte)p.usCount, msgShopItem, vipDemand);
        objList.Add(goItem);
        grid.repositionNow = true;
        SpringPanel panel = scroll.GetComponent<SpringPanel>();
        if (panel != null)
        {
            panel.target = Vector3.zero;
            panel.enabled = true;
        }
        grid.repositionNow = true;
        scroll.ResetPosition();
    }

    #endregion

    /// <summary>
    /// 自动出售
    /// </summary>
    [Header("自动出售")]
    public AutoSellWindow autoSellItem;

    #region 购买

    [Header("购买")]
    CShopItemInfo shopTmp;
    ushort usIndex;
    List<GameObject> objList;

    bool isAthleticsCDFinish = false;
    void Update()
    {
        // The VIP shop has no countdown, so the timer is not polled for it.
        if (shopType == eShopType.eST_VIPShop)
            return;
        // While the timer runs it is ticked each frame; the first Update() returning false marks
        // the countdown finished.
        if (GameMain.Instance.AthleticsShopTiem.RUN)
        {
            if (GameMain.Instance.AthleticsShopTiem.Update())
            {
            }
            else
            {
                isAthleticsCDFinish = true;
            }
        }
        else
        {
            if (isAthleticsCDFinish)
            {
                // Once the timer has stopped after finishing, the open-shop request is resent once
                // and the flag cleared, so it is not repeated each frame.
                sendCommonMsg((ushort)shopType);
                isAthleticsCDFinish = false;
            }
        }
    }

    private void ClearReference()
    {
        for (int i = 0; i < objList.Count; i++)
        {
            Destroy(objList[i]);
        }
        objList.Clear();
        objList = null;
        shopItemPrefab = null;
        // Instance is cleared here, so callers elsewhere see null once the window is destroyed.
        Instance = null;
    }
    #endregion


    GameObject m_goVIPDes;
    private void OnDestroy()
    {
        // Detaches handlers first, then destroys the rows and drops references.
        ClearEvent();
        ClearReference();
    }

    internal void SetBuyState(bool p)
    {
        sptBuyState.gameObject.SetActive(false);
    }

    internal void SetRefreshTime(List<byte> list)
    {
        // Restores tab clicks that OnButtonClick blocked.
        canOpen = true;
        // The list {6, 12, 18} yields prefix text + "6/12/18" + suffix text; Substring removes the
        // slash left after the last entry.
        string text = Language.Get("20359");
        foreach (var item in list)
        {
            text += item + "/";
        }
        this.m_lbRefreshTime.text = text.Substring(0, text.Length - 1) + Language.Get("20360");
    }

    UIGrid m_gridButton;

    //是否在刷新界面，其他界面不需要接收刷新信息
    public bool m_bRefresh = false;

    /// <summary>
    /// In the VIP shop the base refresh is followed by hiding the VIP info panel if it is showing.
    /// </summary>
    public override void RefreshCount()
    {
        base.RefreshCount();
        if (shopType == eShopType.eST_VIPShop)
            if (m_VIPInfo.gameObject.activeSelf)
                m_VIPInfo.gameObject.SetActive(false);
    }

}
