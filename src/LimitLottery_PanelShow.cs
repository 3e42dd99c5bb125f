/*
 * Lists the items the limited lottery can award in a scrolling grid, with one icon per configured
 * item id. m_ShowDic caches cells by item id: SetUI first hides every cached cell, then
 * CreateShowCell re-initialises and shows a cell for each id in the configured list, creating any
 * that are missing. The grid orders cells with a custom comparison on object names, which are set
 * to each item's quality.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimitLottery_PanelShow : MonoBehaviour
{
    /// <summary>
    /// Cells keyed by item id, kept across openings so each id is instantiated at most once.
    /// </summary>
    private Dictionary<ushort, GameObject> m_ShowDic = new Dictionary<ushort, GameObject>();
    private Dictionary<ushort, ushort> tempShowDic = new Dictionary<ushort, ushort>();

    private UIScrollView m_svShow;
    private UIGrid m_gridShow;
    private GameObject m_TemplateShow;

    private GameObject m_btnCloseShow;
    #region [MonoBehaviour]
    private void Awake()
    {
        m_btnCloseShow = MGUtility.GetObj(gameObject, "UIStretch/btn_Close");

        m_svShow = MGUtility.GetCompt<UIScrollView>(gameObject, "ScrollView_Show");
        m_gridShow = MGUtility.GetCompt<UIGrid>(gameObject, "ScrollView_Show/Stretch/Grid_Show");
        UIEventListener.Get(m_btnCloseShow).onClick = OnBtnCloseShowClick;
        // Grid order comes from SortByGameObjNameReverse.Compare on the cell transforms, whose
        // names CreateShowCell sets to item quality.
        m_gridShow.onCustomSort = new System.Comparison<Transform>(new SortByGameObjNameReverse().Compare);
        m_TemplateShow = Resources.Load("AwardIcon") as GameObject;
    }

    public void SetUI()
    {
        // Hiding first means an id dropped from the configured list keeps its cached cell, but the
        // cell stays hidden.
        HideCell();
        CreateShowCell();
    }

    void OnBtnCloseShowClick(GameObject go)
    {
        gameObject.SetActive(false);
    }
    #endregion [MonoBehaviour]

    private void CreateShowCell()
    {
        GameObject NewCell = null;
        foreach (ushort key in Single<GameConfig>.Instance.m_LimitLotteryShowItemList)
        {
            CItem item = Single<GameConfig>.Instance.GetItemInfo(key);
            // Ids without item info get no cell.
            if (item == null) continue;
            if (m_ShowDic.ContainsKey(key))
            {
                m_ShowDic[key].GetComponent<AwardIcon>().InitICon(item, false, false, 0);
                m_ShowDic[key].SetActive(true);
            }
            else
            {
                NewCell = Instantiate(m_TemplateShow) as GameObject;
                NewCell.GetComponent<AwardIcon>().InitICon(item, false, false, 0);
                // The name carries the quality number for the grid's name-based sort, so cells of
                // equal quality share a name.
                NewCell.name = item.btTmpQuality.ToString();
                // UIDragScrollView lets a drag that starts on an icon scroll the view.
                NewCell.AddComponent<UIDragScrollView>();
                MGUtility.Attach(m_gridShow.gameObject, NewCell);
                m_ShowDic.Add(key, NewCell);
            }
        }
        // The grid repositions after the cells change, and the scroll view returns to its start.
        m_gridShow.repositionNow = true;
        m_svShow.ResetPosition();
    }

    private void HideCell()
    {
        foreach (KeyValuePair<ushort, GameObject> var in m_ShowDic)
        {
            var.Value.SetActive(false);
        }
    }
    private void OnDestroy()
    {
        UIEventListener.Get(m_btnCloseShow).onClick = null;
        m_TemplateShow = null;
        foreach (KeyValuePair<ushort, GameObject> var in m_ShowDic)
            GameObject.DestroyImmediate(var.Value);
        m_ShowDic.Clear();
    }
}
