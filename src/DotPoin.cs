/*
 * Sets one bloodline point's name, level text and color. Each widget is optional and skipped when
 * null, and the name also needs a blood entry.
 */
using UnityEngine;

/// <summary>
/// 血脉界面上的一个点位: 显示名字和 等级/最高等级, 未点亮(0级)时置灰
/// </summary>
public class DotPoin : MonoBehaviour
{
    public UILabel lblName;
    public UILabel lblLevel;
    public UISprite spDot;

    public void Init(byte level, byte maxLevel, CBlood blood, eBloodType type)
    {
        if (lblName != null && blood != null)
        {
            lblName.text = StringX.GetStringX(blood.PointName);
        }
        if (lblLevel != null)
        {
            lblLevel.text = level + "/" + maxLevel;
        }
        if (spDot != null)
        {
            spDot.color = level > 0 ? Color.white : Color.gray;
        }
    }
}
