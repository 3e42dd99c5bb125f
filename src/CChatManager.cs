/*
 * Keeps the client's chat history and moves chat messages between the network and the UI.
 * Deserialize reads one incoming message from a CMsg and picks which fields to read from the
 * channel in the message's extra byte. It files the message in a per-channel list in m_ChatChannel
 * and, depending on the channel, in the combined city list and the world list, each trimmed by
 * dropping its oldest entry. It then refreshes whichever chat, home or city windows exist.
 * SendChatInfo builds and queues the outgoing packet for a channel, and Clear empties every list
 * while keeping the list objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CChatManager : IS2C
{
    /// <summary>
    /// Capacity for each channel list and for the world list; when full, the entry at index 0 is
    /// removed before the append, so with 30 stored the 31st message drops the first.
    /// </summary>
    private int ChatListMax = 30; // the save chat list max 
    public int CityShowMax = 10;

    /// <summary>
    /// One history list per channel, indexed by the enum's integer value (its hash code); slots
    /// start null and Deserialize creates each one on that channel's first message.
    /// </summary>
    public System.Collections.Generic.List<CChatInfo>[] m_ChatChannel = new System.Collections.Generic.List<CChatInfo>[eChatFrom.eCF_Max.GetHashCode()];
   
    /// <summary>
    /// Non-private messages shown in the city view; guild and notice messages join it only when
    /// their guild ID matches the player's.
    /// </summary>
    public List<CChatInfo> m_CityChatList = new List<CChatInfo>();
    /// <summary>
    /// World, announce and matching-guild notice messages, capped at ChatListMax.
    /// </summary>
    public List<CChatInfo> m_WorldChatList = new List<CChatInfo>();

    /// <summary>
    /// Returns null for the eCF_Max sentinel, the shared world list for eCF_World, and otherwise
    /// the channel slot, which stays null until that channel has received a message.
    /// </summary>
    public List<CChatInfo> GetChatInfo(eChatFrom ChatFrom)
    {
        if (ChatFrom == eChatFrom.eCF_Max)
        {
            return null;
        }
        else if (ChatFrom == eChatFrom.eCF_World)
        {
            return m_WorldChatList;
        }

        return m_ChatChannel[ChatFrom.GetHashCode()];
    }

    /// <summary>
    /// Switches the UI state to message mode first, and shows the popup only if the message window
    /// currently exists.
    /// </summary>
    private void Message(string str)
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (null != MessageWindow.Instance)
        {
            MessageWindow.Instance.PopupMessage(str);
        }
    }

    /// <summary>
    /// btCount only gates the method: a count of 8 or more leaves all state untouched.
    /// </summary>
    public void Deserialize(CMsg Msg, byte btCount)
    {
        uint uiGuildNameID = 0;

        if (btCount < 8)
        {
            CChatInfo ChatInfo = new CChatInfo();

            // The channel comes from the message's extra byte rather than the payload; the range
            // check below drops values that would index past m_ChatChannel.
            ChatInfo.ChatFrom = (eChatFrom)Msg.GetMsgExtra();
            int iChannel = ChatInfo.ChatFrom.GetHashCode();
            if (iChannel < 0 || iChannel >= m_ChatChannel.Length)
            {
                return;
            }
            // Notice payload is a guild ID and then the content, with no sender, target or colour
            // fields.
            if (ChatInfo.ChatFrom == eChatFrom.eCF_Notice)
            {
                Msg.Deserialize(ref uiGuildNameID);

                Msg.Deserialize(ref ChatInfo.Content);

                ChatInfo.Content = StringX.GetStringFormEmail(ChatInfo.Content);

                if(Single<CAccountData>.Instance.m_uiGuildID == uiGuildNameID)
                {
                    SMsgC2SRequestGuildInfo v = new SMsgC2SRequestGuildInfo(Single<CAccountData>.Instance.m_uiGuildID);
                }
            }
            else
            {
                if(ChatInfo.ChatFrom == eChatFrom.eCF_Announce)
                {
                    // Announcements take a localized sender name instead of reading one from the
                    // stream.
                    ChatInfo.FromName = Language.Get("20188");
                }
                else
                {
                    // Field order matters: guild messages carry a guild ID before the sender ID
                    // and name.
                    if (ChatInfo.ChatFrom == eChatFrom.eCF_Guild)        
                        Msg.Deserialize(ref uiGuildNameID);   

                    ChatInfo.uiID = Msg.PopU32();               

                    Msg.Deserialize(ref ChatInfo.FromName);
                }

                Msg.Deserialize(ref ChatInfo.Content);

                if (ChatInfo.ChatFrom == eChatFrom.eCF_Announce)
                {
                    ChatInfo.Content = StringX.GetStringFormEmail(ChatInfo.Content);
                }

                // These four channels append target character ID, target hero ID and name colour
                // after the content; horn then adds an item ID, and private messages aimed at this
                // player add a state byte, so the reads must stay in this order.
                if(ChatInfo.ChatFrom == eChatFrom.eCF_Player || ChatInfo.ChatFrom == eChatFrom.eCF_World 
                    || ChatInfo.ChatFrom == eChatFrom.eCF_horn || ChatInfo.ChatFrom == eChatFrom.eCF_Guild)
                {
                    ChatInfo.uiTargetCharID = Msg.PopU32();

                    ChatInfo.usTargetHeroID = Msg.PopU16();

                    ChatInfo.ucNameColor = Msg.PopU8();

                    ChatInfo.ToName = null;

                    if (ChatInfo.ChatFrom == eChatFrom.eCF_horn)
                    {
                        // HornID is read to move the stream past it; when the horn is this
                        // player's, one horn item is removed locally and the count is refreshed
                        // only while the chat window is active on tab 5.
                        ushort HornID = Msg.PopU16();
                        if (ChatInfo.uiTargetCharID == Single<CAccountData>.Instance.m_uiCharID)
                        {
                            Single<CAccountData>.Instance.SubItem(GameGlobal.HornItemID, 1);
                            if (null != ChatWindow.Instance)
                            {
                                if (ChatWindow.Instance.gameObject.activeInHierarchy && ChatWindow.Instance.tabSelectIndex == 5)
                                {
                                    ChatWindow.Instance.RefreshHornNum();
                                }
                            }
                        }
                    }
                    else if (ChatInfo.ChatFrom == eChatFrom.eCF_Player)
                    {
                        if (ChatInfo.uiTargetCharID == Single<CAccountData>.Instance.m_uiCharID)
                        {
                            // The state byte is present only when the message targets this player;
                            // the in-ectype and offline states show a popup and return, so that
                            // message is neither stored nor shown.
                            ChatInfo.state = (eChatState)Msg.PopU8();

                            //other guy is in ectype
                            if (ChatInfo.state == eChatState.eCS_InEctype)
                            {
                                Message(Language.Get("20060"));
                                return;
                            }
                            else if(ChatInfo.state == eChatState.eCS_Offline)
                            {
                                Message(Language.Get("20061"));
                                return;
                            }
                            else
                            {
                                    if(ChatInfo.uiTargetCharID == Single<CAccountData>.Instance.m_uiCharID && null != ChatWindow.Instance && ChatInfo.uiID == ChatWindow.Instance.uiAccountID)
                                    {
                                        Single<CAccountData>.Instance.AddChat(ChatWindow.Instance.uiCharID, ChatWindow.Instance.uiAccountID, ChatWindow.Instance.selectFriendName, (byte)eMailType.eMailType_Normal);
                                    }
                            }
                        }
                    }
                }

                // Announcements never read a colour byte, so they are coloured with whatever
                // ucNameColor the new CChatInfo already holds.
                ChatInfo.FromName = Single<CAccountData>.Instance.SetNameColor((eNameColor)ChatInfo.ucNameColor, ChatInfo.FromName);
            }
           
            // Creates the channel's list on first use so the appends below always have a target.
            List<CChatInfo> ChatList = m_ChatChannel[ChatInfo.ChatFrom.GetHashCode()];

            if (ChatList == null)
            {
                ChatList = new List<CChatInfo>();
                m_ChatChannel[ChatInfo.ChatFrom.GetHashCode()] = ChatList;
            }
           
            if (ChatInfo.ChatFrom != eChatFrom.eCF_Player)
            {

                // Trimming happens before the guild filter, so a full city list loses its oldest
                // entry even when the new guild or notice message is then filtered out.
                if (m_CityChatList.Count == CityShowMax)
                {
                    m_CityChatList.RemoveAt(0);
                }

                if(ChatInfo.ChatFrom == eChatFrom.eCF_Guild 
                    || ChatInfo.ChatFrom == eChatFrom.eCF_Notice)
                {
                    if (uiGuildNameID == Single<CAccountData>.Instance.m_uiGuildID)
                    {
                        m_CityChatList.Add(ChatInfo);
                    }
                }
                else
                {
                    m_CityChatList.Add(ChatInfo);
                }
            }

            if(ChatInfo.ChatFrom == eChatFrom.eCF_World
                || ChatInfo.ChatFrom == eChatFrom.eCF_Announce
                || ChatInfo.ChatFrom == eChatFrom.eCF_Notice)
            {
                // As with the city list, a full world list drops its oldest entry even if a
                // non-matching notice is not added.
                if (m_WorldChatList.Count >= ChatListMax)
                {
                    m_WorldChatList.RemoveAt(0);
                }

                if(ChatInfo.ChatFrom == eChatFrom.eCF_Notice)
                {
                    if (uiGuildNameID == Single<CAccountData>.Instance.m_uiGuildID)
                    {
                        m_WorldChatList.Add(ChatInfo);
                    }
                }
                else
                {
                    m_WorldChatList.Add(ChatInfo);
                }
              
            }

            if (ChatInfo.ChatFrom == eChatFrom.eCF_Player)
            {
                Single<CAccountData>.Instance.AddChat(ChatInfo);
            }


            // Same order for the channel list: trim first, then add only guild and notice messages
            // whose guild ID matches the player's.
            if (ChatList.Count >= ChatListMax)
            {
                ChatList.RemoveAt(0);
            }

            if (ChatInfo.ChatFrom == eChatFrom.eCF_Notice 
                || ChatInfo.ChatFrom == eChatFrom.eCF_Guild)
            {
                if (uiGuildNameID == Single<CAccountData>.Instance.m_uiGuildID)
                {
                    ChatList.Add(ChatInfo);
                }
            }
            else
            {
                ChatList.Add(ChatInfo);
            }

            m_ChatChannel[ChatInfo.ChatFrom.GetHashCode()] = ChatList;

            //Check HomeWindow Exist
            if (null != HomeWindow.Instance)
            {
                if (ChatInfo.ChatFrom == eChatFrom.eCF_World)
                {
                    // The text "/D" in world chat plays an acting animation on the sender's city
                    // character, looked up by uiID, then queues a return to Idle; SendChatInfo
                    // does the same for the local role.
                    if (ChatInfo.Content == "/D")
                    {
                        CCityCharacter CityCharacter = Single<CCityManager>.Instance.GetCityCharacter((ChatInfo.uiID));
                        if (CityCharacter != null)
                        {
                            CityCharacter.gameObject.animation.CrossFade("Acting3");
                            CityCharacter.gameObject.animation.PlayQueued("Idle");

                        }
                    }
                    
                }
                else if (ChatInfo.ChatFrom == eChatFrom.eCF_Player)
                {
                    // Bumps the home window's private chat counter only when the message's target
                    // is not this player's character.
                    if (null != HomeWindow.Instance && ChatInfo.uiTargetCharID != Single<CAccountData>.Instance.m_uiCharID)
                    {
                        HomeWindow.Instance.AddWorldChatCount(ChatInfo.ChatFrom, 1);
                    }
                }
                else if (ChatInfo.ChatFrom == eChatFrom.eCF_horn)
                {
                    if (null != ChatInCity.Instance)
                    {
                        // Drops the first 8 characters of the coloured sender name before wrapping
                        // it in the horn banner; Substring needs FromName to be at least 8
                        // characters long.
                        ChatInCity.Instance.SetHornUI(String.Format("[49FFE5]<{0}>[-]{1}", ChatInfo.FromName.Substring(8, ChatInfo.FromName.Length - 8), ChatInfo.Content));
                    }
                }
            }

            if(ChatInfo.ChatFrom == eChatFrom.eCF_Announce)
            {
                // Announcements also go to the game-wide broadcast banner.
                GameMain.Instance.gameBroadcast.OnBroadcastMessage(ChatInfo.Content);
            }

            // Open windows rebuild from the stored lists after every message that reaches this
            // point.
            if (null != ChatWindow.Instance)
            {
                ChatWindow.Instance.InitData();
            }

            if (null != ChatInCity.Instance)
            {
                ChatInCity.Instance.SetUI();
            }
        }
    }

    /// <summary>
    /// Content longer than the eChatLengthMax limit is dropped with no packet and no error.
    /// </summary>
    public void SendChatInfo(String chatcontent, eChatFrom ChatFrom, uint uiAccountID, uint uiCharId = 0)
    {
        // verify chat info if it is valid
        if (chatcontent.Length > eChatLengthMax.eChatLengthMax.GetHashCode())
        {
            return;
        }

        CMsgPacket msg = null;
        if (ChatFrom == eChatFrom.eCF_horn)
        {
            // Horn messages use a separate request carrying channel byte, content and horn item
            // ID, with no sender fields.
            msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_USE_SPEAKER);

            msg.SetMsgExtra((byte)ChatFrom.GetHashCode());

            msg.PushUtf8String(chatcontent);

            msg.PushU16(GameGlobal.HornItemID);

            Single<CNetwork>.Instance.PushMsg(msg);
        }
        else
        {
            // Regular chat sends account ID, own nickname and content, with the target character
            // ID appended last only for private messages.
            msg = new CMsgPacket(eServerPrivate.MSG_C2SV_CHAT);

            msg.SetMsgExtra((byte)ChatFrom.GetHashCode());

            msg.PushU32(uiAccountID);
            msg.PushUtf8String(Single<CAccountData>.Instance.m_stNickName);
            msg.PushUtf8String(chatcontent);
            if (ChatFrom == eChatFrom.eCF_Player)
                msg.PushU32(uiCharId);

            Single<CNetwork>.Instance.PushMsg(msg);

            if (ChatFrom == eChatFrom.eCF_World)
            {
                if (chatcontent == "/D")
                {
                    Single<CCityManager>.Instance.MainRole.gameObject.animation.CrossFade("Acting3");
                    Single<CCityManager>.Instance.MainRole.gameObject.animation.PlayQueued("Idle");
                }
            }
        }
    }

    /// <summary>
    /// Empties the lists but keeps the list objects, so lists already returned by GetChatInfo stay
    /// valid and become empty.
    /// </summary>
    public void Clear()
    {
        for(int i = 0; i < m_ChatChannel.Length; i++)
        {
            if(m_ChatChannel[i] != null)
            {
                m_ChatChannel[i].Clear();
            }    
        }
        m_CityChatList.Clear();
        m_WorldChatList.Clear();
    }


}
