/*
 * Shows the strong view panel and exposes the window through a static Instance, set in Awake and
 * cleared in OnDestroy. Each enable resets the home mask and refills the panel; closing hides the
 * window and refreshes the home player info.
 */
using UnityEngine;

public class BookWindow : BaseWindow {

    public GameObject CloseButton;

    public StrongViewPanel strongView;
    private GameObject m_TopTitle;
    public static BookWindow Instance
    {
        get;
        private set;
    }
    void Awake()
    {
        Instance = this;
        base.Awake(false);
        IConManager.Instance.ChangeSpt("return", ref CloseButton);
        UIEventListener.Get(CloseButton).onClick=OnCloseButtonEvent;
        // Find returns null if this path is missing, and reading gameObject then throws.
        m_TopTitle = transform.Find("Container/UIStretch/Backdrop/TopTitleBar/TopTitle").gameObject;
    }

    private void OnEnable()
    {
        HomeWindow.Instance.InitMaskUI(-1);
        strongView.gameObject.SetActive(true);
        strongView.SetInfo();
    }

    private void OnCloseButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        gameObject.SetActive(false);
        HomeWindow.Instance.RefreshPlayerInfo();
    }

    void ClearEvent()
    {
        UIEventListener.Get(CloseButton).onClick = null;
    }
    void OnDestroy()
    {
        ClearEvent();
        Instance = null;
    }

    public override void RefreshCount()
    {
        base.RefreshCount();
    }
}
