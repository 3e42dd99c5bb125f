/*
 * Fills one row of the level-up attribute panel: the attribute's name, the current and next hero's
 * values for it, and an icon chosen by attribute type. The values are read from each hero's
 * AttributesMap in GameConfig.
 */
using UnityEngine;

public class AttributeItemInfo : MonoBehaviour
{
    public UILabel lblCurValue;
    public UILabel lblNextValue;
    public UILabel lblAttName;
    public UISprite sptIcon;

    private string getAttributeValue(ushort heroID, eAttribute ab)
    {
        CHeroInfo hi = Single<GameConfig>.Instance.GetHeroInfo(heroID);
        if (hi != null && hi.AttributesMap.ContainsKey(ab))
        {
            // An unknown hero, or an attribute the hero lacks, yields an empty string, so the
            // label then shows only its colour tag.
            return ((uint)hi.AttributesMap[ab]).ToString();
        }
        return string.Empty;

    }
    /// <summary>
    /// 初始化战力界面属性信息 type:类型对应显示图标+数值
    /// </summary>
    public void InitAttributeItem(eAttribute attType)
    {
        lblAttName.text = "[1D0400]" + Single<CUIManager>.Instance.propertyTextArray[(int)attType];
        lblCurValue.text = "[E5E0B3]" + getAttributeValue(Single<CLevelUpAttribute>.Instance.curHeroID, attType);
        lblNextValue.text = "[54FF00]" + getAttributeValue(Single<CLevelUpAttribute>.Instance.nextHeroID, attType);
        // Only attack, armor and max health set an icon; any other type leaves the sprite name as
        // it was before.
        switch (attType)
        {
            case eAttribute.eAT_Attack:
                sptIcon.spriteName = "icon_Attack";
                break;
            case eAttribute.eAT_Armor:
                sptIcon.spriteName = "icon_Armor";
                break;
            case eAttribute.eAT_MaxHealthPoint:
                sptIcon.spriteName = "icon_Hp";
                break;
            default:
                break;
        }
    }
}
