/*
 * Shows one row of the lottery points ranking. SetUI writes the record's rank index and player
 * name and the separately passed score into three child labels found in Awake.
 */
using UnityEngine;

public class LimitLotteryScoreItem : MonoBehaviour
{
    private UILabel m_lbRank;
    private UILabel m_lbName;
    private UILabel m_lbScore;

    private void Awake()
    {
        m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
        m_lbRank = MGUtility.GetCompt<UILabel>(gameObject, "lb_Rank");
        m_lbScore = MGUtility.GetCompt<UILabel>(gameObject, "lb_Score");
    }
    public void SetUI(SMsgRankBase item, uint score)
    {
        m_lbRank.text = string.Empty + item.uiIndex;
        m_lbName.text = item.PlayerName;
        m_lbScore.text = string.Empty + score;
    }

    private void OnDestroy()
    {
        m_lbRank = null;
        m_lbName = null;
        m_lbScore = null;
    }
}
