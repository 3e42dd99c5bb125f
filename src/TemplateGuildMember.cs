/*
 * Shows one guild member's row. On Awake, Init caches label, sprite and button references from
 * child paths. Refresh fills them from a SMsgS2CGuildMemberData and picks the select button's
 * click handler. With bChange true, a click opens an Operation window for that member. With
 * bChange false, a click builds a CMsg_SetGuard from TemplateDeclareWar's selectType and the
 * member's character id. OnDestroy removes the button's listener.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TemplateGuildMember : MonoBehaviour
{
    private const string ORERATION_PATH = "Guild/Item/Operation";

    private SMsgS2CGuildMemberData m_memberData;

    private GameObject m_obj;
    private GameObject m_BtnSelect;

    private UISprite m_SpriteIcon;

    private UILabel m_Name;
    private UILabel m_LabelLevel;
    private UILabel m_Contribute;
    private UILabel m_FightNum;
    private UILabel m_State;
    private UILabel m_LabelJob;
    void Awake()
    {
        Init();
    }
    public void Refresh(SMsgS2CGuildMemberData memberData, bool bChange = true)
    {
        m_memberData = memberData;
        m_Name.text = m_memberData.robbed.PlayerName;
        m_LabelLevel.text = m_memberData.robbed.ucLevel.ToString();
        m_Contribute.text = m_memberData.info.Contribution.ToString();
        m_FightNum.text = m_memberData.robbed.uiBattleValue.ToString();

		// The icon sprite name comes from the hero config entry for usHeroID, not from the member
		// data itself.
		CHeroInfo tmpHero = Single<GameConfig>.Instance.GetHeroInfo(m_memberData.robbed.usHeroID);

		m_SpriteIcon.atlas = IConManager.Instance.UIAtlas;
        m_SpriteIcon.spriteName = tmpHero.PictureName;
        m_LabelJob.text = m_memberData.GetJobName();

        // An offline time of zero selects one Language text and any other value selects the other.
        m_State.text = m_memberData.info.uiOfflineTime == 0 ? Language.Get("10713") : Language.Get("10491");
        // Job title 2 gets a different background sprite from every other job title value.
        m_BtnSelect.GetComponent<UISprite>().spriteName = m_memberData.info.btJobTitle == 2 ? "ghjm_bg3" : "ghjm_bg5";

        // Assigning onClick replaces any earlier handler, including the one set in Init, so only
        // the mode from the most recent Refresh applies.
        if (bChange == true)
        {
            UIEventListener.Get(m_BtnSelect.gameObject).onClick = ChangeJob;
        }
        else
        {
            UIEventListener.Get(m_BtnSelect.gameObject).onClick = ChangeGrab;
        }
        
    }
    private void ChangeJob(GameObject go)
    {
        // Clicking the row of the local character does nothing: no sound plays and no window
        // opens.
        if (m_memberData.info.uiCharID == Single<CAccountData>.Instance.m_uiCharID)
        {
            return;
        }

        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        GameObject obj = Instantiate(Resources.Load(ORERATION_PATH)) as GameObject;
        obj.GetComponent<Operation>().Set(m_memberData);
        // AddDepth is given the panel found above this row's parent and an offset of 50. The popup
        // is then attached under the UI_GuildWindow instance rather than under the row.
        MGUtility.AddDepth(gameObject.transform.parent.GetComponentInParent<UIPanel>().gameObject, obj, 50);
        MGUtility.Attach(UI_GuildWindow.Instance.gameObject, obj);
    }
    private void ChangeGrab(GameObject go)
    {

        // When no TemplateDeclareWar instance exists, the click has no effect.
        if (TemplateDeclareWar.Instance != null)
        {
            CMsg_SetGuard msgSet = new CMsg_SetGuard(TemplateDeclareWar.Instance.selectType, m_memberData.info.uiCharID);
        }
    }
    void OnEnable()
    {

    }
    void OnDestroy()
    {
        Clear();
    }
    void onClickBtnSelect(GameObject go)
    {

    }
    void Init()
    {
        m_obj = gameObject;
        m_BtnSelect = MGUtility.GetObj(m_obj, "BtnSelect");
        m_Name = MGUtility.GetCompt<UILabel>(m_obj, "Name");
        m_LabelLevel = MGUtility.GetCompt<UILabel>(m_obj, "_Sprite/_Sprite/LabelLevel");
        m_Contribute = MGUtility.GetCompt<UILabel>(m_obj, "_Label/Contribute");
        m_FightNum = MGUtility.GetCompt<UILabel>(m_obj, "_Label/FightNum");
        m_State = MGUtility.GetCompt<UILabel>(m_obj, "State");
        m_LabelJob = MGUtility.GetCompt<UILabel>(m_obj, "LabelJob");
        m_SpriteIcon = MGUtility.GetCompt<UISprite>(m_obj, "_Sprite/SpriteIcon");

        UIEventListener.Get(m_BtnSelect).onClick = onClickBtnSelect;
    }
    void Clear()
    {
        UIEventListener.Remove(m_BtnSelect);
        m_BtnSelect = null;
    }
}
