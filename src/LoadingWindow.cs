/*
 * Drives the loading screen: a slider, a progress label, a title label and an optional random tip
 * with a random picture. The Show overloads choose backgrounds and tips and activate the window.
 * The OnChangeLoadProgress variants update the bar and label, and two of them can call Hide once
 * the count reaches the total. Hide resets the label before deactivating.
 */
using UnityEngine;
using System;

public class LoadingWindow : MonoBehaviour
{ 
    public UISlider SliderBar;
    public GameObject loginBackground;
    public GameObject cityBackground;
    public GameObject logo;
    //战斗提示
    public GameObject fightingBackground;
    public UILabel LabelLoadProgress;          /// 加载进度条上的文字
    public UILabel LabelLoadInfo;           /// 加载条上方的文字
    public UILabel LabelLoadingTips;        /// 加载提示文字
    public GameObject tipsBackground;       /// 加载背景
    public Texture[] m_TipTex;
    public UITexture m_TipTexture;

    void Awake()
    {
        // Sets the UI camera depth to 2 when the window awakes.
        UICamera.mainCamera.depth = 2;
    }

    public void SetLoadingTips(bool show)
    {
        if (show)
        {
            // When no tip is returned, showing changes nothing, and the panels keep their previous
            // state.
            CLoadingTips info = Single<GameConfig>.Instance.GetLoadingTipsInfoRandom();
            if (info != null)
            {
                fightingBackground.gameObject.SetActive(true);
                tipsBackground.gameObject.SetActive(true);
                m_TipTexture.gameObject.SetActive(true);
                LabelLoadingTips.text = Language.Get("20192") + StringX.GetStringX(info.Text);
                LabelLoadingTips.gameObject.SetActive(true);
                // The integer Random.Range excludes its upper bound, so indices are 0 to 2 and
                // m_TipTex needs at least three textures.
                m_TipTexture.mainTexture = m_TipTex[(byte)(UnityEngine.Random.Range(0, 3))];
            }
        }
        else
        {
            fightingBackground.gameObject.SetActive(false);
            tipsBackground.gameObject.SetActive(false);
            m_TipTexture.gameObject.SetActive(false);
            LabelLoadingTips.gameObject.SetActive(false);
        }
    }

    public void Show(bool isCity)
    {
        // On first login, the city background is shown without tips. Otherwise, the fighting and
        // tips backgrounds and a random tip are shown.
        bool isFirstLogin = Single<CUIManager>.Instance.m_isFirstLogin;
        cityBackground.SetActive(Single<CUIManager>.Instance.m_isFirstLogin);
        fightingBackground.SetActive(!Single<CUIManager>.Instance.m_isFirstLogin);
        tipsBackground.SetActive(!Single<CUIManager>.Instance.m_isFirstLogin);
        SetLoadingTips(!Single<CUIManager>.Instance.m_isFirstLogin);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 显示加载界面窗口
    /// </summary>
    public void Show(string title)
    {
        SetLoadingTips(true);
        gameObject.SetActive(true);
        LabelLoadInfo.text = title;
    }

    /// <summary>
    /// 隐藏加载窗口
    /// </summary>
    public void Hide()
    {
        //一旦加载完成的时候重置加载进度条为0，然后隐藏窗口
        LabelLoadProgress.text = string.Format(Language.Get("20193"), 0, 0);
        // The label is reset to the counted format with 0 and 0 before hiding, so the next showing
        // does not start with a stale count.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 用于加载进度加载，改变进度。
    /// </summary>
    /// <param name="ProgressVal">进度的实际值。</param>
    public void OnChangeLoadProgress(float ProgressVal)
    {
        // The slider takes the raw value, while the label shows whole percent, e.g. 0.37 shows
        // "37%" with the bar at 0.37.
        SliderBar.value = ProgressVal;
        LabelLoadProgress.text = Mathf.Round(ProgressVal * 100f) + "%";
    }

    /// <summary>
    /// 用于加载进度加载，改变进度。
    /// </summary>
    /// <param name="Num">进度的实际值。</param>
    /// <param name="Total">进度最大值。</param>
    /// <param name="bCompleteHide">是否在进度条达到最大值后自动隐藏加载窗口。</param>
    public void OnChangeLoadProgress(int Num, int Total,bool bCompleteHide = false)
    {
        // Float division avoids integer truncation; for example, 3 of 4 gives 0.75. The label
        // shows the counts through the "20193" format, not a percent.
        SliderBar.value = (Num / (float)Total);
        int prg = (int)(SliderBar.value * 100);
        LabelLoadProgress.text = string.Format(Language.Get("20193"), Num, Total);
        
        if (bCompleteHide)
        {
            // Hides only when Num exactly equals Total, so counts that skip past Total never hide
            // the window.
            if (Num == Total)
            {
                this.Hide();
            }
        }
    }

    public void OnChangeLoadProgressFloat(int Num, int Total, bool bCompleteHide, bool isCity)
    {
        // The ratio is rounded to two places before display; for example, 1 of 3 gives 0.333,
        // which becomes 0.33, and the label shows "33%".
        float prg = (float)Num / (float)Total;
        SliderBar.value = (float)System.Math.Round(prg, 2);
        LabelLoadProgress.text = (Mathf.Round((SliderBar.value) * 100)) + "%";
        if (bCompleteHide)
        {
            if (Num == Total)
            {
                this.Hide();
            }
        }
    }

    /// <summary>
    /// 用于加载进度加载，并且改变提示信息，改变进度
    /// </summary>
    /// <param name="titleName">提示文字</param>
    /// <param name="ProgressVal">进度的实际值。</param>
    public void OnChangeLoadProgress(string titleName, float ProgressVal)
    {
        LabelLoadInfo.text = titleName;
        // The title is set first, then the float overload updates the bar and percent.
        OnChangeLoadProgress(ProgressVal);
    }

    private void ClearReference()
    {
        // Only these four references are cleared on destroy; the other fields keep theirs.
        SliderBar = null;
        LabelLoadProgress = null;
	    LabelLoadInfo = null;
        LabelLoadingTips = null;
    }

    void OnDestroy()
    {
        ClearReference();
    }
}
