/*
 * Fills a reward slot either from a raw sprite name, count and text or from a CItem, then builds a
 * tip on click from whichever source was set last. Each InitICon overload resets the state that
 * OnClick reads: m_ItemInfo, m_CoinType and the name and description strings. UpdateItemInfo and
 * OnClick both drive the CanItemObj marker and the canItem flag from the account's item counts.
 * While canItem is true, no tip is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class AwardIcon : MonoBehaviour
{
    public UISprite AwardIconSprite;

    public UISprite AwardItemQualitySprite;

    public UILabel AwardIconNameLabel;

    public UILabel AwardItemCount;

    public GameObject firstRewards;//首次通关标记

    public ushort usID;

    public GameObject debrisObj;//装备碎片

    public GameObject descRoot;

    public GameObject CanItemObj;
  

    private string m_strName;
    private string m_strDes;
    /// <summary>
    /// eCT_CoinTypeMax means no currency, so OnClick leaves the balance line out of the tip.
    /// </summary>
    private CAccountData.eCoinType m_CoinType = CAccountData.eCoinType.eCT_CoinTypeMax;

    /// <summary>
    /// Set when this icon's card is picked through OnClick. UpdateItemInfo shows the marker only
    /// while it is set, and OnClick suppresses the tip while it is true.
    /// </summary>
    public bool canItem;
    private static Dictionary<string,int> yr;
    /// <summary>
    /// Set only by the CItem overload, and only for items that are not money. OnClick uses it
    /// before the currency and plain-description paths.
    /// </summary>
    public CItem m_ItemInfo;

	/// <summary>
	/// Uses a fixed "quality1" frame and hides the name label. A count of 0 or 1 prints nothing,
	/// while a count of 5 prints "5". Clearing m_ItemInfo makes OnClick fall back to the coin type
	/// if one is given, and otherwise to itemDes.
	/// </summary>
	public void InitICon(string itemSprite, uint count, string itemName, string itemDes, CAccountData.eCoinType type = CAccountData.eCoinType.eCT_CoinTypeMax)
    {
        // The icon borrows the frame's atlas, so itemSprite must name a sprite in that atlas.
        AwardIconSprite.atlas = AwardItemQualitySprite.atlas;
        AwardIconSprite.spriteName = itemSprite;
        AwardItemQualitySprite.spriteName = "quality1";
        if(firstRewards!=null)
            firstRewards.SetActive(false);
        AwardIconNameLabel.gameObject.SetActive(false);
        AwardItemCount.text = count > 1 ? count.ToString() : string.Empty;

        m_strDes = itemDes;
        m_strName = itemName;
        m_CoinType = type;
        m_ItemInfo = null;        
    }

    public void SetItemCount(string value)
    {
        if (AwardItemCount != null)
            AwardItemCount.text = value;
    }

    /// <summary>
    /// A non-null strCount overrides count. Otherwise a count above 1 is printed: 3 shows "3" and 1
    /// shows nothing.
    /// </summary>
    public void InitICon(CItem item, bool showName = false, bool isFirst = false, uint count = 0, string strCount = null)
    {
        usID = item.uiID;
        AwardIconSprite.atlas = IConManager.Instance.ItemAtlas;
        AwardIconSprite.spriteName = item.PictureName;
        AwardItemQualitySprite.spriteName = "quality" + (byte)item.btQuality;

        AwardIconNameLabel.gameObject.SetActive(showName);
		AwardIconNameLabel.text = StringX.GetStringX(item.sName);

        // This overload always shows debrisObj at 38 by 32, with a sprite picked from the item
        // type. The raw overload leaves debrisObj unchanged.
        debrisObj.GetComponent<UISprite>().spriteName = MGUtility.GetDebrisName((eEquip)item.btType);
		debrisObj.GetComponent<UISprite>().SetDimensions(38,32);
        debrisObj.SetActive(true);
        if (AwardItemCount != null)
        {
            if (strCount != null) AwardItemCount.text = strCount;
            else AwardItemCount.text = count>1? count.ToString(): string.Empty;
        }

		m_strName = StringX.GetStringX(item.sName);
		m_strDes = StringX.GetStringX(item.sIntroduction);
        // Money keeps no CItem. Its PictureName picks the coin whose balance OnClick prints. A
        // name outside Money0 to Money3 keeps the previous m_CoinType.
        if (item.btType == (byte)eItemType.Money)
        {
            m_ItemInfo = null;
            switch (item.PictureName)
            {
                case "Money0":
                    m_CoinType = CAccountData.eCoinType.eCT_Gold;
                    break;
                case "Money1":
                    m_CoinType = CAccountData.eCoinType.eCT_Gem;
                    break;
                case "Money3":
                    m_CoinType = CAccountData.eCoinType.eCT_GuildActivity;
                    break;
                case "Money2":
                    m_CoinType = CAccountData.eCoinType.eCT_ArenaPoints;
                    break;
                
            }
        }
        else
        {
            m_ItemInfo = item;
            m_CoinType = CAccountData.eCoinType.eCT_CoinTypeMax;
        }

        if (firstRewards != null)
            firstRewards.SetActive(isFirst);
    }

    /// <summary>
    /// If the account has no entry for the item, or its count is 0, the icon is greyed and the
    /// marker hidden. With a positive count it acts only when canItem is set: it restores colour,
    /// puts the marker at the origin and tints it at alpha 150/255.
    /// </summary>
    public void UpdateItemInfo(CItem item)
    {
        if (CanItemObj == null||item == null)
        {
            return;
        }
        if (CAccountData.Instance.m_ItemMap.ContainsKey(item.uiID))
        {
            if (CAccountData.Instance.m_ItemMap[item.uiID] > 0)
            {
                if (canItem)
                {
                    ColorEffect.changeGrey(AwardIconSprite,false);
                    CanItemObj.gameObject.SetActive(true);                    
                    CanItemObj.transform.localPosition = Vector3.zero;
                    UISprite sprite = CanItemObj.transform.Find("Sprite").GetComponent<UISprite>();
                    sprite.color = new Color(1f/255f,0,0, 150f/255f);
                }
            }
            else
            {
                ColorEffect.changeGrey(AwardIconSprite,true);
                CanItemObj.gameObject.SetActive(false);
            }
        }
        else
        {
            ColorEffect.changeGrey(AwardIconSprite,true);
            CanItemObj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tip text comes from the item tips for a stored CItem. For a currency it is a formatted
    /// balance line followed by the description. Otherwise it is the plain description.
    /// </summary>
    void OnClick()
    {        
        if (enabled == false || descRoot == null)
            return;
        string desText = string.Empty;
        if (m_ItemInfo != null)
        {
            desText = MGUtility.GetItemTips(m_ItemInfo);
        }
        else if (m_CoinType != CAccountData.eCoinType.eCT_CoinTypeMax)
        {
            desText = string.Format(Language.Get("1782"),CAccountData.Instance.m_CoinArray[(int)m_CoinType]) + "\n" + m_strDes;
        }
        else
        {
            desText = m_strDes;
        }

        // A type-26 item clicked while ChapterWindow exists toggles its selection. Deselecting
        // sets CanCatdExp to 0. Selecting requires a map entry for the item and stores its uiID
        // before calling SetChapterCard.
        if ((m_ItemInfo != null && m_ItemInfo.btType == 26) && ChapterWindow.Instance != null)
        {
            if (ChapterWindow.Instance == null)
            {
                return;
            }
            if (CanItemObj == null)
            {
                return;
            }
            if (canItem)
            {
                CanItemObj.gameObject.SetActive(false);
                ChapterWindowDataManage.Instance.CanCatdExp = 0;
                canItem = false;
            }
            else
            {

                if (CAccountData.Instance.m_ItemMap.ContainsKey(m_ItemInfo.uiID))
                {

                    CanItemObj.gameObject.SetActive(true);
                    CanItemObj.transform.localPosition = Vector3.zero;
                    ChapterWindowDataManage.Instance.CanCatdExp = m_ItemInfo.uiID;
                    canItem = true;
                    ChapterWindow.Instance.SetChapterCard(m_ItemInfo);
                    UISprite sprite = CanItemObj.transform.Find("Sprite").GetComponent<UISprite>();
                    sprite.color = new Color(1f / 255f, 0, 0, 150f / 255f);
                }
            }
        }

        // The tip uses the depth of the enclosing UIPanel, so the icon must sit under a UIPanel.
        if (canItem==false)
        {
            GameMain.Instance.ShowTip(m_strName
                , desText
                , transform.position
                , gameObject.GetComponentInParent<UIPanel>().depth,true);
        }

        
    }
}
