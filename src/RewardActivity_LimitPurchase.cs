/*
 * Shows the limited-purchase reward tab. Send asks the server for shop info when the cache in
 * RewardActivityAll is empty; otherwise it draws at once from that cache. SetUI hides every
 * existing cell, starts a countdown from the first entry, then reactivates or creates one cell per
 * entry keyed by usIndex, so cells are reused across openings. Update redraws the countdown each
 * frame while it runs, and RefreshUI updates the button and count of a single cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardActivity_LimitPurchase : RewardActivityBase
{
    private UILabel m_lbTime;
    private UIGrid m_Grid;
    private UIScrollView m_ScrollView;

    private GameObject m_Template;

    /// <summary>
    /// Holds the cells created so far, keyed by usIndex. Cells are hidden rather than removed so
    /// they can be reused.
    /// </summary>
    private Dictionary<ushort, GameObject> m_objDic = new Dictionary<ushort, GameObject>();

    private CCalculagraph m_surplusTime = null;
    /// <summary>
    /// 获取单例
    /// </summary>
    public static RewardActivity_LimitPurchase Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
        m_lbTime = MGUtility.GetCompt<UILabel>(this.gameObject, "StretchX/lb_Time");

        m_Grid = MGUtility.GetCompt<UIGrid>(this.gameObject,"Scroll View/UIStretchX/Grid");
        m_ScrollView = MGUtility.GetCompt<UIScrollView>(this.gameObject,"Scroll View");
        m_Template = Resources.Load("UI/Template/LimitBuyItem") as GameObject;
    }

    /// <summary>
    /// 发送请求
    /// </summary>
    /// <param name="type"></param>
    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        // An empty cache sends a request instead of drawing, so nothing is shown here until data
        // exists.
        if (Single<RewardActivityAll>.Instance.limitPurchaseBonusDic.Count == 0)
        {
            CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_TIMED_SHOPINFO);
            packet.SendMsgToServer(true, 10f, null);
        }
        else
        {
            SetUI();
        }
    }

    private void SetUI()
    {
        hideDic();
        SetTime();
        CreateCell();
    }
    /// <summary>
    /// 刷新界面购买和数量信息
    /// </summary>
    /// <param name="index"></param>
    public void RefreshUI(ushort index)
    {
        // An index with no created cell is ignored without any log.
        if (!m_objDic.ContainsKey(index))
        {
            return;
        }
        m_objDic[index].GetComponent<LimitPurchaseItem>().SetBtnAndCount();

    }
    /// <summary>
    /// 生成单项
    /// </summary>
    private void CreateCell()
    {
        foreach (var pair in Single<RewardActivityAll>.Instance.limitPurchaseBonusDic)
        {
            if (!m_objDic.ContainsKey(pair.Value.usIndex))
            {
                GameObject Go = Object.Instantiate(m_Template) as GameObject;
                Go.GetComponent<LimitPurchaseItem>().SetUI(pair.Value);
                Go.name = pair.Value.usIndex.ToString();
                MGUtility.Attach(m_Grid.gameObject, Go);
                m_objDic.Add(pair.Value.usIndex, Go);
            }
            else
            {
                m_objDic[pair.Value.usIndex].gameObject.SetActive(true);
                m_objDic[pair.Value.usIndex].GetComponent<LimitPurchaseItem>().SetUI(pair.Value);
            }
        }
        // Repositioning the grid and resetting the scroll view lays out the reactivated and new
        // cells and returns the list to its start position.
        m_Grid.repositionNow = true;
        m_ScrollView.ResetPosition();
    }
    /// <summary>
    /// 设置倒计时
    /// </summary>
    private void SetTime()
    {
        // Only the first entry is examined, because the break runs after the first pass whether or
        // not its start time is set. A zero start time on that entry therefore creates no new
        // countdown.
        foreach (var pair in Single<RewardActivityAll>.Instance.limitPurchaseBonusDic)
        {
            if (pair.Value.uiStartTime != 0)
            {
                uint uiStartTime = pair.Value.uiStartTime;
                byte btLastDay = pair.Value.btLastDay;
                m_surplusTime = new CCalculagraph(false);
                    System.DateTime dt = GameGlobal.ConvertDateTime(uiStartTime);
                    // The remaining seconds are the end time (start plus btLastDay days) minus
                    // now. For example, a start 3 days ago with btLastDay 5 gives about 2 days, or
                    // 172800 seconds.
                    float surplusTime = (float)(dt.AddDays(btLastDay) - GameGlobal.Now).TotalSeconds;
                    m_surplusTime.SetTime(surplusTime);
            }
            break;
        }

    }
    /// <summary>
    /// 隐藏对象
    /// </summary>
    private void hideDic()
    {
        foreach (var pair in m_objDic)
        {
            pair.Value.SetActive(false);
        }
    }

    void Update()
    {
        if (m_surplusTime == null)
        {
            return;
        }
        if (m_surplusTime.RUN)
        {
            if (m_surplusTime.Update())
            {
                //时间显示
                m_lbTime.text = m_surplusTime.FormatTimeDHMS();//配置的时间 + 倒计时的 时间
            }
        }
        else
        {
            // Once the countdown stops running, the label is cleared.
            m_lbTime.text = string.Empty;
        }
    }
    public void OnDestroy()
    {
        m_lbTime = null;
        m_Grid = null;
        m_ScrollView = null;
        m_Template = null;
        m_surplusTime = null;
        // Every created cell is destroyed before the map is emptied.
        foreach(var pair in m_objDic)
        {
            Object.Destroy(pair.Value.gameObject);
        }
        m_objDic.Clear();
    }
}
