/*
 * One clickable cell in a material-source grid. SetUI fills the icon and label for entry i of an
 * SMaterialOrigin, asks MatOriUtility.CanClick whether that source is reachable, and greys the
 * icon when it is not. On click, the stored state either shows a message naming the missing level,
 * VIP level or map point, or switches the UI state to the source screen, with extra setup for the
 * chapter, payment and store screens.
 */
using UnityEngine;
using System;

public class MatOriItem : MonoBehaviour
{
    private UISprite m_spIcon;
    private UILabel m_lbName;

    void Awake()
    {
        m_spIcon = MGUtility.GetCompt<UISprite>(this.gameObject, "sp_Icon");
        m_lbName = MGUtility.GetCompt<UILabel>(this.gameObject, "lb_Name");

        // Clicks reach OnBtnClick through this object's own collider, which SetUI turns on or off
        // per entry.
        UIEventListener.Get(this.gameObject).onClick = this.OnBtnClick;
    }

    #region api
    public void SetUI(SMaterialOrigin mat, int i)
    {
        m_Info = mat;
        m_Index = i;

        m_spIcon.spriteName = mat.picNameList[i];
        // A "NULL" picture name marks a text-only entry: its collider is disabled so it cannot be
        // clicked, and the label is moved into the icon's area.
        if (mat.picNameList[i] == "NULL")
        {
            gameObject.collider.enabled = false;
            m_lbName.text = StringX.GetStringX(mat.nameList[i]);

            m_lbName.spacingY = 5;
            if (mat.usItemID == 40000 || mat.usItemID == 40040 || mat.usItemID == 40060)
            {
                m_lbName.pivot = UIWidget.Pivot.Left;
                m_lbName.transform.localPosition = new Vector3(-40, 10, 0);
            }
            else
            {
                m_lbName.pivot = UIWidget.Pivot.TopLeft;
                m_lbName.transform.localPosition = new Vector3(-38, 38, 0);
            }
        }
        else
        {
            gameObject.collider.enabled = true;

            m_lbName.pivot = UIWidget.Pivot.Center;
            m_lbName.transform.localPosition = new Vector3(0, -35.28f, 0);
            m_lbName.text = StringX.GetStringX(mat.nameList[i]);
        }

        // CanClick writes m_usNeed only when it returns level or vip, and OnBtnClick reads it only
        // in those two cases.
        m_State = Single<MatOriUtility>.Instance.CanClick(mat, i, ref m_usNeed);
        ColorEffect.changeGrey(m_spIcon, !(m_State == eMatOriState.can));
    }
    #endregion

    #region data
    private SMaterialOrigin m_Info;
    private int m_Index;

    private eMatOriState m_State;
    private UInt16 m_usNeed;
    #endregion

    #region event
    void OnBtnClick(GameObject go)
    {
        //音乐
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        switch (m_State)
        {
            case eMatOriState.level:
                MGUtility.Message(string.Format(Language.Get("1381"), m_usNeed));
                break;
            case eMatOriState.vip:
                MGUtility.Message(string.Format(Language.Get("1360"), m_usNeed));
                break;
            case eMatOriState.map:
                // An empty map list is the elite-chapter case, matching CanClick, so a generic
                // localized text is shown instead of a chapter and point, and the point is shown
                // one-based through y + 1.
                if ((UInt16)m_Info.mapList.Count == 0)
                    MGUtility.Message(Single<CUIManager>.Instance.localText(10719, 1));
                else
                    MGUtility.Message(string.Format(Language.Get("PASS_ECTYPE"), m_Info.mapList[(UInt16)m_Index].x, m_Info.mapList[(UInt16)m_Index].y + 1));
                break;
            case eMatOriState.can:
                // UI id 8 opens the chapter screen: the ectype type is set first, and a map point
                // is activated only when the map list is not empty.
                if ((UInt16)m_Info.UIList[(UInt16)m_Index] == 8)
                {
                    Single<CAccountData>.Instance.ectypeType = (UInt16)m_Info.mapList.Count == 0 ? EctypeType.Elite : EctypeType.Normal;
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Chapter;

                    if ((UInt16)m_Info.mapList.Count != 0)
                        ChapterWindow.Instance.ActiveMapPointByTask((int)m_Info.mapList[(UInt16)m_Index].x, (int)m_Info.mapList[(UInt16)m_Index].y);
                }
                else
                {
                    // Any other id is cast straight to eUIState, so UIList values must match that
                    // enum.
                    Single<CUIManager>.Instance.UIState = (eUIState)m_Info.UIList[(UInt16)m_Index];
                    if ((UInt16)m_Info.UIList[(UInt16)m_Index] == 36)
                    {
                        if (PayWindow.Instance != null)
                        {
                            PayWindow.Instance.LoadPayView();
                            PayWindow.Instance.OnRechargeButtonEvent(null);
                        }
                    }
                    else if ((UInt16)m_Info.UIList[(UInt16)m_Index] == 9 &&
                        (UInt16)m_Info.ShopTypeList[(UInt16)m_Index].Count == 3 &&
                        StoreWindow.Instance != null)
                    {
                        // A shop entry holds three values in the order shop type, coin type,
                        // buy-count type; the length check guards this indexing.
                        StoreWindow.Instance.loadItemData((CAccountData.eCoinType)m_Info.ShopTypeList[(UInt16)m_Index][(UInt16)1],
                            (eBuyCountType)m_Info.ShopTypeList[(UInt16)m_Index][(UInt16)2],
                            (eShopType)m_Info.ShopTypeList[(UInt16)m_Index][(UInt16)0]);
                    }
                }
                break;
        }
    }
    #endregion
}
