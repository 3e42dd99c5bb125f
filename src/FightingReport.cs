///
///  战报，收集一个玩家对战的近几场历史纪录
///         
/// 模块描述：战报
/// 

using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Shows up to ten battle reports in a scroll view by filling FightingItem rows that are already in
/// place.
/// </summary>
public class FightingReport : MonoBehaviour
{
    #region Public Variable

    /// <summary>
    /// A fixed pool of rows; RefreshAni needs the report list to hold no more entries than this
    /// array.
    /// </summary>
    public FightingItem[] FightingItemArray = new FightingItem[10];     // 战报的数组

    public UITable itemTable;
    public GameObject CloseButton;

    public UIScrollView scrollView;                     // ScrollView组件

    public Animator ani;

    #endregion

    #region Private Variable
    /// <summary>
    /// Delay before the rows fill; it stays zero until InitData sets it to 0.3 seconds.
    /// </summary>
    private float m_fDelayTime = 0f;
    #endregion

    #region Prvate Property

    #endregion

    #region Unity Message

    private void Awake()
    {
        UIEventListener.Get(CloseButton).onClick = OnCloseButtonEvent;
    }

    private void ClearCacheCell()
    {
        for (int i = 0; i < FightingItemArray.Length; ++i)
        {
            FightingItemArray[i].gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        ClearCacheCell();
    }
    #endregion

    #region Coroutine Method

    /// <summary>
    /// Activating first matters: OnEnable hides every row, and a coroutine cannot start on an
    /// inactive GameObject.
    /// </summary>
    public void InitData(List<SMsgS2CArenaReportList.SArenaReport> m_ArenaReportsList)
    {
        m_fDelayTime = 0.3f;
        gameObject.SetActive(true);
        StartCoroutine(RefreshAni(m_ArenaReportsList));
    }

    IEnumerator RefreshAni(List<SMsgS2CArenaReportList.SArenaReport> m_ArenaReportsList)
    {
        yield return new WaitForSeconds(m_fDelayTime);
        int count = 0;
        // Fills and activates rows in list order; rows past the list's count stay hidden from
        // OnEnable.
        while (count < m_ArenaReportsList.Count)
        {
            FightingItemArray[count].InitUI(m_ArenaReportsList[count]);
            FightingItemArray[count].gameObject.SetActive(true);
            count++;
        }
        // Resets the scroll view once the rows exist, so its position matches the filled content.
        scrollView.ResetPosition();
    }
    #endregion
    #region Public Method

    #endregion

    #region Private Method

    private void OnCloseButtonEvent(GameObject obj)
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region Dispose&Clear Method

    private void ClearEvent()
    {
    }

    private void ClearReference()
    {
        ClearCacheCell();
    }

    private void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }

    #endregion
}
