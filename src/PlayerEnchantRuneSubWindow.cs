/*
 * Lists the rune items in the player's bag, lets the player pick one, and asks the server to inlay
 * it into a chosen rune slot. Each time the panel is enabled, it clears the selection and rebuilds
 * one cell per rune item found in the account's item map. The first cell built is selected
 * automatically. The caller must set selectEnchantRuneIndex and runeType before activating the
 * panel, because the inlay request uses the slot index and checks the item against the slot type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 玩家附魔符文

public class PlayerEnchantRuneSubWindow : MonoBehaviour
{
    public UIGrid UITable;
    public UISprite selectSprite;
    public UISprite EnchantBeadBackground;
    public UILabel itemNameLabel;
    public UILabel EnchantBeadLabel;
    public PackageEquipCellItem PackageEquipCellItemPrefab;
    public GameObject MosaicButton;
    public GameObject closeButton;
    /// <summary>
    /// Id of the highlighted rune item; 0 means nothing is selected, and OnEnable and a sent inlay
    /// request both reset it to 0.
    /// </summary>
    public ushort selectEnchantBeadId = 0;
    /// <summary>
    /// Rune slot to inlay into, written by the slot that opened this panel and sent as the element
    /// position.
    /// </summary>
    public int selectEnchantRuneIndex = -1;
    /// <summary>
    /// Slot type written by the opening slot; an item is accepted only if its usEnableHeroID equals
    /// this value.
    /// </summary>
    public int runeType = -1;
    Transform cacheSelectSpriteTransform;
    /// <summary>
    /// Set once any rune item has been listed; until then the next cell added is auto-selected.
    /// </summary>
    bool itemFlag = false;
    void Awake()
    {
        // Keeps the highlight sprite's original parent so it can be moved back before the cells it
        // was attached to are destroyed.
        cacheSelectSpriteTransform = selectSprite.transform.parent;
        UIEventListener.Get(MosaicButton.gameObject).onClick = OnMosaicButtonEvent;
        UIEventListener.Get(closeButton).onClick = OnCloseButtonEvent;
    }

    public void Active(bool tag)
    {
        gameObject.SetActive(tag);
    }

    void OnEnable()
    {  
        selectEnchantBeadId=0;
        // Re-parents the highlight to its home before the rebuild, so destroying the old cells
        // does not destroy the highlight with them.
        selectSprite.transform.parent = cacheSelectSpriteTransform.transform;
        selectSprite.gameObject.SetActive(false);
        itemFlag = false;
        OnLoadPackageEnchantBead();

    }
      
    //关闭嵌宝石界面
    void OnCloseButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        gameObject.SetActive(false);
    }

    //销毁生成的信息
    void ClearCacheCell()
    {
        // Destroy is deferred to the end of the frame, so childCount stays stable while this loop
        // runs and every old cell is removed.
        for (int i = 0; i < UITable.transform.childCount; i++)
            Destroy(UITable.transform.GetChild(i).gameObject);
    }

    void OnLoadPackageEnchantBead()
    {
        // Clears the labels first, so a bag with no runes shows only the "no materials" text set
        // at the end.
        itemNameLabel.text = string.Empty;
        EnchantBeadLabel.text = string.Empty;

        ClearCacheCell();

        //加载背包内部的数据
        foreach (KeyValuePair<ushort, ushort> kvp in Single<CAccountData>.Instance.m_ItemMap)
        {
            // Item id 0 is skipped and never looked up in the item table.
            if (kvp.Key == 0)
                continue;

            //物品信息表内
            var itemInfo = Single<GameConfig>.Instance.GetItemInfo(kvp.Key);
            // A missing item entry logs an error and returns at once, so the remaining entries,
            // the grid reposition and the empty-bag text are all skipped.
            if (itemInfo == null)
            {
                Debug.LogError(" OnLoadPackageEnchantBead Error  Item id not find ID:" + kvp.Key);
                return;
            }
            if (itemInfo.btType == (byte)eEquip.eEquip_Rune)
            {
                AddPackageItem(itemInfo, kvp.Value);
                itemFlag = true;
            }
        }
        // Asks the grid to lay the new cells out on its next update.
        UITable.repositionNow = true;

        //无合成材料
        if (!itemFlag)
        {
            itemNameLabel.text = Single<CUIManager>.Instance.localText(1720);

        }
    }

    //添加宝石信息
    void AddPackageItem(CItem itemInfo, int count)
    {
        // Builds one bag cell under the grid with a neutral local transform. It stores the item
        // data, icon, count and save type, and is named after the item id.
        PackageEquipCellItem package_Equip_Item = Instantiate(PackageEquipCellItemPrefab) as PackageEquipCellItem;
        package_Equip_Item.transform.parent=UITable.transform;
        package_Equip_Item.transform.localPosition = Vector3.zero;
        package_Equip_Item.transform.localScale = Vector3.one;
        package_Equip_Item.isInlayEnchantBeadState=true;
        package_Equip_Item.ItemData = itemInfo;
        package_Equip_Item.SetEquipCellSpriteName(itemInfo.PictureName, itemInfo.btType);
        package_Equip_Item.SetEquipCellCount(count);
        package_Equip_Item.btSaveType = itemInfo.btSaveType;
        package_Equip_Item.count = count;
        package_Equip_Item.name = itemInfo.uiID.ToString();
        // Only the first rune cell gets here while itemFlag is still false. The caller sets the
        // flag after this returns, so exactly one cell is preselected.
        if(!itemFlag)
        {
            selectEnchantBeadId = itemInfo.uiID;
            OnSelectEquipEnchantBeadEvent(package_Equip_Item.gameObject,itemInfo);


        }
    }

    //选择宝石事件
    public void OnSelectEquipEnchantBeadEvent(GameObject obj,CItem itemData)
    {
        // Records the chosen id, moves the highlight onto the clicked cell, and fills in the name
        // and description labels.
        selectEnchantBeadId = itemData.uiID;

        //选择宝石更换
        OnChangeSelectEquipEnchantBeadEvent(obj);
        //加载选择宝石信息
        LoadSelectEquipEnchantBeadInfo(itemData);
    }

    //选择宝石更换
    void OnChangeSelectEquipEnchantBeadEvent(GameObject obj)
    {
        selectSprite.gameObject.SetActive(true);
        // The highlight is re-parented onto the chosen cell and centred at unit scale, so it
        // follows that cell in the grid.
        selectSprite.transform.parent = obj.transform;
        selectSprite.transform.localScale = Vector3.one;
        selectSprite.transform.localPosition = Vector3.zero;
    }

    //加载选择宝石信息
    void LoadSelectEquipEnchantBeadInfo(CItem itemData)
    {
        EnchantBeadLabel.text = string.Empty;
        itemNameLabel.text = StringX.GetStringX(itemData.sName);
        EnchantBeadLabel.text = itemData.sIntroduction;
        selectSprite.gameObject.SetActive(true);
    }

    //镶嵌符文按钮
    void OnMosaicButtonEvent(GameObject obj)
    {
        // An id with no item entry ends the click silently, as does having no selection.
        var itemInfo = Single<GameConfig>.Instance.GetItemInfo(selectEnchantBeadId);
        if (itemInfo == null)
            return;

        if (selectEnchantBeadId == 0)
        {
            //没有选择任何物品
            return;
        }

        // A rune whose usEnableHeroID differs from the slot's type is refused. A message popup is
        // shown and no request is sent.
        if (itemInfo.usEnableHeroID != runeType)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Language.Get("20046"));
            }
            return;
        }
        LevelMusicManager.instance.PlayMusic(14, false, MusicTag.button);
        // Sends a put-on request carrying the slot index and item id. The slot index is cast to
        // byte, so the caller must have set it to a value from 0 to 255.
        SMsgC2SElementOper pSel = new SMsgC2SElementOper()
        {
            bPutOn = true,
            ucElementPosition = (byte)selectEnchantRuneIndex,
            usItemID = (ushort)selectEnchantBeadId
        };
        pSel.SerializeSend();
        // Clearing the selection means a second click sends nothing until another rune is chosen.
        selectEnchantBeadId = 0;
    }

    //清空事件委托
    void ClearEvent()
    {
        UIEventListener.Get(MosaicButton.gameObject).onClick = null;
        UIEventListener.Get(closeButton).onClick = null;
    }

    //清空引用类型
    void ClearReference()
    {

        ClearCacheCell();
    }


    void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }

}
