/*
 * Builds and runs the inventory window. Awake finds the child widgets, wires the close button and
 * tab clicks, and creates one cell per held item from the account's item map. Each cell's
 * GameObject is named by its item id, which is how AddItem and refreshEquipCell find an existing
 * cell to update or remove. Tabs filter cells by save type, and the grid's first entry is selected
 * after each tab change or removal. New-item markers and tab red points come from the account's
 * new-item list, which is cleared when the window is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PackageWindow : BaseWindow
{
    public static PackageWindow Instance;

    private int m_SelectIndex = 0;

    private GameObject m_Prefab;

    private UISprite[] m_spTabArray;

    private GameObject m_goTitle;

    private UIGrid m_Grid;

    public SelectEquipWindow m_rootSelectEquip;

    private GameObject m_btnClose;

    public GameObject m_goSelect;

    private GameObject m_goNothing;

    private UIScrollView m_ScrollView;

    private void Awake()
    {
        // Assigned before anything else so cells created below can reach the window through
        // Instance.
        Instance = this;
        base.Awake(false);

        m_rootSelectEquip = MGUtility.GetCompt<SelectEquipWindow>(base.gameObject, "UI_SelectEquipWindow");
        m_Grid = MGUtility.GetCompt<UIGrid>(base.gameObject, "Scroll View/StretchX/UIGrid");
        m_Prefab = Resources.Load("PackageItem") as GameObject;

        m_btnClose = MGUtility.GetObj(base.gameObject, "StretchX/btn_Close");
        IConManager.Instance.ChangeSpt("return", ref m_btnClose);

        GameObject root = MGUtility.GetObj(base.gameObject, "Anchor/Tab");
        m_spTabArray = root.GetComponentsInChildren<UISprite>();
        m_goSelect = MGUtility.GetObj(base.gameObject, "Scroll View/StretchX/sp_Select");
        m_goNothing = MGUtility.GetObj(base.gameObject, "StretchX/lb_Nothing");
        m_ScrollView = MGUtility.GetCompt<UIScrollView>(base.gameObject, "Scroll View");
        m_goTitle = MGUtility.GetObj(base.gameObject, "Anchor/TopTitleBar/TopTitle");
        UIEventListener.Get(m_btnClose).onClick = OnBtnCloseClick;

        for (int i = 0; i < m_spTabArray.Length; i++)
        {
            UIEventListener.Get(m_spTabArray[i].gameObject).onClick = OnBtnTabClick;
        }
        // Cells are built once here; later changes arrive through AddItem and refreshEquipCell.
        InitPackageData();
        m_btnClose.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        HomeWindow.Instance.InitMaskUI(-1);
        showNewAddPropRedPoint();
        // Every opening returns to the first tab and resets the scroll view.
        OnSelectTab(0);
        m_ScrollView.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 初始化当前背包数据
    /// </summary>
    private void InitPackageData()
    {
        foreach (KeyValuePair<UInt16, UInt16> item in Single<CAccountData>.Instance.m_ItemMap)
        {
            // Id 0 entries and ids without config data are skipped rather than shown as empty
            // cells.
            if (item.Key == 0)
                continue;
            CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(item.Key);
            if (itemInfo == null)
                continue;
            AddPackageItem(itemInfo, item.Value);
        }
    }

    private void AddPackageItem(CItem itemInfo, int count, bool isfirst = false)
    {
        PackageEquipCellItem uiItem = (Instantiate(m_Prefab) as GameObject).GetComponent<PackageEquipCellItem>();
        uiItem.transform.parent = m_Grid.transform;
        uiItem.transform.localPosition = Vector3.zero;
        uiItem.ItemData = itemInfo;
        // isfirst marks cells created by AddItem as newly added.
        uiItem.newRoot.SetActive(isfirst);
        // ItemData is set on the line above because SetEquipCellSpriteName reads it.
        uiItem.SetEquipCellSpriteName(itemInfo.PictureName, itemInfo.btType);
        uiItem.SetEquipCellCount(count);
        uiItem.btSaveType = itemInfo.btSaveType;
        uiItem.transform.localScale = Vector3.one;
        uiItem.count = count;
        // The stored count is capped at GameGlobal.itemMaxCount; the label set above shows the
        // count as passed in.
        uiItem.count = (ushort)Mathf.Min(GameGlobal.itemMaxCount, uiItem.count);
        uiItem.gameObject.name = itemInfo.uiID.ToString();
        // Tabs are zero-based and save types one-based, so on tab 0 only save type 1 is visible.
        uiItem.gameObject.SetActive(itemInfo.btSaveType == m_SelectIndex + 1);
    }

    public void AddItem(ushort usItemID,ushort usNum)
    {
     
        CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(usItemID);
        if (itemInfo == null)
        {
            Debug.LogError(" UseItem Error  Item id not find ID:" + usItemID);
            return;
        }

        // 根据itemid找到已经存在的物品，更新数量
        Transform alreadyExistItem = m_Grid.transform.Find(usItemID.ToString());
        if (alreadyExistItem != null)
        {
            PackageEquipCellItem cell = alreadyExistItem.GetComponent<PackageEquipCellItem>();
            cell.count += usNum;
            cell.count = (ushort)Mathf.Min(GameGlobal.itemMaxCount, cell.count);
            // The label shows the account's current total for the item, not the cell's own running
            // sum.
            cell.SetEquipCellCount((int)Single<CAccountData>.Instance.m_ItemMap[itemInfo.uiID]);
            cell.newRoot.SetActive(true);
        }
        else
        {
            // New cells start hidden unless their save type matches the current tab.
            AddPackageItem(itemInfo, usNum, true);
        }

		m_Grid.Reposition();
    }

    void showNewAddPropRedPoint()
    {
        if (HomeWindow.Instance != null)
        {
            int tabMask = 0;
            foreach (KeyValuePair<ushort, byte> item in Single<CAccountData>.Instance.m_BackNewAdd)
            {
                Transform alreadyExistItem = m_Grid.transform.Find(item.Key.ToString());
                if (alreadyExistItem != null)
                {
                    PackageEquipCellItem cell = alreadyExistItem.GetComponent<PackageEquipCellItem>();
                    cell.newRoot.SetActive(true);
                }
                // Each new item sets bit (saveType − 1). Save types 1 and 3 give mask 0b101,
                // lighting tabs 0 and 2. Save type 0 wraps to bit 31, which no tab reads.
                tabMask = tabMask | (1 << ((item.Value - 1) & 31));
            }
            // Expects at least four tab sprites.
            for (int i = 0; i < 4; i++)
            {
                if ((tabMask & (1 << i)) == 1 << i)
                {
                    HomeWindow.Instance.ShowRedPoint(true, m_spTabArray[i].gameObject);
                }
                else
                {
                    HomeWindow.Instance.ShowRedPoint(false, m_spTabArray[i].gameObject);
                }
            }
        }
    }

    void OnDisable()
    {
        // After clearing, red points on the next opening reflect only items added after this
        // closing.
        Single<CAccountData>.Instance.m_BackNewAdd.Clear();
    }


    void OnBtnCloseClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        gameObject.SetActive(false);
    }

    void OnBtnTabClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Tab objects must be named "Tab" plus a number, so "Tab2" gives index 2; any other name
        // makes int.Parse throw.
        int index = int.Parse(go.name.Replace("Tab", string.Empty));

        if (index == m_SelectIndex)
        {
            return;
        }
        Single<AnimatorManager>.Instance.AnimatorPlay(m_goTitle);
        OnSelectTab(index);
    }

    private void OnSelectTab(int index)
    {
        m_SelectIndex = index;

        for (int i = 0; i < m_spTabArray.Length; i++)
        {
            if (index == i)
            {
                m_spTabArray[i].spriteName = "Tab01";
            }
            else
            {
                m_spTabArray[i].spriteName = "Tab02";
            }
        }

        HomeWindow.Instance.ShowRedPoint(false, m_spTabArray[index].gameObject);

        // Passing true includes inactive cells, so hidden cells from other tabs are toggled as
        // well.
        PackageEquipCellItem[] cellItemArray = m_Grid.GetComponentsInChildren<PackageEquipCellItem>(true);
        for (int i = 0; i < cellItemArray.Length; i++)
        {
            cellItemArray[i].gameObject.SetActive(cellItemArray[i].btSaveType == (m_SelectIndex + 1));
        }
        m_Grid.Reposition();

       // Runs after Reposition so the first child matches the new layout.
       SelectItem();        
        m_ScrollView.ResetPosition();
    }

    private void SelectItem()
    {
        // With no children, the nothing label shows and the detail panel and highlight hide.
        if (m_Grid.GetChildList().Count == 0)
        {
            m_goNothing.SetActive(true);
            m_rootSelectEquip.gameObject.SetActive(false);
            m_goSelect.SetActive(false);
        }
        else
        {
            m_goSelect.SetActive(true);
            m_goNothing.SetActive(false);
            m_rootSelectEquip.gameObject.SetActive(true);
            // Selecting the first cell moves the highlight and fills the detail panel.
            m_Grid.GetChild(0).GetComponent<PackageEquipCellItem>().SelectItem();
        }
    }

    public void refreshEquipCell(ushort itemId)
    {
        Transform alreadyExistItem = m_Grid.transform.Find(itemId.ToString());
        if (alreadyExistItem != null)
        {
            PackageEquipCellItem cell = alreadyExistItem.GetComponent<PackageEquipCellItem>();
            // A count still in the account map only updates the label; otherwise the cell is
            // removed.
            if(Single<CAccountData>.Instance.m_ItemMap.ContainsKey(itemId))
                cell.SetEquipCellCount((int)Single<CAccountData>.Instance.m_ItemMap[itemId]);
            else
            {
                // DestroyImmediate removes the child at once, so Reposition and SelectItem no
                // longer see it; Destroy would wait until the end of the frame.
                DestroyImmediate(alreadyExistItem.gameObject);
                m_Grid.Reposition();
                SelectItem();
            }
        }
    }
}
