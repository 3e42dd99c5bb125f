/*
 * Shows one wave's enemy count: only the item whose m_WaveIndex matches shows its label, others
 * hide it, and a matching count of zero hides the whole item.
 */
using UnityEngine;

public class WaveItem : MonoBehaviour
{
    private UILabel m_lbNum;

    public byte m_WaveIndex;

    public WaveItem()
    {
    }

    private void Awake()
    {
        this.m_lbNum = MGUtility.GetCompt<UILabel>(base.gameObject, "lb_Num");
    }

    public void SetUI(byte WaveIndex, byte EnemyNum)
    {
        if (WaveIndex == this.m_WaveIndex)
        {
            this.m_lbNum.text = EnemyNum.ToString();
            this.m_lbNum.gameObject.SetActive(true);
            if (EnemyNum == 0)
            {
                base.gameObject.SetActive(false);
            }
        }
        else
        {
            this.m_lbNum.gameObject.SetActive(false);
        }
    }
}
