/*
 * Holds a notice window with a text label and Ok and Cancel buttons. Awake finds these widgets and
 * assigns click handlers that have empty bodies. SetNoticeContent records the appoint type, and
 * only for CarryPet it copies the text into the notice label. The Ok and Cancel strings passed in
 * are not written to the button labels.
 */
using UnityEngine;

public class Templatenotice : BaseWindow    
{

    /// <summary>
    /// Assigned in Awake so that callers can reach the window that is open.
    /// </summary>
    public static Templatenotice Instance;		//唯一实例

    private UILabel m_labNotice;
    private UILabel m_labOK;
    private UILabel m_labCancel;


    private GameObject m_objOk;
    private GameObject m_objCancel;
    private GameObject m_obj;
   

    public AppointType appType;


    void Awake()
    {
        base.Awake(true);
        Instance = this;
        m_obj = base.gameObject;

        m_labCancel = MGUtility.GetCompt<UILabel>(m_obj, "Cancel/Label");
        m_labOK = MGUtility.GetCompt<UILabel>(m_obj, "Ok/Label");
        m_labNotice = MGUtility.GetCompt<UILabel>(m_obj, "NoticeLab");

        m_objOk = MGUtility.GetObj(m_obj, "Ok");
        m_objCancel = MGUtility.GetObj(m_obj, "Cancel");

        UIEventListener.Get(m_objOk).onClick = delegate(GameObject obj)
        {
        };

        UIEventListener.Get(m_objCancel).onClick = delegate(GameObject obj) 
        {
        };
    }

    public void SetNoticeContent(AppointType type,string text,string strOk,string strCancel)
    {
        appType = type;
        // For any type other than CarryPet, the notice label keeps its earlier text and only
        // appType changes.
        switch (type)
        {
            case AppointType.CarryPet:
                m_labNotice.text = text;
                break;
            default:
                break;

        }	
	}


	void Start () {
	
	}

    void Update()
    {
    
    }
}
