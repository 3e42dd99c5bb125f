/*
 * Shows one contract skill of a card. The slot index picks which configured skill of the card is
 * used, its name and condition text go through StringX.GetStringX, and its icon name comes from
 * CSkillManager. A slot whose skill ID is 0 hides the whole item.
 */
using UnityEngine;

public class CardSkillItem : MonoBehaviour
{
    public UILabel _skillName;
    public UILabel _skillIntroduce;
    public UISprite _skillIcon;
    public int _index;

    public void SetInfo(CContractData data, int index)
    {
        _index = index;
        // For an unknown card the item logs and returns without changing its active state or
        // texts.
        if (!Single<GameConfig>.Instance.m_changeCardDic.ContainsKey(data.usCardID))
        {
            Debug.LogError("usCardID == NUll !!" + data.usCardID);
            return;
        }
        string skillName = string.Empty;
        string skillIntroduce = string.Empty;
        string skillIcon = string.Empty;
        ushort skillID = 0;
        // Slot 0 maps to ContractSkill01, slot 1 to ContractSkill03 and slot 2 to ContractSkill04;
        // ContractSkill02 has no slot here. Any other index matches no case and reaches the
        // display code with the unset initial values.
        switch (_index)
        {
            case 0:
                skillID = (ushort)Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].ContractSkill01;
                if (skillID == 0)
                {                  
                    this.gameObject.SetActive(false);
                    return;
                }
                skillName = Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].eContractSkill01Name;
                skillIntroduce = Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].eContractSkill01Condition;
                var item = Single<CSkillManager>.Instance.GetSkillInfo((ushort)skillID);
                skillIcon = item.PictureName;
                break;

            case 1:
                skillID = (ushort)Single<GameConfig >.Instance.m_changeCardDic[data.usCardID].ContractSkill03;
                if (skillID == 0)
                {
                    this.gameObject.SetActive(false);
                    return;
                }
                skillName = Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].eContractSkill03Name;
                skillIntroduce = Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].ContractSkill03Condition;
                var item1 = Single<CSkillManager>.Instance.GetSkillInfo((ushort)skillID);
                skillIcon = item1.PictureName;
                break;

            case 2 :
                skillID = (ushort)Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].ContractSkill04;
                if (skillID == 0)
                {
                    this.gameObject.SetActive(false);
                    return;
                }
                skillName = Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].ContractSkill04Name;
                skillIntroduce = Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].ContractSkill04Condition;
                var item2 = Single<CSkillManager>.Instance.GetSkillInfo((ushort)skillID);
                skillIcon = item2.PictureName;
                break;
           
        }
        // The item is reactivated here because an earlier call with a zero skill ID may have
        // hidden it.
        this.gameObject.SetActive(true);
        _skillName.text = StringX.GetStringX(skillName);
        _skillIntroduce.text = StringX.GetStringX(skillIntroduce);
        _skillIcon.atlas = IConManager.Instance.UIAtlas;
        _skillIcon.spriteName = skillIcon;
    }
   
}
