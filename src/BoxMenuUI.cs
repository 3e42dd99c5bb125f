/*
 * Shows a popup menu for another city character and wires its four buttons. SetInfo fills the
 * icon, name, level and ID from the hero config and the character. It greys the friend button if
 * the character's ID is already in the account's FriendTipList, then attaches click handlers that
 * capture the passed character. Info sends a role-data request, friend sends an apply request
 * followed by a friend-list request, and speak opens a private chat. These and close all end in
 * CloseEvent, which plays the button sound and destroys the popup.
 */
using System;
using UnityEngine;

public class BoxMenuUI : MonoBehaviour {
    public GameObject _infoBtn;

    public GameObject _friendBtn;

    public GameObject _speakBtn;

    public GameObject _closeBtn;

    public UISprite _icon;

    public UILabel _nameLabel;

    public UILabel _levelLabel;

    public UILabel _idLabel;

    public UILabel _friendLabel;

    public void SetInfo(CCityCharacter character) {
        var heroInfo = Single<GameConfig>.Instance.GetHeroInfo(character.usHeroID);
        // A hero ID with no config entry returns before any label is set or any button gets a
        // handler.
        if (heroInfo == null) {
            return;
        }
        _icon.atlas = IConManager.Instance.UIAtlas;
        _icon.spriteName = heroInfo.PictureName;
        _nameLabel.text = character.PlayerName;
        _levelLabel.text = "等级:" + heroInfo.btLevel;
        _idLabel.text = "ID: " + character.uiCharID;
        if (Single<CAccountData>.Instance.FriendTipList.ContainsKey(character.uiCharID)) {
            ColorEffect.changeGrey(_friendBtn, true);
        }
        else {
            ColorEffect.changeGrey(_friendBtn, false);
        }
        UIEventListener.Get(_infoBtn).onClick = delegate {
            Debug.Log("基本信息");
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            CMsgPacket mgPacket = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CHECK_ROLEDATA);
            mgPacket.PushU32(character.uiCharID);
            mgPacket.SendMsgToServer();
            CloseEvent();
        };
        UIEventListener.Get(_friendBtn).onClick = delegate {
            if (!Single<CAccountData>.Instance.FriendTipList.ContainsKey(character.uiCharID)) {
                // The apply request is sent only when uiID is a key in CityDictionary; otherwise a
                // localized message pops up and the popup stays open.
                if (!Single<CCityManager>.Instance.CityDictionary.ContainsKey(character.uiID)) {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                    if (MessageWindow.Instance != null) {
                        MessageWindow.Instance.PopupMessage((Single<CUIManager>.Instance).localText(0x475));
                    }
                    return;
                }
                LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
                CMsgPacket mgPacket = new CMsgPacket(eServerPrivate.MSG_BM_REQ_APPLY_FRIEND);
                mgPacket.PushU32(character.uiID);
                mgPacket.PushU32(character.uiCharID);
                mgPacket.SendMsgToServer();
                CMsgPacket ms = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FRIENDLIST);
                ms.SendMsgToServer();
                CloseEvent();
            }
            else {
                // The greyed button still receives clicks; this branch answers them with a message
                // instead of a request.
                MGUtility.Message("已经是好友");
            }
        };
        UIEventListener.Get(_speakBtn).onClick = delegate {
            Debug.Log("聊天");
            (Single<CUIManager>.Instance).UIState = eUIState.eUI_Chat;
            ChatWindow.Instance.PrivateChat(character.uiCharID, character.uiID, character.PlayerName);
            CloseEvent();
        };
        UIEventListener.Get(_closeBtn).onClick = delegate {
            CloseEvent();
        };
    }

    void CloseEvent() {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        DestroyImmediate(gameObject);
    }
}
