/*
 * Fills the pet detail panel: an activate/star-up button, a level-up button, exp and material
 * labels, and five attribute rows. SetUI copies the current pet from PetWindow.Instance.m_Info,
 * and the click handlers wired in Awake read that copy. Attribute values come from
 * PetDataManage.GetPetAttribute. Owned pets then have passive-skill additions applied before the
 * values are paired with aptitudes in the PetAptitudeItem rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 宠物基础属性
/// </summary>
public class PetBaseAttribute : MonoBehaviour
{
    public GameObject m_btnActive;
    public GameObject m_btnLevelUp;
    public GameObject m_preAptitude;
    public UILabel m_lbExp;
    public UILabel m_lbSoul;
    public UILabel m_lbActive;
    public GameObject m_btnMatOri;
    public UIGrid m_Grid;

    /// <summary>
    /// Set only by SetUI, so SetUI must run before any button click can be handled.
    /// </summary>
    private CPetInfo m_Info;
    /// <summary>
    /// Rows are created once, keyed by attribute, and refreshed in place after that.
    /// </summary>
    private Dictionary<eAttribute, PetAptitudeItem> m_AptItemList = new Dictionary<eAttribute, PetAptitudeItem>();

    void Awake()
    {
        // One button with two roles: an owned pet sends a star-up request, any other pet sends an
        // activation request.
        UIEventListener.Get(m_btnActive).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (PetDataManage.Instance.IsPetType(m_Info.usPetID))
            {
                eLevelUpState state = PetDataManage.Instance.GetStarUpState(m_Info.usPetID);
                // Top star and missing materials each get a message. Any other non-can state
                // returns silently.
                if (state == eLevelUpState.maxLv)
                {
                    MGUtility.Message(Language.Get("20070"));
                    return;
                }
                else if (state == eLevelUpState.material)
                {
                    MGUtility.Message(Language.Get("20205"));
                    return;
                }
                else if (state != eLevelUpState.can)
                {
                    return;
                }
                // A pet that is in the battle lineup is refused star-up with a message.
                if (Single<CAccountData>.Instance.currentPetID.Contains(m_Info.usPetID))
                {
                    MGUtility.Message(Language.Get(30022));
                    return;
                }
                CMsgPacket m = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_PET_STARUP);
                m.PushU16(m_Info.usPetID);
                m.SendMsgToServer();
            }
            else
            {
                // The state check reads the id from PetWindow directly, while the request below
                // sends m_Info's id; SetUI copies one into the other.
                eItemState state = PetDataManage.Instance.GetPetState(PetWindow.Instance.m_Info.usPetID);
                if (state != eItemState.CanActivate)
                {
                    MGUtility.Message(Language.Get("20205"));
                    return;
                }
                CMsgPacket m = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_ADD_PET);
                m.PushU16(m_Info.usPetID);
                m.SendMsgToServer();
            }

        };
        UIEventListener.Get(m_btnLevelUp).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            // Switches the UI state first, then refreshes the level-up list only if that window
            // already exists.
            Single<CUIManager>.Instance.UIState = eUIState.eUI_PetLvItem;
            if (PetLvUp.Instance != null)
            {
                Dictionary<ushort, CPetData> petDataDic = Single<CAccountData>.Instance.m_PetDataDic;
                int count = 0;
                PetLvUp.Instance.UpDatePet(ref count);
            }
        };
        UIEventListener.Get(m_btnMatOri).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            ushort itemid = 0;
            ushort itemValue = 0;
            ushort imoney = 0;
            // Only the imoney output is used, and it is passed to the material-origin display.
            MGUtility.GetMaterialInfo(m_Info.usPetID, ref itemid, ref itemValue, ref imoney);
            MGUtility.ShowMaterialOrigin(imoney);
        };
    }
    public void SetUI()
    {
        m_Info = PetWindow.Instance.m_Info;
        m_btnLevelUp.SetActive(PetDataManage.Instance.IsPetType(m_Info.usPetID));
        // The button label shows text key 10141 for owned pets and ACTIVATE otherwise.
        m_lbActive.text = PetDataManage.Instance.IsPetType(m_Info.usPetID) ? Language.Get(10141) : Language.Get("ACTIVATE");
        SetAttributeUI();
        CPetData m_PetData = null;
        if (PetDataManage.Instance.IsPetType(m_Info.usPetID))
        {
            m_PetData = Single<CAccountData>.Instance.GetPetData(m_Info.usPetID);
        }
        // Shows "current/needed" exp, with the needed amount taken from the pet's exp curve at its
        // current level. Unowned pets show 0 over the level-1 value.
        m_lbExp.text = (m_PetData == null ? "0" : m_PetData.uiExp.ToString()) + "/" + (int)MGUtility.GetFormulaResult(m_Info.fExpArray, (uint)(m_PetData == null ? 1 : m_PetData.btLevel));
        CItem itemInfo = Single<GameConfig>.Instance.GetNextItemInfo(m_Info.usPetID);
        if (itemInfo == null)
        {
            m_lbSoul.text = "MAX";
        }
        else
        {
            ushort itemid = 0;
            ushort itemValue = 0;
            ushort imoney = 0;
            // Owned pets look up materials for the next star tier's item; unowned pets use their
            // own id, which gives the activation cost.
            MGUtility.GetMaterialInfo(m_PetData == null ? m_Info.usPetID : itemInfo.uiID, ref itemid, ref itemValue, ref imoney);
            m_lbSoul.text = string.Format("{0}/{1}", itemid, itemValue);
        }
    }
    private void SetAttributeUI()
    {
        Dictionary<eAttribute, float> attributeDic = PetDataManage.Instance.GetPetAttribute(m_Info.usPetID);
        List<ushort> petSkill = new List<ushort>();

        CPetData m_PetData = null;
        Single<CAccountData>.Instance.m_PetDataDic.TryGetValue(m_Info.usPetID, out m_PetData);
        if (m_PetData != null)
        {
            for (int i = 0; i < m_PetData.usSkillArray.Length; i++)
            {
                if (m_PetData.usSkillArray[i] != 0)
                {
                    petSkill.Add(m_PetData.usSkillArray[i]);
                }
            }

            // Walks attribute indices 0 to 35. Each value, or 0 if absent, goes through the
            // passive-skill addition for the pet's nonzero skills and is written back, so every
            // index in that range ends up with an entry.
            for (int i = 0; i < 36; i++)
            {
                float attValue = attributeDic.ContainsKey((eAttribute)i) ? attributeDic[(eAttribute)i] : 0;
                float key = Single<CAccountData>.Instance.GetPassiveAddtion(petSkill, (eAttribute)i, attValue);
                attributeDic[(eAttribute)i] = key;
            }
        }
        Dictionary<eAttribute, ushort> aptitudeDic = PetDataManage.Instance.GetPetAptitude(m_Info.usPetID);

        // The five rows are built only on the first call, then the grid is repositioned once.
        if (m_AptItemList.Count == 0)
        {
            CreateAttributeItem(eAttribute.eAT_MaxHealthPoint);
            CreateAttributeItem(eAttribute.eAT_Attack);
            CreateAttributeItem(eAttribute.eAT_Armor);
            CreateAttributeItem(eAttribute.eAT_CritValue);
            CreateAttributeItem(eAttribute.eAT_Block);

            m_Grid.Reposition();
        }

        foreach (var item in m_AptItemList)
        {
            // Attributes or aptitudes missing from either dictionary are shown as 0.
            item.Value.SetUI(item.Key,
            attributeDic.ContainsKey(item.Key) ? attributeDic[item.Key] : 0,
            aptitudeDic.ContainsKey(item.Key) ? aptitudeDic[item.Key] : (ushort)0);
        }
    }

    private void CreateAttributeItem(eAttribute type)
    {
        // The prefab copy is parented under the grid. Dictionary.Add would throw on a repeated
        // attribute, which the count check in SetAttributeUI prevents.
        GameObject obj = Instantiate(m_preAptitude) as GameObject;
        MGUtility.Attach(m_Grid.gameObject, obj);
        m_AptItemList.Add(type, obj.GetComponent<PetAptitudeItem>());
    }
}
