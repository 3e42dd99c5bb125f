/*
 * Runs the reward-activity window, with a left scroll list holding one toggle button per open
 * activity type and a right area that shows the selected activity's panel. Awake builds the
 * buttons from RewardFactory and names each one after its configured sort value, so the grid's
 * name sort sets their order. A panel is instantiated from its activity's prefab path the first
 * time that activity is selected, and is then cached by type. m_SelectType is the state shared by
 * every refresh path: OnEnable resets it and selects the first grid child, while RefreshZeroOClock
 * adds or hides buttons as activities open or close. m_bCanClick gates closing, refreshing and
 * selecting.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardActivityWindow : BaseWindow
{
     public static RewardActivityWindow Instance
    {
        get; private set;
    }
    public GameObject btnBack;
    public UILabel lblTital;
    public UIGrid gridLeft;
    public UIScrollView m_scrollLeft;

    private GameObject m_goRightRoot;

    private GameObject leftItemPre;
    [Header("类型")]
    public Transform rightRoot;

    public GameObject m_DropDown;

    public Dictionary<eRewardActivityType, GameObject> objDic = new Dictionary<eRewardActivityType, GameObject>();

    public bool m_bCanClick = true;
    private GameObject m_TopTitle;
    /// <summary>
    /// Holds the activity now shown. eRAT_Max means nothing is selected, and DelayShow uses it to
    /// push OnSelectItem past its same-type early return.
    /// </summary>
    private eRewardActivityType m_SelectType;

    /// <summary>
    /// m_BtnDic holds one left button per type, and m_RootDic holds one right panel per type once
    /// that panel has been opened; OnDestroy destroys both.
    /// </summary>
    public Dictionary<eRewardActivityType, RewardActivityItem> m_BtnDic = new Dictionary<eRewardActivityType, RewardActivityItem>();
    public Dictionary<eRewardActivityType, RewardActivityBase> m_RootDic = new Dictionary<eRewardActivityType, RewardActivityBase>();
    private void Awake()
    {
        Instance = this;
        
        base.Awake(false);
        leftItemPre = Resources.Load("RewardActivityItem") as GameObject;

        UIEventListener.Get(btnBack).onClick = (GameObject go) =>
        {
            if (m_bCanClick == false)
            {
                return;
            }
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            gameObject.SetActive(false);

        };

        // Buttons are named from GameConfig.GetActivitySort, so this name comparison decides their
        // order in the list.
        gridLeft.onCustomSort = new System.Comparison <Transform>(new SortByGameObjName().Compare); 
        m_scrollLeft.onDragFinished=delegate() {
            // Offset needed to constrain the list's lower bound into the panel. At 10 or less the
            // arrow is turned to 90 degrees, otherwise to -90, and it is shown in both cases.
            Vector3 vec= m_scrollLeft.panel.CalculateConstrainOffset(m_scrollLeft.bounds.min, m_scrollLeft.bounds.min);
            if (vec.y <= 10f)
            {
                m_DropDown.SetActive(true);
                m_DropDown.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));

            }
            else
            {
                m_DropDown.SetActive(true);
                m_DropDown.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            }
        };

        // The arrow stays hidden until the first drag ends.
        m_DropDown.SetActive(false);

        m_TopTitle = transform.Find("Mainwidget/UIStretch/spt_rightbg/TopTitleBar/TopTitle").gameObject;

        m_goRightRoot = MGUtility.GetObj(gameObject, "Mainwidget/right");

        // Buttons are only created here; DelayShow repositions the grid each time the window is
        // enabled.
        CreateLeftBtn();

    }
    private void OnEnable()
    {
        // Both halves are hidden first and shown again by DelayShow once the grid has been
        // repositioned.
        m_scrollLeft.gameObject.SetActive(false);
        m_goRightRoot.SetActive(false);
        DelayShow();
    }

    private void DelayShow(params object[] obj)
    {

        // Unticks and hides whatever was selected when the window was last open, because
        // OnSelectItem will not do it after m_SelectType is reset below.
        if (m_BtnDic.ContainsKey(m_SelectType))
        {
            m_BtnDic[m_SelectType].GetComponent<UIToggle>().value = false;
        }
        if (m_RootDic.ContainsKey(m_SelectType))
        {
            m_RootDic[m_SelectType].gameObject.SetActive(false);
        }
        m_scrollLeft.gameObject.SetActive(true);
        gridLeft.Reposition();
        m_scrollLeft.ResetPosition();
        m_scrollLeft.transform.localPosition = Vector3.zero;
        m_goRightRoot.SetActive(true);


        //刷新右侧活动红点
        Single<ActivityUtility>.Instance.ShowRed();


        // Resetting to the sentinel makes OnSelectItem treat the first grid button as a new
        // choice, even if that button was already selected.
        m_SelectType = eRewardActivityType.eRAT_Max;
        if (gridLeft.GetChildList().Count != 0)
            OnSelectItem(gridLeft.GetChild(0).GetComponent<RewardActivityItem>().m_rewardItemBase.type);

    }
    public void RefreshCloseActivity()
    {
        // m_SelectType is not reset here, so if the first child is already selected, OnSelectItem
        // returns without changing anything.
        gridLeft.Reposition();
        m_scrollLeft.ResetPosition();
        if (gridLeft.GetChildList().Count != 0)
            OnSelectItem(gridLeft.GetChild(0).GetComponent<RewardActivityItem>().m_rewardItemBase.type);
    }

    public void RefreshZeroOClock()
    {
        // isShowFirst stays true only when GameGlobal.BitOnCount reports 32 for the current
        // selection's m_BonusDic entry. In that case the first open activity in enum order is
        // selected, instead of the current panel being refreshed.
        bool isShowFirst = true;
        if (GameGlobal.BitOnCount(Single<CAccountData>.Instance.m_BonusDic[(uint)m_SelectType]) != 32)
        {
            isShowFirst = false;
            RefreshCurrentUI();
        }
        // Every activity id below eRAT_Max is walked.
        for (int i = 0; i < (int)eRewardActivityType.eRAT_Max; i++)
        {
            if (!Single<ActivityUtility>.Instance.ActivityOpen((eRewardActivityType)i))
            {
                if (m_BtnDic.ContainsKey((eRewardActivityType)i))
                {
                    m_BtnDic[(eRewardActivityType)i].gameObject.SetActive(false);
                    gridLeft.Reposition();
                    m_scrollLeft.ResetPosition();
                }

                if (m_RootDic.ContainsKey((eRewardActivityType)i))
                {
                    m_RootDic[(eRewardActivityType)i].gameObject.SetActive(false);
                }
            }
            else
            {
                // A newly opened activity gets a button built the same way as in CreateLeftBtn; a
                // type that already has a button keeps it as it is.
                if (!m_BtnDic.ContainsKey((eRewardActivityType)i))
                {
                    RewardItemBase tmpRewardItemBase = Single<RewardFactory>.Instance.Create((eRewardActivityType)i);
                    if (tmpRewardItemBase == null) continue;
                    GameObject tmpGo = (GameObject)GameObject.Instantiate(leftItemPre);
                    tmpGo.name = Single<GameConfig>.Instance.GetActivitySort((byte)i).ToString();
                    MGUtility.Attach(gridLeft.gameObject, tmpGo);

                    var tmp = tmpGo.GetComponent<RewardActivityItem>();
                    tmp.InitData(tmpRewardItemBase);

                    m_BtnDic.Add((eRewardActivityType)i, tmp);

                    gridLeft.Reposition();
                    m_scrollLeft.ResetPosition();
                }
                if (isShowFirst)
                {
                    isShowFirst = false;
                    OnSelectItem((eRewardActivityType)i);
                }
            }
        }
    }

    //发消息
    public void RefreshCurrentUI()
    {
        if (m_bCanClick == false)
        {
            return;
        }
        if (m_RootDic.ContainsKey(m_SelectType))
            m_RootDic[m_SelectType].Send(m_SelectType);
    }
    private void OnDisable()
    {
        Single<ActivityUtility>.Instance.ShowRed();
    }
    public void OnSelectItem(eRewardActivityType type)
    {
        if (m_bCanClick == false)
        {
            return;
        }
        // Picking the current type again is ignored, so callers that must force a refresh reset
        // m_SelectType first.
        if (m_SelectType == type)
        {
            return;
        }
        Single<AnimatorManager>.Instance.AnimatorPlay(m_TopTitle);

        if (m_BtnDic.ContainsKey(m_SelectType))
        {
            m_BtnDic[m_SelectType].GetComponent<UIToggle>().value = false;
        }
        if (m_RootDic.ContainsKey(m_SelectType))
        {
            m_RootDic[m_SelectType].gameObject.SetActive(false);
        }
        m_SelectType = type;
        // m_SelectType is already updated at this point, so a type without a button leaves nothing
        // selected or shown.
        if (!m_BtnDic.ContainsKey(m_SelectType)) return;
        RewardItemBase rib = m_BtnDic[m_SelectType].m_rewardItemBase;

        m_BtnDic[m_SelectType].GetComponent<UIToggle>().value = true;
        if (m_RootDic.ContainsKey(m_SelectType))
            m_RootDic[m_SelectType].gameObject.SetActive(true);
        else
        {
            // The panel prefab is loaded from the factory item's path and is created only the
            // first time its type is selected.
            GameObject tmpGo = (GameObject)GameObject.Instantiate(Resources.Load(rib.path));
            MGUtility.Attach(rightRoot.gameObject, tmpGo);

            UIPanel[] children = tmpGo.GetComponentsInChildren<UIPanel>(true);
            // Each child panel's depth is shifted by this window's panel depth. For example,
            // window depth 10 and a child panel at 2 gives 12, which keeps the activity panel
            // drawn above the window.
            int d = gameObject.GetComponent<UIPanel>().depth;
            for (int i = 0; i < children.Length; i++)
            {
                children[i].depth = children[i].depth + d;
            }

            // Keyed by rib.type, which equals m_SelectType because the button was built from the
            // factory item for that type; the lookup below depends on this.
            m_RootDic.Add(rib.type, tmpGo.GetComponent<RewardActivityBase>());
        }


        // Send is called on every selection, whether the panel is cached or new, so the panel
        // reloads its data each time it is shown.
        m_RootDic[m_SelectType].Send(m_SelectType);

        lblTital.text = rib.lblName;

    }

    /// <summary>
    /// 创建左侧按钮 
    /// </summary>
    private void CreateLeftBtn()
    {
        // Existing buttons are destroyed first, so a rebuild never adds a duplicate key.
        ClearBtnDic();
        for (int i=0;i< (int)eRewardActivityType.eRAT_Max; i++)
        {
            // Closed activities, and types for which the factory returns null, get no button.
            if (!Single<ActivityUtility>.Instance.ActivityOpen((eRewardActivityType)i)) continue;
            var rewardItemBase = Single<RewardFactory>.Instance.Create((eRewardActivityType)i);
            if (rewardItemBase == null) continue;

            GameObject tmpGo = (GameObject)GameObject.Instantiate(leftItemPre);
            tmpGo.name = Single<GameConfig>.Instance.GetActivitySort((byte)i).ToString();
            MGUtility.Attach(gridLeft.gameObject, tmpGo);

            var tmp = tmpGo.GetComponent<RewardActivityItem>();
            tmp.InitData(rewardItemBase);

            m_BtnDic.Add((eRewardActivityType)i, tmp);
        }


    }
    /// <summary>
    /// 清理按钮节点
    /// </summary>
    private void ClearBtnDic()
    {
        foreach (var child in m_BtnDic)
        {
            // DestroyImmediate removes the buttons at once, before any new ones are attached to
            // the grid.
            DestroyImmediate(child.Value.gameObject);
        }
        m_BtnDic.Clear();
    }


    void OnDestroy()
    {
        UIEventListener.Get(btnBack).onClick = null;
        leftItemPre = null;

        ClearBtnDic();
        m_BtnDic = null;

        foreach (var child in m_RootDic)
        {
            Destroy(child.Value.gameObject);
        }
        m_RootDic.Clear();
        m_RootDic = null;
    }
    void Update()
    {
        // Nothing happens while the UI state is the reward-activity state. Otherwise, every frame,
        // ActivityUtility's coin bar is set when the UI manager's last object is this window or is
        // an inactive object.
        if (Single<CUIManager>.Instance.UIState == eUIState.eUI_RewardActivity)
        {
            return;
        }

        GameObject go = Single<CUIManager>.Instance.GetLastObj();
        if (go == null)
        {
            return;
        }

        if ((go != gameObject && go.activeInHierarchy == false) || go == gameObject)
        {
            Single<ActivityUtility>.Instance.SetCoinBar();
        }
    }
}
