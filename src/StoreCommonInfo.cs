/*
 * Detail and purchase panel for non-VIP shop items, reached through the static Instance. awake
 * caches child widgets by path and wires the buy, close and quantity buttons. SetUI then stores
 * the coin type, shop entry, item id, slot index and quantity limit, and fills in the description,
 * owned count, icon and price. In the guild explore shop the panel shows a quantity selector:
 * ChangeCount clamps m_CurNum to 1..m_TotalNum, and ShowPrice shows the unit price times that
 * quantity. Other shops show the single price from m_ShopItem. OnBuyClick checks the balance of
 * the stored coin type and shows a message or the top-up window when it is short. Otherwise, for
 * most coin types, it calls sendBuy with the stored fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StoreCommonInfo : MonoBehaviour
{
    public static StoreCommonInfo Instance;
    AwardIcon m_AwardIcon;
    GameObject m_btnClose;
    UILabel m_lbDes;
    UILabel m_lbPrice;
    GameObject m_btnBuy;
    UISprite m_spCoin;
    UILabel m_lbOwnedNum;

    /// <summary>
    /// The coin type, shop entry, item id and slot index are written by SetUI and read later by
    /// OnBuyClick and sendBuy, so a purchase always uses the last item shown.
    /// </summary>
    CAccountData.eCoinType m_CoinType;
    CShopItem m_ShopItem;
    UInt16 m_ItemID;
    byte m_Index;

    [Header("探险商店")]
    GameObject addCount;//购买增加按钮
    GameObject subCount;//购买减少按钮
    UILabel m_lblCount;//数量按钮
    /// <summary>
    /// Unit cost, set only in the explore branch of SetUI. Other shops read their price from
    /// m_ShopItem instead.
    /// </summary>
    UInt32 price = 0;//兑换价格
    /// <summary>
    /// Upper limit for m_CurNum, taken from the num argument of SetUI.
    /// </summary>
    Int32 m_TotalNum = 0;//总数量
    Int32 m_CurNum = 0;//当前购买数量

    /// <summary>
    /// Lower-case awake is not Unity's Awake message, so it runs only when called explicitly. Until
    /// then, Instance and every cached widget reference are null.
    /// </summary>
    public void awake()
    {
        Instance = this;
        // Paths are relative to this panel. A renamed child in the prefab leaves the matching
        // field unset.
        m_AwardIcon = MGUtility.GetCompt<AwardIcon>(gameObject, "AwardIcon");
        m_btnClose = MGUtility.GetObj(gameObject, "btn_Close");
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "lb_Des");
        m_lbPrice = MGUtility.GetCompt<UILabel>(gameObject, "lb_Price");
        m_btnBuy = MGUtility.GetObj(gameObject, "btn_Buy");
        m_spCoin = MGUtility.GetCompt<UISprite>(gameObject, "lb_Price/sp_Coin");
        m_lblCount = MGUtility.GetCompt<UILabel>(gameObject, "lb_count");
        addCount = MGUtility.GetObj(gameObject, "lb_count/Add");
        subCount = MGUtility.GetObj(gameObject, "lb_count/Sub");
        m_lbOwnedNum = MGUtility.GetCompt<UILabel>(gameObject, "lb_OwnedNum");

        UIEventListener.Get(m_btnBuy).onClick = OnBuyClick;
        UIEventListener.Get(m_btnClose).onClick = OnCloseClick;
        // The add and sub buttons only change the explore-shop quantity. Each click passes +1 or
        // -1 to ChangeCount.
        UIEventListener.Get(addCount).onClick = (GameObject go) => { ChangeCount(1); };
        UIEventListener.Get(subCount).onClick = (GameObject go) => { ChangeCount(-1); };
    }

/// <summary>
/// 加减数量
/// </summary>
    void ChangeCount(int num)
    {
        // The lower bound is tested first. With m_TotalNum 3, adding at 3 gives 4, which is set
        // back to 3, and subtracting at 1 gives 0, which is raised to 1. With m_TotalNum 0, adding
        // at 1 gives 2, which is cut to 0.
        m_CurNum += num;
        if (m_CurNum < 1)
        {
            m_CurNum = 1;
        }
        else if (m_CurNum > m_TotalNum)
        {
            m_CurNum = m_TotalNum;
        }
        // Both labels are refreshed so the count and the total stay in step after every click.
        ShowBuyCount();
        ShowPrice();
    }

    void OnCloseClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic((int)MusicID.close, false, MusicTag.button);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 显示数量
    /// </summary>
    void ShowBuyCount()
    {
        // Shows the selection as current over limit, for example "2/5".
        m_lblCount.text = m_CurNum + "/" + m_TotalNum;
    }
    /// <summary>
    /// 显示价格
    /// </summary>
    void ShowPrice()
    {
        // The total cost is the unit price times the quantity: 40 × 3 shows 120. The product is
        // computed in UInt32.
        m_lbPrice.text = (price * m_CurNum).ToString();
    }

    public void SetUI(CAccountData.eCoinType coinType, CShopItem ShopItem, ushort ItemID, byte Index, string picName, uint num = 0)
    {
        // The quantity resets to 1 on every open, before the null item check, so an early return
        // still leaves fresh ids and a reset quantity.
        m_CurNum = 1;
        m_CoinType = coinType;
        m_ShopItem = ShopItem;
        m_ItemID = ItemID;
        m_Index = Index;
        m_TotalNum = (int)num;
        

        CItem item = GameConfig.Instance.GetItemInfo(ItemID);

        if (item == null)
        {
            return;
        }

        string str = string.Empty;
        //宝石属性
        if (item.btType == 8)
        {
            if (GameConfig.Instance.GetGemAttributeDic(item.uiID) != null)
            {
                foreach (KeyValuePair<eAttribute, float> pair in GameConfig.Instance.GetGemAttributeDic(item.uiID))
                {
                    str += CUIManager.Instance.propertyTextArray[(int)pair.Key] + "+" + MGUtility.GetAttributeStr(pair.Value, pair.Key) + "\n";
                }
            }

            m_lbDes.text = str + StringX.GetStringX(item.sIntroduction);
        }
        else
        {
            m_lbDes.text = StringX.GetStringX(item.sIntroduction);
        }



        m_spCoin.spriteName = picName;
        // The owned count comes from account data when the panel opens, and is not refreshed while
        // the panel stays open.
        m_lbOwnedNum.text = CAccountData.Instance.GetItemCount(ItemID).ToString();

        // When StoreWindow.Instance is null, the icon, price and count widgets are left as they
        // were.
        if (StoreWindow.Instance != null)
        {
            //探险商店
            if (StoreWindow.Instance.currentGuildShopType == StoreWindow.eGuildShopType.explore)
            {
                m_AwardIcon.InitICon(item, true, false);
                // Requires m_ItemID to be a key of m_GuildPriceDic, because the indexer is used
                // without a ContainsKey check.
                price = GameConfig.Instance.m_GuildPriceDic[m_ItemID].NeedDKP;
                m_lblCount.gameObject.SetActive(true);
                ShowBuyCount();
                ShowPrice();
            }
            else
            {
                // Requires m_ShopItem to be non-null and to contain ItemID. The stack count is
                // passed on for the icon.
                m_AwardIcon.InitICon(item, true, false, (UInt32)m_ShopItem.shopDic[ItemID].count);
                m_lbPrice.text = m_ShopItem.shopDic[ItemID].price.ToString();
                // Hides the quantity selector outside the explore shop.
                m_lblCount.gameObject.SetActive(false);
            }
        }
    }

    void OnBuyClick(GameObject go)
    {
        // Each coin type compares the price with the balance at the same index of m_CoinArray. On
        // a shortfall it shows a top-up window or a message and returns before any purchase. Coin
        // types without a case do nothing.
        switch (m_CoinType)
        {
            case CAccountData.eCoinType.eCT_Gold:
                // On a gold shortfall the UI state switches to top-up and the gold top-up page
                // opens.
                if (m_ShopItem.shopDic[m_ItemID].price > CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold])
                {
                    LevelMusicManager.instance.PlayMusic((int)MusicID.button, false, MusicTag.button);
                    CUIManager.Instance.UIState = eUIState.eUI_Topup;

                    if (TopupWindow.Instance != null)
                    {
                        TopupWindow.Instance.show(eBuyCountType.eBCT_Gold);
                    }
                    return;
                }
                else
                {
                    LevelMusicManager.instance.PlayMusic((int)MusicID.buy, false, MusicTag.button);
                    sendBuy();
                }
                break;
            case CAccountData.eCoinType.eCT_Gem:
                if (m_ShopItem.shopDic[m_ItemID].price > CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem])
                {
                    CUIManager.Instance.UIState = eUIState.eUI_Topup;

                    if (TopupWindow.Instance != null)
                    {
                        TopupWindow.Instance.showChild();
                    }
                    return;
                }
                else
                {
                    // With enough gems, nothing is sent yet. The confirmation window runs the
                    // callback, and only that callback plays the buy sound and calls sendBuy.
                    LevelMusicManager.instance.PlayMusic((int)MusicID.button, false, MusicTag.button);

                    CUIManager.Instance.UIState = eUIState.eUI_Message;
                    if (MessageWindow.Instance != null)
                    {
                        MessageWindow.Instance.useGem(() =>
                        {
                            LevelMusicManager.instance.PlayMusic((int)MusicID.buy, false, MusicTag.button);
                            sendBuy();
                        }, Language.Get("20328"));
                    }
                }
                break;
            case CAccountData.eCoinType.eCT_ArenaPoints:
                if (m_ShopItem.shopDic[m_ItemID].price > CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_ArenaPoints])
                {
                    CUIManager.Instance.UIState = eUIState.eUI_Message;
                    if (MessageWindow.Instance != null)
                    {
                        MessageWindow.Instance.PopupMessage(CUIManager.Instance.localText(1800));
                    }
                    return;
                }
                else
                {
                    LevelMusicManager.instance.PlayMusic((int)MusicID.buy, false, MusicTag.button);
                    sendBuy();
                }
                break;
            case CAccountData.eCoinType.eCT_GuildActivity:
                if (StoreWindow.Instance != null)
                {
                    //探险商店
                    if (StoreWindow.Instance.currentGuildShopType == StoreWindow.eGuildShopType.explore)
                    {
                        // The balance is compared with price × m_CurNum.
                        if (price * (UInt32)m_CurNum > CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity])
                        {
                            CUIManager.Instance.UIState = eUIState.eUI_Message;
                            if (MessageWindow.Instance != null)
                            {
                                MessageWindow.Instance.PopupMessage(Language.Get("20318"));
                            }
                            return;
                        }
                        else
                        {
                            // Guards against an empty selection. An id or a limit of 0 logs the
                            // values and stops.
                            if (m_ItemID == 0 || m_TotalNum == 0)
                            {
                                Debug.LogError("item or num == 0 " + m_ItemID + "," + m_TotalNum);
                                return;
                            }
                            LevelMusicManager.instance.PlayMusic((int)MusicID.buy, false, MusicTag.button);
                            // The amount spent is recorded on StoreWindow as the total for all
                            // selected units.
                            StoreWindow.Instance.useValue = price * (UInt32)m_CurNum;
                            SMsgC2SBuyGuildExploreShop DropMsg = new SMsgC2SBuyGuildExploreShop(m_ItemID,(ushort)m_CurNum);
                        }
                    }
                    else
                    {
                        // Outside the explore shop, a single unit at the shop entry price is
                        // checked and bought.
                        if(m_ShopItem.shopDic[m_ItemID].price > CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity])
                        {
                            CUIManager.Instance.UIState = eUIState.eUI_Message;
                            if (MessageWindow.Instance != null)
                            {
                                MessageWindow.Instance.PopupMessage(Language.Get("20318"));
                            }
                            return;
                        }
                        LevelMusicManager.instance.PlayMusic((int)MusicID.buy, false, MusicTag.button);
                        // useValue is set to the single entry price before the request goes out.
                        StoreWindow.Instance.useValue = m_ShopItem.shopDic[m_ItemID].price;
                        sendBuy();
                    }
                }
                break;
            case CAccountData.eCoinType.eCT_CourageShop:
                if (m_ShopItem.shopDic[m_ItemID].price > CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_CourageShop])
                {
                    CUIManager.Instance.UIState = eUIState.eUI_Message;
                    if (MessageWindow.Instance != null)
                    {
                        MessageWindow.Instance.PopupMessage(Language.Get("20319"));
                    }
                    return;
                }
                else
                {
                    LevelMusicManager.instance.PlayMusic((int)MusicID.buy, false, MusicTag.button);
                    // From here on the branches use StoreWindow.Instance without a null check,
                    // unlike the guild activity branch.
                    StoreWindow.Instance.useValue = m_ShopItem.shopDic[m_ItemID].price;
                    sendBuy();
                }
                break;
            case CAccountData.eCoinType.eCT_DreamStone:
                if (m_ShopItem.shopDic[m_ItemID].price > CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_DreamStone])
                {
                    CUIManager.Instance.UIState = eUIState.eUI_Message;
                    if (MessageWindow.Instance != null)
                    {
                        MessageWindow.Instance.PopupMessage(Language.Get("20320"));
                    }
                    return;
                }
                else
                {
                    LevelMusicManager.instance.PlayMusic((int)MusicID.buy, false, MusicTag.button);
                    StoreWindow.Instance.useValue = m_ShopItem.shopDic[m_ItemID].price;
                    sendBuy();
                }
                break;
            case CAccountData.eCoinType.eCT_Crystal:
                if (m_ShopItem.shopDic[m_ItemID].price > CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Crystal])
                {
                    CUIManager.Instance.UIState = eUIState.eUI_Message;
                    if (MessageWindow.Instance != null)
                    {
                        MessageWindow.Instance.PopupMessage(Language.Get("21047"));
                    }
                    return;
                }
                else
                {
                    LevelMusicManager.instance.PlayMusic((int)MusicID.buy, false, MusicTag.button);
                    StoreWindow.Instance.useValue = m_ShopItem.shopDic[m_ItemID].price;
                    sendBuy();
                }
                break;
            case CAccountData.eCoinType.eCT_Feather :
                if (m_ShopItem.shopDic[m_ItemID].price > CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Feather])
                {
                    CUIManager.Instance.UIState = eUIState.eUI_Message;
                    if (MessageWindow.Instance != null)
                    {
                        MessageWindow.Instance.PopupMessage(Language.Get("21048"));
                    }
                    return;
                }
                else
                {
                    LevelMusicManager.instance.PlayMusic((int)MusicID.buy, false, MusicTag.button);
                    StoreWindow.Instance.useValue = m_ShopItem.shopDic[m_ItemID].price;
                    sendBuy();
                }
                break;
        }
    }

    void sendBuy()
    {
        // The fields are pushed in a fixed order: shop type, current package of that shop, item
        // id, slot index and coin type. Reordering the pushes changes the message that is sent.
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_BUY_ITEM);
        msg.PushU16((ushort)StoreWindow.Instance.shopType);
        // The package id is read from the account's shop info, indexed by the hash code of the
        // current shop type.
        msg.PushU16(CAccountData.Instance.m_ShopInfoArray[StoreWindow.Instance.shopType.GetHashCode()].usCurPackageID);
        msg.PushU16(m_ItemID);
        msg.PushU8(m_Index);
        msg.PushU8((byte)m_CoinType);
        msg.SendMsgToServer(true, 10f);
    }
    void OnDestroy()
    {
        // Clears the two handlers set on the buy and close buttons in awake.
        UIEventListener.Get(m_btnBuy).onClick = null;
        UIEventListener.Get(m_btnClose).onClick = null;
    }

}
