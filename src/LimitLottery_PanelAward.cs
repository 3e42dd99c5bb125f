/*
 * Shows the result of a lottery draw. A box and light effect plays for one second, then the reward
 * cells are revealed one at a time, each with a short scale-up tween, until count cells have
 * appeared; after that the buttons for drawing again are shown. Awake creates a pool of ten cells
 * from a template, and every SetUI call reuses them. m_GetAwardIndex is shared by
 * ShowPanelAwardCell and the tween finish callback: the callback advances it and chains the next
 * reveal. Reward data comes by index from LimitLotteryWindow.GetRewardData, and any change in
 * lottery points is reported once the last cell appears.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimitLottery_PanelAward : MonoBehaviour
{
    /// <summary>
    /// Pooled reward cells; the list index matches the reward slot passed to GetRewardData.
    /// </summary>
    private List<GameObject> m_PanelAwardList = new List<GameObject>();

    private UIGrid m_gridPanelAward;
    private UILabel m_lbPanelAwardDiamond;
    private UILabel m_lbPanelAwardGold;
    private GameObject m_btnPanelAwardOne;
    private GameObject m_btnPanelAwardTen;
    private GameObject m_goPanelAwardBtn;
    private GameObject m_btnClosePanelAward;
    private GameObject m_effectBox;
    private GameObject m_effectLight;
    
    /// <summary>
    /// Index of the next cell to reveal; SetUI resets it to 0 and the tween finish callback
    /// advances it.
    /// </summary>
    int m_GetAwardIndex = 0;

    private GameObject m_TemplateGetAward;
    #region [MonoBehaviour]
    private void Awake()
    {
        // The template must be loaded before CreatePanelAwardCell instantiates it.
        m_TemplateGetAward = Resources.Load("UI/Template/LimitLotteryGetAwardItem") as GameObject;
        m_gridPanelAward = MGUtility.GetCompt<UIGrid>(gameObject, "Stretch/Grid_Award");
        m_lbPanelAwardDiamond = MGUtility.GetCompt<UILabel>(gameObject, "Stretch/Btn/lb_Diamond");
        m_lbPanelAwardGold = MGUtility.GetCompt<UILabel>(gameObject, "Stretch/Btn/lb_Gold");
        m_btnPanelAwardOne = MGUtility.GetObj(gameObject, "Stretch/Btn/btn_One");
        m_btnPanelAwardTen = MGUtility.GetObj(gameObject, "Stretch/Btn/btn_Ten");
        m_goPanelAwardBtn = MGUtility.GetObj(gameObject, "Stretch/Btn");
        m_btnClosePanelAward = MGUtility.GetObj(gameObject, "Stretch/Btn/btn_Close");
        m_effectBox = MGUtility.GetObj(gameObject, "Stretch/effect_Box");
        m_effectLight = MGUtility.GetObj(gameObject, "Stretch/effect_Light");
        CreatePanelAwardCell();
        UIEventListener.Get(m_btnPanelAwardOne).onClick = OnBtnOneClick;
        UIEventListener.Get(m_btnPanelAwardTen).onClick = OnBtnTenClick;
        UIEventListener.Get(m_btnClosePanelAward).onClick = OnBtnClosePanelAwardClick;
    }

    /// <summary>
    /// Number of rewards to reveal; the chain stops when the index reaches this value.
    /// </summary>
    int m_Count = 0;
    public void SetUI(int count)
    {
        m_Count = count;
        m_lbPanelAwardDiamond.text = Single<CAccountData>.Instance.m_LimitLotteryInfo.uiTenPrice.ToString();
        m_lbPanelAwardGold.text = Single<CAccountData>.Instance.m_LimitLotteryInfo.uiOnePrice.ToString();
        // The buttons stay hidden during the reveal so a new draw cannot start mid-sequence.
        m_goPanelAwardBtn.SetActive(false);
        HidePanelAwardCell();
        gameObject.SetActive(true);
        // A single reward uses the TopLeft pivot; any other count centres the grid.
        m_gridPanelAward.pivot = m_Count == 1 ? UIWidget.Pivot.TopLeft : UIWidget.Pivot.Center;
        m_gridPanelAward.repositionNow = true;
        m_GetAwardIndex = 0;
        m_effectLight.SetActive(true);
        m_effectBox.SetActive(true);
        // After one second, OnEffectFinishCallBack hides both effects and reveals the first cell.
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(1.0f, OnEffectFinishCallBack, 1, false);
    }

    private void OnEffectFinishCallBack(params object[] goArray)
    {
        m_effectLight.SetActive(false);
        m_effectBox.SetActive(false);
        ShowPanelAwardCell();
    }

    private void CreatePanelAwardCell()
    {
        // The pool has ten cells, which matches the largest draw the buttons request.
        for (int i = 0; i < 10; i++)
        {
            GameObject go = Instantiate(m_TemplateGetAward) as GameObject;
            MGUtility.Attach(m_gridPanelAward.gameObject, go);
            m_PanelAwardList.Add(go);
            go.SetActive(false);
        }
    }

    private void ShowPanelAwardCell()
    {
        TweenScale awardScaleTween = m_PanelAwardList[m_GetAwardIndex].GetComponent<TweenScale>();
        if (awardScaleTween != null)
        {
            awardScaleTween.enabled = true;
            // Resetting the factor and the starting scale makes a reused cell replay from 0.3
            // instead of appearing at full size.
            awardScaleTween.tweenFactor = 0f;
            awardScaleTween.from = Vector3.one * 0.3f;
            awardScaleTween.to = Vector3.one;
            awardScaleTween.method = UITweener.Method.Linear;
            awardScaleTween.duration = 0.1f;
            awardScaleTween.eventReceiver = gameObject;
            // When the tween finishes, it sends this method name to this gameObject, and that
            // callback drives the next reveal.
            awardScaleTween.callWhenFinished = "OnShowAwardEffectsFinished";
            m_PanelAwardList[m_GetAwardIndex].transform.localScale = Vector3.one * 0.3f;
            m_PanelAwardList[m_GetAwardIndex].SetActive(true);
            // The reward for this slot supplies both the item id and the count shown on the cell.
            m_PanelAwardList[m_GetAwardIndex].GetComponent<LimitLotteryGetAwardItem>().SetUI(LimitLotteryWindow.Instance.GetRewardData((ushort)m_GetAwardIndex).usItemId,
                LimitLotteryWindow.Instance.GetRewardData((ushort)m_GetAwardIndex).usCount);
        }
    }

    private void OnShowAwardEffectsFinished(TweenScale comp)
    {
        // For a count of 10, this runs ten times, so the reveal takes about one second after the
        // one-second effect.
        m_GetAwardIndex++;
        comp.enabled = false;
        // Disabling and rewinding the tween leaves the cell at full scale and ready for the next
        // draw.
        comp.tweenFactor = 0;
        if (m_GetAwardIndex != m_Count)
        {
            ShowPanelAwardCell();
        }
        else
        {
            m_goPanelAwardBtn.SetActive(true);
            // The gain is shown as the difference: points of 40 before and 55 after pop up 15.
            if (Single<CAccountData>.Instance.m_uiLotteryPoint != Single<CAccountData>.Instance.m_uiBeforeLotteryPoint)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                    MessageWindow.Instance.PopupMessage(string.Format(Language.Get("20187"), Single<CAccountData>.Instance.m_uiLotteryPoint - Single<CAccountData>.Instance.m_uiBeforeLotteryPoint));
            }
        }
    }

    private void HidePanelAwardCell()
    {
        foreach (GameObject var in m_PanelAwardList)
            var.SetActive(false);
    }
    void OnBtnClosePanelAwardClick(GameObject go)
    {
        gameObject.SetActive(false);
        // Closing this panel hands the display back to the window's main UI.
        LimitLotteryWindow.Instance.SetUIActive(true);
    }

    private void OnBtnOneClick(GameObject go)
    {
        // Clears the window's temporary award data before the next draw request.
        LimitLotteryWindow.Instance.ClearTempAwardDic();
        if (LimitLotteryWindow.Instance.m_bFree)
            LimitLotteryWindow.Instance.OnLotteryClick(1);
        else
            LimitLotteryWindow.Instance.OnLotteryClick(1);
    }

    private void OnBtnTenClick(GameObject go)
    {
        LimitLotteryWindow.Instance.OnLotteryClick(10);
    }
    #endregion [MonoBehaviour]

    private void OnDestroy()
    {
        UIEventListener.Get(m_btnPanelAwardOne).onClick = null;
        UIEventListener.Get(m_btnPanelAwardTen).onClick = null;
        UIEventListener.Get(m_btnClosePanelAward).onClick = null;

        // The pooled cells are destroyed here because Awake instantiated them.
        foreach (GameObject var in m_PanelAwardList)
            GameObject.DestroyImmediate(var);
        m_PanelAwardList.Clear();
        m_TemplateGetAward = null;
    }
}
