/*
 * One equipment cell loaded from the EquipCell prefab. It shows the icon, quality, +level, item
 * level, recommend tag, worn state and optional gem sockets. OnEnable reloads the data from
 * CAccountData.m_EquipMap by key, so changing Key or calling OnEnable redraws the cell. A click
 * forwards the key to UI_Back.SelectEquipCell, and the select overlay from CreateSelect supports
 * multi-pick toggling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipCellM : MBase
{
    private GameObject sort;

    private UISprite sptBg;
    private UISprite mask;
    private UISprite sptQuality;
    private UILabel lblLevel;
    private UILabel Level;
    private UILabel lblRecommend;
    private UISprite sptIcon;
    private UIGrid Diamond;
    private Transform equipState;
    private UILabel lblState;
    private IEquipCell equipCell;
    private IEquip equipFunc;

    private CEquipData data;
    private ulong key;

    /// <summary>
    /// Holds one gem socket per GemArray entry. It is created on the first OnEnable with showGem
    /// set and reused after that.
    /// </summary>
    private List<DiamondM> dicmondList;

    private bool showGem;

    private Transform select;
    public bool bSelect = false;

    public EquipCellM(ulong key, bool showGem)
    {
        resPath = "Back/EquipCell/EquipCell";
        equipCell = BackFactory.equipCell;
        equipFunc = BackFactory.equipFunc;
        this.key = key;
        this.showGem = showGem;
        Show();
        // The child "a" is renamed to the key, which gives each cell a distinct child name.
        sort = m_ts.Find("a").gameObject;
        sort.name = key.ToString();
    }

    /// <summary>
    /// The parameterless constructor leaves everything unset, so Clone must be called before the
    /// cell is used.
    /// </summary>
    public EquipCellM()
    {
    }

    public ulong Key
    {
        get { return key; }
        set
        {
            // The setter reloads data and redraws at once, so EquipBack can refresh a cell by
            // reassigning its key.
            key = value;
            OnEnable();
            ShowLevel();
        }
    }

    public void Clone(Transform ts, ulong key, bool showGem)
    {
        equipCell = BackFactory.equipCell;
        equipFunc = BackFactory.equipFunc;
        this.key = key;
        this.showGem = showGem;
        // This binds to an existing transform. InitUI is called directly, before Show, so the
        // component fields are set for it.
        m_ts = ts;
        InitUI();
        Show();
    }

    public void Active()
    {
        // This reads data loaded by OnEnable, so it must not run before the first OnEnable. Worn
        // items (ucState 1) are hidden.
        m_ts.gameObject.SetActive(!(data.ucState == 1));
    }

    public void ShowLevel(bool show)
    {
        lblLevel.gameObject.SetActive(show);
    }

    public void HideEquipState()
    {
        equipState.gameObject.SetActive(false);
    }

    protected override void InitUI()
    {
        sptBg = m_ts.Find("Bg").GetComponent<UISprite>();
        sptQuality = m_ts.Find("EquipQuality").GetComponent<UISprite>();
        // "mask" and "Level" are optional children, and both stay null if the prefab lacks them.
        if (m_ts.Find("mask") != null)
        {
            mask = m_ts.Find("mask").GetComponent<UISprite>();
        }

        sptIcon = m_ts.Find("Icon").GetComponent<UISprite>();
        lblLevel = m_ts.Find("EquipLevel").GetComponent<UILabel>();
        Transform tLevel = m_ts.Find("Level");
        if (tLevel != null)
        {
            Level = tLevel.GetComponent<UILabel>();
        }
        lblRecommend = m_ts.Find("Recommend").GetComponent<UILabel>();
        lblState = m_ts.Find("EquipState/Label").GetComponent<UILabel>();
        Diamond = m_ts.Find("Diamond").GetComponent<UIGrid>();
        equipState = m_ts.Find("EquipState");
    }

    protected override void InitBtnEvent()
    {
        UIEventListener.Get(m_ts.gameObject).onClick = OnClickEquip;
    }

    private void OnClickEquip(GameObject go)
    {
		 // An empty cell (key 0) ignores clicks.
		 if (key == 0)
		 	return;
		LevelMusicManager.instance.PlayMusic(0,false,MusicTag.button);
	
            if (UI_Back.Instance != null)
            {
				UI_Back.Instance.SelectEquipCell(key);
            }
    }

    public override void OnEnable()
    {
        // An unknown key leaves data null, and a blank CEquipData replaces it. Its equipment ID 0
        // hides the icon and quality, and the rest of the method skips the item-specific parts.
        Single<CAccountData>.Instance.m_EquipMap.TryGetValue(key, out data);
        if (data == null)
        {
            data = new CEquipData();
        }

        sptQuality.gameObject.SetActive(!(data.usEquipID == 0));
        sptIcon.gameObject.SetActive(!(data.usEquipID == 0));
        lblLevel.gameObject.SetActive(data.usEquipID != 0 && data.ucEquipLevel != 0);
        if (Level != null)
        {
            Level.text = string.Empty;
        }
        ShowLevel();
        lblRecommend.gameObject.SetActive(false);
        lblState.text = equipCell.GetEquipStateName();

        if (data.usEquipID != 0)
        {
            byte equipType = equipFunc.GetEquipType(data);
            if (data.ucState != 1)
            {
                ulong unkey = Single<CAccountData>.Instance.m_EquipKeyArray[equipType];
                // Bits 16 to 47 of each key are compared. For key 0x50000 the field is 5, and for
                // a worn key of 0x70000 it is 7, so 5 < 7 shows the recommend tag. A worn key of 0
                // for this type also shows it.
                if (unkey == 0 || ((key & 0xffffffff0000) >> 16) < ((unkey & 0xffffffff0000) >> 16))
                {
                    lblRecommend.text = "[00ff1e]" + Language.Get(10159);
                    lblRecommend.gameObject.SetActive(true);
                }
                if (mask != null)
                {
                    CItem itemM = equipFunc.GetItemByEd(data);
                    // The mask shows when the item's btLevel is higher than the player's level
                    // m_ucLevel.
                    mask.gameObject.SetActive(itemM.btLevel > Single<CAccountData>.Instance.m_ucLevel);
                }
            }
            else
            {
                lblRecommend.text = equipCell.GetEquipStateName();
                lblRecommend.gameObject.SetActive(false);
            }


            CItem item = Single<GameConfig>.Instance.GetItemInfo(data.usEquipID);
            // The item is looked up again by equipment ID, and the quality, icon and slot
            // background all come from it.
            sptQuality.spriteName = equipCell.GetQualityName(item.btQuality);

                sptIcon.atlas = IConManager.Instance.ItemAtlas;
                sptIcon.spriteName = item.PictureName;
            
            sptBg.spriteName = equipCell.GetBgNameByType((eEquip)item.btType);
        }


        lblLevel.text = "+" + data.ucEquipLevel;

        if (showGem)
        {
            if (dicmondList == null)
            {
                dicmondList = new List<DiamondM>();
                // One DiamondM is made per GemArray slot and parented under the Diamond grid.
                for (int i = 0; i < data.GemArray.Length; ++i)
                {
                    DiamondM d = new DiamondM(data.GemArray[i]);
                    TransformX.SetDefParent(d.CacheTransform, Diamond.transform);
                    dicmondList.Add(d);
                }
            }
            else
            {
                // Later refreshes reuse the sockets by index, so GemArray must not grow past its
                // length at creation.
                for (int i = 0; i < data.GemArray.Length; ++i)
                {
                    dicmondList[i].GemId = data.GemArray[i];
                }
            }

            Diamond.Reposition();
        }
    }

    protected override void Close()
    {
        if (dicmondList != null)
        {
            // This drops the list of gem sockets. The next OnEnable with showGem set then creates
            // new sockets.
            dicmondList.Clear();
            dicmondList = null;
        }
    }

    public void SetBgIconName(int idx)
    {
        // The cell background is set to the slot sprite for the given eEquip value, and the level
        // mask is hidden.
        sptBg.spriteName = equipCell.GetBgNameByType((eEquip)idx);
        mask.gameObject.SetActive(false);
    }

    public void CreateSelect(Transform obj)
    {
        // A copy of the given overlay becomes the child "select". It starts hidden and unselected.
        select = UnityEngine.Object.Instantiate(obj) as Transform;
        select.name = "select";
        TransformX.SetDefParent(select, CacheTransform);
        select.gameObject.SetActive(false);
        bSelect = false;
        ShowLevel();
    }

    public void ShowLevel()
    {
        // There is nothing to show before OnEnable has loaded data, or when the equipment ID is
        // not in the item table.
        if (data==null)
        {
            return;
        }
        CItem item = Single<GameConfig>.Instance.GetItemInfo(data.usEquipID);
        if (item == null)
        {
            return;
        }
        if (Level!=null)
        {
            // This shows the item's level, for example "LV30" when btLevel is 30.
            Level.text = "LV" + item.btLevel;
        }
    }

    internal bool OnClickSelect()
    {
        // Each call flips the selection and shows or hides the overlay to match. The return value
        // is the new state.
        bSelect = !bSelect;
        if (select != null)
        {
            select.gameObject.SetActive(bSelect);
        }
        return bSelect;
    }
}
