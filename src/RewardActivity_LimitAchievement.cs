/*
 * Runs the time-limited achievement panel. Awake locates its labels, grid and scroll view by child
 * path and loads the shared "rewardItem" row template. Send requests shop data from the server
 * while the shared limitAchievementDic is empty, and otherwise calls SetUI. SetUI hides the cached
 * rows, sets the countdown and date labels from the first entry, then creates or reuses one row
 * per usIndex. Each row's name comes from GetOrder, which the grid's name comparer sorts on.
 * Update ticks the countdown into the remaining-time label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class RewardActivity_LimitAchievement : RewardActivityBase
{
    UILabel m_lbRemainTime;
    UILabel m_lbDuringTime;
    UILabel m_lbDes;
    UIGrid m_Grid;
    UIScrollView m_ScrollView;
    GameObject m_Template;

    CCalculagraph m_surplusTime = null;
    /// <summary>
    /// Rows are cached by usIndex for the component's lifetime and reused by each SetUI.
    /// </summary>
    Dictionary<ushort, GameObject> m_objDic = new Dictionary<ushort, GameObject>();
    public static RewardActivity_LimitAchievement Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = this;
        m_lbRemainTime = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_RemainTime");
        m_lbDuringTime = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_DuringTime");
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_Des");
        m_Grid = MGUtility.GetCompt<UIGrid>(gameObject, "Scroll View/UIStretchX/Grid");
        m_ScrollView = MGUtility.GetCompt<UIScrollView>(gameObject, "Scroll View");
        m_Template = Resources.Load("rewardItem") as GameObject;
        m_Grid.onCustomSort = new Comparison<Transform>(new SortByGameObjName().Compare);
    }

    public override void Send(eRewardActivityType type)
    {
        // Unlike the other panels, this override does not check isOnce. Every Send either requests
        // data or rebuilds the rows.
        base.Send(type);
        {
            if (Single<RewardActivityAll>.Instance.limitAchievementDic.Count == 0)
            {
                CMsgPacket ptk = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_TIMED_SHOPINFO);
                ptk.SendMsgToServer();
            }
            else
            {
                SetUI();
            }
        }
    }

    public void SetUI()
    {
        hideDic();
        // The order is hide, then time, then cells. Hiding first means rows missing from the
        // current data stay inactive, while CreateCell reactivates only the listed ones.
        SetTime();
        CreateCell();
    }

    private void CreateCell()
    {
        foreach (var item in Single<RewardActivityAll>.Instance.limitAchievementDic)
        {
            if (!m_objDic.ContainsKey(item.Value.usIndex))
            {
                GameObject goItem = UnityEngine.Object.Instantiate(m_Template) as GameObject;
                // The row is initialized before naming, because GetOrder reads the m_State that
                // InitRewardItem leaves on the row.
                goItem.GetComponent<RewardItem>().InitRewardItem(item.Value);
                goItem.name = GetOrder(goItem.GetComponent<RewardItem>().m_State, item.Value.btOrder);
                // Rows are parented to the grid through MGUtility.Attach instead of direct
                // transform assignment.
                MGUtility.Attach(m_Grid.gameObject, goItem);
                m_objDic.Add(item.Value.usIndex, goItem);
            }
            else
            {
                m_objDic[item.Value.usIndex].gameObject.SetActive(true);
                m_objDic[item.Value.usIndex].GetComponent<RewardItem>().InitRewardItem(item.Value);
                m_objDic[item.Value.usIndex].name = GetOrder(m_objDic[item.Value.usIndex].GetComponent<RewardItem>().m_State, item.Value.btOrder);
            }
        }
        // repositionNow defers the grid layout, while the scroll view is reset right away.
        m_Grid.repositionNow = true;
        m_ScrollView.ResetPosition();
    }

    private string GetOrder(eActivityButtonState state, ushort Order)
    {
        // The name encodes the button state as an offset: for order 5, canGet gives "5", need
        // gives "1005" and get gives "10005". Any other state falls back to the plain order. The
        // addition is done in int, so a ushort order cannot overflow.
        switch (state)
        {
            case eActivityButtonState.canGet:
                return Order.ToString();
            case eActivityButtonState.get:
                return (Order + 10000).ToString();
            case eActivityButtonState.need:
                return (Order + 1000).ToString();
        }
        return Order.ToString();
    }
    private void SetTime()
    {
        foreach (var item in Single<RewardActivityAll>.Instance.limitAchievementDic)
        {
            // A zero start time skips the countdown setup, leaving m_surplusTime as it was. The
            // timer is passed by ref so the helper can assign the field.
            if (item.Value.uiStartTime != 0)
            {
                MGUtility.SetCountdown(item.Value.uiStartTime, item.Value.btLastDay, ref m_surplusTime);
            }
            m_lbDes.text = item.Value.strActivityInfo;
            uint time = item.Value.uiStartTime;
            byte btLastDay = item.Value.btLastDay;
            DateTime dateFormat = GameGlobal.ConvertDateTime(time);
            // The end date is the start plus btLastDay days. For example, a start on day D with
            // btLastDay 7 shows D to D+7, both in the localized "20055" format.
            m_lbDuringTime.text = string.Format(Language.Get("20054"), dateFormat.ToString(Language.Get("20055")), dateFormat.AddDays(btLastDay).ToString(Language.Get("20055")));
            // Only the first enumerated entry sets the time and description. An empty dictionary
            // leaves all three labels unchanged.
            return;
        }
    }
    private void hideDic()
    {
        foreach (var item in m_objDic)
        {
            item.Value.SetActive(false);
        }
    }
    void Update()
    {
        // No timer exists until SetTime has seen a nonzero start time.
        if (m_surplusTime == null)
        {
            return;
        }
        if (m_surplusTime.RUN)
        {
            // The label is rewritten only on frames where Update returns true, and it is cleared
            // once the timer stops running.
            if (m_surplusTime.Update())
            {
                m_lbRemainTime.text = m_surplusTime.FormatTimeDHMS();
            }
        }
        else
        {
            m_lbRemainTime.text = string.Empty;
        }
    }

    void OnDestroy()
    {
        m_lbRemainTime = null;
        m_Grid = null;
        m_ScrollView = null;
        m_Template = null;
        m_surplusTime = null;
        // Rows are destroyed and the cache emptied, but the dictionary itself is kept.
        foreach (var item in m_objDic)
        {
            UnityEngine.Object.Destroy(item.Value.gameObject);
        }
        m_objDic.Clear();
    }
}
