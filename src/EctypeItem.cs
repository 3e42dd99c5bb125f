/*
 * One cell in the sky city list, filled by SetSkyUI from a CSkyCityInfo, which also keeps the
 * scene ID in m_usSceneID.
 */
using UnityEngine;

/// <summary>
/// 天空之城副本列表的一格：图标、推荐战力、今日剩余次数 (各关共用, 记在 15800 下)
/// </summary>
public class EctypeItem : MonoBehaviour
{
    public UISprite m_spIcon;
    public UILabel m_lbFightability;
    public UILabel m_lbCount;

    public ushort m_usSceneID;

    public void SetSkyUI(CSkyCityInfo info)
    {
        m_usSceneID = info.usSceneID;
        m_spIcon.spriteName = info.strIcon;
        m_lbFightability.text = info.uiFightability.ToString();
        byte played = Single<CAccountData>.Instance.GetEctypePlayCount(info.usSceneID, true);
        // The remaining count is clamped at 0, so a count of 3 with 5 played shows 0/3 rather than
        // a negative number.
        m_lbCount.text = string.Format("{0}/{1}", info.usCount > played ? info.usCount - played : 0, info.usCount);
        // 推荐战力高于自身时标红
        m_lbFightability.color = Single<CAccountData>.Instance.GetCombatValue() < info.uiFightability ? MGUtility.sLabRedColor : MGUtility.sLabWhiteColor;
    }
}
