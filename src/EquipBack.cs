/*
 * Drives the equipment bag panel. Awake builds one EquipCellM per entry in CAccountData.m_EquipMap
 * and files each one in equipDic by part type. Tab clicks show one part's cells and hide the rest.
 * The Refresh methods are called after resolve, devour, level-up or put-on actions; they edit both
 * the cell dictionaries and the shared m_EquipMap, then recount the bag label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipBack : MonoBehaviour
{
	#region Public Property

    public UIGrid gridCell;
	
    public UIScrollView sv;

    /// <summary>
    /// 当前装备数
    /// </summary>
    public UILabel m_lbCount;

    public GameObject m_goFullTip;

    public UnityEngine.GameObject onekeyResolve;
    public UISprite[] tabArray;

    public UISprite[] tabRed;
	
	#endregion

    #region Private Property

    /// <summary>
    /// There are three dictionaries, indexed by the value GetPartType returns and keyed by
    /// equipment key. The same index is used with curTab and tabArray, so the tab enum values and
    /// the part types must line up.
    /// </summary>
    private Dictionary<ulong, EquipCellM>[] equipDic;

    /// <summary>
    /// This indexes equipDic, tabArray and tabRed, so it must stay within 0 to 2.
    /// </summary>
    private eEquipBackTab curTab;

    private int equipCount;

    private IEquip equipFunc;

    private UILabel lblCount;


    private Resolve resolve;
	

    #endregion

    #region Public Method

    internal void RefreshEquipOneKeyResolve()
    {
        // OnTabEvent returns at once when the requested tab is already current, so this call
        // changes nothing if Armor is the zero value.
        if (curTab == 0)
        {
            OnTabEvent(eEquipBackTab.Armor);
        }

        for (int i = 0; i < equipDic.Length; ++i)
        {
            
            foreach (var kvp in equipDic[i])
            {
                // Every cell is destroyed and both dictionaries are cleared, so InitUI can rebuild
                // them from m_EquipMap without duplicate keys.
                Destroy(kvp.Value.CacheTransform.gameObject);
            }
            equipDic[i].Clear();
        }

       
        gridCell.Reposition();
        gridCell.repositionNow = true;

        // InitUI also calls OnTabEvent(Weapon), so the panel ends on the weapon tab after a
        // one-key resolve.
        InitUI();
        if (resolve != null)
        {
            resolve.OnClickClose(null);
            resolve = null;
        }
    }

    internal void RefreshEquipResolve(ulong oldKey)
    {
        if (Single<CAccountData>.Instance.m_EquipMap.ContainsKey(oldKey))
        {
            // The part type is read before the entry is removed from m_EquipMap below, because
            // GetPartType needs the equipment data.
            var type = equipFunc.GetPartType(Single<CAccountData>.Instance.m_EquipMap[oldKey]);
            if (equipDic[type].ContainsKey(oldKey))
            {
                Destroy(equipDic[type][oldKey].CacheTransform.gameObject);
                equipDic[type].Remove(oldKey);
            }

            // This removes the item from the shared account map as well. Other readers of
            // m_EquipMap stop seeing it from here on.
            Single<CAccountData>.Instance.m_EquipMap.Remove(oldKey);
        }
        gridCell.repositionNow = true;
        RefreshEquipPut((int)curTab);
    }

    internal void RefreshEquipThrough(ulong oldKey)
    {
        if (Single<CAccountData>.Instance.m_EquipMap.ContainsKey(oldKey))
        {
            var type = equipFunc.GetPartType(Single<CAccountData>.Instance.m_EquipMap[oldKey]);
            if (equipDic[type].ContainsKey(oldKey))
            {
                // Reassigning Key runs the setter, which reloads the data through OnEnable and
                // redraws the level. This refreshes the cell in place without recreating it.
                equipDic[type][oldKey].Key = oldKey;
            }
        }
        gridCell.repositionNow = true;
        RefreshEquipPut((int)curTab);
    }

    internal void RefreshEquipDevour(ulong newKey, List<ulong> list)
    {
        // Each consumed key is removed from its part dictionary and from m_EquipMap. At the first
        // key missing from the map, the method logs an error and returns, which skips the refresh
        // of the three parts.
        for (int i = 0; i < list.Count; i++)
        {
            if (!Single<CAccountData>.Instance.m_EquipMap.ContainsKey(list[i]))
            {
                Debug.LogError("Not find key" + list[i]);
                return;
            }

            CEquipData data = Single<CAccountData>.Instance.m_EquipMap[list[i]];
            byte type = equipFunc.GetPartType(data);
            if (equipDic[type].ContainsKey(list[i]))
            {
                // Destroy only takes effect at the end of the frame, so the object is deactivated
                // first to drop it from view immediately.
                equipDic[type][list[i]].CacheTransform.gameObject.SetActive(false);
                Destroy(equipDic[type][list[i]].CacheTransform.gameObject);
                equipDic[type].Remove(list[i]);
            }
            Single<CAccountData>.Instance.m_EquipMap.Remove(list[i]);
        }
        // Consumed items can belong to any part, so all three part lists are refreshed.
        for (byte i = 0; i < 3; ++i)
        {
            RefreshEquipPut(i);
        }
    }


    public void RefreshEquipAll()
    {
        // Each call switches tab, so the three calls re-run Active on every part's cells and leave
        // Weapon as the current tab.
        OnTabEvent(eEquipBackTab.Armor);
        OnTabEvent(eEquipBackTab.Jewelry);
        OnTabEvent(eEquipBackTab.Weapon);
    }

    public void RefreshEquipLevelUp(byte part, ulong newKey, ulong oldKey)
    {
			
        if (newKey == oldKey)
        {
			// When the key is unchanged, only that cell's display is refreshed from the updated
			// data.
			if(equipDic[part].ContainsKey(oldKey))
            	equipDic[part][oldKey].OnEnable();
			
        }
        else
        {
            // A changed key means a new item, so a fresh cell is built for it. Dictionary.Add
            // throws if newKey is already in this part's dictionary.
            EquipCellM cell = new EquipCellM(newKey, false);
            // Cells made here are named by key, while CreateCell names them by equipment ID.
            cell.CacheTransform.name = newKey.ToString();
            TransformX.SetDefParent(cell.CacheTransform, gridCell.transform);
            equipDic[part].Add(newKey, cell);
            if (equipDic[part].ContainsKey(oldKey))
            {
                equipDic[part][oldKey].CacheTransform.gameObject.SetActive(false);
                Destroy(equipDic[part][oldKey].CacheTransform.gameObject);
                equipDic[part].Remove(oldKey);
            }
        }

        gridCell.Reposition();
        RefreshEquipPut(part);
    }

    public void RefreshEquipPut(ulong newKey, ulong oldKey)
    {
        if (Single<CAccountData>.Instance.m_EquipMap.ContainsKey(newKey))
        {
            // All cells of the new item's part are refreshed, since putting an item on changes the
            // state and recommend marks of the whole part.
            byte type = equipFunc.GetPartType(Single<CAccountData>.Instance.m_EquipMap[newKey]);

            foreach (var kvp in equipDic[type])
            {
                kvp.Value.OnEnable();
            }
        }
        gridCell.repositionNow = true;
        RefreshEquipPut((int)curTab);
    }

    public void RefreshEquipPut(int part)
    {
        // Active hides worn items (ucState 1) and shows the rest.
        foreach (var kvp in equipDic[part])
        {
            kvp.Value.Active();
        }

        gridCell.repositionNow = true;
        gridCell.Reposition();
        // The count is the items in m_EquipMap minus the number from EquipUtility.GetEquipNum.
        m_lbCount.text = string.Format(Language.Get("11011"), Single<CAccountData>.Instance.m_EquipMap.Count - Single<EquipUtility>.Instance.GetEquipNum(), GameGlobal.usEquipBackMaxNum);
        // The full warning appears within 10 of the cap. For example, with 95 items, GetEquipNum
        // returning 5 and a cap of 100, 90 is at least 90, so the tip shows.
        m_goFullTip.SetActive(Single<CAccountData>.Instance.m_EquipMap.Count - Single<EquipUtility>.Instance.GetEquipNum() >= GameGlobal.usEquipBackMaxNum - 10);
    }

    #endregion


    private void Awake()
    {
        equipFunc = BackFactory.equipFunc;

        // There is one dictionary per part type, 0 to 2.
        equipDic = new Dictionary<ulong, EquipCellM>[3];
        for (int i = 0; i < equipDic.Length; ++i)
        {
            equipDic[i] = new Dictionary<ulong, EquipCellM>();
        }

        // The grid sorts its children with SortByGameObjName.CompareU64, which receives the cell
        // objects whose names are set below.
        gridCell.onCustomSort = SortByGameObjName.CompareU64;

        // curTab must be set before InitUI, because OnTabEvent deactivates the current tab's cells
        // and resets its sprite before switching.
        curTab = eEquipBackTab.Armor;
        InitUI();
        InitBtnEvent();   
    }

    #region  Red Point

    private void OnEnable()
    {
        // The loop starts at 1, so red points are refreshed only for the tabs at index 1 and 2.
        for (byte i = 1; i < 3; ++i)
        {
            HomeWindow.Instance.ShowRedPoint(new EquipRed().IsMeetByPart(i), tabArray[i].gameObject);
        }
    }

    #endregion

    private void InitUI()
    {
        CreateCell();

        for (int i = 0; i < tabArray.Length; i++)
        {
            // Every tab is first reset to the unselected sprite. OnTabEvent then marks the chosen
            // one with "Tab01".
            tabArray[i].spriteName = "Tab02";
        }

        OnTabEvent(eEquipBackTab.Weapon);

        // Assigning onClick replaces any earlier handler, so repeated InitUI calls leave a single
        // handler.
        UIEventListener.Get(onekeyResolve).onClick = OnClickOnekeyResolve;

        m_lbCount.text = string.Format(Language.Get("11011"), Single<CAccountData>.Instance.m_EquipMap.Count - Single<EquipUtility>.Instance.GetEquipNum(), GameGlobal.usEquipBackMaxNum);
        m_goFullTip.SetActive(Single<CAccountData>.Instance.m_EquipMap.Count - Single<EquipUtility>.Instance.GetEquipNum() >= GameGlobal.usEquipBackMaxNum - 10);
    }

    private void OnClickOnekeyResolve(GameObject go)
    {
        resolve = new Resolve();
        TransformX.SetDefParent(resolve.CacheTransform, transform);
        // The resolve panel is parented under this panel and gets a depth based on it, so it draws
        // above the bag.
        MGUtility.AddDepth(gameObject, resolve.CacheTransform.gameObject, 0);
    }

    private void CreateCell()
    {
        equipCount = 0;
        foreach (var kvp in Single<CAccountData>.Instance.m_EquipMap)
        {
            // An entry with equipment ID 0 logs an error and stops the build, so the entries after
            // it get no cell.
            if (kvp.Value.usEquipID == 0)
            {
                Debug.LogError("Error");
                return;
            }

            EquipCellM cell = new EquipCellM(kvp.Key, false);
            cell.CacheTransform.name = kvp.Value.usEquipID.ToString();
            TransformX.SetDefParent(cell.CacheTransform, gridCell.transform);
            // Cells are created inactive. OnTabEvent or RefreshEquipPut later shows those of the
            // current part.
            cell.ShowLevel();
            if (kvp.Value.ucState == 1)
            {
                // equipCount counts worn items, those with ucState 1.
                equipCount++;
            }
            equipDic[equipFunc.GetPartType(kvp.Value)].Add(kvp.Key, cell);
            cell.CacheTransform.gameObject.SetActive(false);
        }
        gridCell.Reposition();
    }

    private void InitBtnEvent()
    {
        for (int i = 0; i < tabArray.Length; ++i)
        {
            // The copy gives each closure its own index. Capturing i directly would make every
            // handler see the value it has after the loop ends.
            int n = i;
            UIEventListener.Get(tabArray[i].gameObject).onClick = delegate(GameObject go)
            {
				LevelMusicManager.instance.PlayMusic(0,false,MusicTag.button);
                OnTabEvent((eEquipBackTab)n);
            };
        }
    }

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    /// <param name="eTab"></param>
    private void OnTabEvent(eEquipBackTab eTab)
    {
        // Re-clicking the current tab does nothing. This also means the first call for the
        // starting tab changes nothing.
        if (curTab == eTab)
        {
            return;
        }
        foreach (var kvp in equipDic[(int)curTab])
        {
            kvp.Value.CacheTransform.gameObject.SetActive(false);
        }
        tabArray[(int)curTab].spriteName = "Tab02";
        curTab = eTab;
        foreach (var kvp in equipDic[(int)curTab])
        {
            // Active hides worn items, so only items sitting in the bag appear.
            kvp.Value.Active();
        }
        tabArray[(int)curTab].spriteName = "Tab01";
        // Opening a tab clears its red point in both places.
        HomeWindow.Instance.ShowRedPoint(false, tabArray[(int)curTab].gameObject);
        tabRed[(int)curTab].gameObject.SetActive(false);
        gridCell.Reposition();
        gridCell.repositionNow = true;

        // The scroll view springs back to its origin, so a new tab always starts at the top of the
        // list.
        SpringPanel sp = sv.GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.strength = 600;
            sp.target = Vector3.zero;
            sp.enabled = true;
        }
    }

    private void OnDestroy()
    {
        // The tab sprite references are set to null when the panel is destroyed.
        Array.Clear(tabArray,0,tabArray.Length);
    }
}
