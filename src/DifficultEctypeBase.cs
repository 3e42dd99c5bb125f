/*
 * Base window for difficult-ectype panels. Awake stores the window in the static Instance,
 * instantiates the DifficultEctypeInfo prefab from Resources as a child, and wires the close
 * button. Init and Refresh forward to that child, so they rely on Awake having run first.
 */
using UnityEngine;

public abstract class DifficultEctypeBase : BaseWindow
{
    public static DifficultEctypeBase Instance;

    protected GameObject m_btnClose;
    protected DifficultEctypeInfo m_EctypeInfo;

    void Awake()
    {
        // Holds whichever window woke most recently.
        Instance = this;
        base.Awake(false);
        m_btnClose = MGUtility.GetObj(gameObject, "btn_Close");
        m_EctypeInfo = (Instantiate(Resources.Load("DifficultEctypeInfo")) as GameObject).GetComponent<DifficultEctypeInfo>();
        MGUtility.Attach(gameObject, m_EctypeInfo.gameObject);
        IConManager.Instance.ChangeSpt("return", ref m_btnClose);
        UIEventListener.Get(m_btnClose).onClick = OnBtnCloseClick;   
    }

    public virtual void Init(SDifficultEctypeInfo info)
    {
        m_EctypeInfo.SetUI(info);
    }

    void OnBtnCloseClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(1,false,MusicTag.button);
        // Closing only deactivates the window, so it and its child stay alive for reuse.
        gameObject.SetActive(false);
    }

    public virtual void Refresh()
    {
        m_EctypeInfo.Refresh();
    }
}
