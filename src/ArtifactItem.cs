/*
 * Shows one artifact entry in a list: icon, level, fight value, name, and either attribute rows or
 * an activation state. awake looks up child components by name, and SetUI then fills whichever of
 * them were found. Forge bonuses come from the player's data for that artifact. Clicking the entry
 * passes its artifact info to ArtifactWindow.OnSelect.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtifactItem : MonoBehaviour
{
    UISprite m_spIcon;
    UIGrid m_grid;
    UILabel m_lbLevel;
    UILabel m_lbFightability;
    UILabel m_lbName;
    UILabel m_lbState;
    GameObject m_goEffect;

    public CArtifactInfo m_ItemInfo;
    List<PetAttributeInfo> m_AttObjList = new List<PetAttributeInfo>();

    /// <summary>
    /// Unity does not call this lowercase method itself, so the owner must call it before SetUI.
    /// Children that are not found stay null, and SetUI skips their parts.
    /// </summary>
    public void awake()
    {
        m_spIcon = MGUtility.GetCompt<UISprite>(gameObject, "sp_Icon");
        m_lbLevel = MGUtility.GetCompt<UILabel>(gameObject, "lb_Level");
        m_lbFightability = MGUtility.GetCompt<UILabel>(gameObject, "lb_Fightability");
        m_grid = MGUtility.GetCompt<UIGrid>(gameObject, "Grid_Attribute");
        m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
        m_lbState = MGUtility.GetCompt<UILabel>(gameObject, "lb_State");
		
        m_goEffect = MGUtility.GetObj(gameObject, "Effect");

        UIEventListener.Get(gameObject).onClick = OnBtnClick;
    }

    void OnBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        ArtifactWindow.Instance.OnSelect(m_ItemInfo);
    }

    public void SetUI(CArtifactInfo info, byte lv)
    {
        m_ItemInfo = info;
        if (m_spIcon != null)
        {
            m_spIcon.atlas = IConManager.Instance.ItemAtlas;
            m_spIcon.spriteName = m_ItemInfo.strIcon;
        }

        if (m_lbLevel != null)
        {
            m_lbLevel.text = string.Format(Language.Get("20195"), lv);
        }
        if (m_grid != null)
        {
            // An artifact the player does not own has no forge bonus, so the empty dictionary
            // leaves only the base attributes scaled by level.
            Dictionary<eAttribute, float> dicAttr = new Dictionary<eAttribute, float>();
            CArtifactData data = Single<CAccountData>.Instance.GetArtifactData(info.usID);
            if (data != null)
            {
                CArtifactForge forge = Single<GameConfig>.Instance.GetArtifactForge(info.usID, data.ucForgeLevel);
                dicAttr = forge.AttDic;
            }
            AttributeUtility.SetAttributeUIByFomula(ref m_AttObjList, m_ItemInfo.AttDic, lv, m_grid, dicAttr);
        }
        if (m_lbFightability != null)
        {
            Dictionary<eAttribute, float> dicAttr = new Dictionary<eAttribute, float>();
            CArtifactData data = Single<CAccountData>.Instance.GetArtifactData(info.usID);
            if (data != null)
            {
                CArtifactForge forge = Single<GameConfig>.Instance.GetArtifactForge(info.usID, data.ucForgeLevel);
                dicAttr = forge.AttDic;
            }
            m_lbFightability.text = MGUtility.GetFightAbilityByFormula(m_ItemInfo.AttDic, lv, dicAttr).ToString();
        }
        if (m_lbName != null)
        {
            m_lbName.text = StringX.GetStringX(m_ItemInfo.strName);
        }
        // The layout without a grid shows activation state instead of attributes. Entries in use
        // or activated stay in colour with level and fight shown. Others turn grey and show the
        // state text, and only those that can be activated play the effect.
        if (m_grid == null)
        {
            eItemState state = Single<ArtifactUtility>.Instance.GetUseState(m_ItemInfo);
			bool flag = state == eItemState.use || state == eItemState.activate;
		
			ColorEffect.changeGrey(gameObject, !flag);
                        
            m_lbFightability.gameObject.SetActive(flag);
            m_lbLevel.gameObject.SetActive(flag);
            m_lbState.gameObject.SetActive(!flag);
            m_lbState.text = state == eItemState.CanActivate ? Language.Get("CAN_ACTIVATE") : Language.Get("UNACTIVATE");
            m_goEffect.SetActive(state == eItemState.CanActivate);

            // The red point marks entries whose skill or level can currently be raised.
            HomeWindow.Instance.ShowRedPoint(Single<ArtifactUtility>.Instance.GetSkillLvUpState(m_ItemInfo) == eLevelUpState.can
                || Single<ArtifactUtility>.Instance.GetArtifactLvUpState(m_ItemInfo) == eLevelUpState.can, gameObject);
        }
    }
}
