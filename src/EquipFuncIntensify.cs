/*
 * Runs the equipment enhance panel for the entry stored under key in the account's equipment map.
 * InitUI binds the level, attribute, success rate and icon widgets, plus the single and auto
 * enhance buttons. OnEnable resolves ed and fills both columns from the current and next enhance
 * levels that equipFunc returns, then rebuilds the cost row. CreateNeedItem shows the current
 * level's coin and item costs in a pool of AwardIcon objects kept across refreshes. Both button
 * handlers check through equipFunc before building a level-up message.
 */
using System.Collections.Generic;
using UnityEngine;
public class EquipFuncIntensify : MBase
{
    private UILabel curLv;
    private UILabel curMainAttr;
    private UILabel curAssistantAttr;

    private UILabel curAddMain;
    private UILabel curAddAssistant;

    private UILabel nextLv;
    private UILabel nextMainAttr;
    private UILabel nextAssistantAttr;

    private UILabel nextAddMain;
    private UILabel nextAddAssistant;

    private UIGrid needGrid;

    private GuildInfoItem btnIntersify;
    private GuildInfoItem btnAuto;

    private CEquipData ed;

    private IEquip equipFunc;

    private IAttribute attrFunc;

    private List<AwardIcon> awardList;

    private UILabel lblSuccessRate;

    private readonly string IconPath = "AwardIcon";
    /// <summary>
    /// Key into CAccountData.m_EquipMap, resolved to ed on each OnEnable.
    /// </summary>
    private ulong key;

    private AwardIcon curEc;
    private AwardIcon nextEc;

    public EquipFuncIntensify(ulong key)
    {
        this.key = key;
        resPath = "Back/Func/EquipFuncIntensify";
        equipFunc = BackFactory.equipFunc;
        attrFunc = BackFactory.attribute;
        Show();
    }

    /// <summary>
    /// The setter only stores the key; the widgets show it the next time OnEnable runs, while the
    /// click handlers use it at once.
    /// </summary>
    public ulong Key
    {
        set
        {
            key = value;
        }
    }

    protected override void InitUI()
    {
        btnIntersify = m_ts.Find("UIStretch/btnIntersify").GetComponent<GuildInfoItem>();
        btnAuto = m_ts.Find("UIStretch/btnAuto").GetComponent<GuildInfoItem>();
        btnIntersify.InitData(new FuncIntensify(), OnClickIntensify);
        // The auto button gets FuncAutoIntensify for its caption and OnClickAutoIntensify as its
        // handler.
        btnAuto.InitData(new FuncAutoIntensify(), OnClickAutoIntensify);

        needGrid = m_ts.Find("UIStretch/NeedItem").GetComponent<UIGrid>();

        curLv = m_ts.Find("UIStretch/cur/Intensify/value").GetComponent<UILabel>();
        curMainAttr = m_ts.Find("UIStretch/cur/Attr1").GetComponent<UILabel>();
        curAssistantAttr = m_ts.Find("UIStretch/cur/Attr2").GetComponent<UILabel>();
        curAddMain = m_ts.Find("UIStretch/cur/Attr1/Attr1").GetComponent<UILabel>();
        curAddAssistant = m_ts.Find("UIStretch/cur/Attr2/Attr2").GetComponent<UILabel>();

        nextLv = m_ts.Find("UIStretch/next/Intensify/value").GetComponent<UILabel>();
        nextMainAttr = m_ts.Find("UIStretch/next/Attr1").GetComponent<UILabel>();
        nextAssistantAttr = m_ts.Find("UIStretch/next/Attr2").GetComponent<UILabel>();
        nextAddMain = m_ts.Find("UIStretch/next/Attr1/Attr1").GetComponent<UILabel>();
        nextAddAssistant = m_ts.Find("UIStretch/next/Attr2/Attr2").GetComponent<UILabel>();

        lblSuccessRate = m_ts.Find("UIStretch/SuccessDesc").GetComponent<UILabel>();

        nextEc = m_ts.Find("UIStretch/AwardIcon").GetComponent<AwardIcon>(); ;
        curEc = m_ts.Find("UIStretch/curAwardIcon").GetComponent<AwardIcon>();
    }

    public override void OnEnable()
    {
        // An unknown key logs an error and returns before any widget or the cost row is touched.
        Single<CAccountData>.Instance.m_EquipMap.TryGetValue(key, out ed);
        if (ed == null)
        {
            Debug.LogError("error" + key);
            return;
        }

        Dictionary<eAttribute, float> curMainAttrn = equipFunc.GetMainAttr(ed);
        Dictionary<eAttribute, float> curAssistantAttrn = equipFunc.GetAssistantAttr(ed);

        CEquipLevel cel = equipFunc.GetDefEquipLevelById(ed.usEquipID);

        // Shows the enhance level as +N, e.g. +3, and places the value five units past the width
        // of its parent widget.
        curLv.text = "+" + ed.ucEquipLevel.ToString();
        curLv.transform.localPosition = new Vector3(curLv.transform.parent.GetComponent<UIWidget>().width + 5, 0, 0);

        curMainAttr.text = GetAttrDesc(cel.MainAttribute);
        curAssistantAttr.text = GetAttrDesc(cel.AssistantAttribute);

        // Level 0 has no bonus over the default record, so the bracketed labels are cleared.
        if (ed.ucEquipLevel > 0)
        {
            curAddMain.text = GetAddAttrDesc(cel.MainAttribute,curMainAttrn);
            curAddMain.transform.localPosition = new Vector3(curMainAttr.width + 5, 0, 0);
            curAddAssistant.text = GetAddAttrDesc(cel.AssistantAttribute,curAssistantAttrn);
            curAddAssistant.transform.localPosition = new Vector3(curAssistantAttr.width + 5, 0, 0);
        }
        else
        {
            curAddMain.text = string.Empty;
            curAddAssistant.text = string.Empty;
        }

        CItem item = Single<GameConfig>.Instance.GetItemInfo(ed.usEquipID);
        curEc.InitICon(item, true, false, 0, string.Format(Language.Get("20195"), item.btLevel));

        // nextLevelInfo supplies the next level's number, totals and ItemID, while the base text
        // of the next column still comes from the current item's default record in cel.
        CEquipLevel nextLevelInfo = equipFunc.GetNextEquipLevel(ed);

        nextLv.text = "+" + nextLevelInfo.Level.ToString();
        nextLv.transform.localPosition = new Vector3(nextLv.transform.parent.GetComponent<UIWidget>().width + 5, 0, 0);

        nextMainAttr.text = GetAttrDesc(cel.MainAttribute);
        nextAssistantAttr.text = GetAttrDesc(cel.AssistantAttribute);

        // A next level of 0 shows no bracketed bonus; otherwise the bonus is the next level's
        // totals minus the default values.
        if (nextLevelInfo.Level > 0)
        {
            nextAddMain.text = GetAddAttrDesc(cel.MainAttribute,nextLevelInfo.MainAttribute);
            nextAddMain.transform.localPosition = new Vector3(nextMainAttr.width + 5, 0, 0);

            nextAddAssistant.text = GetAddAttrDesc(cel.AssistantAttribute, nextLevelInfo.AssistantAttribute);
            nextAddAssistant.transform.localPosition = new Vector3(nextAssistantAttr.width + 5, 0, 0);
        }
        else
        {
            nextAddMain.text = string.Empty;
            nextAddAssistant.text = string.Empty;
        }

        // The next icon shows nextLevelInfo.ItemID instead of ed.usEquipID.
        item = Single<GameConfig>.Instance.GetItemInfo(nextLevelInfo.ItemID);

        nextEc.InitICon(item, true, false, 0, string.Format(Language.Get("20195"), item.btLevel));

        CEquipLevel curLevelInfo = equipFunc.GetCurrentEquipLevel(ed);

        // With no recorded failures the text gets Base and Addition. After failures it gets Base,
        // then Addition times ucLoseCount twice; Base 50, Addition 5 and ucLoseCount 2 give 50,
        // 10, 10.
        if (ed.ucLoseCount == 0)
        {
            lblSuccessRate.text = string.Format(Language.Get(21028), curLevelInfo.Base, curLevelInfo.Addition);
        }
        else
        {
            lblSuccessRate.text = string.Format(Language.Get(21029), curLevelInfo.Base, curLevelInfo.Addition * ed.ucLoseCount, curLevelInfo.Addition * ed.ucLoseCount);
        }

        // The cost row is rebuilt last, once ed is known to be non-null.
        CreateNeedItem();
    }

    /// <summary>
    /// Same name-plus-value joining as in the advance panel, with empty formatted values skipped.
    /// </summary>
    string GetAttrDesc(Dictionary<eAttribute, float> dic)
    {
        string temp = string.Empty;

        foreach(var kv in dic)
        {
            string value = attrFunc.GetAttrValue(kv.Key, kv.Value);
            if (!string.IsNullOrEmpty(value))
            {
                temp += attrFunc.GetAttrName(kv.Key) + "  " + value;
            }
        }

        return temp;
    }

    /// <summary>
    /// Brackets the difference between curDic and baseDic for each key the two share.
    /// </summary>
    string GetAddAttrDesc(Dictionary<eAttribute, float> baseDic, Dictionary<eAttribute, float> curDic)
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
    /// Rebuilds the cost row from the current level's NeedLevelGold and NeedLevelItem maps, coins
    /// first. Pooled icons are reused by index, and the prefab is instantiated only when the pool
    /// is too short.
    /// </summary>
    private void CreateNeedItem()
    {
        if (awardList == null)
        {
            awardList = new List<AwardIcon>();
        }

        int index = 0;

        // All pooled icons are hidden first; with 5 pooled and 3 costs, entries 3 and 4 stay
        // hidden.
        for (int i = 0; i < awardList.Count; i++)
        {
            awardList[i].gameObject.SetActive(false);
        }

        CEquipLevel el = equipFunc.GetCurrentEquipLevel(ed);

        foreach (var kv in el.NeedLevelGold)
        {
            // Each coin type takes its icon and texts from CoinDesc, and a type CoinDesc does not
            // handle leaves them null.
            CoinDesc coin = new CoinDesc(kv.Key);

            if (index >= awardList.Count)
            {
                Object itemRes = Resources.Load(IconPath);
                GameObject itemGo = Object.Instantiate(itemRes) as GameObject;

                itemGo.transform.SetParent(needGrid.transform);
                itemGo.transform.localPosition = Vector3.zero;
                itemGo.transform.localScale = Vector2.one * 0.8f;

                AwardIcon itemIcon = itemGo.GetComponent<AwardIcon>();

                itemIcon.InitICon(coin.iconName, kv.Value, coin.name, coin.desc, CAccountData.eCoinType.eCT_CoinTypeMax);
                awardList.Add(itemIcon);
            }
            else
            {
                awardList[index].InitICon(coin.iconName, kv.Value, coin.name, coin.desc, CAccountData.eCoinType.eCT_CoinTypeMax);
                awardList[index].gameObject.SetActive(true);
            }

            index++;
        }

        foreach (var kv in el.NeedLevelItem)
        {
            CItem info = Single<GameConfig>.Instance.GetItemInfo(kv.Key);
            if (index >= awardList.Count)
            {
                Object itemRes = Resources.Load(IconPath);
                GameObject itemGo = Object.Instantiate(itemRes) as GameObject;

                itemGo.transform.SetParent(needGrid.transform);
                itemGo.transform.localPosition = Vector3.zero;
                itemGo.transform.localScale = Vector2.one * 0.8f;

                AwardIcon itemIcon = itemGo.GetComponent<AwardIcon>();

                itemIcon.InitICon(info, false, false, kv.Value, null);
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
            // Reads the clicked icon's own item id, so a reused icon opens the origin of its
            // current material.
            UIEventListener.Get(awardList[index].gameObject).onClick =
                delegate(GameObject go)
                {
                    MGUtility.ShowMaterialOrigin(go.GetComponent<AwardIcon>().m_ItemInfo.uiID);
                    MaterialOriginWindow.Instance.gameObject.GetComponent<UIPanel>().depth = UI_Back.Instance.ef.CacheTransform.gameObject.GetComponent<UIPanel>().depth + 50;
                };
            index++;
        }
    }

    void OnClickIntensify(GameObject go)
    {
        // IsNeedLevel on key decides whether the enhance goes ahead; only then does the sound play
        // and a CMsg_EquipLevelUp get built.
        if (equipFunc.IsNeedLevel(key))
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            CMsg_EquipLevelUp msg = new CMsg_EquipLevelUp(key);
        }
           
    }

    void OnClickAutoIntensify(GameObject go)
    {
        Debug.Log("自动强化");

        int times = 0;
        Dictionary<CAccountData.eCoinType, uint> needGoldMap;
        Dictionary<ushort, ushort> needItemMap;

        // AutoLevelUp reports through times how many enhance steps can be done for key.
        equipFunc.AutoLevelUp(key, out times, out needGoldMap, out needItemMap);
        // Zero steps means the requirements are not met, so nothing is built.
        if (times == 0)
        {
            Debug.Log("条件不足");
            return;
        }

        // ed is set only by OnEnable, so the message is built only after the panel has resolved an
        // equipment; the step count is narrowed to a byte.
        if (ed != null)
        {
            Debug.Log("Key------->" + key);

            CMsg_OneKeyEquipLevelUp msg = new CMsg_OneKeyEquipLevelUp(key, (byte)times);
        }
    }
}
