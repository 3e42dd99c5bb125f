/*
 * Detail and purchase panel for VIP shop items, reached through the static Instance. awake caches
 * widgets and hooks the buttons and the quantity input. SetUI stores the CVipShopItemInfo, fills
 * in the description and owned count, and sets remainCount to the purchase limit minus the amount
 * already sold. m_TotalCount, the chosen quantity, changes through the add and sub buttons or
 * typed input, each kept between 1 and remainCount. Every change calls SetPriceUI, which sums the
 * tiered prices into m_TotalPrice. OnBuyClick compares that total with the gem balance, and after
 * confirmation sendBuy sends the item id and quantity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoreVipInfo : MonoBehaviour
{
    public static StoreVipInfo Instance;
    AwardIcon m_AwardIcon;
    GameObject m_btnClose;
    UILabel m_lbDes;
    UILabel m_lbPrice;
    GameObject m_btnBuy;
    UILabel m_lbCount;//今日可购买数量  （还有次数）
    UILabel m_lbBuyNum;//要购买的数量（选购）
    UILabel m_lbTotalPrice;//购买总价
    GameObject m_btnAdd;
    GameObject m_btnSub;
    UISprite m_spCoin;
    UISprite m_spTotalCoin;
    UIInput m_UIInput;
    UILabel m_lbOwnNum;//拥有数量

    CVipShopItemInfo m_ShopItem;
    /// <summary>
    /// Written by SetPriceUI and read by OnBuyClick, so the balance check uses the total for the
    /// current quantity.
    /// </summary>
    uint m_TotalPrice = 0;
    ushort m_TotalCount = 0;
    /// <summary>
    /// Upper bound for m_TotalCount, set in SetUI.
    /// </summary>
    ushort remainCount = 0;

    /// <summary>
    /// Lower-case awake is not Unity's Awake message, so it must be called explicitly before SetUI
    /// or any click handler can work.
    /// </summary>
    public void awake()
    {
        Instance = this;
        m_AwardIcon = MGUtility.GetCompt<AwardIcon>(gameObject, "AwardIcon");
        m_btnClose = MGUtility.GetObj(gameObject, "btn_Close");
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "lb_Des");
        m_lbPrice = MGUtility.GetCompt<UILabel>(gameObject, "lb_Price");
        m_btnBuy = MGUtility.GetObj(gameObject, "btn_Buy");
        m_lbCount = MGUtility.GetCompt<UILabel>(gameObject, "lb_Count");
        m_lbBuyNum = MGUtility.GetCompt<UILabel>(gameObject, "UIInput/lb_BuyNum");
        m_UIInput = MGUtility.GetCompt<UIInput>(gameObject, "UIInput");
        m_lbOwnNum = MGUtility.GetCompt<UILabel>(gameObject, "lb_OwnNum");
        m_lbTotalPrice = MGUtility.GetCompt<UILabel>(gameObject, "lb_TotalPrice");
        m_btnAdd = MGUtility.GetObj(gameObject, "lb_BuyNum/btn_Add");
        m_btnSub = MGUtility.GetObj(gameObject, "lb_BuyNum/btn_Sub");
        m_spCoin = MGUtility.GetCompt<UISprite>(gameObject, "lb_Price/sp_Coin");
        m_spTotalCoin = MGUtility.GetCompt<UISprite>(gameObject, "lb_TotalPrice/sp_Coin");

        UIEventListener.Get(m_btnBuy).onClick = OnBuyClick;
        UIEventListener.Get(m_btnClose).onClick = OnCloseClick;
        UIEventListener.Get(m_btnAdd).onClick = OnAddClick;
        UIEventListener.Get(m_btnSub).onClick = OnSubClick;
        EventDelegate.Add(m_UIInput.onChange, onChangeUIInput);
    }

    //快速输入数量时对数据处理
    void onChangeUIInput()
    {
        ushort count;
        if (UInt16.TryParse(m_UIInput.value, out count))
        {
            // The upper bound is tested first. When remainCount is 0, the input becomes 0 rather
            // than 1.
            if (count >= remainCount)
            {
                m_UIInput.value = remainCount.ToString();
            }
            else if (count <= 1)
            {
                m_UIInput.value = "1";
            }
                
            // The value is parsed again because the clamps above may have replaced the text.
            m_TotalCount = UInt16.Parse(m_UIInput.value);
            m_lbBuyNum.text = m_TotalCount.ToString();
        }
        else
        {
            // Text that is not a valid ushort, including an empty field, sets the quantity to 1
            // but leaves the input text as typed.
            m_TotalCount = 1;
            m_lbBuyNum.text = m_TotalCount.ToString();
        }
        SetPriceUI();
    }

    public void SetUI(CVipShopItemInfo ShopItem, string picName)
    {
        m_ShopItem = ShopItem;
        CItem item = GameConfig.Instance.GetItemInfo(m_ShopItem.usItemId);
        
        if (item == null)
        {
            return;
        }

        m_AwardIcon.InitICon(item, true, false, m_ShopItem.usItemCount);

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

        m_TotalCount = 1;
        m_spCoin.spriteName = picName;
        m_spTotalCoin.spriteName = picName;
        // Example: a limit of 10 with 3 already sold gives remainCount 7.
        remainCount = (ushort)(m_ShopItem.usMaxBuyNum - CAccountData.Instance.GetVipShopSoldInfo(m_ShopItem.usItemId));
        m_lbCount.text = string.Format("{0}/{1}", remainCount, m_ShopItem.usMaxBuyNum);
        m_lbPrice.text = remainCount.ToString();
        m_lbOwnNum.text = CAccountData.Instance.GetItemCount(m_ShopItem.usItemId).ToString();
        SetPriceUI();
    }

    /// <summary>
    /// 每点击一次增加、减少按钮，都要刷新一次界面
    /// </summary>
    void SetPriceUI()
    {
        UInt32 price = m_ShopItem.PriceDic[(byte)Mathf.Min(m_ShopItem.btPriceMax, CAccountData.Instance.GetVipShopSoldInfo(m_ShopItem.usItemId) +m_TotalCount)];
        // When the next purchase is already at or above the top tier, every unit costs the
        // top-tier price. With btPriceMax 3, 2 sold and a quantity of 4, the total is PriceDic[3]
        // × 4.
        if (CAccountData.Instance.GetVipShopSoldInfo(m_ShopItem.usItemId) + 1 >= m_ShopItem.btPriceMax)
        {
            m_TotalPrice = m_ShopItem.PriceDic[m_ShopItem.btPriceMax] * m_TotalCount;    
        }
        else
        {
            m_TotalPrice = 0;
            // The loop adds each tier from the next purchase up to btPriceMax or the last unit
            // bought, whichever comes first.
            for (int i = CAccountData.Instance.GetVipShopSoldInfo(m_ShopItem.usItemId) + 1; 
                i <= Mathf.Min(m_ShopItem.btPriceMax, CAccountData.Instance.GetVipShopSoldInfo(m_ShopItem.usItemId) + m_TotalCount); 
                i ++)
            {
                m_TotalPrice += m_ShopItem.PriceDic[(byte)i];
            }

            // Units bought beyond btPriceMax are charged at the top tier. With 0 sold, btPriceMax
            // 3 and a quantity of 5, the loop sums PriceDic[1..3] and sub adds PriceDic[3] × 2.
            int sub = CAccountData.Instance.GetVipShopSoldInfo(m_ShopItem.usItemId) + m_TotalCount - m_ShopItem.btPriceMax;
            if (sub > 0) 
            {
                m_TotalPrice += (uint)(m_ShopItem.PriceDic[m_ShopItem.btPriceMax] * sub);
            }
        }

        m_lbBuyNum.text = m_TotalCount.ToString();
        m_lbTotalPrice.text = m_TotalPrice.ToString();
    }
    /// <summary>
    /// 添加购买个数
    /// </summary>
    void OnAddClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic((int)MusicID.button, false, MusicTag.button);

        // Equality stops the increment at remainCount, so the quantity cannot go above the
        // purchase limit.
        if (m_TotalCount == remainCount)
        {
            return;
        }
        m_TotalCount ++;
        SetPriceUI();
    }
    /// <summary>
    /// 缩减购买个数
    /// </summary>
    void OnSubClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic((int)MusicID.button, false, MusicTag.button);

        if (m_TotalCount == 1)
        {
            return;
        }
        m_TotalCount --;

        SetPriceUI();
    }
    void OnCloseClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic((int)MusicID.close, false, MusicTag.button);
        gameObject.SetActive(false);
    }

    void OnBuyClick(GameObject go)
    {
        // The whole tiered total is checked against the gem balance.
        if (m_TotalPrice > CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem])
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
            LevelMusicManager.instance.PlayMusic((int)MusicID.button, false, MusicTag.button);
            CUIManager.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                // The request is sent only from the confirmation callback, after the buy sound
                // plays.
                MessageWindow.Instance.useGem(() =>
                {
                    LevelMusicManager.instance.PlayMusic((int)MusicID.buy, false, MusicTag.button);

                    sendBuy();
                }, Language.Get("20328"));
            }
        }
    }
    /// <summary>
    /// 服务器购买
    /// </summary>
    void sendBuy()
    {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_VIPSHOP_BUY);
        msg.PushU16(m_ShopItem.usItemId);
        // The quantity is sent as a count. The server receives the item id followed by that count.
        msg.PushU16(m_TotalCount);
        msg.SendMsgToServer(true, 10f);
    }
    void OnDestroy()
    {
        UIEventListener.Get(m_btnBuy).onClick = null;
        UIEventListener.Get(m_btnClose).onClick = null;
        UIEventListener.Get(m_btnAdd).onClick = null;
        UIEventListener.Get(m_btnSub).onClick = null;
    }

    void OnDisable()
    {
            // Clearing the input on hide means the next open starts from an empty field, not the
            // last typed quantity.
            m_UIInput.value = string.Empty;
    }
}
