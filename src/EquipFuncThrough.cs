/*
 * Runs the equipment breakthrough panel for the item whose key is passed in. The player feeds
 * other owned equipment to the target to raise its breakthrough experience, then can break through
 * into the next item. OnEnable rebuilds everything from the account's equipment map: the current
 * progress, a preview of the current and next attributes, and a fresh material list. OnSelectEquip
 * keeps selectList, selectIdx, the slot icons and the projected experience prevExp in step. The
 * devour and breakthrough handlers then check this state and build the matching messages.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EquipFuncThrough : MBase
{
    /// <summary>
    /// Grid whose children are the fixed material slots; InitBtnEvent turns each child into a
    /// clickable slot with an AwardIcon.
    /// </summary>
    UIGrid grid;

    // 装备列表表格.
    UIGrid equipGrid;

    // 吞噬按钮.
    GameObject btnDevour;

    // 突破按钮.
    GameObject btnThrough;

    // 预览突破按钮.
    GameObject btnPreview;

    // 取消预览突破按钮.
    GameObject btnCancelPreview;

    // 当前突破图标.
    AwardIcon curEd;

    // 经验进度.
    UISprite scrollSpt;

    // 经验文本.
    UILabel scrollLabel;

    /// <summary>
    /// Breakthrough preview panel; shown instead of root when the equipment's experience is full.
    /// </summary>
    Transform previewRoot;

    /// <summary>
    /// Backing layer of the preview, toggled together with previewRoot.
    /// </summary>
    Transform previewBg;

    /// <summary>
    /// Main feeding panel; OnClickSelect slides it left to make room for the material list, and
    /// OnEnable moves it back.
    /// </summary>
    Transform root;

    /// <summary>
    /// Back layer that is shown only while the material list is open.
    /// </summary>
    Transform backRoot;

    /// <summary>
    /// Scrollable material list; its UIPanel depth is raised above the host window in OnEnable.
    /// </summary>
    Transform equipRoot;

    // 当前突破属性.
    UILabel curMainAttr;

    /// <summary>
    /// Base assistant attribute; the cur and next bonus labels sit 5 units to the right of their
    /// base label's width.
    /// </summary>
    UILabel curAssistantAttr;

    UILabel curAddMain;

    UILabel curAddAssistant;

    // 突破后的属性.
    UILabel nextMainAttr;

    UILabel nextAssistantAttr;

    UILabel nextAddMain;

    UILabel nextAddAssistant;

    // 当前突破的经验进度.
    UILabel curScrollLable;

    // 突破后的经验进度.
    UILabel nextScrollLable;

    /// <summary>
    /// Total gold cost of the selected materials; empty when nothing with a cost is selected.
    /// </summary>
    UILabel needValueLable;

    /// <summary>
    /// Player level the next item requires.
    /// </summary>
    UILabel needLevel;

    // 当前经验.
    UISprite curScrollSpt;

    
    // 突破后的经验.
    UISprite nextScrollSpt;

    // 当前突破的等级
    AwardIcon curEc;

    // 突破后的等级
    AwardIcon nextEc;

    /// <summary>
    /// Template handed to each material cell through CreateSelect.
    /// </summary>
    Transform select;

    readonly string StarPath = "star";
    readonly string IconPath = "AwardIcon";

    /// <summary>
    /// Number of materials currently selected; compared with the slot count to stop selection once
    /// every slot is full.
    /// </summary>
    int selectIdx = 0;

    IEquip equipFunc;
    /// <summary>
    /// Target equipment data, looked up in OnEnable; the click handlers read it and rely on that
    /// lookup having succeeded.
    /// </summary>
    CEquipData ed;

    // 当前选中的列表.
    List<AwardIcon> awardList;

    // 装备原料列表.
    List<EquipCellM> equipList;

    /// <summary>
    /// Keys of the selected materials in click order; slot i shows selectList[i].
    /// </summary>
    List<UInt64> selectList;

    /// <summary>
    /// Projected experience, the target's own exp plus everything selected, recomputed on each
    /// selection.
    /// </summary>
    uint prevExp = 0;

    IAttribute attrFunc;

    UInt64 key = 0;

    /// <summary>
    /// Panel depths read from the prefab once in InitUI, so OnEnable can add the host window's
    /// depth each time without the value building up.
    /// </summary>
    int equipBaseDepth = 0;

    int previewBaseDepth = 0;

    /// <summary>
    /// Show is called once key and both function providers are set, because OnEnable reads all
    /// three.
    /// </summary>
    public EquipFuncThrough(UInt64 key)
    {
        resPath = "Back/Func/EquipFuncThrough";
        equipFunc = BackFactory.equipFunc;
        this.key = key;

        attrFunc = BackFactory.attribute;
        Show();
    }

    /// <summary>
    /// Setting a new key refreshes the whole panel through Show.
    /// </summary>
    public UInt64 Key
    {
        set
        {
            key = value;
            Show();
        }
    }

    protected override void InitUI()
    {
        btnDevour = m_ts.Find("UIStretch/Root/BtnThrough").gameObject;

        btnThrough = m_ts.Find("Preview/UIStretch/BtnThrough").gameObject;

        btnPreview = m_ts.Find("UIStretch/Root/BtnPreview").gameObject;

        btnCancelPreview = m_ts.Find("Preview/GameObject/UIStretch/bg/BtnThrough").gameObject;

        curEd = m_ts.Find("UIStretch/Root/AwardIcon").GetComponent<AwardIcon>();

        grid = m_ts.Find("UIStretch/Root/Grid").GetComponent<UIGrid>();

        equipGrid = m_ts.Find("sv/UIStretch/Grid").GetComponent<UIGrid>();

        scrollSpt = m_ts.Find("UIStretch/Root/curScroll/Sprite").GetComponent<UISprite>();

        scrollLabel = m_ts.Find("UIStretch/Root/curScroll/Label").GetComponent<UILabel>();

        previewRoot = m_ts.Find("Preview");

        previewBg = m_ts.Find("Preview/GameObject");

        root = m_ts.Find("UIStretch/Root");

        backRoot = m_ts.Find("UIStretch/Root/Back");

        select = m_ts.Find("UIStretch/Root/Select");

        equipRoot = m_ts.Find("sv");

        curMainAttr = m_ts.Find("Preview/UIStretch/cur/Attr1").GetComponent<UILabel>();

        curAssistantAttr = m_ts.Find("Preview/UIStretch/cur/Attr2").GetComponent<UILabel>();

        curAddMain = m_ts.Find("Preview/UIStretch/cur/Attr1/Attr1").GetComponent<UILabel>();

        curAddAssistant = m_ts.Find("Preview/UIStretch/cur/Attr2/Attr2").GetComponent<UILabel>();

        nextMainAttr = m_ts.Find("Preview/UIStretch/next/Attr1").GetComponent<UILabel>();

        nextAssistantAttr = m_ts.Find("Preview/UIStretch/next/Attr2").GetComponent<UILabel>();

        nextAddMain = m_ts.Find("Preview/UIStretch/next/Attr1/Attr1").GetComponent<UILabel>();

        nextAddAssistant = m_ts.Find("Preview/UIStretch/next/Attr2/Attr2").GetComponent<UILabel>();

        curScrollLable = m_ts.Find("Preview/UIStretch/curScroll/Label").GetComponent<UILabel>();

        nextScrollLable = m_ts.Find("Preview/UIStretch/nextScroll/Label").GetComponent<UILabel>();

        curScrollSpt = m_ts.Find("Preview/UIStretch/curScroll/Sprite").GetComponent<UISprite>();

        nextScrollSpt = m_ts.Find("Preview/UIStretch/nextScroll/Sprite").GetComponent<UISprite>();

        nextEc = m_ts.Find("Preview/UIStretch/AwardIcon").GetComponent<AwardIcon>();

        curEc = m_ts.Find("Preview/UIStretch/curAwardIcon").GetComponent<AwardIcon>();

        needValueLable = m_ts.Find("UIStretch/Root/g/g").GetComponent<UILabel>();

        needLevel = m_ts.Find("Preview/UIStretch/NeedLevel").GetComponent<UILabel>();

        selectList = new List<UInt64>();

        // Caching the prefab depths here keeps the depth sums in OnEnable based on the original
        // values.
        equipBaseDepth = equipRoot.GetComponent<UIPanel>().depth;

        previewBaseDepth = previewRoot.GetComponent<UIPanel>().depth;
    }

    protected override void InitBtnEvent()
    {
        UIEventListener.Get(btnDevour).onClick = OnClickDevour;

        UIEventListener.Get(btnPreview).onClick = OnClickPreview;

        UIEventListener.Get(btnThrough).onClick = OnClickThrough;

        UIEventListener.Get(btnCancelPreview).onClick = OnClickCancelPreview;

        // The slot list is reused across calls, so it is cleared before the grid children are
        // added again.
        if (awardList == null)
        {
            awardList = new List<AwardIcon>();
        }

        awardList.Clear();

        for (int i = 0; i < grid.transform.childCount; i++)
        {
            // Copying i gives each lambda its own index; capturing the shared loop variable would
            // give every slot the final count.
            int idx = i;

            Transform trans = grid.transform.GetChild(i);

            UIEventListener.Get(trans.gameObject).onClick = (GameObject go) =>
            {
                OnClickSelect(idx);
            };

            AwardIcon aIcon = trans.Find("AwardIcon").GetComponent<AwardIcon>();

            awardList.Add(aIcon);
        }
    }

    /// <summary>
    /// Clicking an empty slot opens the material list. A filled slot does nothing here, because its
    /// content is changed by clicking the cell in the list.
    /// </summary>
    void OnClickSelect(int idx)
    {
        if (!awardList[idx].gameObject.activeSelf)
        {
            backRoot.gameObject.SetActive(true);
            equipRoot.gameObject.SetActive(true);
            // Duration 0 moves both this panel and the host window root 200 units left at once.
            TweenPosition.Begin(root.gameObject, 0, new Vector3(-200, 0, 0));
            TweenPosition.Begin(UI_Back.Instance.ef.root.gameObject, 0, new Vector3(-200, 0, 0));

            equipGrid.Reposition();
        }
    }

    /// <summary>
    /// The devour request needs at least one material; otherwise a message is shown.
    /// </summary>
    void OnClickDevour(GameObject go)
    {
        if (selectList.Count == 0)
        {
            MGUtility.Message(Language.Get(21071));
            return;
        }

        // Builds the devour message from the target key and the selected material keys.
        CMsg_EquipDevour msg = new CMsg_EquipDevour(key, selectList);
    }

    /// <summary>
    /// The checks run in order: a further breakthrough must exist, then the player needs enough
    /// gold, then the player needs the level the resulting item requires. The message is built only
    /// after all three pass.
    /// </summary>
    void OnClickThrough(GameObject go)
    {
        // 当前装备的突破属性
        CEquipBreak eb = Single<GameConfig>.Instance.GetEquipBreak(ed.usEquipID);

        // A NewItemID of 0 marks equipment with no further breakthrough.
        if (eb.NewItemID == 0)
        {
            MGUtility.Message(Language.Get(1382));
            return;
        }

        // 需要消耗的贝里
        if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] < eb.GoldCost)
        {
            MGUtility.Message(Language.Get(20200));
            return;
        }

        // 突破后的物品
        CItem ii = Single<GameConfig>.Instance.GetItemInfo(eb.NewItemID);

        if (Single<CAccountData>.Instance.m_ucLevel < ii.btLevel)
        {
            MGUtility.Message(Language.Get(20201));
            return;
        }

        CMsg_EquipThrough msg = new CMsg_EquipThrough(key);
    }

    void OnClickPreview(GameObject go)
    {
        previewRoot.gameObject.SetActive(true);

        previewBg.gameObject.SetActive(true);

        btnThrough.gameObject.SetActive(false);
    }

    void OnClickCancelPreview(GameObject go)
    {
        previewRoot.gameObject.SetActive(false);

        previewBg.gameObject.SetActive(false);

        btnThrough.gameObject.SetActive(true);
    }

    public override void OnEnable()
    {
        // Without an entry for key the method returns early and the panel keeps whatever it showed
        // before.
        Single<CAccountData>.Instance.m_EquipMap.TryGetValue(key, out ed);
        if (ed == null)
        {
            Debug.LogError("error" + key);
            return;
        }

        CItem ii = Single<GameConfig>.Instance.GetItemInfo(ed.usEquipID);

        uint maxExp = Single<GameConfig>.Instance.GetMaxBreak(ed.usEquipID);

        // The top icon and progress bar are filled only for a non-zero equipment ID.
        if (ed.usEquipID != 0)
        {
            curEd.InitICon(ii, true);

            ShowScroll(ed.exp, maxExp);
        }

        curEc.InitICon(ii, true, false, 0, ii.btLevel.ToString());

        // 当前的突破属性.
        Dictionary<eAttribute, float> mainAttr = equipFunc.GetMainAttr(ed);

        Dictionary<eAttribute, float> assistantAttr = equipFunc.GetAssistantAttr(ed);

        CEquipLevel ci = equipFunc.GetDefEquipLevelById(ed.usEquipID);

        curMainAttr.text = GetAttrDesc(ci.MainAttribute);

        curAssistantAttr.text = GetAttrDesc(ci.AssistantAttribute);

        // Bonus text appears only for an enhancement level above 0. It is the difference between
        // the enhanced attributes and the level-default ones from GetDefEquipLevelById.
        if (ed.ucEquipLevel > 0)
        {
            curAddMain.text = GetAddAttrDesc(ci.MainAttribute, mainAttr);

            curAddMain.transform.localPosition = new Vector3(curMainAttr.width + 5, 0, 0);

            curAddAssistant.text = GetAddAttrDesc(ci.AssistantAttribute, assistantAttr);

            curAddAssistant.transform.localPosition = new Vector3(curAssistantAttr.width + 5, 0, 0);
        }
        else
        {
            curAddMain.text = string.Empty;

            curAddAssistant.text = string.Empty;
        }

        // 当前突破经验.
        curScrollLable.text = equipFunc.GetExpDesc(ed);

        curScrollSpt.fillAmount = equipFunc.GetExpPercent(ed);

        // 突破后的属性.
        CEquipBreak eb = Single<GameConfig>.Instance.GetEquipBreak(ed.usEquipID);

        CItem nextInfo = null;

        uint nextMaxExp = 0;

        ushort nextEquipID = 0;

        // With no next item, the next column shows the same equipment so the preview still has
        // data.
        if (eb.NewItemID == 0)
        {
            nextEquipID = ed.usEquipID;
        }
        else 
        {
            nextEquipID = eb.NewItemID;
        }

        nextInfo = Single<GameConfig>.Instance.GetItemInfo(nextEquipID);

        needLevel.text = string.Format(Language.Get(20207), nextInfo.btLevel);

        nextMaxExp = Single<GameConfig>.Instance.GetMaxBreak(nextEquipID);

        // A max of 0 for the next item shows a full bar labelled Max; otherwise the next item
        // starts from 0 experience.
        if (nextMaxExp == 0)
        {
            nextScrollLable.text = Language.Get(21065) + "Max";

            nextScrollSpt.fillAmount = 1;
        }
        else 
        {
            nextScrollLable.text = Language.Get(21065) + "0/" + nextMaxExp;

            nextScrollSpt.fillAmount = 0;
        }

        nextEc.InitICon(nextInfo, true, false, 0, nextInfo.btLevel.ToString());

        ci = equipFunc.GetDefEquipLevelById(nextEquipID);

        // The next item's attributes are looked up at the target's current enhancement level, so
        // the preview assumes that level carries over.
        CEquipLevel nextLevelInfo = Single<GameConfig>.Instance.GetEquipLevelInfo(nextEquipID, ed.ucEquipLevel);

        nextMainAttr.text = GetAttrDesc(ci.MainAttribute);

        nextAssistantAttr.text = GetAttrDesc(ci.AssistantAttribute);

        if (nextLevelInfo.Level > 0)
        {
            nextAddMain.text = GetAddAttrDesc(ci.MainAttribute, nextLevelInfo.MainAttribute);

            nextAddMain.transform.localPosition = new Vector3(nextMainAttr.width + 5, 0, 0);

            nextAddAssistant.text = GetAddAttrDesc(ci.AssistantAttribute, nextLevelInfo.AssistantAttribute);

            nextAddAssistant.transform.localPosition = new Vector3(nextAssistantAttr.width + 5, 0, 0);
        }
        else
        {
            nextAddMain.text = string.Empty;

            nextAddAssistant.text = string.Empty;
        }

        backRoot.gameObject.SetActive(false);

        equipRoot.gameObject.SetActive(false);

        // Full experience opens the preview directly and hides the feeding panel. For example, exp
        // 100 with max 100 shows the preview, while exp 40 shows the feeding panel.
        previewRoot.gameObject.SetActive(ed.exp == maxExp);

        previewBg.gameObject.SetActive(false);

        btnThrough.gameObject.SetActive(true);

        root.localPosition = Vector3.zero;

        root.gameObject.SetActive(!(ed.exp == maxExp));

        UI_Back.Instance.ef.root.localPosition = Vector3.zero;

        // Selection state is reset before CreateCell rebuilds the list, so no slot or cost from a
        // previous key remains.
        prevExp = 0;

        needValueLable.text = string.Empty;

        for (int i = 0; i < awardList.Count; i++)
        {
            awardList[i].gameObject.SetActive( false);
        }

        selectList.Clear();

        CreateCell();

        // 把裝備和預覽图层设置到和equipFunc同级.
        equipRoot.GetComponent<UIPanel>().depth = equipBaseDepth + UI_Back.Instance.ef.CacheTransform.GetComponent<UIPanel>().depth;

        previewRoot.GetComponent<UIPanel>().depth = previewBaseDepth + UI_Back.Instance.ef.CacheTransform.GetComponent<UIPanel>().depth;
    }

    /// <summary>
    /// Joins name, two spaces and value for each attribute whose formatted value is non-empty, with
    /// no separator between entries. An empty dictionary gives an empty string.
    /// </summary>
    string GetAttrDesc(Dictionary<eAttribute, float> dic)
    {
        string attr = string.Empty;

        foreach (var v in dic)
        {
            string value = attrFunc.GetAttrValue(v.Key, v.Value);

            if (!string.IsNullOrEmpty(value))
            {
                attr += attrFunc.GetAttrName(v.Key) + "  " + value;
            }
        }

        return attr;
    }

    /// <summary>
    /// For each base attribute also found in curDic, shows the formatted difference in parentheses.
    /// For example, base 100 and current 130 give the formatted 30 inside "(…)". Keys found only in
    /// curDic are ignored.
    /// </summary>
    string GetAddAttrDesc(Dictionary<eAttribute, float> baseDic, Dictionary<eAttribute, float> curDic)
    {
        string attr = string.Empty;

        foreach (var v in baseDic)
        {
            if (curDic.ContainsKey(v.Key))
            {
                string value = attrFunc.GetAttrValue(v.Key, curDic[v.Key] - v.Value);
                if (!string.IsNullOrEmpty(value))
                {
                    attr += string.Format("({0})", value);
                }
            }
        }

        return attr;
    }

    /// <summary>
    /// Fill is the ratio of the two values; cur 60 and max 200 give 0.3.
    /// </summary>
    void ShowScroll(uint cur, uint max)
    {
        scrollSpt.fillAmount = (float)(cur) / (float)(max);

        scrollLabel.text = Language.Get(21065) + cur + "/" + max;
    }

    public void ClearEquip()
    {
        equipList = equipList ?? new List<EquipCellM>();
        for (int i = 0; i < equipList.Count; i++)
        {
            // DestroyImmediate removes the cells at once, so the Reposition below no longer counts
            // them; a deferred Destroy would leave them in place until the end of the frame.
            GameObject.DestroyImmediate(equipList[i].CacheTransform.gameObject);
        }

        equipList.Clear();

        equipGrid.Reposition();
    }

    /// <summary>
    /// Rebuilds the material list from the account's equipment map. It skips entries whose ucState
    /// is 1 as well as the target itself.
    /// </summary>
    private void CreateCell()
    {
        selectList.Clear();

        ClearEquip();

        selectIdx = 0;

        int i = 0;

        foreach (var v in Single<CAccountData>.Instance.m_EquipMap)
        {
            if (v.Value.ucState == 1) continue;

            // The item being upgraded cannot feed itself.
            if (v.Key == key) continue;

            EquipCellM cell = new EquipCellM(v.Key, false);
            cell.CacheTransform.name = v.Value.usEquipID.ToString();
            TransformX.SetDefParent(cell.CacheTransform, equipGrid.transform);

            cell.CreateSelect(select);

            // i counts only the cells that were added, so idx always equals the cell's position in
            // equipList even when entries are skipped.
            int idx = i;

            UIEventListener.Get(cell.CacheTransform.gameObject).onClick = (GameObject go) =>
            {
                OnSelectEquip(idx);
            };

            equipList.Add(cell);

            i++;
        }

        equipGrid.Reposition();
    }

    /// <summary>
    /// Toggles one material and then recomputes the slots, gold cost and projected experience from
    /// selectList. Both guards block only new selections, so a selected cell can always be cleared.
    /// </summary>
    void OnSelectEquip(int idx)
    {
        if (selectIdx >= awardList.Count && !equipList[idx].bSelect)
        {
            return;
        }

        uint curMaxExp = Single<GameConfig>.Instance.GetMaxBreak(ed.usEquipID);

        // The cap uses the projection from before this click, so the material that reaches the max
        // is still accepted; only later ones are refused.
        if (prevExp >= curMaxExp && !equipList[idx].bSelect)
        {
            MGUtility.Message(Language.Get(21072));
            return;
        }

        // OnClickSelect returns the cell's new selected state, which decides whether the key is
        // added or removed.
        if (equipList[idx].OnClickSelect())
        {
            selectList.Add(equipList[idx].Key);

            selectIdx++;
        }
        else
        {
            // Removing a key shifts the later selections down one slot, since the slots are
            // refilled from selectList in order.
            selectList.Remove(equipList[idx].Key);

            selectIdx--;
        }

        uint totalExp = 0;

        uint goldCost = 0;

        for (int i = 0; i < awardList.Count; i++)
        {
            if (i < selectList.Count)
            {
                CEquipData info = null;

                Single<CAccountData>.Instance.m_EquipMap.TryGetValue(selectList[i], out info);

                if (info != null)
                {
                    CItem ci = Single<GameConfig>.Instance.GetItemInfo(info.usEquipID);

                    awardList[i].InitICon(ci);

                    awardList[i].gameObject.SetActive(true);

                    // Each material gives its base break exp plus the exp it already holds. For
                    // example, with ed.exp 20 and materials worth 50+10 and 30+0, totalExp is 90
                    // and prevExp is 110.
                    totalExp += Single<GameConfig>.Instance.GetBaseBreakExp(info.usEquipID) + info.exp;

                    CEquipBreak eb = Single<GameConfig>.Instance.GetEquipBreak(info.usEquipID);

                    if (eb != null)
                    {
                        goldCost += eb.GoldCost;
                    }
                }
            }
            else
            {
                awardList[i].gameObject.SetActive(false);
            }
        }

        needValueLable.text = goldCost == 0 ? string.Empty : goldCost.ToString();

        // prevExp is stored for the cap check on the next click and also drives the progress bar.
        prevExp = ed.exp + totalExp;

        ShowScroll(prevExp, curMaxExp);
    }
}
