/*
 * Shows the player's stats in two tabs: one tab of attribute values and one of description text.
 * Awake wires the two tab sprites. Each enable rebinds the close button and opens the attribute
 * tab, which refills every label from the account's current totals. Closing hides the window and,
 * when UI_Back exists, asks it to show its equipment again.
 */
using UnityEngine;

public class PlayerInfoSubWindow : MonoBehaviour
{
    [Header(" 职业属性")]
    public UILabel job1;
    public UILabel job2;
    public UILabel job3;
    [Header(" 基础属性")]
    public UILabel AttackLabel;
    public UILabel defenseLabel;
    public UILabel baseHpLabel;
    [Header(" 普通")]
    public UILabel critLabel;
    public UILabel tenacityValLabel;
    public UILabel IgnoreArmorLabel;
    public UILabel blockLabel;
    [Header(" 特殊")]
    public UILabel Damage1ValLabel;
    public UILabel Damage2ValLabel;
    public UILabel Damage3ValLabel;
    public UILabel Damage4ValLabel;
    [Header(" 竞技属性")]
    public UILabel athletics1;
    public UILabel athletics2;
    public GameObject btnClose;
    public UILabel lblTitle;
    public UILabel desc;
    public GameObject AttrRoot;
    public UISprite sptAttr;
    public UISprite sptDesc;

    void Awake()
    {
        UIEventListener.Get(sptAttr.gameObject).onClick = OnClickAttr;
        UIEventListener.Get(sptDesc.gameObject).onClick = OnClickDesc;
    }

    void OnClickDesc(GameObject go)
    {
        // The two tab sprites swap names so the chosen tab takes "Tab01" and the other "Tab02".
        // The attribute root and the description label are shown one at a time.
        sptAttr.spriteName = "Tab02";
        sptDesc.spriteName = "Tab01";
        AttrRoot.gameObject.SetActive(false);
        desc.gameObject.SetActive(true);
    }

    void OnClickAttr(GameObject go)
    {
        sptAttr.spriteName = "Tab01";
        sptDesc.spriteName = "Tab02";
        AttrRoot.gameObject.SetActive(true);
        desc.gameObject.SetActive(false);
        lblTitle.text = Single<CUIManager>.Instance.localText((ushort)10137);
        //基础
        AttackLabel.text = GetAtt(eAttribute.eAT_Attack);
        defenseLabel.text = GetAtt(eAttribute.eAT_Armor);
        baseHpLabel.text = GetAtt(eAttribute.eAT_MaxHealthPoint);
        //普通
        critLabel.text = GetAtt(eAttribute.eAT_CritValue);
        tenacityValLabel.text = GetAtt(eAttribute.eAT_Tenacity);
        IgnoreArmorLabel.text = GetAtt(eAttribute.eAT_IgnoreArmorValue);
        blockLabel.text = GetAtt(eAttribute.eAT_Block);
        //特殊
        Damage1ValLabel.text = GetAtt(eAttribute.eAT_CritDamage);
        Damage2ValLabel.text = GetAtt(eAttribute.eAT_CritResist);
        Damage3ValLabel.text = GetAtt(eAttribute.eAT_DamageRate);
        Damage4ValLabel.text = GetAtt(eAttribute.eAT_DamageReduction);
        //职业
        job1.text = GetAtt(eAttribute.eAT_Vitality);
        job2.text = GetAtt(eAttribute.eAT_Strength);
        job3.text = GetAtt(eAttribute.eAT_Agility);
        //竞技场
        athletics1.text = GetAtt(eAttribute.eAT_PVPAmlifyDamage);
        athletics2.text = GetAtt(eAttribute.eAT_PVPDamageReduction);
    }

    void OnEnable()
    {
        UIEventListener.Get(btnClose).onClick = (GameObject go) =>
        {
            gameObject.SetActive(false);
            if (UI_Back.Instance != null)
                UI_Back.Instance.ShowEquips(true);
        };
        // OnClickAttr never reads its argument, so null is passed; this recomputes the values on
        // every enable.
        OnClickAttr(null);
    }

    string GetAtt(eAttribute att)
    {
        // Formats the account's total for the attribute through MGUtility.GetAttributeStr, which
        // also receives the attribute itself.
        return MGUtility.GetAttributeStr(Single<CAccountData>.Instance.GetTotalAtrribute(att), att);
    }
}
