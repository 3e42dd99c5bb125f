/*
 * Window that lists text rows made from GuildDescItem prefabs in a scrolling UITable. Each
 * InitData overload clears the previous rows, creates new ones through Create, scrolls back to the
 * top, repositions the table and sets the title. Create instantiates rows under the table and
 * records them so ClearObjList can destroy them. Closing destroys the window, and OnDestroy then
 * releases the rows, the cached prefab and the button listeners.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildLog : MonoBehaviour
{

    const string LOGPATH = "Guild/Item/GuildDescItem";

    List<GameObject> m_objList;
    /// <summary>
    /// Loaded on the first Create call and reused afterwards, so later calls ignore their path
    /// argument until OnDestroy releases it.
    /// </summary>
    Object m_objPrefab;

    UIScrollView m_scrollView;
    UITable table;

    GameObject desc;
    UILabel lblTitle;

    GameObject m_obj;
    GameObject m_CloseButton;
    GameObject m_MaskUI;

    void Awake()
    {
        Init();
        desc = MGUtility.GetObj(m_obj, "UIStretch/Label");
        lblTitle = MGUtility.GetCompt<UILabel>(m_obj, "UIStretch/TopTitleBar/Title/Label");
        m_scrollView = MGUtility.GetCompt<UIScrollView>(m_obj, "ScrollView");
        table = MGUtility.GetCompt<UITable>(m_obj, "ScrollView/Stretch/Grid");
    }

    void Start()
    {
        // Offsets the scroll view's panel depth by this window's panel depth so the list is
        // layered relative to the window.
        m_scrollView.GetComponent<UIPanel>().depth += gameObject.GetComponent<UIPanel>().depth;
    }

    void OnEnable()
    {

    }

    public GameObject Create(string path)
    {
        // ClearObjList nulls the list, so it is recreated here on demand.
        if (m_objList == null)
        {
            m_objList = new List<GameObject>();
        }

        if (m_objPrefab == null)
            m_objPrefab = Resources.Load(path);

        GameObject obj = GameObject.Instantiate(m_objPrefab) as GameObject;

        MGUtility.Attach(table.gameObject, obj);
        m_objList.Add(obj);

        return obj;
    }

    public void Reposition()
    {
        table.Reposition();
        NGUITools.SetDirty(table);
    }

    public void ClearObjList()
    {
        if(m_objList != null)
        {
            for(int i = 0; i < m_objList.Count; i++)
            {
                // DestroyImmediate removes rows at once, so a following Reposition does not lay
                // out the old ones.
                DestroyImmediate(m_objList[i]);
            }
            m_objList.Clear();
            m_objList = null;
        }
    }

    void OnDestroy()
    {
        ClearObjList();
        m_objPrefab = null;
        Clear();
    }

    void onClickCloseButton(GameObject go)
    {
        DestroyImmediate(gameObject);
    }

    void onClickMaskUI(GameObject go)
    {

    }

    /// <summary>
    /// 设置列表位置回到顶部
    /// </summary>
    public void ToStart()
    {
        // Reuses or adds a SpringPanel and springs the scroll view back to local position zero.
        SpringPanel sp = m_scrollView.GetComponent<SpringPanel>();

        if (sp == null)
            sp = m_scrollView.gameObject.AddComponent<SpringPanel>();

        sp.strength = 600;
        sp.target = Vector3.zero;
        sp.enabled = true;
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    internal void InitData(eDeclareWar curType)
    {
        desc.gameObject.SetActive(false);
        ClearObjList();
            // Search, ready and attack share one message, and defend and defended share another;
            // any other state adds no row.
            switch (curType)
            {
                case eDeclareWar.search:
                case eDeclareWar.ready:
                case eDeclareWar.attack:
                    Create(LOGPATH).GetComponent<GuildDescItem>().InitData(Language.Get("10880"));
                    break;
                case eDeclareWar.defend:
                case eDeclareWar.defended:
                    Create(LOGPATH).GetComponent<GuildDescItem>().InitData(Language.Get("10881"));
                    break;
            }
        
        ToStart();
        Reposition();

		lblTitle.text = Language .Get (10903);
    }

    internal void InitData(List<string> s)
    {
        ClearObjList();
        // The placeholder label shows only when there are no log lines; for example, three strings
        // hide it and create three rows in list order.
        desc.gameObject.SetActive(s.Count == 0);
        for(int i = 0; i < s.Count; i++)
        {
            Create(LOGPATH).GetComponent<GuildDescItem>().InitData(s[i]);
        }

		lblTitle.text = Language.Get(10752);

        ToStart();
        Reposition();
    }
    void Init()
    {
        m_obj = gameObject;

        m_CloseButton = MGUtility.GetObj(m_obj,"UIStretch/_Bg/CloseButton");
        m_MaskUI = MGUtility.GetObj(m_obj, "UIStretch/MaskUI");
        UIEventListener.Get(m_CloseButton).onClick = onClickCloseButton;
        UIEventListener.Get(m_MaskUI).onClick = onClickMaskUI;

    }

    void Clear()
    {
        UIEventListener.Remove(m_CloseButton);
        m_CloseButton = null;

        UIEventListener.Remove(m_MaskUI);
        m_MaskUI = null;
    }
}
