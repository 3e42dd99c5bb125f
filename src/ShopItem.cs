/*
 * Fills one shop grid cell from item config and shop data, and opens a detail panel when the cell
 * is clicked. One of three setters fills the cell: SetVipItemInfo for VIP items, the internal
 * SetItemInfo for items priced through m_GuildPriceDic, and the public SetItemInfo for regular
 * shop slots. Each setter writes labels and sprites, and stores the ids, coin type and counts that
 * OnButtonClick later passes on. The click opens StoreVipInfo when VIP data was stored, and
 * StoreCommonInfo otherwise. updateBtnState greys the icon and disables the buy collider when the
 * item was already bought or the VIP level is too low.
 */
using UnityEngine;
using System;

public class ShopItem : MonoBehaviour
{
    public UISprite itemIconSprite;
    public UISprite itemqualitySprite;
    public UISprite itemPriceIconSprite;
    public UILabel itemNameLabel;
    public UILabel priceLabel;
    public UILabel itemDescribe;
    public GameObject buyButton;
    public UILabel itemCount;
    public UILabel lblNeedLevel;
    public UISprite sp_Debris;
    CAccountData.eCoinType coinType;//货币类型
    CShopItem shopItem;//商品类
    UInt16 itemID = new ushort();//物品id
    byte m_index;//格子
    /// <summary>
    /// Stays 0 unless the public SetItemInfo sets it, so a cell filled by the other setters passes
    /// the VIP check in updateBtnState whenever the account VIP level is at least 0.
    /// </summary>
    byte m_vipDemand;//Vip等级需求
    eShopType m_ShopType;
    /// <summary>
    /// A non-null value makes OnButtonClick open the VIP panel instead of the common one.
    /// </summary>
    CVipShopItemInfo m_VipItemInfo;
    /// <summary>
    /// Passed to StoreCommonInfo.SetUI as the upper bound of the quantity selector.
    /// </summary>
    UInt32 m_num = 0;//兑换价格 or 探索商店物品数量


    void Awake()
    {
        // The listener sits on the cell's own GameObject, so a click anywhere on the cell opens
        // the detail panel, not only a click on buyButton.
        UIEventListener.Get(gameObject).onClick = OnButtonClick;
    }

    public void SetVipItemInfo(CVipShopItemInfo vipItem)
    {
        m_ShopType = eShopType.eST_VIPShop;
        // The VIP info is stored before the null check below, so a cell whose item is missing from
        // config still opens the VIP panel on click.
        m_VipItemInfo = vipItem;

        CItem item = GameConfig.Instance.GetItemInfo(vipItem.usItemId);

        if (item == null)
        {
            return;
        }

        itemNameLabel.text = StringX.GetStringX(item.sName);
        itemDescribe.text = StringX.GetStringX(item.sIntroduction);
        itemIconSprite.atlas = IConManager.Instance.ItemAtlas;
        itemIconSprite.spriteName = item.PictureName;
        itemqualitySprite.spriteName = "quality" + item.btQuality;
        itemPriceIconSprite.spriteName = "gem";
        // A stack of exactly 1 shows no number; any other count is written out.
        itemCount.text = vipItem.usItemCount == 1 ? string.Empty : vipItem.usItemCount.ToString();

        showPrice();

        // The cell turns grey once the sold count for this item reaches usMaxBuyNum. For example,
        // a limit of 5 with 5 sold gives true.
        bool showGray = (m_VipItemInfo.usMaxBuyNum <= CAccountData.Instance.GetVipShopSoldInfo(m_VipItemInfo.usItemId));
        updateBtnState(showGray);

        sp_Debris.spriteName = MGUtility.GetDebrisName((eEquip)item.btType);
    }

    public void showPrice()
    {
        // Price tiers are keyed by the next purchase number, capped at btPriceMax. With btPriceMax
        // 5 and 2 already sold, key 3 is used. With 7 sold, key 5 is used, so the price stays at
        // the top tier.
        UInt32 price = m_VipItemInfo.PriceDic[(byte)Mathf.Min(m_VipItemInfo.btPriceMax, CAccountData.Instance.GetVipShopSoldInfo(m_VipItemInfo.usItemId) + 1)];
        priceLabel.text = price.ToString();
    }


    /// <summary>
    /// Does not touch m_index, m_vipDemand or the VIP info, so those keep their earlier values on a
    /// reused cell.
    /// </summary>
    internal void SetItemInfo(CItem item, CAccountData.eCoinType coinType, UInt32 num)
    {
        itemID = item.uiID;
        this.coinType = coinType;
        m_num = num;
        itemNameLabel.text = StringX.GetStringX(item.sName);
        itemDescribe.text = StringX.GetStringX(item.sIntroduction);
        itemIconSprite.atlas = IConManager.Instance.ItemAtlas;
        itemIconSprite.spriteName = item.PictureName;
        itemqualitySprite.spriteName = "quality" + item.btQuality;
        // A coin type with no case here leaves the price icon as it was.
        switch (coinType)
        {
            case CAccountData.eCoinType.eCT_Gold:
                itemPriceIconSprite.spriteName = "gold";
                break;
            case CAccountData.eCoinType.eCT_Gem:
                itemPriceIconSprite.spriteName = "gem";
                break;
            case CAccountData.eCoinType.eCT_ArenaPoints:
                itemPriceIconSprite.spriteName = "jifen";
                break;
            case CAccountData.eCoinType.eCT_GuildActivity:
                itemPriceIconSprite.spriteName = "liveness";
                break;
            case CAccountData.eCoinType.eCT_CourageShop:
                itemPriceIconSprite.spriteName = "yqzs";
                break;
            case CAccountData.eCoinType.eCT_DreamStone:
                itemPriceIconSprite.spriteName = "yzhb";
                break;
            case CAccountData.eCoinType.eCT_Crystal:
                itemPriceIconSprite.spriteName = "crystal";
                break;
            case CAccountData.eCoinType.eCT_Feather:
                itemPriceIconSprite.spriteName = "feather";
                break;
        }

        // A missing price entry only logs, and returns before the price, count and debris sprite
        // are written, so those widgets keep their previous content.
        if (!GameConfig.Instance.m_GuildPriceDic.ContainsKey(itemID))
        {
            Debug.LogError("guildPrice not find ID:" + itemID);
            return;
        }
        priceLabel.text = GameConfig.Instance.m_GuildPriceDic[itemID].NeedDKP.ToString();
        // Unlike the other setters, the count is shown even when it is 1.
        itemCount.text = m_num.ToString();
          sp_Debris.spriteName = MGUtility.GetDebrisName( (eEquip)item.btType);
    }

    public void SetItemInfo(CItem item, bool isBuy, CAccountData.eCoinType ct, byte index, SMsgShopItemList msgShopItem, byte vipDemand)
    {
        itemID = item.uiID;
        m_index = index;
        coinType = ct;
        m_vipDemand = vipDemand;
        // The shop id and package id are narrowed to byte, so the config dictionary must be keyed
        // by the same narrowed values.
        SShopKey key = new SShopKey((byte)msgShopItem.usShopID, (byte)msgShopItem.usPackageID, index);

        // When the key is missing, shopItem is cleared and the count and price are left empty.
        if(GameConfig.Instance.m_ShopItemDic.ContainsKey(key))
            shopItem = GameConfig.Instance.m_ShopItemDic[key];
        else
            shopItem = null;

        itemNameLabel.text = StringX.GetStringX(item.sName);
        itemDescribe.text = StringX.GetStringX(item.sIntroduction);
        itemIconSprite.atlas = IConManager.Instance.ItemAtlas;
        itemIconSprite.spriteName = item.PictureName;
        itemqualitySprite.spriteName = "quality" + item.btQuality;
        switch (ct)
        {
            case CAccountData.eCoinType.eCT_Gold:
                itemPriceIconSprite.spriteName = "gold";
                break;
            case CAccountData.eCoinType.eCT_Gem:
                itemPriceIconSprite.spriteName = "gem";
                break;
            case CAccountData.eCoinType.eCT_ArenaPoints:
                itemPriceIconSprite.spriteName = "jifen";
                break;
            case CAccountData.eCoinType.eCT_GuildActivity:
                itemPriceIconSprite.spriteName = "liveness";
                break;
            case CAccountData.eCoinType.eCT_CourageShop:
                itemPriceIconSprite.spriteName = "yqzs";
                break;
            case CAccountData.eCoinType.eCT_DreamStone:
                itemPriceIconSprite.spriteName = "yzhb";
                break;
            case CAccountData.eCoinType.eCT_Crystal:
                itemPriceIconSprite.spriteName = "crystal";
                break;
            case CAccountData.eCoinType.eCT_Feather :
                itemPriceIconSprite.spriteName = "feather";
                break;
        }

        // Requires itemID to exist in shopItem.shopDic whenever shopItem is found. The count shows
        // only for stacks larger than 1.
        if (shopItem != null && shopItem.shopDic[itemID].count > 1)
            itemCount.text = shopItem.shopDic[itemID].count.ToString();
        else
            itemCount.text = string.Empty;
        priceLabel.text = shopItem != null ? shopItem.shopDic[itemID].price.ToString() : string.Empty;

        // A true isBuy marks the slot as already bought: the icon goes grey and the button stops
        // receiving clicks.
        updateBtnState(isBuy);

        sp_Debris.spriteName = MGUtility.GetDebrisName((eEquip)item.btType);
    }

    /// <summary>
    /// The VIP check wins over isBuy. Below m_vipDemand the cell is always grey and disabled, and
    /// the level requirement label is shown.
    /// </summary>
    public void updateBtnState(bool isBuy)
    {
        //购买开关开启，图标变灰
        if (CAccountData.Instance.m_ucVIPLevel >= m_vipDemand)
        {
            ColorEffect.changeGrey(itemIconSprite, isBuy);
            buyButton.GetComponent<BoxCollider>().enabled = !isBuy;
            lblNeedLevel.gameObject.SetActive(false);
        }
        else
        {
            ColorEffect.changeGrey(itemIconSprite, true);
            buyButton.GetComponent<BoxCollider>().enabled = false;
            // The localized template gets m_vipDemand as its first format argument.
            lblNeedLevel.text = string.Format(Language.Get("20157"), m_vipDemand);
            lblNeedLevel.gameObject.SetActive(true);
        }
    }


    void OnButtonClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic((int)MusicID.button, false, MusicTag.button);

        if (m_VipItemInfo != null)
        {
            // The price icon sprite name is forwarded so the detail panel shows the same coin as
            // the cell.
            StoreVipInfo.Instance.SetUI(m_VipItemInfo, itemPriceIconSprite.spriteName);
            StoreVipInfo.Instance.gameObject.SetActive(true);
        }
        else
        {
            StoreCommonInfo.Instance.SetUI(coinType, shopItem, itemID, m_index, itemPriceIconSprite.spriteName, m_num);
            StoreCommonInfo.Instance.gameObject.SetActive(true);
        }
    }

    void OnDestroy()
    {
        // Clears the handler set in Awake, so the listener no longer references this component
        // after destruction.
        UIEventListener.Get(gameObject).onClick = null;
    }
}
