/*
 * Displays one welfare entry. Awake caches its widgets and wires the item button. Set fills the
 * title, description and icon from a Welfare object, then Refresh decides whether the button or
 * the SpriteGet sprite is visible. Clicking the button plays a sound and calls the Welfare's
 * SendMsg.
 */
using UnityEngine;

public class TemplateWelfare : MonoBehaviour
{
    private Welfare m_welfare;

    private GameObject m_obj;
    private GameObject m_BtnItem;

    private UISprite m_SpriteGet;
    private UISprite m_Icon;
    
    private UILabel m_LabelTitle;
    private UILabel m_LabelDesc;
    void Awake()
    {
        Init();
    }
    void Start()
    {
    }
    void OnEnable()
    {

    }
    void OnDestroy()
    {
        Clear();
    }
    void onClickBtnItem(GameObject go)
    {     
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        m_welfare.SendMsg();
       
    }
    internal void Set(Welfare welfare)
    {
        // A null welfare logs an error and leaves the row unchanged. Refresh and the button both
        // read m_welfare, so they depend on an earlier successful Set.
        if (welfare == null)
        {
            Debug.LogError("welfare is none");
            return;
        }
        m_welfare = welfare;

        m_LabelTitle.text = StringX.GetStringX(m_welfare.Title);
        m_LabelDesc.text = StringX.GetStringX(m_welfare.Content);
        m_Icon.atlas = IConManager.Instance.UIAtlas;
        m_Icon.spriteName = m_welfare.Icon;
        Refresh();
    }
    public void Refresh()
    {
        // When IsGet is false, SpriteGet always shows and the button hides. When IsGet is true,
        // SpriteGet hides and the button shows only while IsFirst also holds, so both can end up
        // hidden.
        if (m_welfare.IsGet())
        {
            m_SpriteGet.gameObject.SetActive(false);
            m_BtnItem.gameObject.SetActive(m_welfare.IsFirst());
        }
        else
        {
            m_BtnItem.gameObject.SetActive(false);
            m_SpriteGet.gameObject.SetActive(true);
        }
        
    }   
    void Init()
    {
        m_obj = gameObject;
        m_BtnItem = MGUtility.GetObj(m_obj, "MainWidget/BtnItem");
        
        m_LabelTitle = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/_Sprite/LabelTitle");
        m_LabelDesc = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/LabelDesc");
        m_SpriteGet = MGUtility.GetCompt<UISprite>(m_obj, "MainWidget/SpriteGet");
        m_Icon = MGUtility.GetCompt<UISprite>(m_obj, "MainWidget/Icon");

        // The sprite is passed by ref, so ChangeSpt may replace the cached reference before the
        // button listener is wired.
        IConManager.Instance.ChangeSpt("ChesButton", ref m_SpriteGet);
        UIEventListener.Get(m_BtnItem).onClick = onClickBtnItem;
        
    }
    void Clear()
    {
        UIEventListener.Remove(m_BtnItem);
        m_BtnItem = null;
    }
}
