/*
 * Lists auction entries in a scroll view. InitData clears earlier items and creates one
 * AuctionItem per entry, passing its position. The static Instance is set in Awake and cleared in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class TemplateAuction : MonoBehaviour
{
    public static TemplateAuction Instance;
    public GameObject selectObj;
    const string GUILD_ACUTIONITEM_PATH = "Guild/AuctionItem";

    #region 对象
    GameObject m_obj;
    UILabel m_LabelTime;
    UILabel m_LabelDesc;
    ScrollExtend m_ScrollView;
    #endregion
    #region Unity回调

    void Awake()
    {
        selectObj = null;
        Instance = this;
        Init();
        m_LabelDesc.text = Language.Get(10859);
    }

    void Start()
    {
        // Adds this window's panel depth to the scroll view's panel, so the list draws above the
        // window's own widgets.
        m_ScrollView.GetComponent<UIPanel>().depth += gameObject.GetComponent<UIPanel>().depth;
    }

    void OnEnable()
    {
    }

    public void SendMsg()
    {
        MsgGuildAuction msg=new MsgGuildAuction();
    }

    void OnDestroy()
    {
        Instance = null;
        Clear();
    }
    #endregion
    #region 公共方法
    internal void InitData(List<CAuctionBase> list)
    {
        m_ScrollView.ClearObjList();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = m_ScrollView.Create(GUILD_ACUTIONITEM_PATH);
            // The position is cast to byte, so entry 256 would be numbered 0 again.
            go.GetComponent<AuctionItem>().Init(list[i],(byte)i);
        }
        m_ScrollView.Reposition();
    }
    #endregion
    #region init_Clear
    void Init()
    {
        m_obj = gameObject;
        m_LabelTime = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/LabelTime");
        m_LabelDesc = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/LabelDesc");
        m_ScrollView = MGUtility.GetCompt<ScrollExtend>(m_obj, "ScrollView");
    }

    void Clear()
    {
    }
    #endregion
}
