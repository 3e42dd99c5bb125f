/*
 * Runs the equipment advance panel for the entry stored under key in the account's equipment map.
 * The constructor sets the prefab path and calls Show. InitUI binds the labels, icons and advance
 * button, and OnEnable depends on those fields when it fills them. OnEnable compares the current
 * item with the next item that GameConfig returns. CreateNeedItem lists the gold and material
 * costs as a pooled row of AwardIcon objects under needGrid. Pressing the button runs
 * IsCanAdvance, which must pass before a CMsg_EquipAdvance is built.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class EquipFuncAdvance : MBase
{
    private UILabel curMainAttr;
    private UILabel curAssistantAttr;

    private UILabel curAddMain;
    private UILabel curAddAssistant;

    private UILabel nextMainAttr;
    private UILabel nextAssistantAttr;

    private UILabel nextAddMain;
    private UILabel nextAddAssistant;

    private UIGrid needGrid;

    /// <summary>
    /// Advance button; InitData gives it FuncAdvance for its caption and OnClickAdvance as its
    /// click handler.
    /// </summary>
    private GuildInfoItem btnIntersify;

    private CEquipData ed;

    private IEquip equipFunc;

    private IAttribute attrFunc;

    /// <summary>
    /// Pool of cost icons shared across refreshes; CreateNeedItem creates it lazily, and entries
    /// are only added or hidden here, never removed.
    /// </summary>
    private List<AwardIcon> awardList;

    private UILabel lblSuccessRate;

    private readonly string IconPath = "AwardIcon";

    private UILabel curScrollLable;
    private UILabel nextScrollLable;
    private UISprite curScrollSpt;
    private UISprite nextScrollSpt;

    private AwardIcon curEc;
    private AwardIcon nextEc;

    /// <summary>
    /// Key into CAccountData.m_EquipMap; OnEnable resolves it to ed each time it runs.
    /// </summary>
    private ulong key;

    public EquipFuncAdvance(ulong key)
    {
        this.key = key;
        resPath = "Back/Func/EquipFuncAdvance";
        equipFunc = BackFactory.equipFunc;
        attrFunc = BackFactory.attribute;
        Show();
    }

    public ulong Key
    {
        set
        {
            // Setting Key stores the new entry and calls Show again, so the panel is shown for
            // that equipment.
            key = value;
            Show();
        }
    }
    protected override void InitUI()
    {
        // All paths are relative to m_ts; a missing child makes Transform.Find return null, and
        // the GetComponent call then throws.
        btnIntersify = m_ts.Find("UIStretch/btnIntersify").GetComponent<GuildInfoItem>();
        btnIntersify.InitData(new FuncAdvance(), OnClickAdvance);

        needGrid = m_ts.Find("UIStretch/NeedItem").GetComponent<UIGrid>();

        curMainAttr = m_ts.Find("UIStretch/cur/Attr1").GetComponent<UILabel>();
        curAssistantAttr = m_ts.Find("UIStretch/cur/Attr2").GetComponent<UILabel>();
        // The Attr1/Attr1 child is the bonus label nested under the base label; OnEnable moves it
        // to the right of its parent's text.
        curAddMain = m_ts.Find("UIStretch/cur/Attr1/Attr1").GetComponent<UILabel>();
        curAddAssistant = m_ts.Find("UIStretch/cur/Attr2/Attr2").GetComponent<UILabel>();

        nextMainAttr = m_ts.Find("UIStretch/next/Attr1").GetComponent<UILabel>();
        nextAssistantAttr = m_ts.Find("UIStretch/next/Attr2").GetComponent<UILabel>();
        nextAddMain = m_ts.Find("UIStretch/next/Attr1/Attr1").GetComponent<UILabel>();
        nextAddAssistant = m_ts.Find("UIStretch/next/Attr2/Attr2").GetComponent<UILabel>();

        curScrollLable = m_ts.Find("UIStretch/curScroll/Label").GetComponent<UILabel>();
        nextScrollLable = m_ts.Find("UIStretch/nextScroll/Label").GetComponent<UILabel>();
        curScrollSpt = m_ts.Find("UIStretch/curScroll/Sprite").GetComponent<UISprite>();
        nextScrollSpt = m_ts.Find("UIStretch/nextScroll/Sprite").GetComponent<UISprite>();

        nextEc = m_ts.Find("UIStretch/AwardIcon").GetComponent<AwardIcon>(); ;
        curEc = m_ts.Find("UIStretch/curAwardIcon").GetComponent<AwardIcon>();
    }

    public override void OnEnable()
    {
        // ed is looked up again on every enable; an unknown key logs an error and leaves every
        // widget as it was.
        Single<CAccountData>.Instance.m_EquipMap.TryGetValue(key, out ed);
        if (ed == null)
        {
            Debug.LogError("error" + key);
            return;
        }

        // Base values come from the item's default level record, and the enhanced totals from
        // equipFunc are used only to show the difference.
        CItem item = Single<GameConfig>.Instance.GetItemInfo(ed.usEquipID);
        curEc.InitICon(item, true, false, 0, string.Format(Language.Get("20195"), item.btLevel));

        Dictionary<eAttribute, float> curMainAttrn = equipFunc.GetMainAttr(ed);
        Dictionary<eAttribute, float> curAssistantAttrn = equipFunc.GetAssistantAttr(ed);

        CEquipLevel cel = equipFunc.GetDefEquipLevelById(ed.usEquipID);

        curMainAttr.text = GetAttrDesc(cel.MainAttribute);
        curAssistantAttr.text = GetAttrDesc(cel.AssistantAttribute);

        // At enhance level 0 there is no bonus, so the bracketed labels are cleared instead of
        // keeping text from an earlier equipment.
        if (ed.ucEquipLevel > 0)
        {
            curAddMain.text = GetAddAttrDesc(cel.MainAttribute, curMainAttrn);
            // Local x = width + 5 puts the bonus five units past the base label; a 120-wide label
            // places it at x = 125.
            curAddMain.transform.localPosition = new Vector3(curMainAttr.width + 5, 0, 0);
            curAddAssistant.text = GetAddAttrDesc(cel.AssistantAttribute, curAssistantAttrn);
            curAddAssistant.transform.localPosition = new Vector3(curAssistantAttr.width + 5, 0, 0);
        }
        else
        {
            curAddMain.text = string.Empty;
            curAddAssistant.text = string.Empty;
        }

        // The current and next bars both get the same experience text and fill from ed.
        curScrollLable.text = equipFunc.GetExpDesc(ed);
        nextScrollLable.text = equipFunc.GetExpDesc(ed);

        curScrollSpt.fillAmount = equipFunc.GetExpPercent(ed);
        nextScrollSpt.fillAmount = equipFunc.GetExpPercent(ed);
        // A null next item means there is no next tier: the next column repeats the current item
        // and only gold is listed. Otherwise gold still comes from the current item and materials
        // from the next item's ComposeMaterialMap.
        CItem nextItem = Single<GameConfig>.Instance.GetNextItemInfo(ed.usEquipID);
        if (nextItem == null)
        {
            nextItem = item;
            CreateNeedItem(item.usComposeGold, null);
        }
        else
        {
            CreateNeedItem(item.usComposeGold, nextItem.ComposeMaterialMap);
        }

        nextEc.InitICon(nextItem, true, false, 0, string.Format(Language.Get("20195"), nextItem.btLevel));

        // cel now holds the next item's default record, and nextLevelInfo looks up the next item
        // at ed's current enhance level, so the next column keeps that level's bonus.
        cel = equipFunc.GetDefEquipLevelById(nextItem.uiID);
        CEquipLevel nextLevelInfo = Single<GameConfig>.Instance.GetEquipLevelInfo(nextItem.uiID, ed.ucEquipLevel);

        nextMainAttr.text = GetAttrDesc(cel.MainAttribute);
        nextAssistantAttr.text = GetAttrDesc(cel.AssistantAttribute);

        // Same rule as the current column: a level of 0 shows no bracketed bonus.
        if (nextLevelInfo.Level > 0)
        {
            nextAddMain.text = GetAddAttrDesc(cel.MainAttribute, nextLevelInfo.MainAttribute);
            nextAddMain.transform.localPosition = new Vector3(nextMainAttr.width + 5, 0, 0);

            nextAddAssistant.text = GetAddAttrDesc(cel.AssistantAttribute, nextLevelInfo.AssistantAttribute);
            nextAddAssistant.transform.localPosition = new Vector3(nextAssistantAttr.width + 5, 0, 0);
        }
        else
        {
            nextAddMain.text = string.Empty;
            nextAddAssistant.text = string.Empty;
        }
    }

    /// <summary>
    /// Joins each attribute's name and formatted value, skipping attributes whose value formats to
    /// null or empty; entries are appended with no separator between them.
    /// </summary>
    string GetAttrDesc(Dictionary<eAttribute, float> dic)
    {
        string temp = string.Empty;

        foreach(var ks in dic)
        {
            string value = attrFunc.GetAttrValue(ks.Key, ks.Value);
            if (!string.IsNullOrEmpty(value))
            {
                temp += attrFunc.GetAttrName(ks.Key) + "  " + value;
            }
        }

        return temp;
    }

    /// <summary>
    /// For each attribute in baseDic that is also in curDic, formats curDic minus baseDic and wraps
    /// it in parentheses. For example, base 100 and total 130 give GetAttrValue of 30. Attributes
    /// found only in curDic are ignored.
    /// </summary>
    string GetAddAttrDesc(Dictionary<eAttribute, float> baseDic , Dictionary<eAttribute, float> curDic)
    {
        string temp = string.Empty;

        foreach (var kv in baseDic)
        {
            if (curDic.ContainsKey(kv.Key))
            {
                string str = attrFunc.GetAttrValue(kv.Key, curDic[kv.Key] - kv.Value);
                if (!string.IsNullOrEmpty(str))
                {
                    temp += string.Format("({0})", str);
                }

            }
        }
        return temp;
    }

    /// <summary>
    /// Fills needGrid with one icon for gold and one for each material. Pooled icons are reused by
    /// position, and the AwardIcon prefab is loaded from Resources only when the pool runs out.
    /// </summary>
    private void CreateNeedItem(uint gold,Dictionary<ushort, ushort> Dic)
    {
        if (awardList == null)
        {
            awardList = new List<AwardIcon>();
        }

        int index = 0;

        // Every pooled icon is hidden first, so rows left from a longer earlier list stay off; a
        // pool of 4 with 2 costs turns entries 0 and 1 back on and leaves 2 and 3 hidden.
        for (int i = 0; i < awardList.Count; i++)
        {
            awardList[i].gameObject.SetActive(false);
        }

        CEquipLevel nel = equipFunc.GetCurrentEquipLevel(ed);
        // A zero gold cost adds no row, so the materials start at index 0.
        if (gold != 0)
        {
            CoinDesc coin = new CoinDesc(CAccountData.eCoinType.eCT_Gold);
            if (index >= awardList.Count)
            {
                UnityEngine.Object itemRes = Resources.Load(IconPath);
                GameObject itemGo = UnityEngine.Object.Instantiate(itemRes) as GameObject;

                itemGo.transform.SetParent(needGrid.transform);
                itemGo.transform.localPosition = Vector3.zero;
                itemGo.transform.localScale = Vector2.one * 0.8f;

                AwardIcon itemIcon = itemGo.GetComponent<AwardIcon>();

                itemIcon.InitICon(coin.iconName, gold, coin.name, coin.desc, CAccountData.eCoinType.eCT_CoinTypeMax);
                awardList.Add(itemIcon);
            }
            else
            {
                awardList[index].InitICon(coin.iconName, gold, coin.name, coin.desc, CAccountData.eCoinType.eCT_CoinTypeMax);
                awardList[index].gameObject.SetActive(true);
            }

            index++;
        }

        if (Dic != null)
        {
            foreach (var kv in Dic)
            {
                CItem info = Single<GameConfig>.Instance.GetItemInfo(kv.Key);
                if (index >= awardList.Count)
                {
                    UnityEngine.Object itemRes = Resources.Load(IconPath);
                    GameObject itemGo = UnityEngine.Object.Instantiate(itemRes) as GameObject;

                    itemGo.transform.SetParent(needGrid.transform);
                    itemGo.transform.localPosition = Vector3.zero;
                    itemGo.transform.localScale = Vector2.one * 0.8f;

                    AwardIcon itemIcon = itemGo.GetComponent<AwardIcon>();

                    itemIcon.InitICon(info, false, false, kv.Value, null);
                    // The count reads owned/required, e.g. 3/5 when the account holds 3 of the 5
                    // needed.
                    itemIcon.SetItemCount(Single<CAccountData>.Instance.GetItemCount(kv.Key) + "/" + kv.Value);

                    awardList.Add(itemIcon);
                }
                else
                {
                    awardList[index].InitICon(info, false, false, kv.Value, null);
                    awardList[index].SetItemCount(Single<CAccountData>.Instance.GetItemCount(kv.Key) + "/" + kv.Value);
                    awardList[index].gameObject.SetActive(true);
                }

                awardList[index].canItem = true;
                // The handler reads the clicked icon's own m_ItemInfo instead of capturing kv, so
                // it stays correct after a pooled icon is reused for another material. Assigning
                // onClick replaces any earlier handler.
                UIEventListener.Get(awardList[index].gameObject).onClick =
                    delegate(GameObject go)
                    {
                        MGUtility.ShowMaterialOrigin(go.GetComponent<AwardIcon>().m_ItemInfo.uiID);
                        // Sets the material origin window 50 above the depth of the panel reached
                        // through UI_Back.Instance.ef so that it draws on top.
                        MaterialOriginWindow.Instance.gameObject.GetComponent<UIPanel>().depth = UI_Back.Instance.ef.CacheTransform.gameObject.GetComponent<UIPanel>().depth + 50;
                    };
                index++;
            }
        }

        // Lays the grid out again after icons have been shown, hidden or added.
        needGrid.Reposition();
    }


    /// <summary>
    /// 判断进化条件是否足够
    /// </summary>
    /// <returns></returns>
    bool IsCanAdvance()
    {
        // Checks in order that a next tier exists, that the eCT_Gold slot of m_CoinArray covers
        // the current item's usComposeGold, and that enough of each material in the next item is
        // held. Equal amounts pass. The first check that fails shows its message and returns
        // false.
        CItem item = Single<GameConfig>.Instance.GetItemInfo(ed.usEquipID);

        CItem nextItem = Single<GameConfig>.Instance.GetNextItemInfo(ed.usEquipID);

        if (nextItem == null)
        {
            MGUtility.Message(Language.Get(1382));
            return false;
        }

        if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] < item.usComposeGold)
        {
            MGUtility.Message(Language.Get(20261));
            return false;
        }

        foreach (var kv in nextItem.ComposeMaterialMap)
        {
            if (kv.Value > Single<CAccountData>.Instance.GetItemCount(kv.Key))
            {
                MGUtility.Message(Language.Get(20262));
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Only when IsCanAdvance passes does it play the button sound and build a CMsg_EquipAdvance
    /// for key.
    /// </summary>
    void OnClickAdvance(GameObject go)
    {
        if (IsCanAdvance())
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            CMsg_EquipAdvance msg = new CMsg_EquipAdvance(key);
        }
    }
}
