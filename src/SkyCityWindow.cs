/*
 * Builds one grid cell per sky city entry in GameConfig, once in Awake, from the "EctypeItem"
 * resource. It shows a shared detail panel for whichever entry is clicked. m_ObjDic ties each
 * config key to its cell, so SetCellUI can redraw every cell from current config on enable and on
 * Refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkyCityWindow : BaseWindow
{
    public static SkyCityWindow Instance;

    GameObject m_btnClose;
    CommonEctypeInfo m_EctypeInfo;
    UIGrid m_grid;
    /// <summary>
    /// Filled once in Awake, so config keys added later get no cell.
    /// </summary>
    Dictionary<ushort, EctypeItem> m_ObjDic = new Dictionary<ushort, EctypeItem>();

    void Awake()
    {
        Instance = this;
        base.Awake(false);
        m_btnClose = MGUtility.GetObj(gameObject, "btn_Close");
        m_EctypeInfo = MGUtility.GetCompt<CommonEctypeInfo>(gameObject, "CommonEctypeInfo");
        m_grid = MGUtility.GetCompt<UIGrid>(gameObject, "UIStretchX/Grid");
        IConManager.Instance.ChangeSpt("return", ref m_btnClose);
        UIEventListener.Get(m_btnClose).onClick = OnBtnCloseClick;

        CreateCell();
    }
    void CreateCell()
    {
        GameObject Pre;
        Pre = Resources.Load("EctypeItem") as GameObject;
        // All cells share OnBtnItemClick, and each cell's own EctypeItem supplies the scene ID on
        // click.
        foreach (KeyValuePair<ushort, CSkyCityInfo> item in GameConfig.Instance.m_SkyCityDic)
        {
            GameObject cell = GameObject.Instantiate(Pre) as GameObject;
            MGUtility.Attach(m_grid.gameObject, cell);
            m_ObjDic.Add(item.Key, cell.GetComponent<EctypeItem>());
            UIEventListener.Get(cell).onClick = OnBtnItemClick;
        }
        m_grid.Reposition();
    }

    /// <summary>
    /// Each show hides the detail panel, so a reopened window starts with no entry selected.
    /// </summary>
    void OnEnable()
    {        
        HomeWindow.Instance.InitMaskUI(-1);
        m_EctypeInfo.gameObject.SetActive(false);
        SetCellUI();        
    }
    public void Refresh()
    {
        m_EctypeInfo.Refresh();
        SetCellUI();
    }

    void SetCellUI()
    {
        foreach (KeyValuePair<ushort, EctypeItem> item in m_ObjDic)
        {
            CSkyCityInfo info = GameConfig.Instance.GetSkyInfo(item.Key);
            if (info == null)
                continue;
            item.Value.SetSkyUI(info);
        }
        m_grid.Reposition();
    }

    void OnBtnCloseClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic((int)eMusic.eMusic_Cancel, false, MusicTag.button);
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.OpenActionLockRoot();
        }        
        gameObject.SetActive(false);
    }

    void OnBtnItemClick(GameObject go)
    {  
        LevelMusicManager.instance.PlayMusic((int)eMusic.eMusic_Button, false, MusicTag.button);  
        // The panel is shown before the lookup, so a scene ID with no info opens it with its
        // previous content.
        m_EctypeInfo.gameObject.SetActive(true);
        CSkyCityInfo info = GameConfig.Instance.GetSkyInfo(go.GetComponent<EctypeItem>().m_usSceneID);
        if (info == null)
            return;
        m_EctypeInfo.SetUI(info);             
    }

}
