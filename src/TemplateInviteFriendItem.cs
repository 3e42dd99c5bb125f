/*
 * Shows one friend in the invite picker and hands the chosen friend to whichever team window is
 * open. A click closes the picker and passes the stored SMsgS2CFriendTip to LayoutLastDayBattle
 * when it is active, otherwise to TeamInfoWindow, so the last-day window takes precedence.
 * SetFriendInfo must run before a click because the handler sends m_FriendData as stored.
 */
using System;
using UnityEngine;

public class TemplateInviteFriendItem : MonoBehaviour {
    public SMsgS2CFriendTip m_FriendData;
    UISprite m_spFriendIcon;
    UILabel m_lbFriendName;
    UILabel m_lbFriendLevel;
    UILabel m_lbAttackNum;
    UILabel m_lbDieLabel;

    void Awake()
    {
        m_spFriendIcon = MGUtility.GetCompt<UISprite>(gameObject, "MainWidget/FriendIcon");
        m_lbFriendName = MGUtility.GetCompt<UILabel>(gameObject, "MainWidget/FriendName");
        m_lbFriendLevel = MGUtility.GetCompt<UILabel>(gameObject, "MainWidget/FriendLevel");
        m_lbAttackNum = MGUtility.GetCompt<UILabel>(gameObject, "MainWidget/AttackNum");
        m_lbDieLabel = MGUtility.GetCompt<UILabel>(gameObject, "MainWidget/DieLabel");
        // The handler reads m_FriendData at click time, so a later SetFriendInfo call changes what
        // is sent.
        UIEventListener.Get(gameObject).onClick = (GameObject go) => {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (TemplateChildUIBase.Instance != null) {
                TemplateChildUIBase.Instance.HideGuildChildBaseUI();
            }
            if (LayoutLastDayBattle.Instance != null && LayoutLastDayBattle.Instance.gameObject.activeSelf) {
                LayoutLastDayBattle.Instance.SetAddFriendInfo(m_FriendData);
            }
            else if (TeamInfoWindow.Instance != null && TeamInfoWindow.Instance.gameObject.activeSelf) {
                TeamInfoWindow.Instance.AddFriendDataInfo(m_FriendData);
            }
        };

    }

    public void SetFriendInfo(SMsgS2CFriendTip friendData)
    {
        m_FriendData = friendData;
        m_spFriendIcon.atlas = IConManager.Instance.UIAtlas;
        CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(m_FriendData.Tip.usHeroID);
        m_spFriendIcon.spriteName = heroInfo.PictureName;
        m_lbFriendName.text = m_FriendData.Tip.PlayerName;
        m_lbFriendLevel.text = m_FriendData.Tip.ucLevel.ToString();
        m_lbAttackNum.text = m_FriendData.Tip.uiBattleValue.ToString();
        m_lbDieLabel.text = string.Empty;
        // Marking only applies while TeamInfoWindow is open. Friends already in its team keep a
        // blank status. A friend whose invited-map value is 1 gets the localized status text and
        // loses its collider, so the row can no longer be clicked.
        if (TeamInfoWindow.Instance != null && TeamInfoWindow.Instance.gameObject.activeSelf) {
            if (TeamInfoWindow.Instance.m_dicMyFriends.ContainsKey(friendData.Info.uiCharID))
                return;

            if (Single<CAccountData>.Instance.m_ExpeditionInvitedMap.ContainsKey(friendData.Info.uiCharID) && Single<CAccountData>.Instance.m_ExpeditionInvitedMap[friendData.Info.uiCharID] == 1) {
                m_lbDieLabel.text = Language.Get(30046);
                collider.enabled = false;
            }
        } 
    }
}
