/*
 * Builds the server-selection window from LoginWindow's area list. A right grid holds every
 * server, stored by index in serverGo and paged in groups of ten. A left column holds the
 * last-used server and recommended servers. recommendGo collects the right-hand items shown on the
 * recommended page. loadAreaList must run before the other steps because the paging and
 * recommended views only switch on items it created.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AreaWindow : MonoBehaviour
{
    public UIGrid leftGrid;
    public UIGrid rightGrid;

    private GameObject areaItem;
    private GameObject areaSelect;
	public List<GameObject> recommendGo;
    public Dictionary<byte, GameObject> serverGo;

    public static AreaWindow Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
		// Both the right-grid and left-column items are created from the same "AreaItem" prefab.
		this.areaItem = Resources.Load("AreaItem") as GameObject;
		this.areaSelect = Resources.Load("AreaItem") as GameObject;
        recommendGo = new List<GameObject>();
		serverGo = new Dictionary<byte, GameObject>();
    }

    void Start()
    {
        ShowSever();
    }

    void OnEnable()
    {
        this.leftGrid.gameObject.SetActive(true);
        this.rightGrid.gameObject.SetActive(true);
    }


    public void ShowSever()
    {
        this.leftGrid.gameObject.SetActive(true);
        this.rightGrid.gameObject.SetActive(true);

        // Order matters: the lists must exist before the recommended page can switch them on.
        loadAreaList();
        loadLeftLayer();
        showRecommendList();
    }

    void OnDisable()
    {
        this.leftGrid.gameObject.SetActive(false);
        this.rightGrid.gameObject.SetActive(false);

    }

    /// <summary>
    /// 显示右边对应编号的数据条目
    /// </summary>
    public void showRightItem(byte index)
    {
        hideList();
           
	    // 255 selects the recommended page instead of a numbered page.
	    if(index == 255)
	    {		
		    showRecommendList();
	    }
        else
        {
            // Page n covers keys n*10 to n*10+9; for example, page 2 shows keys 20 to 29. Keys
            // with no item are skipped.
            for (int i = index*10; i < (index +1) *10; i++)
            {
                if (!serverGo.ContainsKey((byte)i))
                    continue;

                serverGo[(byte)i].SetActive(true);
            }
			rightGrid.Reposition ();
        }
    }
    
    /// <summary>
    /// 显示推荐区，置顶数据
    /// </summary>
    private void showRecommendList()
    {
		for (int i = 0; i < this.recommendGo.Count; i++)
         {
            recommendGo[i].gameObject.SetActive(true);
         }

		rightGrid.Reposition();
    }

    /// <summary>
    /// 隐藏右边条目列表
    /// </summary>
    private void hideList()
    {
	    // GetComponentsInChildren without includeInactive returns only active items, which is
	    // enough because inactive ones are already hidden.
	    AreaItem[] wItem = this.rightGrid.GetComponentsInChildren<AreaItem>();
	    for(int i = 0; i < wItem.Length; i++)
	    {
			wItem[i].gameObject.SetActive(false);
	    }
    }

    /// <summary>
    /// 加载左边显示数据
    /// </summary>
    private void loadLeftLayer()
    {
        List<CAreaServer> list = LoginWindow.Instance.m_areaList;

		// Adds one left entry for the saved area, matched by the first '|' field against server
		// names. If several names match, the last one wins. If none match, the entry stays
		// unfilled.
		if (PlayerPrefs.HasKey(GameGlobal.AreaKey))
		{
            Debug.Log("显示最近登入 ！！！");
            GameObject set = NGUITools.AddChild(this.leftGrid.gameObject, this.areaSelect);

            string m_area_data = PlayerPrefs.GetString(GameGlobal.AreaKey);
			string[] str = m_area_data.Split('|');
			string name = str[0];
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].name == name)
                {
                    set.GetComponent<AreaItem>().setAreaItemInfo(list[i]);
                }
            }
		}
        // Sets a flag so the grid lays itself out on its next update, not immediately.
        this.leftGrid.repositionNow = true;
    }

    /// <summary>
    /// 加载完整的服务器列表
    /// </summary>
    private void loadAreaList()
    {
        if (LoginWindow.Instance != null)
		{
			List<CAreaServer> list = LoginWindow.Instance.m_areaList;
            // serverGo is keyed by the index cast to a byte, so indices past 255 reuse earlier
            // keys and are skipped.
            for (int i = 0; i < list.Count; ++i)
			{
                // A missing config shows an error message and stops the load, keeping the items
                // already added.
                CConfig config = Single<FenleVexConfig>.Instance.GetCurConfig();
                if (config == null)
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                    MessageWindow.Instance.PopupMessage(Language.Get("READ_CHANNEL_ERROR"));
                    return;
                }
            
                // Keys already present are skipped, so calling ShowSever again adds no duplicate
                // right-hand items.
                if (serverGo.ContainsKey((byte)i)) 
                    continue;

                // An AUDIT server is listed only when its version equals the config's
                // m_iInnerCopy. It starts hidden, joins the recommended page, and the return after
                // it ends the whole load, so later servers are not added. Non-matching AUDIT
                // servers are skipped.
                if (list[i].areaState == CAreaServer.eAreaState.AUDIT)
                {
                    if ((long)list[i].verson == config.m_iInnerCopy)
                    {
                        GameObject radio = NGUITools.AddChild(this.rightGrid.gameObject, this.areaItem);
                        radio.GetComponent<AreaItem>().setAreaItemInfo(list[i]);
                        radio.gameObject.SetActive(false);
                        recommendGo.Add(radio);
                        this.serverGo.Add((byte)i, radio);
                        this.rightGrid.Reposition();
                        this.leftGrid.Reposition();

                        return;
                    }
                    continue;
                }
                GameObject go = NGUITools.AddChild(this.rightGrid.gameObject, this.areaItem);
                go.GetComponent<AreaItem>().setAreaItemInfo(list[i]);
           
				// A nonzero recommend value also adds a left-column entry and puts the right-hand
				// item on the recommended page.
				if(list[i].recommend != 0)
				{
                    // The selected server is left out of the left column; its right-hand item is
                    // still kept in serverGo and on the recommended page.
                    if (LoginWindow.Instance.m_selectArea == null || list[i] != LoginWindow.Instance.m_selectArea)
                    {
					    GameObject set = NGUITools.AddChild(this.leftGrid.gameObject, this.areaSelect);
					    set.GetComponent<AreaItem>().setAreaItemInfo(list[i]);
                    }
					recommendGo.Add(go);
				}
                this.serverGo.Add((byte)i, go);
                this.rightGrid.Reposition();
                this.leftGrid.Reposition();
            }
                this.rightGrid.Reposition();
                this.leftGrid.Reposition();
         }   
    }

    void OnDestroy()
    {
        this.areaItem = null;
        this.areaSelect = null;
		// Clears the static handle so nothing reaches a destroyed window through Instance.
		Instance = null;
    }


}
