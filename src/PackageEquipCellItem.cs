/*
 * Represents one inventory grid cell. PackageWindow creates it, assigns ItemData, calls
 * SetEquipCellSpriteName and SetEquipCellCount, then stores the cell's save type, count and name.
 * A click plays the button sound and runs SelectItem. SelectItem moves the window's shared
 * highlight onto this cell, clears its new-item marker and, by item type, hands the selection
 * window the item with an action button label and callback. The cell needs PackageWindow.Instance
 * and its selection window to exist whenever it is clicked.
 */
using UnityEngine;

public class PackageEquipCellItem:MonoBehaviour
{
    /// <summary>
    /// Copied from the item's save type; PackageWindow shows the cell only when this equals the
    /// selected tab index plus one.
    /// </summary>
    public byte btSaveType ;

    
    public GameObject newRoot;
    public UISprite EquipSprite;
    public UISprite EquipQuality;
    public UILabel EquipCountLabel;
    public CItem ItemData;

    public UISprite DebrisObj;

    public int count;
    public int itemId;
    /// <summary>
    /// When true, selecting an upgrade, growth, debris, stone, quality stone or change item does
    /// not update the selection window.
    /// </summary>
    public bool isInlayEnchantBeadState = false;

    public BoxCollider boxCollider;

    private void Awake()
    {
        // Starts at 0, which leaves the label visible showing "0" until the real count is set.
        SetEquipCellCount(0);
    }
    public void SetEquipCellSpriteName(string iconSpriteName,byte Type)
    {
        // Reads ItemData below, so ItemData must be assigned before this call, as AddPackageItem
        // does.
        this.EquipSprite.atlas = IConManager.Instance.ItemAtlas;
        this.EquipSprite.spriteName = iconSpriteName;
        //Set sprite debris by item type
        DebrisObj.spriteName = MGUtility.GetDebrisName((eEquip)Type);
        this.EquipQuality.spriteName = "quality" + ItemData.btQuality;

        itemId = ItemData.uiID;
    }

    public void ChangeBoxCollider(int depth)
    {
        // The depth value is used directly as the collider's z offset.
        boxCollider.center = new Vector3(0, 0, depth);
    }

    public void SetEquipCellCount(int count)
    {
        // Only a count of exactly 1 hides the label; 0, 2 and above show it.
        EquipCountLabel.gameObject.SetActive(!(count == 1));
        EquipCountLabel.text = count + string.Empty;
    }

    public void SetEquipCellCount(string count)
    {
        // The text overload always shows the label, even for "1".
        EquipCountLabel.gameObject.SetActive(true);
        EquipCountLabel.text = count + string.Empty;
    }


    public void SelectItem()
    {
		// While the store's auto-sell panel is open, clicks leave the selection unchanged.
		if (StoreWindow.Instance!=null&&StoreWindow.Instance.autoSellItem.gameObject.activeSelf)return;

		PackageWindow.Instance.m_goSelect.transform.position = this.transform.position;
        newRoot.SetActive(false);
        // Inlay and flower nectar items get the use action with button text 1560.
        if (ItemData.btType == (byte) eItemType.INLAY || ItemData.btType == (byte)eItemType.FLOWERNECTAR)
        {
            PackageWindow.Instance.m_rootSelectEquip.OnSelectEnchantBeadEvent(this.EquipSprite.spriteName, ItemData, true,
                                                                              Single<CUIManager>.Instance.localText(1560),
                                                                              PackageWindow.Instance.m_rootSelectEquip.
                                                                                  OnUseItemButtonEvent);
        }
		else if (ItemData.btType == (byte)eItemType.UPGRADE || ItemData.btType == (byte)eItemType.GROWTH||ItemData.btType == (byte)eItemType.DEBRIS
            || ItemData.btType == (byte)eItemType.STONE || ItemData.btType == (byte)eItemType.QUALITYSTONE || ItemData.btType == (byte)eItemType.CHANGE)
        {
            if (!isInlayEnchantBeadState)
            {
                // The compound button is enabled only when the item has a compose result.
                PackageWindow.Instance.m_rootSelectEquip.OnSelectEnchantBeadEvent(this.EquipSprite.spriteName, ItemData, ItemData.sComposeResult!=null?true:false,
                                                                                  Single<CUIManager>.Instance.localText(1561),
                                                                                  PackageWindow.Instance.m_rootSelectEquip.
                                                                                      OnEnchantBeadCompoundEvent);
            }
        }
		else if (ItemData.btType == (byte)eItemType.PET_FODDCER)
		{
			// Pet fodder is ignored when the account has no pets.
			if (Single<CAccountData>.Instance.m_PetDataDic.Count == 0)return;
			PackageWindow.Instance.m_rootSelectEquip.OnSelectPetExpItemEvent(ItemData, Single<CUIManager>.Instance.localText(1560));
		}
        else if (ItemData.btType == (byte)eItemType.HORN)
        {
            PackageWindow.Instance.m_rootSelectEquip.OnSelectEnchantBeadEvent(this.EquipSprite.spriteName, ItemData, true,
                                                                              Single<CUIManager>.Instance.localText(1560),
                                                                              PackageWindow.Instance.m_rootSelectEquip.
                                                                                  OnUseItemButtonEvent);
        }
        else if (ItemData.btType == (byte)eItemType.SKILLUPGRADE)
        {
            PackageWindow.Instance.m_rootSelectEquip.OnSelectEnchantBeadEvent(this.EquipSprite.spriteName, ItemData, true,
                                                                              Single<CUIManager>.Instance.localText(1560),
                                                                              PackageWindow.Instance.m_rootSelectEquip.
                                                                                  OnUseItemButtonEvent);
        }
        else if (ItemData.btType == (byte)eItemType.JUWEIJIAN || ItemData.btType == (byte)eItemType.RESOLVE)
        {
            // These two types get the resolve action with text 21017.
            PackageWindow.Instance.m_rootSelectEquip.OnSelectEnchantBeadEvent(this.EquipSprite.spriteName, ItemData, true,
                                                                              Single<CUIManager>.Instance.localText(21017),
                                                                              PackageWindow.Instance.m_rootSelectEquip.
                                                                                  OnResolve);
        }
        else
        {
            // Any other type is shown with the button disabled and no callback.
            PackageWindow.Instance.m_rootSelectEquip.OnSelectEnchantBeadEvent(this.EquipSprite.spriteName, ItemData, false, string.Empty, null);
        }
    }

    void OnClick()
    {
        // Plays the sound, then follows the same path as selection from PackageWindow.
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        SelectItem();
    }

    void OnDestroy()
    {
        EquipSprite = null;
        EquipCountLabel = null;
    }
}   
