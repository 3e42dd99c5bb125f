/*
 * Shows the city chat feed in a scrolling table. Awake builds a fixed pool of CityShowMax item
 * views from the ChatInCityItem prefab. SetUI hides the whole pool, fills one view per entry of
 * the chat manager's city list, then scrolls so the newest lines show. SetHornUI shows a separate
 * horn label and hides it again from a delayed callback.
 */
using System.Collections.Generic;
using UnityEngine;
public class ChatInCity : MonoBehaviour
{
    public static ChatInCity Instance = null;
    private List<ChatInCityItem> m_ObjList = new List<ChatInCityItem>();
    private UITable m_Table;
    private GameObject m_Prefab;
    private GameObject m_goUIStretchX;
    private UIPanel m_svPanel;

    private void Awake()
    {
        Instance = this;
        m_Table = MGUtility.GetCompt<UITable>(gameObject, "ScrollView_Chat/UIStretchX/Table");
        m_goUIStretchX = MGUtility.GetObj(gameObject, "UIStretchX");
        m_svPanel = MGUtility.GetCompt<UIPanel>(gameObject, "ScrollView_Chat");
        m_Prefab = Resources.Load("ChatInCityItem") as GameObject;
        for (int i = 0; i < Single<CChatManager>.Instance.CityShowMax; ++i)
        {
            GameObject go = Instantiate(m_Prefab) as GameObject;
            MGUtility.Attach(m_Table.gameObject, go);
            go.SetActive(false);
            m_ObjList.Add(go.GetComponent<ChatInCityItem>());
        }
        m_Table.Reposition();
        m_lbHorn = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/lb_Horn");
    }

    private UILabel m_lbHorn;
    public void SetHornUI(string text)
    {
        m_lbHorn.text = text;
        m_lbHorn.gameObject.SetActive(true);
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(5, delegate(object[] par)
        {
            // The label may be destroyed before the delay fires, so the null check keeps the
            // callback from touching a dead object.
            if(m_lbHorn!=null)
            { m_lbHorn.gameObject.SetActive(false); }
        });
    }

    public void SetUI()
    {
        foreach (var item in m_ObjList)
        {
            item.gameObject.SetActive(false);
        }

        // Entries map to pool views by index, so the city list must not hold more than CityShowMax
        // entries.
        List<CChatInfo> DataList = Single<CChatManager>.Instance.m_CityChatList;
        for (int i = 0; i < DataList.Count; ++i)
        {
            m_ObjList[i].SetUI(DataList[i]);
            m_ObjList[i].gameObject.SetActive(true);
        }
        m_Table.Reposition();
        RefreshLayout();
    }

    void RefreshLayout()
    {
        m_Table.Reposition();
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(m_Table.transform);
        // Height is the table bounds' vertical extent, scaled by the stretch object's x scale.
        float h = Mathf.Abs(b.max.y) + Mathf.Abs(b.min.y);
        h *= m_goUIStretchX.transform.localScale.x;
        // The panel springs only when content is taller than the clip region, by the overflow: h
        // 400 in a 300-high region moves it up 100.
        if (h > m_svPanel.finalClipRegion.w)
        {
            Vector3 restraint = new Vector3(0, h - m_svPanel.finalClipRegion.w, 0);
            SpringPanel.Begin(m_svPanel.gameObject, restraint, 50f);
        }
    }
}
