/*
 * Hosts the equipment function window, with one tab per entry of the config's unlock list, and
 * switches between intensify, breakthrough, advance, gem and refine panels for one equipment key.
 * A tab click passes a level-unlock check, then DoEvent hides the previously shown panel and shows
 * the panel for curType. That panel is created and parented under this window on first use and
 * afterwards receives the key again. The code treats an eEquipFunc value as an index into the
 * unlock list and into the tab list, so these three orderings must agree.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EquipFuncWindow : MBase
{
    GameObject close;

    /// <summary>
    /// Key of the equipment that every sub-panel works on.
    /// </summary>
    UInt64 key;

    /// 打造.
    EquipFuncIntensify efi = null;

    /// 装备进阶和突破.
    public EquipFuncThrough eft = null;

    /// 进阶
    EquipFuncAdvance efa = null;

    /// 精炼.
    public Equip_Refine er;

    /// <summary>
    /// Data for key, looked up in OnEnable and again before the refine panel is filled.
    /// </summary>
    CEquipData ed;

    public BackGem bg;

    UIGrid tabGrid;

    List<UISprite> tabList; 

    /// <summary>
    /// Function currently shown; max stands for none yet.
    /// </summary>
    eEquipFunc curType = eEquipFunc.max;

    /// <summary>
    /// Transform of the sub-panel shown last, hidden before the next one is shown.
    /// </summary>
    Transform prev;

    public Transform root;

    UILabel lblTital;

    /// <summary>
    /// Show is called only after key is assigned.
    /// </summary>
    public EquipFuncWindow(UInt64 key)
    {
        this.key = key;

        resPath = "Back/Func/EquipFunc";

        Show();
    }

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
        root = m_ts.Find("UIStretch/Root");

        close = m_ts.Find("UIStretch/Root/CloseButton").gameObject;

        tabGrid = this.m_ts.Find("UIStretch/Root/Tab").GetComponent<UIGrid>();

        lblTital = this.m_ts.Find("UIStretch/Root/TopTitleBar/TopTitle/MapNameLabel").GetComponent<UILabel>();

        er = m_ts.Find("UIStretch/Root_Refine").GetComponent<Equip_Refine>();

        if (tabList == null) 
        { 
            tabList = new List<UISprite>(); 
        }

        tabList.Clear();

        // Tab i is labelled from unlock entry i, so the list must have at least as many entries as
        // the tab grid has children.
        for (int i = 0; i < tabGrid.transform.childCount; i++)
        {
            UISprite sp = tabGrid.transform.GetChild(i).GetComponent<UISprite>();
            UILabel lab = tabGrid.transform.GetChild(i).Find("Label").GetComponent<UILabel>();
            lab.text = StringX.GetStringX(Single<GameConfig>.Instance.m_EquipUnlockList[i].Desc);
            tabList.Add(sp);
        }

        // Setting max first keeps OnClickTab from skipping the initial intensify tab as already
        // current.
        curType = eEquipFunc.max;

        OnClickTab(eEquipFunc.intensify);
    }

    void ShowTab()
    {
        for (int i = 0; i < tabList.Count; i++)
        {
            // The function opened by tab i comes from that entry's UnlockFuncType, copied per
            // iteration so each handler keeps its own value.
            int curIdx = (int)Single<GameConfig>.Instance.m_EquipUnlockList[i].UnlockFuncType;
            UIEventListener.Get(tabList[i].gameObject).onClick = (GameObject go) =>
            {
                LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
                OnClickTab((eEquipFunc)curIdx);
            };
        }
        tabGrid.Reposition();
    }

    /// <summary>
    /// Function name used in the locked-tab message; an unhandled value gives an empty string.
    /// </summary>
    string GetDesc(eEquipFunc n)
    {
        switch (n)
        {
            case eEquipFunc.intensify:
                return Language.Get(10727);

            case eEquipFunc.through:
                return Language.Get(21069);

            case eEquipFunc.advande:
                return Language.Get(10932);

            case eEquipFunc.gem:
                return Language.Get(10933);

            case eEquipFunc.forge:
                return Language.Get("REFINE2");

            default:
                return string.Empty;
        }

    }
    /// <summary>
    /// Clicking the current tab does nothing. A function above the player's level shows a message
    /// with the required level and the function name and leaves curType unchanged.
    /// </summary>
    void OnClickTab(eEquipFunc n)
    {  
        if (curType == n)
        { 
            return; 
        }

   
            if (Single<CAccountData>.Instance.m_ucLevel < Single<GameConfig>.Instance.m_EquipUnlockList[(int)n].HeroLevel)
            {
                MGUtility.Message(string.Format(Language.Get(21032), Single<GameConfig>.Instance.m_EquipUnlockList[(int)n].HeroLevel, GetDesc(n)));
                return;
            }
        
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);

        // Resetting root position means a newly opened function starts with the window unshifted.
        root.localPosition = Vector3.zero;

        curType = n;

        DoEvent();
    }

  

    void ChangeTabSpt()
    {
        for (int i = 0; i < tabList.Count; i++)
        {
            // The highlighted sprite goes to the tab whose index equals curType.
            tabList[i].spriteName = i == (int)curType ? "renwu_anniu2" : "renwu_anniu1";
        }

        lblTital.text = StringX.GetStringX(Single<GameConfig>.Instance.m_EquipUnlockList[(int)curType].Desc);
    }

    /// <summary>
    /// Hides the previous sub-panel, shows the one for curType, then updates the tab sprites and
    /// title to match.
    /// </summary>
    public void DoEvent()
    {
        if (prev != null)
        {
            prev.gameObject.SetActive(false);
        }

        switch (curType)
        {
            case eEquipFunc.intensify:
                OnClickIntensify(null);
                break;

            case eEquipFunc.through:
                OnClickThrough(null);
                break;

            case eEquipFunc.advande:
                OnClickAdvande();
                break;
            case eEquipFunc.forge:
                OnClickForge(null); break;
            case eEquipFunc.gem:
                OnClickGem(null);
                break;
            default:
                break;
        }

        ChangeTabSpt();
    }

    protected override void InitBtnEvent()
    {
        ShowTab();

        UIEventListener.Get(close).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);

            // Destroys the window held by UI_Back.Instance.ef and clears that reference, so the
            // next use starts without a stale handle.
            if (UI_Back.Instance != null && UI_Back.Instance.ef != null)
            {
                GameObject.Destroy(UI_Back.Instance.ef.CacheTransform.gameObject);

                UI_Back.Instance.ef = null;
            }
        };
    }

    void OnClickIntensify(GameObject go)
    {
        if (efi == null)
        {
            efi = new EquipFuncIntensify(key);

            TransformX.SetDefParent(efi.CacheTransform, CacheTransform);
        }
        else
        {
            efi.Key = key;

            efi.Show();
        }

        prev = efi.CacheTransform;
    }

    void OnClickThrough(GameObject go)
    {
        if (eft == null)
        {
            eft = new EquipFuncThrough(key);

            TransformX.SetDefParent(eft.CacheTransform, CacheTransform);
        }
        else
        {
            // EquipFuncThrough's Key setter calls Show, which refreshes the panel for the new key.
            eft.Key = key;
        }

        prev = eft.CacheTransform;
    }

    void OnClickAdvande()
    {
        if (efa == null)
        {
            efa = new EquipFuncAdvance(key);

            TransformX.SetDefParent(efa.CacheTransform, CacheTransform);
        }
        else
        {
            efa.Key = key;
        }

        prev = efa.CacheTransform;
    }

    void OnClickGem(GameObject go)
    {
        if (bg == null)
        {
            bg = new BackGem(key);

            TransformX.SetDefParent(bg.CacheTransform, CacheTransform);   
        }
        else 
        {
            bg.Key = key;
        }

        // The gem panel's item root gets a depth adjustment of 50 relative to this window each
        // time the tab is shown.
        MGUtility.AddDepth(m_ts.gameObject, bg.itemRoot.gameObject, 50);

        prev = bg.CacheTransform;
    }

    void OnClickForge(GameObject go)
    {
        // The refine panel is a component found in the prefab, not created here, so it is shown
        // only if InitUI found it.
        if (er != null)
        {
            er.gameObject.SetActive(true);

            Single<CAccountData>.Instance.m_EquipMap.TryGetValue(key, out ed);

            er.SetUI(ed, key);

            prev = er.transform;
        }
    }

    public override void OnEnable()
    {
        // The refine panel starts hidden and is shown only through the forge tab.
        er.gameObject.SetActive(false);
        Single<CAccountData>.Instance.m_EquipMap.TryGetValue(key, out ed);
        if (ed == null)
        {
            Debug.LogError("error");
            return;
        }
    }
}
