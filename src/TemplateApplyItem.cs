/*
 * A row for one applicant in a guild list, showing name, level, battle value and hero icon.
 * Ticking its toggle adds the applicant's character ID to UI_GuildWindow.sendList, and unticking
 * removes it. OnEnable unticks the row each time it appears. Refresh must run before the toggle
 * changes, since the handler reads m_Info.
 */
using UnityEngine;
using System.Collections.Generic;

public class TemplateApplyItem : MonoBehaviour
{
    UIToggle m_togSelect;
    SMsgS2CRobbedInfo m_Info;
    #region 对象
    GameObject m_obj;
    UISprite m_SpritePlayerIcon;
    UILabel m_LabelName;
    UILabel m_LabelLevel;
    UILabel m_LabelFight;
    #endregion
    #region Unity回调
    void Awake()
    {
        Init();
        // Init must run first because the toggle lookup uses m_obj.
        m_togSelect = MGUtility.GetCompt<UIToggle>(m_obj, "MainWidget/_Select");

        EventDelegate.Add(m_togSelect.onChange, OnSelectChange);
    }
    #region 公共属性

    public bool Select
    {
        get
        {
            return m_togSelect.value;
        }
        set
        {
            m_togSelect.value = value;
        }
    }
    /// <summary>
    /// Returns 0 when the row is not ticked, so callers can skip unselected rows by that value.
    /// </summary>
    public uint GetSelectCharID()
    {
        if (m_togSelect.value)
        {
            return m_Info.uiCharID;
        }
        return 0;
    }
    #endregion
    void OnSelectChange()
    {
        if (m_togSelect.value)
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            CMsgC2SAccpetApply accpetApply=new CMsgC2SAccpetApply(m_Info.uiCharID);
            UI_GuildWindow.Instance.sendList.Add(m_Info.uiCharID);
        }
        else
        {
            // Removes the ID only if present, so unticking a row that was never added leaves the
            // list as it was.
            if(UI_GuildWindow.Instance.sendList.Contains(m_Info.uiCharID))
            {
                UI_GuildWindow.Instance.sendList.Remove(m_Info.uiCharID);
            }
        }
    }

    void Start()
    {

    }
    void OnEnable()
    {
        m_togSelect.value=false;
    }
    void OnDestroy()
    {
        Clear();
    }
    #endregion
    internal void Refresh(SMsgS2CRobbedInfo sMsgS2CRobbedInfo)
    {
        m_Info = sMsgS2CRobbedInfo;
        m_LabelName.text = m_Info.PlayerName;
        m_LabelLevel.text = m_Info.ucLevel.ToString();

        m_LabelFight.text = m_Info.uiBattleValue.ToString();
        // The icon is the picture of the applicant's hero from the game config, drawn from the
        // shared UI atlas.
        CHeroInfo hero = Single<GameConfig>.Instance.GetHeroInfo(m_Info.usHeroID);
        m_SpritePlayerIcon.atlas = IConManager.Instance.UIAtlas;
        m_SpritePlayerIcon.spriteName = hero.PictureName;
    }
    #region init_Clear
    void Init()
    {
        m_obj = gameObject;
        m_LabelName = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/LabelName");
        m_LabelLevel = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/_Sprite/LabelLevel");
        m_LabelFight = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/_Label/LabelFight");
        m_SpritePlayerIcon = MGUtility.GetCompt<UISprite>(m_obj, "MainWidget/_Sprite/SpritePlayerIcon");
    }

    void Clear()
    {
    }
    #endregion
}
