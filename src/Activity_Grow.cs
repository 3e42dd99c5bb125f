/*
 * Shows the growth fund: a buy button or a bought marker, plus one Activity_GrowItem cell per
 * GrowDic entry. Send requests fund data from the server when GrowDic is empty; otherwise SetUI
 * builds the cells once, reads price and purchase state from the first entry, and passes each
 * entry to its cell by key. Clicking buy starts an SDK payment only while the state is close.
 */
using UnityEngine;
using System.Collections.Generic;

public class Activity_Grow : RewardActivityBase
{
    /// <summary>
    /// Set to the most recently awakened instance.
    /// </summary>
    public static Activity_Grow Instance;

    /// <summary>
    /// Cells keyed by GrowDic key, filled once by CreateCell.
    /// </summary>
    Dictionary<ushort, Activity_GrowItem> m_ObjDic = new Dictionary<ushort, Activity_GrowItem>();

    private UIGrid m_Grid;
    private UIScrollView m_ScrollView;
    private UILabel m_lbPrice;
    private GameObject m_btnBuy;
    private GameObject m_goAlreadyBuy;
    private eGrowState m_State;
    private SPay m_PayInfo;
    private void Awake()
    {
        Instance = this;

        m_Grid = MGUtility.GetCompt<UIGrid>(gameObject, "Scroll View/UIStretch/Grid");
        m_Grid.onCustomSort = new System.Comparison<Transform>(new SortByGameObjName().Compare);
        m_ScrollView = MGUtility.GetCompt<UIScrollView>(gameObject, "Scroll View");
        m_lbPrice = MGUtility.GetCompt<UILabel>(gameObject, "UIStretch/btn_Buy/lb_Price");
        m_btnBuy = MGUtility.GetObj(gameObject, "UIStretch/btn_Buy");
        m_goAlreadyBuy = MGUtility.GetObj(gameObject, "UIStretch/sp_AlreadyBuy");
        IConManager.Instance.ChangeSpt("ygm", ref m_goAlreadyBuy);
        UIEventListener.Get(m_btnBuy).onClick = OnBtnClick;
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if (Single<RewardActivityAll>.Instance.GrowDic.Count == 0)
        {
            CMsgPacket request = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_GROWTHFUND_INFO);
            request.SendMsgToServer(true, 10f, null);
        }
        else
        {
            SetUI();
        }
    }
 
    private void SetUI()
    {
        m_ScrollView.ResetPosition();
        CreateCell();
        bool first = true;
        // Only the first entry decides price and state. close means not bought, so the buy button
        // shows only then and the bought marker shows otherwise.
        foreach (var pair in Single<RewardActivityAll>.Instance.GrowDic)
        {
            if (first)
            {
                first = false;
                SPay pay = Single<GameConfig>.Instance.GetPayInfo(pair.Value.btCommPayLevel);
                m_PayInfo = pay;
                m_lbPrice.text = pay.title;
                uint have = 0; uint need = 0;
                m_State = Single<ActivityUtility>.Instance.GetGrowState(pair.Value, ref have, ref need);
                m_goAlreadyBuy.SetActive(m_State != eGrowState.close);
                m_btnBuy.SetActive(m_State == eGrowState.close);
            }
            // GrowDic keys must match those present when CreateCell first ran, because cells are
            // never recreated.
            m_ObjDic[pair.Key].SetUI(pair.Value);
        }
        m_Grid.Reposition();
    }

    private void CreateCell()
    {
        // Builds cells only on the first call; later calls reuse them.
        if (m_ObjDic.Count > 0)
        {
            return;
        }
        GameObject GrowActivity = Resources.Load("Activity/Activity_GrowItem") as GameObject;
        foreach (var pair in Single<RewardActivityAll>.Instance.GrowDic)
        {
            GameObject go = Instantiate(GrowActivity) as GameObject;
            MGUtility.Attach(m_Grid.gameObject, go);
            m_ObjDic.Add(pair.Key, go.GetComponent<Activity_GrowItem>());
        }
    }

    private void OnBtnClick(GameObject go)
    {
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // MoneyCost is divided by 100 in integer arithmetic; for example, 600 gives 6.
        int money = (int)m_PayInfo.MoneyCost / 100;
        // Pays only while the fund is not bought and the pay level is non-zero.
        if (!(m_State == eGrowState.close)||!(m_PayInfo.btPayLevel != 0))
        {
            return;
        }
        GameMain.GetSDKManager().doPay(m_PayInfo.ID, money, true, 0);
    }
}
