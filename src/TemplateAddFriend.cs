/*
 * Backs one team slot in the challenge window. AddFriendData carries the shown player's level,
 * combat value, name, hero id and the character and account ids. TemplateAddFriend switches the
 * slot between an empty state with an add button and a filled state with icon, level, name and
 * combat value. A null m_addData is what marks the slot as free for LayoutLastDayBattle.
 */
using System;
using UnityEngine;

/// <summary>
/// Only m_uiCharID and m_uiAccountID go into the invite dictionary; the other fields are display
/// values.
/// </summary>
public class AddFriendData {
    public uint uiLv;
    public uint uiBattleNum;
    public string strName;
    public ushort usHeroID;
    public uint m_uiAccountID;
    public uint m_uiCharID;
}

public class TemplateAddFriend : MonoBehaviour {
    public AddFriendData m_addData;
    UISprite m_sprIcon;
    UILabel m_labLv;
    UILabel m_labName;
    UILabel m_labBattle;
    UILabel m_labDefault;
    GameObject m_objCloseBtn;
    GameObject m_objAdd;
    GameObject m_objBattle;
    GameObject m_obj;

    const string CHILD_UI_BASE_PATH = "UI/Template/TemplateChildUIBase";

    /// <summary>
    /// Resolves the child widgets by path and starts the slot in the empty state.
    /// </summary>
    void Awake() {
        m_obj = gameObject;
        m_sprIcon = MGUtility.GetCompt<UISprite>(m_obj, "MainWidget/IconBg/Icon");
        m_labLv = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/LevelBg/Lv");
        m_labName = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/Name");
        m_labBattle = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/BattleValue/Num");
        m_labDefault = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/DefaultLab");
        m_objBattle = MGUtility.GetObj(m_obj, "MainWidget/BattleValue");
        m_objCloseBtn = MGUtility.GetObj(m_obj, "MainWidget/Close");
        m_objAdd = MGUtility.GetObj(m_obj, "MainWidget/Add");

        UIEventListener.Get(m_objAdd).onClick = OnClickAddFriend;
        UIEventListener.Get(m_objCloseBtn).onClick = OnClickDeleteFriend;
        Init();
    }

    void Init() {
        m_sprIcon.gameObject.SetActive(false);
        m_labLv.gameObject.SetActive(false);
        m_labName.gameObject.SetActive(false);
        m_labDefault.gameObject.SetActive(true);
        m_objBattle.SetActive(false);
        m_objAdd.SetActive(true);
        m_objCloseBtn.SetActive(false);
    }
    void ShowFriendInfo() {
        m_sprIcon.gameObject.SetActive(true);
        m_labLv.gameObject.SetActive(true);
        m_labName.gameObject.SetActive(true);
        m_labDefault.gameObject.SetActive(false);
        m_objAdd.SetActive(false);
        m_objBattle.SetActive(true);
        m_objCloseBtn.SetActive(true);
    }

    /// <summary>
    /// Opens the invite picker at depth +50, over TeamInfoWindow when that window is active and
    /// otherwise over this slot's fourth ancestor. This requires the slot to sit at least four
    /// levels deep in its window's hierarchy.
    /// </summary>
    void OnClickAddFriend(GameObject obj) {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        GameObject childUIBaseObj = GameObject.Instantiate(Resources.Load(CHILD_UI_BASE_PATH)) as GameObject;
        if (TeamInfoWindow.Instance != null && TeamInfoWindow.Instance.gameObject.activeSelf) {
            MGUtility.Attach(TeamInfoWindow.Instance.gameObject, childUIBaseObj);
            MGUtility.AddDepth(TeamInfoWindow.Instance.gameObject, childUIBaseObj, 50);
            TemplateChildUIBase childUIBase = childUIBaseObj.GetComponent<TemplateChildUIBase>();
            childUIBase.ShowGuildChildUI(ChildType.InviteFriend);
        }
        else {
            MGUtility.Attach(gameObject.transform.parent.parent.parent.parent.gameObject, childUIBaseObj);
            MGUtility.AddDepth(gameObject.transform.parent.parent.parent.parent.gameObject, childUIBaseObj, 50);
            TemplateChildUIBase childUIBase = childUIBaseObj.GetComponent<TemplateChildUIBase>();
            childUIBase.ShowGuildChildUI(ChildType.InviteFriend);
        }    
    }

    /// <summary>
    /// Resets the visuals, then removes the invite using the current data, and only then clears it,
    /// because RemoveFriendDic reads the character id from that data.
    /// </summary>
    void OnClickDeleteFriend(GameObject obj) {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        Init();
        if(LayoutLastDayBattle.Instance != null) {
            LayoutLastDayBattle.Instance.RemoveFriendDic(m_addData);
        }
        m_addData = null;
    }

    /// <summary>
    /// The self slot is filled like a friend's, but its close button is hidden again after
    /// ShowFriendInfo turns it on.
    /// </summary>
    public void SetSelfInfo(AddFriendData addData) {
        m_addData = addData;
        SetAddFriendInfo(m_addData);
        m_objCloseBtn.SetActive(false);
    }
    public void SetAddFriendInfo(AddFriendData addData) {
        m_addData = addData;
        // Null data clears the slot's data without changing its visuals.
        if (m_addData == null)
            return;

        m_labBattle.text = m_addData.uiBattleNum.ToString();
        m_labLv.text = m_addData.uiLv.ToString();
        m_labName.text = m_addData.strName;
        // The icon is left unchanged when the hero id is not found.
        CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(m_addData.usHeroID);
        if(heroInfo != null) {
            m_sprIcon.atlas = IConManager.Instance.UIAtlas;
            m_sprIcon.spriteName = heroInfo.PictureName;
        }

        ShowFriendInfo();
    }
}
