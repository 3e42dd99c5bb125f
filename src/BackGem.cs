/*
 * Builds the gem panel for one piece of equipment picked by key: name, level, attributes and gem
 * slots on one side, and a backpack list of gem items that opens beside it. Clicking an empty slot
 * (a GemItem) calls Select, which slides the panel aside, opens the backpack and binds the inlay
 * button. Clicking a backpack icon records gemId. OnClickInlay checks slot, gem, quality and type
 * before sending the inlay request, while a filled slot's button calls RemoveGem. idx, gemId and
 * ed are the state these steps share, and Refresh moves on to the next empty slot or closes the
 * backpack.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class BackGem : MBase
{
    GameObject close;
    Transform bg;
    EquipCellM cell;
    UILabel lblName;
    UILabel lblLevel;
    UIGrid attrGrid;
    UIGrid gemGrid;
    ulong key;
    IEquip equip;
    ISelectEquip selectEquip;
    CEquipData ed;

    UIGrid gemBackGrid;
    public Transform itemRoot;
    Transform gemBack;
    Transform selectGemBar;
    UILabel lblBackName;
    UILabel lblBackAttr;
    Transform selectEff;
    GuildInfoItem inlay;

    GameObject m_goNone;

    int idx;
    ushort gemId;

    /// <summary>
    /// equip and selectEquip are assigned before Show because Show runs OnEnable at once, and
    /// InitAttr and the name labels read them.
    /// </summary>
    public BackGem(ulong key)
    {
        this.key = key;
        resPath = "Back/Gem/BackGem";
        equip = BackFactory.equipFunc;
        selectEquip = BackFactory.selectEquip;
        Show();
    }

    /// <summary>
    /// Setting a new key reruns Show; the prefab is already loaded, so InitUI is skipped and
    /// OnEnable rebuilds every grid for the new equipment.
    /// </summary>
    public ulong Key
    {
        set
        {
            key = value;
            Show();
        }
    }
    protected override void InitUI()
    {
        close = m_ts.Find("UIStretch/_Bg/TopCloseButton").gameObject;
        bg = m_ts.Find("UIStretch/_Bg");
        lblName = m_ts.Find("UIStretch/_Bg/Name").GetComponent<UILabel>();
        lblLevel = m_ts.Find("UIStretch/_Bg/Level").GetComponent<UILabel>();
        attrGrid = m_ts.Find("UIStretch/_Bg/AttrGrid").GetComponent<UIGrid>();
        gemGrid = m_ts.Find("UIStretch/_Bg/Grid").GetComponent<UIGrid>();
        selectEff = m_ts.Find("UIStretch/_BgGem/SelectSprite");
        gemBackGrid = m_ts.Find("sv/UIStretch/Grid").GetComponent<UIGrid>();
        itemRoot = m_ts.Find("sv");
        gemBack = m_ts.Find("UIStretch/_BgGem");
        lblBackName = m_ts.Find("UIStretch/_BgGem/Name").GetComponent<UILabel>();
        lblBackAttr = m_ts.Find("UIStretch/_BgGem/Attr").GetComponent<UILabel>();
        inlay = m_ts.Find("UIStretch/_BgGem/GuildInfoItem").GetComponent<GuildInfoItem>();
        selectGemBar = m_ts.Find("UIStretch/_Bg/SelectGem");
        m_goNone = m_ts.Find("UIStretch/_BgGem/lb_None").gameObject;
        lblBackAttr.text = string.Empty;
        lblBackName.text = string.Empty;
        gemBackGrid.gameObject.SetActive(false);
        gemBack.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs from Show each time. The three grids are emptied first so a repeated Show does not
    /// stack old rows. idx is reset to -1, the value OnClickInlay treats as no slot chosen.
    /// </summary>
    public override void OnEnable()
    {
        Transform tsCell = m_ts.Find("UIStretch/_Bg/EquipCell");
        cell = new EquipCellM();
        cell.Clone(tsCell, key, false);
        cell.ShowLevel(false);
        DestroyGrid(attrGrid);
        DestroyGrid(gemGrid);
        DestroyGrid(gemBackGrid);
        Single<CAccountData>.Instance.m_EquipMap.TryGetValue(key, out ed);
        if (ed == null)
        {
            Debug.LogError("error");
        }
        lblName.text = selectEquip.GetItemNameByEd(ed);
        lblLevel.text = string.Format(Language.Get(20195), selectEquip.GetLevelNameByEd(ed));
        idx = -1;
        TransformX.SetSelectEffect(selectEff, gemBack, false);
        TransformX.SetSelectEffect(selectGemBar, bg, false);
        InitAttr();
        InitGem();
        InitGemback();
        List<Transform> list = gemBackGrid.GetChildList();
        if (list.Count > 0)
        {
            // The first child of the backpack grid is preselected; AwardIcon.m_ItemInfo.uiID is
            // the item id that becomes gemId.
            OnSelectGem(list[0].gameObject, list[0].GetComponent<AwardIcon>().m_ItemInfo.uiID);
        }
        else
        {
            lblBackName.text = string.Empty;
            lblBackAttr.text = string.Empty;
            gemId = 0;
        }
        m_goNone.SetActive(list.Count <= 0);
        // Undoes the -200 offset Select may have applied and keeps the backpack closed until a
        // slot is chosen.
        bg.localPosition = Vector3.zero;
        gemBack.gameObject.SetActive(false);
        gemBackGrid.gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes every child of a grid, ignoring a null grid. Destroy only takes effect at the end of
    /// the frame, so each child is switched off first, keeping it out of the Reposition that
    /// follows when the grid skips inactive children. The grid is switched on for the pass and then
    /// put back to its earlier active state.
    /// </summary>
    void DestroyGrid(UIGrid grid)
    {
        if (grid == null) return;
        bool old = grid.gameObject.activeSelf;
        grid.gameObject.SetActive(true);
        List<Transform> items = grid.GetChildList();
        for (int i = 0; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
            GameObject.Destroy(items[i].gameObject);
        }
        grid.Reposition();
        grid.gameObject.SetActive(old);
    }

    /// <summary>
    /// Adds one label per main attribute, then one per assistant attribute. When the level
    /// definition for ed.usEquipID lists the attribute and its Level is above 0, the label shows
    /// the definition's value plus the difference: a current 130 against a defined 100 gives the
    /// 100 text followed by (+30). Otherwise only the current value is shown.
    /// </summary>
    void InitAttr()
    {
        Dictionary<eAttribute, float> dic = equip.GetMainAttr(ed);
        foreach (var v in dic)
        {
            LabelAttrM item = new LabelAttrM();
            item.CacheTransform.SetDefParent(attrGrid.transform);
            var e = equip.GetDefEquipLevelById(ed.usEquipID);
            var targetDic = e.MainAttribute;
            if (targetDic.ContainsKey(v.Key) && e.Level > 0)
            {
                string str = "[3e0000]" + selectEquip.GetAttrDesc(v.Key, targetDic[v.Key]) + " (+" + (v.Value - targetDic[v.Key]) + ")";
                item.SetLabel(str);
            }
            else
            {
                string str = "[3e0000]" + selectEquip.GetAttrDesc(v.Key, v.Value);
                item.SetLabel(str);
            }
        }
        dic = equip.GetAssistantAttr(ed);
        foreach (var v in dic)
        {
            LabelAttrM item = new LabelAttrM();
            item.CacheTransform.SetDefParent(attrGrid.transform);
            var e = equip.GetDefEquipLevelById(ed.usEquipID);
            var targetDic = e.AssistantAttribute;
            if (targetDic.ContainsKey(v.Key) && e.Level > 0)
            {
                string str = "[3e0000]" + selectEquip.GetAttrDesc(v.Key, targetDic[v.Key]) + " (+" + (v.Value - targetDic[v.Key]) + ")";
                item.SetLabel(str);
            }
            else
            {
                string str = "[3e0000]" + selectEquip.GetAttrDesc(v.Key, v.Value);
                item.SetLabel(str);
            }
        }
        attrGrid.Reposition();
    }

    /// <summary>
    /// Adds one GemItem per entry of ed.GemArray, named by its index; Refresh looks up child i of
    /// this grid as slot i. An id of 0 gives an empty slot whose button opens the backpack.
    /// </summary>
    void InitGem()
    {
        for (int i = 0; i < ed.GemArray.Length; i++)
        {
            GemItem item = new GemItem((ushort)ed.GemArray[i], i);
            item.CacheTransform.name = i.ToString();
            item.CacheTransform.SetDefParent(gemGrid.transform);
        }
        gemGrid.Reposition();
    }

    /// <summary>
    /// Lists owned items whose config btType is 8, passing the count held in m_ItemMap; id 0 is
    /// skipped. The grid is then ordered with ComparisonByLevel and laid out at once.
    /// </summary>
    void InitGemback()
    {
        foreach (KeyValuePair<ushort, ushort> item in Single<CAccountData>.Instance.m_ItemMap)
        {
            if (item.Key == 0)
                continue;
            CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(item.Key);
            if (itemInfo == null)
            {
                Debug.LogError(" OnLoadPackageEnchantBead Error  Item id not find ID:" + item.Key);
                return;
            }
            else
            {
                if (itemInfo.btType == 8)
                {
                    CreateGemItem(itemInfo, item.Value);
                }
            }
        }
        gemBackGrid.sorting = UIGrid.Sorting.Custom;
        gemBackGrid.onCustomSort = ComparisonByLevel;
        gemBackGrid.repositionNow = true;
        gemBackGrid.Reposition();
    }

    /// <summary>
    /// UIDragScrollView lets drags that start on the icon scroll the backpack view. A click selects
    /// the gem by the clicked icon's own item id.
    /// </summary>
    void CreateGemItem(CItem item, uint value)
    {
        GameObject goItem = GameObject.Instantiate(Resources.Load("AwardIcon")) as GameObject;
        AwardIcon icon = goItem.GetComponent<AwardIcon>();
        goItem.AddComponent<UIDragScrollView>();
        icon.InitICon(item, false, false, value);
        icon.canItem = false;
        icon.descRoot = null;
        UIEventListener.Get(icon.gameObject).onClick = (GameObject obj) =>
        {
            OnSelectGem(obj, obj.GetComponent<AwardIcon>().m_ItemInfo.uiID);
        };
        goItem.transform.SetDefParent(gemBackGrid.transform);
    }

    /// <summary>
    /// The gemId stored here is what OnClickInlay sends. The selection sprite is moved onto the
    /// clicked icon and enabled again.
    /// </summary>
    public void OnSelectGem(GameObject obj, ushort id)
    {
        gemId = id;
        TransformX.SetSelectEffect(selectEff, obj.transform, true);
        selectEff.GetComponent<UISprite>().enabled = true;
        ShowData(gemId);
    }

    /// <summary>
    /// Rewrites the name and attribute labels from GameConfig. Each attribute appends a
    /// colour-tagged name and value, with the name read from propertyTextArray at the attribute's
    /// integer value.
    /// </summary>
    void ShowData(ushort gemId)
    {
        lblBackAttr.text = string.Empty;
        CItem item = Single<GameConfig>.Instance.GetItemInfo(gemId);
        lblBackName.text = StringX.GetStringX(item.sName);
        var attrDic = Single<GameConfig>.Instance.GetGemAttributeDic(gemId);
        foreach (KeyValuePair<eAttribute, float> kp in attrDic)
        {
            string attrStr = MGUtility.GetAttributeStr(kp.Value, kp.Key);
            lblBackAttr.text += "[FFFFFF]" + Single<CUIManager>.Instance.propertyTextArray[(int)kp.Key] + " + [-][7fff00] " + attrStr + "[-]";
        }
    }

    /// <summary>
    /// Orders by btQuality, highest first: x of quality 5 against y of quality 3 gives
    /// 3.CompareTo(5), a negative result, so the 5 sorts first.
    /// </summary>
    public static int ComparisonByLevel(Transform x, Transform y)
    {
        AwardIcon NX = x.GetComponent<AwardIcon>();
        AwardIcon NY = y.GetComponent<AwardIcon>();
        return NY.m_ItemInfo.btQuality.CompareTo(NX.m_ItemInfo.btQuality);
    }

    /// <summary>
    /// The close button's handler here only plays a sound.
    /// </summary>
    protected override void InitBtnEvent()
    {
        UIEventListener.Get(close).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        };
    }
    /// <summary>
    /// Receives a slot's SelectRoot and index. When the backpack is closed, this panel and
    /// UI_Back's ef root jump to x = -200 through a zero-length tween, the backpack opens, its
    /// first gem is preselected and the inlay button is bound. When it is already open, only idx
    /// and the slot highlight change.
    /// </summary>
    internal void Select(Transform ts, int idx)
    {
        this.idx = idx;
        if (!gemBack.gameObject.activeSelf)
        {
            TweenPosition tp = TweenPosition.Begin(bg.gameObject, 0f, new Vector3(-200f, 0f, 0f));
            TweenPosition tp2 = TweenPosition.Begin(UI_Back.Instance.ef.root.gameObject, 0f, new Vector3(-200f, 0f, 0f));
            gemBack.gameObject.SetActive(true);
            gemBackGrid.gameObject.SetActive(true);
            List<Transform> list = gemBackGrid.GetChildList();
            if (list.Count > 0)
            {
                OnSelectGem(list[0].gameObject, list[0].GetComponent<AwardIcon>().m_ItemInfo.uiID);
            }
            else
            {
                lblBackName.text = string.Empty;
                lblBackAttr.text = string.Empty;
                gemId = 0;
            }
            m_goNone.SetActive(list.Count <= 0);
            inlay.InitData(new BackGemInlay(), OnClickInlay);
        }
        TransformX.SetSelectEffect(selectGemBar, ts, true);
    }

    /// <summary>
    /// Each failed check returns without sending. A slot and a gem must be chosen, and the gem must
    /// be in m_inlayGemMap. Its lowestQuality must not exceed the equipment item's btQuality, so
    /// lowestQuality 3 on equipment of quality 2 stops here. No gem already set in ed may share its
    /// inlay type; empty entries (0) are skipped in that scan.
    /// </summary>
    void OnClickInlay(GameObject go)
    {
        if (idx == -1)
        {
            MGUtility.Message(Language.Get(21024));
            return;
        }
        if (gemId == 0)
        {
            MGUtility.Message(Language.Get("11010"));
            return;
        }
        if (ed == null)
            return;
        if (!Single<GameConfig>.Instance.m_inlayGemMap.ContainsKey(gemId))
        {
            Debug.LogError(" check Enchant  Bead  ID error " + gemId);
            return;
        }
        CItem equipItem = Single<GameConfig>.Instance.GetItemInfo(ed.usEquipID);
        if (Single<GameConfig>.Instance.m_inlayGemMap[gemId].lowestQuality > equipItem.btQuality)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText((ushort)1723));
            }
            return;
        }
        for (int i = 0; i < ed.GemArray.Length; i++)
        {
            if (ed.GemArray[i] == 0)
                continue;
            if (!Single<GameConfig>.Instance.m_inlayGemMap.ContainsKey(ed.GemArray[i]))
            {
                Debug.LogError(" check Enchant  Bead  ID error " + ed.GemArray[i]);
                return;
            }
            if (Single<GameConfig>.Instance.m_inlayGemMap[gemId].type == Single<GameConfig>.Instance.m_inlayGemMap[ed.GemArray[i]].type)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText((ushort)1722));
                }
                return;
            }
        }
        LevelMusicManager.instance.PlayMusic(14, false, MusicTag.button);
        // The payload is the slot byte, the equipment key, then the gem id; RemoveGem sends the
        // same layout.
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_INLAY_GEMS);
        msg.PushU8((byte)idx);
        msg.PushU64(key);
        msg.PushU16(gemId);
        msg.SendMsgToServer();
    }

    /// <summary>
    /// An id of 0 means an empty slot, so nothing is sent.
    /// </summary>
    internal void RemoveGem(int idx, ushort gemId)
    {
        if (gemId == 0)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(15, false, MusicTag.button);
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_REMOVE_GEMS);
        msg.PushU8((byte)idx);
        msg.PushU64(key);
        msg.PushU16(gemId);
        msg.SendMsgToServer();
    }

    /// <summary>
    /// Reads ed.GemArray and calls Select on the first slot whose id is 0, taking child i of the
    /// slot grid as slot i. If no slot is empty, the panel and UI_Back's ef root return to x = 0
    /// and the backpack closes.
    /// </summary>
    public void Refresh()
    {
        List<Transform> list = gemGrid.GetChildList();
        bool flag = false;
        for (int i = 0; i < ed.GemArray.Length; i++)
        {
            if (ed.GemArray[i] == 0)
            {
                Select(list[i].Find("SelectRoot"), i);
                flag = true;
                break;
            }
        }
        if (!flag)
        {
            TweenPosition tp = TweenPosition.Begin(bg.gameObject, 0f, new Vector3(0f, 0f, 0f));
            TweenPosition tp2 = TweenPosition.Begin(UI_Back.Instance.ef.root.gameObject, 0f, new Vector3(0f, 0f, 0f));
            gemBack.gameObject.SetActive(false);
            gemBackGrid.gameObject.SetActive(false);
        }
        gemBackGrid.Reposition();
    }
}

/// <summary>
/// Button data for the inlay button; only its caption is set.
/// </summary>
public class BackGemInlay : GuildInfoItemData
{
    public BackGemInlay()
    {
        BtnName = Language.Get(21021);
    }
}

/// <summary>
/// One slot of the gem grid, where gemId 0 marks an empty slot. The button of an empty slot calls
/// Select on the panel reached through UI_Back.Instance.ef.bg, and a filled slot's button calls
/// RemoveGem there.
/// </summary>
public class GemItem : MBase
{
    Transform selectRoot;
    UISprite icon;
    UILabel name;
    GameObject btnSelect;
    PetAttributeInfo attr;
    IDiamond diamond;
    ushort gemId;
    int idx;
    /// <summary>
    /// gemId, idx and diamond are set before Show, because Show runs InitBtnEvent and OnEnable,
    /// which read them.
    /// </summary>
    public GemItem(ushort gemId, int idx)
    {
        this.gemId = gemId;
        this.idx = idx;
        diamond = BackFactory.diamond;
        resPath = "Back/Gem/GemItem";
        Show();
    }

    protected override void InitUI()
    {
        btnSelect = m_ts.Find("Btn").gameObject;
        attr = m_ts.Find("PetAttribute").GetComponent<PetAttributeInfo>();
        icon = m_ts.Find("Icon").GetComponent<UISprite>();
        name = m_ts.Find("LabelTop").GetComponent<UILabel>();
        selectRoot = m_ts.Find("SelectRoot");
    }

    protected override void InitBtnEvent()
    {
        if (gemId != 0)
        {
            UIEventListener.Get(btnSelect).onClick = OnClickRemoveGem;
        }
        else
            UIEventListener.Get(btnSelect).onClick = OnClickGemBack;
    }

    void OnClickGemBack(GameObject go)
    {
        if (UI_Back.Instance != null && UI_Back.Instance.ef != null)
            UI_Back.Instance.ef.bg.Select(selectRoot, idx);
    }

    void OnClickRemoveGem(GameObject go)
    {
        if (UI_Back.Instance != null && UI_Back.Instance.ef != null)
            UI_Back.Instance.ef.bg.RemoveGem(idx, gemId);
    }

    /// <summary>
    /// Name and icon are filled for any id, including 0. The attribute widget appears only for a
    /// set gem, and the button sprite differs between set and empty slots.
    /// </summary>
    public override void OnEnable()
    {
        name.text = diamond.GetNameByID(gemId);
        icon.spriteName = diamond.GetIconName(gemId);
        icon.atlas = IConManager.Instance.ItemAtlas;
        attr.gameObject.SetActive(gemId != 0);
        if (gemId != 0)
        {
            var attrDic = diamond.GetGemAttr(gemId);
            foreach (KeyValuePair<eAttribute, float> kp in attrDic)
            {
                attr.Init(kp.Key, kp.Value, false, false, false);
            }
            btnSelect.GetComponent<UISprite>().spriteName = "hc_jh";
        }
        else
            btnSelect.GetComponent<UISprite>().spriteName = "hc_jiah";
    }
}
