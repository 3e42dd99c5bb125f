/*
 * Builds a detail panel for one equipment entry picked by its ulong key, plus the small
 * button-data types its action buttons use. The constructor finds the entry in the account's
 * equipment map, takes its text and equipment helpers from BackFactory and calls Show. InitUI
 * caches the panel's child widgets, and OnEnable fills them from the entry through the
 * ISelectEquip and IEquip helpers. Attribute rows and gem cells are created and added to their
 * grids. The buttons already in the two function grids are bound to click handlers by child index,
 * and each handler either opens another panel through UI_Back or builds an equip or resolve
 * message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectEquip : MBase
{
    /// <summary>
    /// Text helper for names, levels and attribute lines, taken from BackFactory in the
    /// constructor.
    /// </summary>
    ISelectEquip selectEquip;
    /// <summary>
    /// Equipment queries such as experience, attribute sets, current level and equip checks, also
    /// taken from BackFactory.
    /// </summary>
    IEquip equipFunc;
    /// <summary>
    /// Key of the shown entry in CAccountData.m_EquipMap; every handler passes it on to another
    /// panel or a message.
    /// </summary>
    ulong key;
    UILabel lblName;
    UILabel lblLevel;
    UISprite bg;
    EquipCellM ce;
    UIGrid starGrid;
    UIGrid mainAttrGrid;
    UIGrid randomAttrGrid;
    UIGrid suitGrid;
    UIGrid suitNameGrid;
    UIGrid gemGrid;
    UIGrid funcGrid;
    UIGrid mainFuncGrid;

    /// <summary>
    /// Stars created by ShowStar, kept so later calls reactivate them instead of instantiating
    /// again.
    /// </summary>
    List<GameObject> starList;
    static readonly string StarPath = "star";
    static readonly string MainFuncPath = "Guild/Item/GuildInfoItem";
    static readonly string FuncPath = "Back/Func/EquipFuncItem";
    static readonly string GemPath = "Back/Inlay/InlayGemBar";
    /// <summary>
    /// Entry looked up from key; it stays null when the key is missing, and then the panel is never
    /// shown.
    /// </summary>
    CEquipData ed;
    /// <summary>
    /// Random-attribute config for ed's equipment ID, set in ShowMainAttr and read when random rows
    /// are coloured.
    /// </summary>
    CEquipRandAttInfo attInfo;
    int bgWidth;
    UILabel lblGem;
    UILabel lblRandom;
    UILabel lblSuit;
    UISprite scrollSpt;
    UILabel scrollLabel;
    /// <summary>
    /// The lookup comes first: when the key is not in the map, the constructor logs and returns
    /// before resPath or Show, so nothing is displayed. The helpers are assigned before Show
    /// because the display methods below read them.
    /// </summary>
    public SelectEquip(ulong key)
    {
        this.key = key;
        ed = null;
        Single<CAccountData>.Instance.m_EquipMap.TryGetValue(this.key, out ed);
        if (ed== null)
        {
            Debug.LogError("error"+key);
            return;
        }


        selectEquip = BackFactory.selectEquip;
        equipFunc = BackFactory.equipFunc;
        resPath = "Back/SelectEquip/SelectEquip";
        Show();
    }
    /// <summary>
    /// Caches child widgets of m_ts by path, so the prefab must contain each named child. The
    /// equipment cell is cloned for the same key, and the three section titles are set once from
    /// localized text.
    /// </summary>
    protected override void InitUI()
    {
        ce = new EquipCellM();
        Transform cell = m_ts.Find("EquipCell");
        ce.Clone(cell, key,false);
        lblName = m_ts.Find("Name").GetComponent<UILabel>();
        bg= m_ts.Find("Sprite").GetComponent<UISprite>();
        bgWidth = bg.width;
        lblLevel= m_ts.Find("Label").GetComponent<UILabel>();
        starGrid = m_ts.Find("StarGrid").GetComponent<UIGrid>();
        mainAttrGrid = m_ts.Find("MainGrid").GetComponent<UIGrid>();
        randomAttrGrid = m_ts.Find("RandomGrid").GetComponent<UIGrid>();
        suitGrid = m_ts.Find("SuitGrid").GetComponent<UIGrid>();
        suitNameGrid = m_ts.Find("SuitNameGrid").GetComponent<UIGrid>();
        gemGrid = m_ts.Find("GemGrid").GetComponent<UIGrid>();
        funcGrid = m_ts.Find("FuncGrid").GetComponent<UIGrid>();
        mainFuncGrid = m_ts.Find("MainFuncGrid").GetComponent<UIGrid>();
        lblGem= m_ts.Find("Sprite/LabelGem").GetComponent<UILabel>();
        lblRandom = m_ts.Find("Sprite/LabelRandom").GetComponent<UILabel>();
        lblSuit = m_ts.Find("Sprite/LabelSuit").GetComponent<UILabel>();
        scrollLabel= m_ts.Find("curScroll/Label").GetComponent<UILabel>();
        scrollSpt = m_ts.Find("curScroll/Sprite").GetComponent<UISprite>();

        lblGem.text = Language.Get(21018);
        lblRandom.text = Language.Get(21019);
        lblSuit.text = Language.Get(21020);
    }
    /// <summary>
    /// Refills the panel from ed: experience text and bar fill, name, level line, attributes,
    /// function buttons and gems. ucState picks the button set. When it is 1, the main buttons are
    /// hidden and the function grid is shown; otherwise the main buttons are bound and the function
    /// grid is hidden.
    /// </summary>
    public override void OnEnable()
    {
        scrollLabel.text = equipFunc.GetExpDesc(ed);
        scrollSpt.fillAmount = equipFunc.GetExpPercent(ed);
        lblName.text =selectEquip.GetItemNameByEd(ed);
        lblLevel.text =string.Format( Language.Get(20195), selectEquip.GetLevelNameByEd(ed));
        ShowMainAttr();
        ShowFunc();
        ShowGem();
        var trans = mainFuncGrid.GetChildList();
        if (ed.ucState!=1)
        {
            ShowMainFunc();
        }
        else
        {
            trans.ForEach((Transform go) => { go.gameObject.SetActive(false); });
        }
        funcGrid.gameObject.SetActive(ed.ucState == 1);
    }
    public void HideFunc()
    {
        funcGrid.gameObject.SetActive(false);
    }
    /// <summary>
    /// Hides every cached star, then shows ucThroughLv + 1 of them, creating new 20 by 20 stars
    /// when the cache is short. For example, ucThroughLv 2 with two cached stars reactivates both
    /// and creates a third.
    /// </summary>
    void ShowStar()
    {
        if (starList == null)
        {
            starList = new List<GameObject>();
        }
        for (int i = 0; i < starList.Count; i++)
        {
            starList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < ed.ucThroughLv + 1; i++)
        {
            if (i < starList.Count)
            {
                starList[i].gameObject.SetActive(true);
            }
            else
            {
                GameObject star = UnityEngine.Object.Instantiate(Resources.Load(StarPath)) as GameObject;
                star.GetComponent<UISprite>().width = 20;
                star.GetComponent<UISprite>().height =20;
                TransformX.SetDefParent(star.transform, starGrid.transform);
                starList.Add(star);
            }
        }
    }
    /// <summary>
    /// Main and assistant attributes share mainAttrGrid, so their rows appear together, and random
    /// ones go to randomAttrGrid. attInfo has to be set before the random pass, which reads it.
    /// </summary>
    void ShowMainAttr()
    {
        attInfo = Single<GameConfig>.Instance.m_EquipRandAttDic[ed.usEquipID];
        ShowLabelAttr(equipFunc.GetMainAttr(ed), mainAttrGrid, eEquipArrtType.Main);
        ShowLabelAttr(equipFunc.GetAssistantAttr(ed), mainAttrGrid, eEquipArrtType.Assistant);
        ShowLabelAttr(equipFunc.GetRandomAttr(ed), randomAttrGrid, eEquipArrtType.Random);
    }
    /// <summary>
    /// Adds one label row to grid for each non-zero attribute and repositions the grid once at the
    /// end. color is a parameter local to the call, so a colour picked for one random attribute
    /// carries over to later entries whose value falls in no band.
    /// </summary>
    void ShowLabelAttr(Dictionary<eAttribute, float> attDic, UIGrid grid, eEquipArrtType et,string color= "[3e0000]")
    {
        if (ed == null || attDic == null)
        {
            Debug.LogError("error");
            return;
        }
        foreach (var item in attDic)
        {
            // Zero values get no row; GetAttrDesc would return an empty string for them anyway.
            if (item.Value==0)
            {
                continue;
            }
            LabelAttrM label = new LabelAttrM();
            TransformX.SetDefParent(label.CacheTransform, grid.transform);
            string str=string.Empty;

            //主属性
            if (et == eEquipArrtType.Main || et == eEquipArrtType.Assistant)
            {
                // At level 0 there is no upgrade bonus, so the full value is shown.
                if (ed.ucEquipLevel > 0)
                {
                    // The first level entry supplies the base values. With a base of 100 and a
                    // current value of 150, the row shows the base description followed by (+50)
                    // from GetMainAddAttr.
                    CEquipLevel pel = Single<GameConfig>.Instance.GetEquipList(ed.usEquipID)[0];
                    Dictionary<eAttribute, float> tempDIc = new Dictionary<eAttribute, float>();
                    if (et == eEquipArrtType.Main)
                    {
                        tempDIc = pel.MainAttribute;
                    }
                    else if (et == eEquipArrtType.Assistant)
                    {
                        tempDIc = pel.AssistantAttribute;
                    }
                    // An attribute absent from the base entry is shown whole, with no bonus part.
                    if (tempDIc.ContainsKey(item.Key))
                    {
                        str = selectEquip.GetAttrDesc(item.Key, tempDIc[item.Key]) + GetMainAddAttr(item.Key, item.Value - tempDIc[item.Key]);
                    }
                    else
                    {
                        str = selectEquip.GetAttrDesc(item.Key, item.Value);
                    }
                }
                else
                {
                    str = selectEquip.GetAttrDesc(item.Key, item.Value);
                }
            }
            //随机属性
            else if (et == eEquipArrtType.Random)
            {
                CEquipRandAtt att = null; ;
                if (attInfo.AttDic.TryGetValue(item.Key, out att))
                {
                    float min = att.fMin;
                    float max = att.fMax;
                    // Takes the first colour band whose closed range holds the value, so a value
                    // on a shared boundary gets the earlier band.
                    for (int i = 0; i < att.ColorList.Count; i++)
                    {
                        if (att.ColorList[i].fMin <= item.Value && att.ColorList[i].fMax >= item.Value)
                        {
                            color = "[" + att.ColorList[i].strColor + "]";
                            break;
                        }
                    }
                    // Appends the attribute's configured overall range. When the config has no
                    // entry for this attribute, str stays empty and the row holds only the colour
                    // code.
                    str = selectEquip.GetAttrDesc(item.Key, item.Value) + GetMinMax(item.Key, min, max);
                }
                label.SetEffect();
            }
            else
            {
                str = selectEquip.GetAttrDesc(item.Key, item.Value);
            }
            label.SetLabel(color+str);
        }
        grid.Reposition();
    }

    /// <summary>
    /// 锻装属性增加
    /// </summary>
    private string GetMainAddAttr(eAttribute eAttribute, float value)
    {
        var attrStr = MGUtility.GetAttributeStr(value, eAttribute);
        string add = " (+" + attrStr + ")";
        return add;
    }

    /// <summary>
    /// 随机属性大小显示
    /// </summary>
    private string GetMinMax(eAttribute eAttribute, float min, float max)
    {
        string add = " (" + MGUtility.GetAttributeStr(min, eAttribute) + "～" + MGUtility.GetAttributeStr(max, eAttribute) + ")";
        return add;
    }

    /// <summary>
    /// Binds each existing child of funcGrid to the eEquipFuncType whose value equals its index, so
    /// child order must match the enum. An index outside the four handled values gets null data and
    /// a null handler after an error log.
    /// </summary>
    void ShowFunc()
    {
        var trans = funcGrid.GetChildList();
        for (int i = 0; i < trans.Count; i++)
        {
            var go = trans[i].gameObject;
            go.GetComponent<GuildInfoItem>().InitData(GetFuncItemData((eEquipFuncType)i), GetFunc((eEquipFuncType)i));
        }
        funcGrid.Reposition();
    }
    /// <summary>
    /// Refuses when ed is at or past the last configured level. With five level entries, levels 4
    /// and up show message 21031 instead of opening the panel.
    /// </summary>
    void OnClickIntensify(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        CEquipLevel current = equipFunc.GetCurrentEquipLevel(ed);
        List<CEquipLevel> levelList = Single<GameConfig>.Instance.GetEquipList(ed.usEquipID);
        if (ed.ucEquipLevel >= levelList.Count - 1)
        {
            MGUtility.Message(Language.Get(21031));
            return;
        }
        if (UI_Back.Instance!=null)
        {
            UI_Back.Instance.ShowIntensify(this.key);
        }
    }
    void OnClickGem(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (UI_Back.Instance != null)
        {
            UI_Back.Instance.ShowGem(this.key);
        }
    }
    void OnClickForge(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (UI_Back.Instance != null)
        {
            UI_Back.Instance.ShowForge(ed,this.key);
        }
    }
    UIEventListener.VoidDelegate GetFunc(eEquipFuncType et)
    {
        switch (et)
        {
            case eEquipFuncType.train:
                return OnClickTrain;
            case eEquipFuncType.intensify:
                return OnClickIntensify;
            case eEquipFuncType.gem:
                return OnClickGem;
            case eEquipFuncType.forge:
                return OnClickForge;
            default:
                Debug.LogError("error");
                return null;
        }
    }

    /// <summary>
    /// Opens the same intensify panel as OnClickIntensify, but without the last-level check.
    /// </summary>
    void OnClickTrain(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (UI_Back.Instance != null)
        {
            UI_Back.Instance.ShowIntensify(this.key);
        }
    }
    GuildInfoItemData GetFuncItemData(eEquipFuncType et)
    {
        switch (et)
        {
            case eEquipFuncType.train:
                return new EquipFunc_Train();
            case eEquipFuncType.intensify:
                return new EquipFunc_Intensify();
            case eEquipFuncType.gem:
                return new EquipFunc_Gem();
            case eEquipFuncType.forge:
                return new EquipFunc_Forge();
            default:
                Debug.LogError("error");
                return null;
        }
    }
    /// <summary>
    /// Creates one gem cell per GemArray slot, in array order, then lays out gemGrid once.
    /// </summary>
    void ShowGem()
    {
        for (int i = 0; i < ed.GemArray.Length; i++)
        {
            InlayGem gemCell = new InlayGem(ed.GemArray[i]);
            TransformX.SetDefParent(gemCell.CacheTransform, gemGrid.transform);
        }
        gemGrid.Reposition();
    }
    /// <summary>
    /// Binds the main grid's children the same way as ShowFunc, by index, using eEquipMainFuncType.
    /// </summary>
    void ShowMainFunc()
    {
        var trans=mainFuncGrid.GetChildList();
        for (int i = 0; i < trans.Count; i++)
        {
            var go = trans[i].gameObject;
            go.GetComponent<GuildInfoItem>().InitData(GetMainFuncItemData((eEquipMainFuncType)i), GetMainFunc((eEquipMainFuncType)i));
        }
        mainFuncGrid.Reposition();
    }
    /// <summary>
    /// When IsNeedEquipPut allows it, an equip message is constructed for the entry's type and key.
    /// Otherwise the player is shown the required level taken from the item config.
    /// </summary>
    void OnClickEquip(GameObject go)
    {
        if (equipFunc.IsNeedEquipPut(ed))
        {
            CMsg_EquipPut equip = new CMsg_EquipPut(equipFunc.GetEquipType(ed),key);
        }
        else
        {
            MGUtility.Message(string.Format(Language.Get(21016), equipFunc.GetItemByEd(ed).btLevel));
        }
    }
     /// <summary>
     /// Switches the UI manager to the message state, then constructs a resolve message for this
     /// key.
     /// </summary>
     void OnClickResolve(GameObject go)
    {
        var cuiM = Single<CUIManager>.Instance;
        cuiM.UIState = eUIState.eUI_Message;
        List<ulong> lk = new List<ulong>();
        lk.Clear();
        lk.Add(this.key);
        CMsg_EquipResolve msg = new CMsg_EquipResolve(key);
    }

    UIEventListener.VoidDelegate GetMainFunc(eEquipMainFuncType et)
    {
        switch (et)
        {
            case eEquipMainFuncType.equip:
                return OnClickEquip;
            case eEquipMainFuncType.resolve:
                return OnClickResolve;
            default:
                Debug.LogError("error");
                return null;
        }
    }
    GuildInfoItemData GetMainFuncItemData(eEquipMainFuncType et)
    {
        switch (et)
        {
            case eEquipMainFuncType.equip:
                return new MainFunc_Equip();
            case eEquipMainFuncType.resolve:
                return new MainFunc_Resolve();
            default:
                Debug.LogError("error");
                return null;
        }
    }
}
/// <summary>
/// Button data for the function grid: each subclass sets a localized caption, and the others below
/// also set an icon sprite.
/// </summary>
public class EquipFunc_Train : GuildInfoItemData
{
    public EquipFunc_Train()
    {
        BtnName = Language.Get(21070);
    }
}
public class EquipFunc_Intensify : GuildInfoItemData
{
   public EquipFunc_Intensify()
    {
        BtnName = Language.Get(10727);
        IconName = "zb_an_qh";
    }
}
public class EquipFunc_Gem : GuildInfoItemData
{
    public EquipFunc_Gem()
    {
        BtnName = Language.Get(10933);
        IconName = "zb_an_bs";
    }
}
public class EquipFunc_Forge : GuildInfoItemData
{
    public EquipFunc_Forge()
    {
        BtnName = Language.Get("REFINE2");
        IconName = "zb_an_xl";
    }
}
/// <summary>
/// Button data for the main grid; both main buttons use a fixed 118 by 50 size.
/// </summary>
public class MainFunc_Equip : GuildInfoItemData
{
    public MainFunc_Equip()
    {
        BtnName = Language.Get("EQUIP");
        size = new Vector2(118, 50);
        IconName = "anniu12";
    }
}
public class MainFunc_Resolve : GuildInfoItemData
{
    public MainFunc_Resolve()
    {
        BtnName = Language.Get(21017);
        size = new Vector2(118, 50);
        IconName = "anniu04";
    }
}
