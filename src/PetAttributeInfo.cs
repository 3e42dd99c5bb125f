/*
 * Fills in one attribute row of the pet UI: a name label, a value label, an icon sprite and a
 * background sprite, all found as named children of this object. Awake looks them up once, and
 * Init repeats any lookup that is still null, so Init works even if it runs before Awake. Init
 * sets the name from a text table indexed by the attribute, picks an icon and formats the value.
 * SetColorType then greys or colours the row and appends a suffix to the value, so it has to come
 * after Init.
 */
using System;
using UnityEngine;

public class PetAttributeInfo : MonoBehaviour
{
    private UISprite icon;
    private UILabel value;
    private UILabel m_lbName;
    private UISprite m_spBg;

    void Awake()
    {
        icon = MGUtility.GetCompt<UISprite>(gameObject, "sp_Icon");
        value = MGUtility.GetCompt<UILabel>(gameObject, "lb_Num");
        m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
        m_spBg = MGUtility.GetCompt<UISprite>(gameObject, "sp_Bg");
    }

    public void Init(eAttribute attribute, float f, bool HideText = false, bool isRatio = false, bool special = false)
    {
        // The attribute's enum value is used directly as the index into the property text table,
        // so the table must have an entry for every attribute passed in.
        string strVal = Single<CUIManager>.Instance.propertyTextArray[(int)attribute];

        if (m_lbName == null)
        {
            m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
        }

        if (m_spBg == null)
        {
            m_spBg = MGUtility.GetCompt<UISprite>(gameObject, "sp_Bg");
        }

        if (icon == null)
        {
            icon = MGUtility.GetCompt<UISprite>(gameObject, "sp_Icon");
        }

        if (value == null)
        {
            value = MGUtility.GetCompt<UILabel>(gameObject, "lb_Num");
        }

        m_lbName.text = strVal;
        m_lbName.gameObject.SetActive(!HideText);
        // With the name hidden, the value moves left to x = -15 to fill the gap; otherwise it sits
        // at x = 70 beside the name.
        value.transform.localPosition = HideText ? new Vector3(-15f, 0f, 0f) : new Vector3(70f, 0f, 0f);

        // Attributes with an empty case, and the default, leave spriteName untouched, so the icon
        // keeps whatever sprite it showed last.
        switch (attribute)
        {
            case eAttribute.eAT_Attack:
                icon.spriteName = "icon_Attack";
                break;
            case eAttribute.eAT_Armor:
                icon.spriteName = "icon_Armor";
                break;
            case eAttribute.eAT_IgnoreArmorValue:
                icon.spriteName = "icon_IgnoreArmor";
                break;
            case eAttribute.eAT_Block:
                icon.spriteName = "icon_block";
                break;
            case eAttribute.eAT_DamageRate:
                icon.spriteName = "icon_DamageRate";
                break;
            case eAttribute.eAT_DamageReduction:
                icon.spriteName = "icon_DamageReduction";
                break;
            case eAttribute.eAT_FireEnhancement:
                icon.spriteName = "icon_FireVal";
                break;
            case eAttribute.eAT_FireResist:
                icon.spriteName = "icon_FireResistance";
                break;
            case eAttribute.eAT_IceEnhancement:
                icon.spriteName = "icon_IceVal";
                break;
            case eAttribute.eAT_IceResist:
                icon.spriteName = "icon_IceResistance";
                break;
            case eAttribute.eAT_LightEnhancement:
                icon.spriteName = "icon_lightVal";
                break;
            case eAttribute.eAT_LightResist:
                icon.spriteName = "icon_lightResistance";
                break;
            case eAttribute.eAT_CritValue:
                icon.spriteName = "icon_Crit";
                break;
            case eAttribute.eAT_Tenacity:
                icon.spriteName = "icon_Tenacity";
                break;
            case eAttribute.eAT_CritDamage:
                icon.spriteName = "icon_CritDamage";
                break;
            case eAttribute.eAT_CritResist:
                icon.spriteName = "icon_CritResist";
                break;
            case eAttribute.eAT_MaxHealthPoint:
                icon.spriteName = "icon_Hp";
                break;
            case eAttribute.eAT_LifeRecoverySpeed:
                break;
            case eAttribute.eAT_LifeRecoveryNumber:
                break;
            case eAttribute.eAT_AttackEnhancement:
                break;
            case eAttribute.eAT_SkillOneEnhancement:
                break;
            case eAttribute.eAT_SkillTwoEnhancement:
                break;
            case eAttribute.eAT_SkillThreeEnhancement:
                break;
            case eAttribute.eAT_SkillFourEnhancement:
                break;
            case eAttribute.eAT_MaxXPoint:
                break;
            case eAttribute.eAT_StiffValue:
                break;
            case eAttribute.eAT_MoveSpeed:
                break;
            case eAttribute.eAT_AttackSpeed:
                break;
            case eAttribute.eAT_EngeryAttack:
                break;
            case eAttribute.eAT_MaxEnergy:
                break;
            case eAttribute.eAT_EnergyRecoverySpeed:
                break;
            case eAttribute.eAT_Vitality:
                icon.spriteName = "icon_Vitality";
                break;
            case eAttribute.eAT_Strength:
                icon.spriteName = "icon_Strength";
                break;
            case eAttribute.eAT_Agility:
                icon.spriteName = "icon_Agility";
                break;
            case eAttribute.eAT_PVPAmlifyDamage:
                icon.spriteName = "icon_PVPAmlifyDamage";
                break;
            case eAttribute.eAT_PVPDamageReduction:
                icon.spriteName = "icon_PVPDamageReduction";
                break;
            case eAttribute.eAT_Max:
                break;
            default:
                break;
        }
        // In special mode the value goes through a localized format string. With isRatio the float
        // is truncated to an integer and divided by 100, so f = 1234.7 gives 1234 / 100 = 12.34.
        // Otherwise GetAttributeStr does the formatting and also receives the attribute.
        if (special == true)
        {
            if (isRatio == false)
            {
                value.text = string.Format(Language.Get(10818), f);
            }
            else
            {
                value.text = string.Format(Language.Get(10818), (int)f / 100f);
            }
        }
        else
        {
            value.text = MGUtility.GetAttributeStr(f, attribute);
        }
    }

	/// <summary>
	/// Passes active to the grey effect for both the icon and the background. When active, it
	/// appends a localized suffix built from i and turns the value white; otherwise it tints the
	/// value green (154, 249, 4 out of 255).
	/// </summary>
	public void SetColorType(bool active, int i)
	{
		ColorEffect.changeGrey(icon,active);
		ColorEffect.changeGrey(m_spBg.GetComponent<UISprite>(),active);
		if(active)
		{
			// The suffix is appended rather than assigned, so calling this again without a fresh
			// Init adds it a second time.
			value.text += string.Format(Language.Get(10918), i);
			value.color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			value.color = new Color(154f / 255f, 249f / 255f, 4f / 255f, 1);
		}
	}
	/// <summary>
	/// Only the background sprite is tinted; the icon and labels keep their colours.
	/// </summary>
	public void SetBgColor(Color color)
	{
		m_spBg.GetComponent<UISprite>().color = color;
	}
}
