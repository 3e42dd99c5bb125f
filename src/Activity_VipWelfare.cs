/*
 * Panel for VIP welfare bundles with one row per entry. Send requests the bundle info when none is
 * stored; otherwise SetUI resets the scroll, builds rows once from the VipWelfareItem prefab,
 * refreshes each row and repositions the grid with a name-based sort. Rows live in m_ObjDic under
 * the same keys as the data dictionary and are destroyed with the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class Activity_VipWelfare : RewardActivityBase
{
	private UILabel m_lbEndTime;

    private UILabel m_lbDes;

    private UIGrid m_Grid;

    private UIScrollView m_ScrollView;

    /// <summary>
    /// One row per data key, filled by CreateCell.
    /// </summary>
    private Dictionary<ushort, Activity_VipWelfareItem> m_ObjDic = new Dictionary<ushort,Activity_VipWelfareItem>();

    private void Awake()
    {
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_Des");
        m_lbEndTime = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_EndTime");
        
        m_Grid = MGUtility.GetCompt<UIGrid>(gameObject, "Scroll View/UIStretch/Grid");
        // Rows sort through SortByGameObjName, which receives the names each row gives itself in
        // its own SetUI.
        m_Grid.onCustomSort = new System.Comparison<Transform>(new SortByGameObjName().Compare);
        
        m_ScrollView = MGUtility.GetCompt<UIScrollView>(gameObject, "Scroll View");
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if(Single<RewardActivityAll>.Instance.VipWelfareDic.Count == 0)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_VIPBAG_INFO);
            msg.SendMsgToServer(true, 10f);
        }
        else
        {
            SetUI();
        }
    }

    private void CreateCell()
    {
        // Rows are built only when none exist, so later calls reuse them.
        if (m_ObjDic.Count != 0)
            return;
        GameObject obj = Resources.Load("Activity/VipWelfareItem") as GameObject;
        foreach (var item in Single<RewardActivityAll>.Instance.VipWelfareDic)
        {
            GameObject o = Instantiate(obj) as GameObject;
            MGUtility.Attach(m_Grid.gameObject, o);
            m_ObjDic.Add(item.Key, o.GetComponent<Activity_VipWelfareItem>());
        }
    }

	public void SetUI()
    {
        m_ScrollView.ResetPosition();
        CreateCell();
        foreach (var item in Single<RewardActivityAll>.Instance.VipWelfareDic)
        {
            m_ObjDic[item.Key].SetUI(item.Value);
            // Rewritten for each entry, so the last entry's start time plus 7 days per week count
            // remains; btWeek 2 adds 14 days.
            m_lbEndTime.text = GameGlobal.ConvertDateTime(item.Value.uiStartTime).AddDays(7 * item.Value.btWeek).ToString("yyyy-MM-dd HH:mm:ss");
        }
        // Runs after every row has renamed itself, so the sort sees the final names.
        m_Grid.Reposition();
    }

    private void OnDestroy()
    {
        foreach (var item in m_ObjDic)
        {
            Destroy(item.Value.gameObject);
        }
        m_ObjDic.Clear();
        m_ObjDic = null;
    }
}
