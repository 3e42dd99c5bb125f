using UnityEngine;
using Xunit;

[Collection("scene")]
public class SocialTests
{
    GameScene m_Scene;

    public SocialTests(GameScene scene)
    {
        m_Scene = scene;
    }

    // Chat opens on the world channel; an empty message is refused; a message goes out with its
    // shielded words masked, and the channel's countdown (ChatChannelCountDown.txt) holds the next
    // one back; the server's broadcast comes back as a row with the sender's name and text.
    [Fact]
    public void ChatSendsOnTheWorldChannelAndShowsTheBroadcast()
    {
        using (TestServer server = new TestServer())
        {
            server.Connect();
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Chat;
            ChatWindow.Instance.OnChangeTabEvent();
            m_Scene.m_Player.Wait(0.1f);
            string input = "UI_ChatWindow/m_objChatWindow/InputItem(Clone)/";
            m_Scene.m_Player.Do("click " + input + "btn_Send");
            Assert.True(GameScene.Popped(Language.Get("1140")));

            m_Scene.m_Player.Do("type " + input + "UIInput hi admin");
            m_Scene.m_Player.Do("click " + input + "btn_Send");
            CMsg request = server.Read(m_Scene.m_Player);
            Assert.Equal((ushort)eServerPrivate.MSG_C2SV_CHAT, request.GetMsgType());
            Assert.Equal((byte)eChatFrom.eCF_World, request.GetMsgExtra());
            request.PopU32();
            request.PopUtf8String();
            Assert.DoesNotContain("admin", request.PopUtf8String());

            m_Scene.m_Player.Do("type " + input + "UIInput again");
            m_Scene.m_Player.Do("click " + input + "btn_Send");
            CMsgPacket reply = new CMsgPacket(eServerPrivate.MSG_SV2C_CHAT);
            reply.SetMsgExtra((byte)eChatFrom.eCF_World);
            reply.PushU32(10002);
            reply.PushUtf8String("Bran");
            reply.PushUtf8String("hello");
            reply.PushU32(2002);
            reply.PushU16(100);
            reply.PushU8(0);
            server.Send(reply, m_Scene.m_Player);
            Assert.Equal("again", m_Scene.m_Player.Find(input + "UIInput").GetComponent<UIInput>().value);
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains("MessageItemList0/nameLabel: \"[ffffff]Bran\"", screen);
            Assert.Contains("MessageItemList0/iconSprite/messageLabel: \"hello\"", screen);
        }
        m_Scene.m_Player.Do("click UI_ChatWindow/chatButton");
    }

    // The horn: on its channel (the tab is hidden in this build, ChatWindow.OnEnable; chosen here as the tab does) a send
    // with no horn in the bag asks to buy one; with one it goes out as a speaker request, and the server's horn broadcast
    // of the role's own text takes the horn out of the bag and shows on the home's horn line and city lines (ChatInCity).
    [Fact]
    public void HornIsRefusedWithoutOneAndShownOnTheHomeWithOne()
    {
        m_Scene.Home();
        CAccountData account = Single<CAccountData>.Instance;
        m_Scene.m_Player.Do("click UI_Home/chatButton");
        ChatWindow.Instance.tabSelectIndex = (byte)eChatFrom.eCF_horn;
        ChatWindow.Instance.OnChangeTabEvent();
        string input = "UI_ChatWindow/m_objChatWindow/InputItem(Clone)/";
        m_Scene.m_Player.Do("type " + input + "UIInput Hear me");
        m_Scene.m_Player.Do("click " + input + "btn_Send");
        Assert.Equal(Language.Get("20059"), MessageWindow.Instance.LabelMessage.text);
        m_Scene.m_Player.Do("click UI_MessageWindow/CancelButton");

        account.AddItem(GameGlobal.HornItemID, 1, true, false);
        m_Scene.m_Player.Do("click " + input + "btn_Send");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal(0, account.GetItemCount(GameGlobal.HornItemID));
        string screen = m_Scene.m_Player.Screen();
        Assert.Contains("sp_Horn/lb_HornNum: \"" + string.Format(Language.Get("20058"), 0) + "\"", screen);
        Assert.Contains("ChatInCity/UIStretchX/lb_Horn: \"[49FFE5]<Ariel>[-]Hear me\"", screen);
        Assert.Contains("ChatInCityItem(Clone)/lb_Type: \"" + Language.Get("20251") + "\"", screen);

        ChatWindow.Instance.tabSelectIndex = (byte)eChatFrom.eCF_World;
        ChatWindow.Instance.OnChangeTabEvent();
        m_Scene.m_Player.Do("click UI_ChatWindow/chatButton");
        Single<CChatManager>.Instance.Clear();
    }

    // A chat message's sender: the row's icon opens the player menu, whose look button asks for the sender's info
    // (CHATMEMBERINFO: account and character id); the reply opens the player model window with the sender.
    [Fact]
    public void ChatMemberIsViewedFromTheirMessage()
    {
        m_Scene.Home();
        m_Scene.m_Player.Do("click UI_Home/chatButton");
        CMsgPacket chat = new CMsgPacket(eServerPrivate.MSG_SV2C_CHAT);
        chat.SetMsgExtra((byte)eChatFrom.eCF_World);
        chat.PushU32(10002);
        chat.PushUtf8String("Bran");
        chat.PushUtf8String("look at me");
        chat.PushU32(2002);
        chat.PushU16(100);
        chat.PushU8(0);
        Single<CNetwork>.Instance.DebugLocalMessage(new CMsg(chat.m_Buffer, (int)chat.GetLength(), 0));
        m_Scene.m_Player.Wait(0.2f);

        m_Scene.m_Player.Do("click UI_ChatWindow/ScaleObj/itemTable/MessageItemList0/iconSprite");
        Assert.Equal(2002u, ChatWindow.Instance.uiCharID);
        m_Scene.m_Player.Do("click UI_ChatWindow/showPlayerButton");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal("Bran", PlayerModelWindow.Instance.lbl_name.text);
        Assert.Equal("12", PlayerModelWindow.Instance.lbl_level.text);
        m_Scene.m_Player.Do("click UI_PlayerModel/btn_close");
        m_Scene.m_Player.Do("click UI_ChatWindow/chatButton");
        Single<CChatManager>.Instance.Clear();
    }

    // Friends: the home's friend button opens the list from the server's friend-list reply (names,
    // levels, online state, the count); deleting the chosen friend takes the row and the count
    // down; a heart sent and a heart taken change the day's counts, the friend's heart state and
    // the stamina; hearts to all when every friend has had one are refused.
    [Fact]
    public void FriendListFromReplyDeletesTradesHeartsAndRefusesHeartsToAll()
    {
        m_Scene.Home();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_haoyou");
        m_Scene.m_Player.Wait(0.5f);
        string screen = m_Scene.m_Player.Screen();
        Assert.Contains("friendCountLabel: \"2/30\"", screen);
        Assert.Contains("FriendWindowItem(Clone)/playerName: \"Cora\"", screen);
        Assert.Contains("FriendWindowItem(Clone)/playerState: \"" + Language.Get("20258") + "\"", screen);

        string row = "UI_FriendWindow/FriendPanel/scrollView/gridFriend/FriendWindowItem(Clone)";
        m_Scene.m_Player.Do("click " + row);
        m_Scene.m_Player.Do("click UI_FriendWindow/functionRoot/btnDelete");
        m_Scene.m_Player.Wait(0.5f);
        screen = m_Scene.m_Player.Screen();
        Assert.Contains("friendCountLabel: \"1/30\"", screen);
        Assert.DoesNotContain("\"Cora\"", screen);
        Assert.False(Single<CAccountData>.Instance.FriendList.ContainsKey(2003));

        m_Scene.m_Player.Do("click " + row);
        m_Scene.m_Player.Do("click UI_FriendWindow/functionRoot/btnHeard");
        m_Scene.m_Player.Wait(0.5f);
        m_Scene.m_Player.Do("click UI_FriendWindow/btn_allHeart");
        Assert.True(GameScene.Popped(Language.Get("20189")));
        m_Scene.m_Player.Do("click " + row + "/btn_Heart");
        m_Scene.m_Player.Wait(0.5f);
        screen = m_Scene.m_Player.Screen();
        Assert.Contains("lbl_SendCount: \"9\"", screen);
        Assert.Contains("lbl_RectCount: \"9\"", screen);
        Assert.Equal((byte)FriendSys.eHeartState_Accept, Single<CAccountData>.Instance.FriendList[2002].ucHeartState);
        Assert.Equal(61, Single<CAccountData>.Instance.m_usActivityValue);
        m_Scene.m_Player.Do("click UI_FriendWindow/CloseButton");
    }

    // Hearts to all need no friend chosen (none is, after a login): the request goes out to all, naming no one, and its
    // reply marks the friend not given one yet.
    [Fact]
    public void HeartsToAllGoOutWithNoFriendChosen()
    {
        m_Scene.Home();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_haoyou");
        m_Scene.m_Player.Wait(0.5f);
        FriendWindow.Instance.m_character = null;
        using (ModeServer server = new ModeServer(m_Scene.m_Player))
        {
            m_Scene.m_Player.Do("click UI_FriendWindow/btn_allHeart");
            CMsg heart = server.Next();
            Assert.Equal((ushort)eServerPrivate.MSG_BMD_REQ_SEND_HEART, heart.GetMsgType());
            Assert.Equal(1, heart.GetMsgExtra());
            Assert.Equal(0u, heart.PopU32());
            server.Reply(GrowthTests.ReplyOf("MSG_BMD_REQ_SEND_HEART:1"));
        }
        Assert.Equal((byte)FriendSys.eHeartState_Recieve, Single<CAccountData>.Instance.FriendList[2002].ucSendState);
        m_Scene.m_Player.Do("click UI_FriendWindow/CloseButton");
    }

    // Friend applications: the players who asked come with the friend list and show on the
    // applications tab; accepting one moves them into the friends and the count up, refusing one
    // takes their row away.
    [Fact]
    public void ApplicationsAreAcceptedIntoTheFriendsOrRefused()
    {
        m_Scene.Home();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_haoyou");
        m_Scene.m_Player.Wait(0.5f);
        m_Scene.m_Player.Do("click UI_FriendWindow/Tabs/Tab1");
        string screen = m_Scene.m_Player.Screen();
        Assert.Contains("gridApply/FriendWindowItem(Clone)/playerName: \"Dara\"", screen);
        Assert.Contains("gridApply/FriendWindowItem(Clone)/playerName: \"Evan\"", screen);

        int iFriends = Single<CAccountData>.Instance.FriendList.Count;
        string row = "UI_FriendWindow/FriendPanel/scrollView/gridApply/FriendWindowItem(Clone)/applyRoot/";
        m_Scene.m_Player.Do("click " + row + "applyOK");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal(iFriends + 1, Single<CAccountData>.Instance.FriendList.Count);
        Assert.True(Single<CAccountData>.Instance.FriendList.ContainsKey(2004));
        Assert.False(Single<CAccountData>.Instance.ApplyFriendDic.ContainsKey(2004));
        screen = m_Scene.m_Player.Screen();
        Assert.Contains("friendCountLabel: \"" + (iFriends + 1) + "/30\"", screen);
        Assert.DoesNotContain("\"Dara\"", screen);

        m_Scene.m_Player.Do("click " + row + "applyCancel");
        m_Scene.m_Player.Wait(0.5f);
        Assert.False(Single<CAccountData>.Instance.ApplyFriendDic.ContainsKey(2005));
        Assert.DoesNotContain("\"Evan\"", m_Scene.m_Player.Screen());
        Assert.Equal(iFriends + 1, Single<CAccountData>.Instance.FriendList.Count);
        m_Scene.m_Player.Do("click UI_FriendWindow/CloseButton");
    }

    // Recommended players: a city player who is no friend (the server's enter-view message) shows on
    // the recommended tab; adding them sends the application, and the answer marks them applied and
    // takes their row away.
    [Fact]
    public void RecommendedCityPlayerIsAppliedTo()
    {
        m_Scene.Home();
        CMsgPacket enter = new CMsgPacket(eServerPrivate.MSG_SV2C_ENTER_EYESHOT);
        enter.PushU32(10006);
        enter.PushU32(2006);
        enter.PushUtf8String("Fay");
        enter.PushU16(100);
        enter.PushU8(10);
        enter.PushU8(0);
        enter.PushFloat(2f);
        enter.PushFloat(2f);
        enter.PushU16(0);
        enter.PushU16(2001);
        enter.PushU16(0);
        enter.PushU16(0);
        enter.PushU16(0);
        enter.PushU16(0);
        enter.PushU8(0);
        Single<CNetwork>.Instance.DebugLocalMessage(new CMsg(enter.m_Buffer, (int)enter.GetLength(), 0));
        m_Scene.m_Player.Wait(0.5f);

        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_haoyou");
        m_Scene.m_Player.Wait(0.5f);
        m_Scene.m_Player.Do("click UI_FriendWindow/Tabs/Tab2");
        Assert.Contains("gridRecommend/FriendWindowItem(Clone)/playerName: \"Fay\"", m_Scene.m_Player.Screen());
        m_Scene.m_Player.Do("click UI_FriendWindow/FriendPanel/scrollView/gridRecommend/FriendWindowItem(Clone)/addFirend");
        m_Scene.m_Player.Wait(0.5f);
        Assert.True(Single<CAccountData>.Instance.RecommendFriendDic.ContainsKey(2006));
        Assert.DoesNotContain("\"Fay\"", m_Scene.m_Player.Screen().Replace("NPCNamesView/10006: \"Fay\"", ""));
        m_Scene.m_Player.Do("click UI_FriendWindow/CloseButton");

        // the player leaves the city again
        Single<CCityManager>.Instance.CityDictionary[10006].clear();
        Single<CCityManager>.Instance.CityDictionary.Remove(10006);
    }

    // A private line to Bran goes out with his account and character id; the line back to its sender carries Bran's
    // state: offline shows 20061 and keeps nothing, online lists it as said to Bran, and his answer as said to the role.
    [Fact]
    public void PrivateLineComesBackWithTheFriendsStateAndTheAnswer()
    {
        m_Scene.Home();
        using (TestServer server = new TestServer())
        {
            server.Connect();
            m_Scene.m_Player.Do("click UI_Home/chatButton");
            ChatWindow.Instance.PrivateChat(2002, 10002, "Bran");
            string input = "UI_ChatWindow/m_objChatWindow/InputItem(Clone)/";
            m_Scene.m_Player.Do("type " + input + "UIInput Hi Bran");
            m_Scene.m_Player.Do("click " + input + "btn_Send");
            CMsg request = server.Read(m_Scene.m_Player);
            Assert.Equal((byte)eChatFrom.eCF_Player, request.GetMsgExtra());
            Assert.Equal(10002u, request.PopU32());
            request.PopUtf8String();
            Assert.Equal("Hi Bran", request.PopUtf8String());
            Assert.Equal(2002u, request.PopU32());

            for (byte state = 0; state < 2; state++)
            {
                CMsgPacket back = new CMsgPacket(eServerPrivate.MSG_SV2C_CHAT);
                back.SetMsgExtra((byte)eChatFrom.eCF_Player);
                back.PushU32(10002);
                back.PushUtf8String("Ariel");
                back.PushUtf8String("Hi Bran");
                back.PushU32(Single<CAccountData>.Instance.m_uiCharID);
                back.PushU16(200);
                back.PushU8(0);
                back.PushU8(state);
                server.Send(back, m_Scene.m_Player);
                if (state == 0)
                {
                    Assert.True(GameScene.Popped(Language.Get("20061")));
                    System.Collections.Generic.List<CChatInfo> kept = Single<CChatManager>.Instance.GetChatInfo(eChatFrom.eCF_Player);
                    Assert.True(kept == null || kept.Count == 0);
                }
            }
            CMsgPacket answer = new CMsgPacket(eServerPrivate.MSG_SV2C_CHAT);
            answer.SetMsgExtra((byte)eChatFrom.eCF_Player);
            answer.PushU32(10002);
            answer.PushUtf8String("Bran");
            answer.PushUtf8String("Hi Ariel");
            answer.PushU32(2002);
            answer.PushU16(100);
            answer.PushU8(0);
            server.Send(answer, m_Scene.m_Player);
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains("MessageItemList0/nameLabel: \"" + string.Format(Language.Get("1440"), "[ffffff]Bran") + "\"", screen);
            Assert.Contains("MessageItemList1/nameLabel: \"" + string.Format(Language.Get("1441"), "[ffffff]Bran") + "\"", screen);
            Assert.Contains("MessageItemList1/iconSprite/messageLabel: \"Hi Ariel\"", screen);
        }
        ChatWindow.Instance.tabSelectIndex = (byte)eChatFrom.eCF_World;
        ChatWindow.Instance.OnChangeTabEvent();
        m_Scene.m_Player.Do("click UI_ChatWindow/chatButton");
        Single<CChatManager>.Instance.Clear();
    }

    // The guild tab (shown in a guild) sends on channel 3; of the guild broadcasts only the own guild's line is listed.
    [Fact]
    public void GuildLineOfTheOwnGuildIsListed()
    {
        m_Scene.Home();
        CAccountData account = Single<CAccountData>.Instance;
        account.m_uiGuildID = 501;
        using (TestServer server = new TestServer())
        {
            server.Connect();
            m_Scene.m_Player.Do("click UI_Home/chatButton");
            m_Scene.m_Player.Do("click UI_ChatWindow/UIStretch/ContainerView/TabControl/Tab3");
            string input = "UI_ChatWindow/m_objChatWindow/InputItem(Clone)/";
            m_Scene.m_Player.Do("type " + input + "UIInput Who comes?");
            m_Scene.m_Player.Do("click " + input + "btn_Send");
            CMsg request = server.Read(m_Scene.m_Player);
            Assert.Equal((byte)eChatFrom.eCF_Guild, request.GetMsgExtra());

            foreach (uint uiGuildID in new uint[] { 502, 501 })
            {
                CMsgPacket line = new CMsgPacket(eServerPrivate.MSG_SV2C_CHAT);
                line.SetMsgExtra((byte)eChatFrom.eCF_Guild);
                line.PushU32(uiGuildID);
                line.PushU32(10002);
                line.PushUtf8String("Bran");
                line.PushUtf8String("From guild " + uiGuildID);
                line.PushU32(2002);
                line.PushU16(100);
                line.PushU8(0);
                server.Send(line, m_Scene.m_Player);
            }
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains("MessageItemList0/iconSprite/messageLabel: \"From guild 501\"", screen);
            Assert.DoesNotContain("From guild 502", screen);
        }
        ChatWindow.Instance.tabSelectIndex = (byte)eChatFrom.eCF_World;
        ChatWindow.Instance.OnChangeTabEvent();
        m_Scene.m_Player.Do("click UI_ChatWindow/chatButton");
        account.m_uiGuildID = 0;
        Single<CChatManager>.Instance.Clear();
    }

    // Through the servers' stand-in (replies.txt): the typed world line comes back as the role's own row, and the typed
    // private line to Bran as said to him (once the world channel's countdown of an earlier send is over).
    [Fact]
    public void TypedWorldAndPrivateLinesComeBackFromTheServer()
    {
        m_Scene.Home();
        Single<CChatManager>.Instance.Clear();
        string input = "UI_ChatWindow/m_objChatWindow/InputItem(Clone)/";
        m_Scene.Do("click UI_Home/chatButton");
        UILabel cd = m_Scene.m_Player.Find(input + "btn_Send/lb_CD").GetComponent<UILabel>();
        for (int i = 0; i < 24 && cd.text.Length > 0 && char.IsDigit(cd.text[0]); i++) m_Scene.m_Player.Wait(0.5f);
        m_Scene.Do("type " + input + "UIInput Anyone for the tower");
        m_Scene.Do("click " + input + "btn_Send");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Contains("MessageItemList0/iconSprite/messageLabel: \"Anyone for the tower\"", m_Scene.m_Player.Screen());

        ChatWindow.Instance.PrivateChat(2002, 10002, "Bran");
        m_Scene.Do("type " + input + "UIInput See you at noon");
        m_Scene.Do("click " + input + "btn_Send");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Contains("MessageItemList0/iconSprite/messageLabel: \"See you at noon\"", m_Scene.m_Player.Screen());
        ChatWindow.Instance.tabSelectIndex = (byte)eChatFrom.eCF_World;
        ChatWindow.Instance.OnChangeTabEvent();
        m_Scene.m_Player.Do("click UI_ChatWindow/chatButton");
        Single<CChatManager>.Instance.Clear();
        // the world's replies bring Fay into the city too
        if (Single<CCityManager>.Instance.CityDictionary.ContainsKey(10006))
        {
            Single<CCityManager>.Instance.CityDictionary[10006].clear();
            Single<CCityManager>.Instance.CityDictionary.Remove(10006);
        }
    }
}
