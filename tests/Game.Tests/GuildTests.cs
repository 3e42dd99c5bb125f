using UnityEngine;
using Xunit;

[Collection("scene")]
public class GuildTests
{
    const string MAIN = "UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Main(Clone)/Stretch/";

    GameScene m_Scene;

    public GuildTests(GameScene scene)
    {
        m_Scene = scene;
    }

    /// <summary>A guild as CMsgFactory.ReadGuildInfo reads it: one member, no war.</summary>
    static void PushGuild(CMsgPacket msg, uint guildID, string name, byte level, string notice)
    {
        msg.PushU32(guildID);
        msg.PushUtf8String(name);
        msg.PushU8(0);
        msg.PushU8(level);
        msg.PushU32(0);
        msg.PushUtf8String(notice);
        msg.PushU8(1);
        msg.PushU8(1);
        msg.PushU8(0);
        msg.PushU32(0);
        msg.PushU32(0);
        msg.PushU32(0);
        msg.PushU32(0);
        msg.PushU16(1);
        msg.PushU32(Single<CAccountData>.Instance.m_uiCharID);
    }

    /// <summary>A member as CMsgFactory.ReadGuildMember reads it.</summary>
    static void PushMember(CMsgPacket msg, CGuildInfo.eJobTitle jobTitle, uint charID, string name)
    {
        msg.PushU8((byte)jobTitle);
        msg.PushU32(10001);
        msg.PushU32(charID);
        msg.PushU32(601);
        msg.PushU32(0);
        msg.PushU32(0);
        msg.PushU32(charID);
        msg.PushU16(200);
        msg.PushU8(1);
        msg.PushUtf8String(name);
        msg.PushU32(1200);
    }

    /// <summary>The player in a guild as the guild info and member replies leave it.</summary>
    static void SetGuild(byte jobTitle)
    {
        CAccountData account = Single<CAccountData>.Instance;
        account.m_uiGuildID = 601;
        account.m_selfGuildInfo = new CGuildInfo { uiGuildID = 601, GuildName = "Starfall", ucGuildLevel = 1, Notice = "" };
        account.m_selfGuildInfo.MemberList.Add(account.m_uiCharID);
        account.m_selfMemberData = new SMsgS2CGuildMemberData();
        account.m_selfMemberData.info.btJobTitle = jobTitle;
        account.m_selfMemberData.info.uiCharID = account.m_uiCharID;
    }

    /// <summary>A click or a typed text that must reach its object.</summary>
    void Do(string line)
    {
        string result = m_Scene.m_Player.Do(line);
        Assert.True(result.StartsWith("clicked") || result.StartsWith("typed"), result + "\n" + m_Scene.m_Player.Screen());
    }

    /// <summary>Back on the home screen, where the guild button is, whatever window an earlier test left open.</summary>
    void Home()
    {
        if (HomeWindow.Instance == null || !HomeWindow.Instance.gameObject.activeInHierarchy)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
            m_Scene.m_Player.Wait(0.2f);
        }
    }

    /// <summary>The client's next request of this type; requests of other windows (a home screen built again) are passed over.</summary>
    CMsg Next(TestServer server, eServerPrivate type)
    {
        for (CMsg msg = server.Read(m_Scene.m_Player); msg != null; msg = server.Read(m_Scene.m_Player))
        {
            if (msg.GetMsgType() == (ushort)type) return msg;
        }
        return null;
    }

    void Close()
    {
        m_Scene.m_Player.Do("click UI_GuildWindow/UIMenuStateBar/returnMenu");
        CAccountData account = Single<CAccountData>.Instance;
        account.m_uiGuildID = 0;
        account.m_selfGuildInfo = null;
        account.m_selfMemberData = null;
        account.m_SkillArray.RemoveAll(id => Single<GameConfig>.Instance.GetGuildSkillData(id) != null);
    }

    // The guild button opens the guild list from the server's page; founding is refused while the
    // coins are short of Guild.xml Found; then the new guild's info turns the window into my guild,
    // which asks for the player's own member record and shows the post.
    [Fact]
    public void GuildListAndCreateTurnToMyGuild()
    {
        CAccountData account = Single<CAccountData>.Instance;
        Close();
        using (TestServer server = new TestServer())
        {
            server.Connect();
            Home();
            Do("click UI_Home/ButtonRoot/icon_juntuan");
            CMsg request = Next(server, eServerPrivate.MSG_CBM_REQ_GUILDLIST);
            Assert.NotNull(request);
            CMsgPacket list = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_GUILDLIST);
            list.PushU16(1);
            list.PushU16(1);
            PushGuild(list, 501, "Iron Wolves", 2, "");
            server.Send(list, m_Scene.m_Player);
            Assert.Contains("m_lbName: \"Iron Wolves\"", m_Scene.m_Player.Screen());

            string create = "UI_GuildWindow/CreateGuildWindow(Clone)/Create/Stretch/";
            Do("click UI_GuildWindow/CreateGuildWindow(Clone)/CreateItem/Btn");
            Do("type " + create + "InputGuildName Starfall");
            account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] = 100;
            Do("click " + create + "BtnCreate");
            Assert.True(GameScene.Popped(Language.Get("2104")));

            account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] = 50000;
            Do("click " + create + "BtnCreate");
            request = Next(server, eServerPrivate.MSG_CBM_REQ_CREATEGUILD);
            Assert.NotNull(request);
            Assert.Equal("Starfall", request.PopUtf8String());
            CMsgPacket info = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_GUILDINFO);
            PushGuild(info, 601, "Starfall", 1, "");
            server.Send(info, m_Scene.m_Player);
            Assert.Equal(601u, account.m_uiGuildID);

            request = Next(server, eServerPrivate.MSG_CBM_REQ_VIEW_MEMBER);
            Assert.NotNull(request);
            CMsgPacket member = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_VIEW_MEMBER);
            PushMember(member, CGuildInfo.eJobTitle.eJT_Founder, account.m_uiCharID, "Ariel");
            server.Send(member, m_Scene.m_Player);
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains("LabelPlayerName: \"Starfall\"", screen);
            Assert.Contains("LabelJob: \"" + Language.Get("eJT_Founder") + "\"", screen);
            Assert.Contains("LabelMembers: \"1/20\"", screen);
        }
        Close();
    }

    // A manager may not edit the notice; leaving (after the confirmation) clears the guild and the
    // window goes back to the guild list.
    [Fact]
    public void MemberIsRefusedTheNoticeAndLeaves()
    {
        Close();
        SetGuild((byte)CGuildInfo.eJobTitle.eJT_Manager);
        using (TestServer server = new TestServer())
        {
            server.Connect();
            Home();
            Do("click UI_Home/ButtonRoot/icon_juntuan");
            Do("click " + MAIN + "ChangeNotice");
            Assert.True(GameScene.Popped(Language.Get("10901")));

            Do("click UI_GuildWindow/MyGuildWindow(Clone)/ScrollView/Stretch/Grid/Leave/Btn");
            Do("click UI_MessageWindow/OkButton");
            CMsg request = Next(server, eServerPrivate.MSG_CBM_REQ_LEAVEGUILD);
            Assert.NotNull(request);
            server.Send(new CMsgPacket(eServerPrivate.MSG_MBC_ACK_LEAVEGUILD), m_Scene.m_Player);
            Assert.Equal(0u, Single<CAccountData>.Instance.m_uiGuildID);
            Assert.Null(Single<CAccountData>.Instance.m_selfGuildInfo);

            request = Next(server, eServerPrivate.MSG_CBM_REQ_GUILDLIST);
            Assert.NotNull(request);
            CMsgPacket list = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_GUILDLIST);
            list.PushU16(0);
            list.PushU16(0);
            server.Send(list, m_Scene.m_Player);
            Assert.Contains("CreateGuildWindow(Clone)/JoinItem", m_Scene.m_Player.Screen());
        }
        Close();
    }

    // The founder edits the notice: the text goes out and the guild's info that comes back shows it.
    [Fact]
    public void FounderEditsTheNotice()
    {
        Close();
        SetGuild((byte)CGuildInfo.eJobTitle.eJT_Founder);
        using (TestServer server = new TestServer())
        {
            server.Connect();
            Home();
            Do("click UI_Home/ButtonRoot/icon_juntuan");
            Do("click " + MAIN + "ChangeNotice");
            Do("type " + MAIN + "InputNotice Meet at nine");
            Do("click " + MAIN + "ChangeNotice");
            CMsg request = Next(server, eServerPrivate.MSG_CBM_REQ_EDIT_NOTICE);
            Assert.NotNull(request);
            Assert.Equal("Meet at nine", request.PopUtf8String());
            CMsgPacket info = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_GUILDINFO);
            PushGuild(info, 601, "Starfall", 1, "Meet at nine");
            server.Send(info, m_Scene.m_Player);
            Assert.Contains("LabelNotice: \"Meet at nine\"", m_Scene.m_Player.Screen());
        }
        Close();
    }

    // The members tab shows the server's page; demoting a plain member is greyed out; appointing
    // him manager, once the server agrees, gives his row the new post and counts the manager.
    [Fact]
    public void FounderAppointsAMemberManager()
    {
        CAccountData account = Single<CAccountData>.Instance;
        Close();
        SetGuild((byte)CGuildInfo.eJobTitle.eJT_Founder);
        using (TestServer server = new TestServer())
        {
            server.Connect();
            Home();
            Do("click UI_Home/ButtonRoot/icon_juntuan");
            Do("click UI_GuildWindow/MyGuildWindow(Clone)/Stretch/Bar/BtnMembers");
            Assert.NotNull(Next(server, eServerPrivate.MSG_CBMR_REQ_GUILDMEMBERS));
            CMsgPacket members = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_GUILDMEMBERS);
            members.PushU16(2);
            PushMember(members, CGuildInfo.eJobTitle.eJT_Member, 2002, "Bran");
            PushMember(members, CGuildInfo.eJobTitle.eJT_Founder, account.m_uiCharID, "Ariel");
            server.Send(members, m_Scene.m_Player);
            Assert.Contains("TemplateGuildMember(Clone)/Name: \"Bran\"", m_Scene.m_Player.Screen());

            Do("click UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Members(Clone)/ScrollView/Stretch/Grid/TemplateGuildMember(Clone)/BtnSelect");
            // The founder's remove (demote) is greyed out for a plain member: the button takes no touch.
            Assert.EndsWith("is not active", m_Scene.m_Player.Do("click UI_GuildWindow/Operation(Clone)/Stretch/function/btn_remove"));
            Do("click UI_GuildWindow/Operation(Clone)/Stretch/function/btn_allot");
            CMsg request = Next(server, eServerPrivate.MSG_CBM_REQ_EDIT_MEMBER);
            Assert.Equal((byte)OperationType.Allot, request.GetMsgExtra());
            Assert.Equal(2002u, request.PopU32());
            server.Send(new CMsgPacket(eServerPrivate.MSG_MBC_ACK_EDIT_MEMBER), m_Scene.m_Player);
            Assert.Equal((byte)CGuildInfo.eJobTitle.eJT_Manager, account.m_GuildMemberTipsList[0].info.btJobTitle);
            Assert.Equal(1, account.m_selfGuildInfo.ucManageNum);
            Assert.Contains("TemplateGuildMember(Clone)/LabelJob: \"" + Language.Get("eJT_Manager") + "\"", m_Scene.m_Player.Screen());
        }
        Close();
    }

    // The apply tab lists the server's applicants; checking one accepts him, and the accept reply
    // moves him from the apply list into the members, which the guild's member count shows.
    [Fact]
    public void FounderAcceptsAnApplicant()
    {
        CAccountData account = Single<CAccountData>.Instance;
        Close();
        SetGuild((byte)CGuildInfo.eJobTitle.eJT_Founder);
        using (TestServer server = new TestServer())
        {
            server.Connect();
            Home();
            Do("click UI_Home/ButtonRoot/icon_juntuan");
            Do("click UI_GuildWindow/MyGuildWindow(Clone)/Stretch/Bar/BtnApply");
            Assert.NotNull(Next(server, eServerPrivate.MSG_CBMR_REQ_APPLYLIST));
            CMsgPacket list = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_APPLYLIST);
            list.PushU16(1);
            list.PushU32(2003);
            list.PushU16(100);
            list.PushU8(8);
            list.PushUtf8String("Cora");
            list.PushU32(900);
            server.Send(list, m_Scene.m_Player);
            Assert.Contains("MainWidget/LabelName: \"Cora\"", m_Scene.m_Player.Screen());

            Do("click UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Apply(Clone)/ScrollView/Stretch/Grid/TemplateApplyItem(Clone)/MainWidget/_Select");
            CMsg request = Next(server, eServerPrivate.MSG_CBMR_REQ_ACCPET_APPLY);
            Assert.Equal(2003u, request.PopU32());
            CMsgPacket accept = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_ACCPET_APPLY);
            accept.PushU32(2003);
            server.Send(accept, m_Scene.m_Player);
            Assert.Contains(2003u, account.m_selfGuildInfo.MemberList);
            Assert.Empty(account.m_listGuildApplyTip);
            Assert.Contains("LabelMembers: \"2/20\"", m_Scene.m_Player.Screen());
        }
        Close();
    }

    // A guild skill levels up with the guild activity it costs (GuildSkill.txt): short of it, the
    // code refuses; the server's answer swaps the skill in the role's skills and shows the level.
    [Fact]
    public void GuildSkillLevelsUp()
    {
        CAccountData account = Single<CAccountData>.Instance;
        Close();
        SetGuild((byte)CGuildInfo.eJobTitle.eJT_Member);
        string skill = "UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Main(Clone)/TemplateChildUIBase(Clone)/m_rootChild/Skill/MainWidget/";
        using (TestServer server = new TestServer())
        {
            server.Connect();
            Home();
            Do("click UI_Home/ButtonRoot/icon_juntuan");
            m_Scene.m_Player.Wait(0.1f);
            Do("click UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Main(Clone)/ScrollView/Stretch/Grid/Skill/Btn");
            string screen = m_Scene.m_Player.Screen();
            Assert.True(screen.Contains("Skill/MainWidget/lbLevel: \"" + string.Format(Language.Get("10861"), 0, 1) + "\""), screen);
            account.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity] = 100;
            Do("click " + skill + "btnLevelUp");
            Assert.True(GameScene.Popped(Language.Get("2160")));

            account.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity] = 500;
            Do("click " + skill + "btnLevelUp");
            CMsg request = Next(server, eServerPrivate.MSG_CBM_REQ_GUILD_SKILL);
            Assert.Equal((ushort)8100, request.PopU16());
            CMsgPacket reply = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_GUILD_SKILL);
            reply.PushU16(8100);
            reply.PushU16(8101);
            server.Send(reply, m_Scene.m_Player);
            Assert.Contains((ushort)8101, account.m_SkillArray);
            Assert.Contains("Skill/MainWidget/lbLevel: \"" + string.Format(Language.Get("10861"), 1, 1) + "\"", m_Scene.m_Player.Screen());
        }
        Close();
    }

    // Applying to a guild of the list that takes players on its own: the guild's info that comes
    // back turns the window into my guild with that guild's name and members.
    [Fact]
    public void ApplyFromTheListJoinsTheGuild()
    {
        CAccountData account = Single<CAccountData>.Instance;
        Close();
        using (TestServer server = new TestServer())
        {
            server.Connect();
            Home();
            Do("click UI_Home/ButtonRoot/icon_juntuan");
            Assert.NotNull(Next(server, eServerPrivate.MSG_CBM_REQ_GUILDLIST));
            CMsgPacket list = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_GUILDLIST);
            list.PushU16(1);
            list.PushU16(1);
            PushGuild(list, 501, "Iron Wolves", 2, "");
            server.Send(list, m_Scene.m_Player);

            Do("click UI_GuildWindow/CreateGuildWindow(Clone)/Join/JoinScrollView/Stretch/Grid/TemplateGuildItem(Clone)/m_btnApply");
            CMsg request = Next(server, eServerPrivate.MSG_CBM_REQ_APPLY_GUILD);
            Assert.NotNull(request);
            Assert.Equal(501u, request.PopU32());
            CMsgPacket info = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_GUILDINFO);
            PushGuild(info, 501, "Iron Wolves", 2, "");
            server.Send(info, m_Scene.m_Player);
            Assert.Equal(501u, account.m_uiGuildID);

            Assert.NotNull(Next(server, eServerPrivate.MSG_CBM_REQ_VIEW_MEMBER));
            CMsgPacket member = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_VIEW_MEMBER);
            PushMember(member, CGuildInfo.eJobTitle.eJT_Member, account.m_uiCharID, "Ariel");
            server.Send(member, m_Scene.m_Player);
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains("MyGuildWindow(Clone)/Stretch/LabelPlayerName: \"Iron Wolves\"", screen);
            Assert.Contains("LabelJob: \"" + Language.Get("eJT_Member") + "\"", screen);
        }
        Close();
    }

    /// <summary>A guild's furnaces as CMsgFactory.ReadFurnaces reads them: per furnace its type, the guild holding it and its guard (0: none).</summary>
    static void PushFurnaces(CMsgPacket msg, uint guildID, string name, params object[] furnaces)
    {
        msg.PushU32(guildID);
        msg.PushUtf8String(name);
        msg.PushU8(1);
        msg.PushU16((ushort)(furnaces.Length / 4));
        for (int i = 0; i < furnaces.Length; i += 4)
        {
            uint charID = (uint)(int)furnaces[i + 2];
            msg.PushU8((byte)(int)furnaces[i]);
            msg.PushU32((uint)(int)furnaces[i + 1]);
            msg.PushU32(charID);
            msg.PushU16((ushort)(charID == 0 ? 0 : 100));
            msg.PushU8(9);
            msg.PushUtf8String((string)furnaces[i + 3]);
            msg.PushU32(1500);
        }
    }

    /// <summary>A founder of a guild at the guild war's level opens the declare-war panel, which asks for the guild's info.</summary>
    void OpenDeclareWar(TestServer server)
    {
        Home();
        Do("click UI_Home/ButtonRoot/icon_juntuan");
        m_Scene.m_Player.Wait(0.1f);
        Do("click UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Main(Clone)/ScrollView/Stretch/Grid/DeclareWar/Btn");
        Assert.NotNull(Next(server, eServerPrivate.MSG_CBM_REQ_GUILDINFO));
        CMsgPacket info = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_GUILDINFO);
        PushGuild(info, 601, "Starfall", 3, "");
        server.Send(info, m_Scene.m_Player);
    }

    const string WAR = "UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Main(Clone)/TemplateChildUIBase(Clone)/m_rootChild/DeclareWar/";

    // Declare war: the panel opens on the search with the day's declares (GuildWar.txt); a member's
    // search is refused; the founder's search finds a guild whose furnaces show (AlchemyStudio.xml
    // names) while the war waits to start; the declare turns the panel to the attack on that guild.
    [Fact]
    public void FounderFindsAGuildAndDeclaresWar()
    {
        CAccountData account = Single<CAccountData>.Instance;
        Close();
        SetGuild((byte)CGuildInfo.eJobTitle.eJT_Member);
        account.m_selfGuildInfo.ucGuildLevel = 3;
        using (TestServer server = new TestServer())
        {
            server.Connect();
            OpenDeclareWar(server);
            Assert.Contains("Search/_Label/LabelSearchCount: \"5/5\"", m_Scene.m_Player.Screen());
            Do("click " + WAR + "MainWidget/Search/search/Btn");
            Assert.True(GameScene.Popped(Language.Get("10882")));

            account.m_selfMemberData.info.btJobTitle = (byte)CGuildInfo.eJobTitle.eJT_Founder;
            Do("click " + WAR + "MainWidget/Search/search/Btn");
            CMsg request = Next(server, eServerPrivate.MSG_CBMR_REQ_SEARCH_GUILD);
            Assert.Equal((byte)1, request.PopU8());
            CMsgPacket found = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_SEARCH_GUILD);
            PushFurnaces(found, 502, "Silver Dawn", 1, 502, 2201, "Gwen", 2, 502, 0, "", 3, 502, 0, "", 4, 502, 0, "");
            server.Send(found, m_Scene.m_Player);
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains("Ready/LabelEnemyGuildName: \"Silver Dawn\"", screen);
            Assert.Contains("TemplateDeclareWarItem(Clone)/Name: \"Gold Furnace\"", screen);
            Assert.Contains("TemplateDeclareWarItem(Clone)/GameObject/PlayerName: \"[ff0000]Gwen\"", screen);

            Do("click " + WAR + "MainWidget/Ready/start/Btn");
            request = Next(server, eServerPrivate.MSG_CBMR_REQ_DECLARE_GUILDWAR);
            Assert.Equal(502u, request.PopU32());
            CMsgPacket declared = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_DECLARE_GUILDWAR);
            declared.PushU32(502);
            declared.PushU32(0);
            declared.PushU32(1);
            PushFurnaces(declared, 502, "Silver Dawn", 1, 502, 2201, "Gwen", 2, 502, 0, "", 3, 502, 0, "", 4, 502, 0, "");
            server.Send(declared, m_Scene.m_Player);
            Assert.Equal(502u, account.m_selfGuildInfo.uiGuildAtkID);
            screen = m_Scene.m_Player.Screen();
            Assert.Contains("Atk/LabelEnemyGuildName: \"Silver Dawn\"", screen);
            Assert.Contains("GuildInfoItem/Btn/Label: \"" + Language.Get("10864") + "\"", screen);
        }
        Close();
    }

    // Set a guard: the defend tab shows the own guild's furnaces; a free one's button opens the
    // member picker, and the member chosen there is the furnace's guard in the server's answer and
    // leaves the picker; the records button shows the server's war records.
    [Fact]
    public void FounderSetsAFurnaceGuard()
    {
        Close();
        SetGuild((byte)CGuildInfo.eJobTitle.eJT_Founder);
        Single<CAccountData>.Instance.m_selfGuildInfo.ucGuildLevel = 3;
        using (TestServer server = new TestServer())
        {
            server.Connect();
            OpenDeclareWar(server);
            Do("click " + WAR + "MainWidget/GuildBar/DEF");
            Assert.Equal(601u, Next(server, eServerPrivate.MSG_CBM_REQ_HOSTILE_GUILD_INFO).PopU32());
            CMsgPacket own = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_HOSTILE_GUILD_INFO);
            PushFurnaces(own, 601, "Starfall", 1, 601, 0, "");
            server.Send(own, m_Scene.m_Player);
            Assert.Contains("GuildInfoItem/Btn/Label: \"" + Language.Get("10871") + "\"", m_Scene.m_Player.Screen());

            Do("click " + WAR + "ScrollView/Stretch/Grid/TemplateDeclareWarItem(Clone)/GuildInfoItem/Btn");
            Assert.NotNull(Next(server, eServerPrivate.MSG_CBMR_REQ_GUILDMEMBERS));
            CMsgPacket members = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_GUILDMEMBERS);
            members.PushU16(1);
            PushMember(members, CGuildInfo.eJobTitle.eJT_Member, 2002, "Bran");
            server.Send(members, m_Scene.m_Player);
            Do("click " + WAR + "GuildMembersSet(Clone)/ScrollView/Stretch/Grid/TemplateGuildMember(Clone)/BtnSelect");
            CMsg request = Next(server, eServerPrivate.MSG_CBMR_REQ_SET_GUARD);
            Assert.Equal((byte)1, request.PopU8());
            Assert.Equal(2002u, request.PopU32());

            CMsgPacket set = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_SET_GUARD);
            PushFurnaces(set, 601, "Starfall", 1, 601, 2002, "Bran");
            server.Send(set, m_Scene.m_Player);
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains("TemplateDeclareWarItem(Clone)/GameObject/PlayerName: \"Bran\"", screen);
            Assert.DoesNotContain("GuildMembersSet(Clone)/ScrollView/Stretch/Grid/TemplateGuildMember(Clone)/Name", screen);

            // the war records come from the server as lines of text
            Do("click " + WAR + "MainWidget/log/Btn");
            Assert.NotNull(Next(server, eServerPrivate.MSG_CBMR_REQ_GUILDWAR_REPORTS));
            CMsgPacket reports = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_GUILDWAR_REPORTS);
            reports.PushU16(1);
            reports.PushUtf8String("Bran now guards the Gold Furnace.");
            server.Send(reports, m_Scene.m_Player);
            Assert.Contains("GuildLog(Clone)/ScrollView/Stretch/Grid/GuildDescItem(Clone)/Label: \"Bran now guards the Gold Furnace.\"", m_Scene.m_Player.Screen());
            Do("click " + WAR + "GuildLog(Clone)/UIStretch/_Bg/CloseButton");
        }
        Close();
    }

    // Furnaces: the founder attacks the enemy guild's gold furnace; the server's result hands it to his
    // guild with him guarding and starts the attack cooldown, which locks the other furnaces' attack.
    // On the defend tab he retakes his own gold furnace: it comes back free (set a guard), locked
    // while the defend cooldown of the reply runs.
    [Fact]
    public void FounderAttacksAFurnaceAndRetakesOne()
    {
        CAccountData account = Single<CAccountData>.Instance;
        Close();
        SetGuild((byte)CGuildInfo.eJobTitle.eJT_Founder);
        account.m_selfGuildInfo.ucGuildLevel = 3;
        string row = WAR + "ScrollView/Stretch/Grid/TemplateDeclareWarItem(Clone)/";
        string shown = "DeclareWar/ScrollView/Stretch/Grid/TemplateDeclareWarItem(Clone)/";
        uint cd = (uint)(GameGlobal.Now - GameGlobal.ConvertDateTime(0)).TotalSeconds + 60;
        using (TestServer server = new TestServer())
        {
            server.Connect();
            OpenDeclareWar(server);
            account.m_selfGuildInfo.uiGuildAtkID = 502;
            Do("click " + WAR + "MainWidget/GuildBar/ATK");
            Assert.Equal(502u, Next(server, eServerPrivate.MSG_CBM_REQ_HOSTILE_GUILD_INFO).PopU32());
            CMsgPacket enemy = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_HOSTILE_GUILD_INFO);
            PushFurnaces(enemy, 502, "Silver Dawn", 1, 502, 2201, "Gwen", 2, 502, 2202, "Kael");
            server.Send(enemy, m_Scene.m_Player);
            Assert.Contains(shown + "GuildInfoItem/Btn/Label: \"" + Language.Get("10864") + "\"", m_Scene.m_Player.Screen());

            Do("click " + row + "GuildInfoItem/Btn");
            Assert.Equal((byte)1, Next(server, eServerPrivate.MSG_CBM_REQ_ATTACK_FURNACE).PopU8());
            CMsgPacket won = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_ATTACK_FURNACE);
            won.PushU32(cd);
            PushFurnaces(won, 502, "Silver Dawn", 1, 601, (int)account.m_uiCharID, "Ariel", 2, 502, 2202, "Kael");
            server.Send(won, m_Scene.m_Player);
            m_Scene.m_Player.Wait(0.1f);
            Assert.True(account.IsAtkFurnaceCD());
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains(shown + "GameObject/PlayerName: \"Ariel\"", screen);
            Assert.Contains(shown + "GameObject/SpriteHas: [yzj]", screen);
            TemplateDeclareWarItem[] items = TemplateDeclareWar.Instance.GetComponentsInChildren<TemplateDeclareWarItem>();
            Assert.False(items[1].btnItem.GetComponentInChildren<BoxCollider>().enabled);

            Do("click " + WAR + "MainWidget/GuildBar/DEF");
            Assert.Equal(601u, Next(server, eServerPrivate.MSG_CBM_REQ_HOSTILE_GUILD_INFO).PopU32());
            CMsgPacket own = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_HOSTILE_GUILD_INFO);
            PushFurnaces(own, 601, "Starfall", 1, 502, 2201, "Gwen");
            server.Send(own, m_Scene.m_Player);
            Assert.Contains(shown + "GuildInfoItem/Btn/Label: \"" + Language.Get("10873") + "\"", m_Scene.m_Player.Screen());

            Do("click " + row + "GuildInfoItem/Btn");
            Assert.Equal((byte)1, Next(server, eServerPrivate.MSG_CBM_REQ_RESEIZE_FURNACE).PopU8());
            CMsgPacket back = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_RESEIZE_FURNACE);
            back.PushU32(cd);
            PushFurnaces(back, 601, "Starfall", 1, 601, 0, "");
            server.Send(back, m_Scene.m_Player);
            m_Scene.m_Player.Wait(0.1f);
            Assert.Contains(shown + "GuildInfoItem/Btn/Label: \"" + Language.Get("10871") + "\"", m_Scene.m_Player.Screen());
            Assert.EndsWith("is not active", m_Scene.m_Player.Do("click " + row + "GuildInfoItem/Btn"));
        }
        account.SetTotalCountMap(eActionCountType.eACT_AttFurnaceCD, 0);
        account.SetTotalCountMap(eActionCountType.eACT_DefFurnaceCD, 0);
        Close();
    }

    // Explore: the panel lists the stages of DiscoveryInfo.xml open at the guild's level with their
    // stars; choosing one sends its scene, and the enter reply prepares that scene as a guild
    // exploration (eCT_GUILDEXPLORE); the fireball kills the wolf, trigger 20000 sends the result
    // with the star bits, and its reply counts the play and opens the win window with the coins got.
    [Fact]
    public void ExploreListsTheOpenStagesAndFightsOneToTheResult()
    {
        CAccountData account = Single<CAccountData>.Instance;
        Close();
        SetGuild((byte)CGuildInfo.eJobTitle.eJT_Member);
        string explore = "UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Main(Clone)/TemplateChildUIBase(Clone)/m_rootChild/Exploration/m_grid/ExplorationItem(Clone)/";
        using (TestServer server = new TestServer())
        {
            server.Connect();
            Home();
            Do("click UI_Home/ButtonRoot/icon_juntuan");
            m_Scene.m_Player.Wait(0.1f);
            Do("click UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Main(Clone)/ScrollView/Stretch/Grid/Exploration/Btn");
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains("_Sprite/LabelName: \"Misty Ruins\"", screen);
            Assert.DoesNotContain("Sunken Keep", screen);

            Do("click " + explore + "_Bg");
            CMsg request = Next(server, eServerPrivate.MSG_CBM_REQ_START_EXPLORE);
            Assert.Equal((ushort)12601, request.PopU16());
            CMsgPacket enter = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_START_EXPLORE);
            enter.SetMsgExtra((byte)eCampaignType.eCT_GUILDEXPLORE);
            enter.PushU16(12601);
            enter.PushU32(180);
            server.Send(enter, m_Scene.m_Player);
            Assert.Equal((ushort)12601, Single<CSceneManager>.Instance.m_SceneData.usID);
            Assert.Equal((byte)eCampaignType.eCT_GUILDEXPLORE, Single<CSceneManager>.Instance.m_SceneData.type);

            m_Scene.m_Player.Wait(3f);
            Do("click UI_GameWindow/Skill1/SkillIcon1");
            m_Scene.m_Player.Wait(3f);
            request = Next(server, eServerPrivate.MSG_CBM_REQ_EXPLORE_RESULT);
            Assert.NotEqual(0, request.GetMsgExtra());
            uint uiCoins = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity];
            CMsgPacket result = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_EXPLORE_RESULT);
            result.SetMsgExtra(7);
            result.PushU8(1);
            result.PushU16(1);
            result.PushU8((byte)CAccountData.eCoinType.eCT_GuildActivity);
            result.PushU32(uiCoins + 60);
            server.Send(result, m_Scene.m_Player);
            Assert.Equal((byte)1, account.m_EctypeCountMap[12601]);
            Assert.Contains("courage/m_labCourageNum: \"60\"", m_Scene.m_Player.Screen());
            account.m_EctypeCountMap[12601] = 0;
        }
        // back from the stage to the scene's home
        m_Scene.Home();
        Close();
    }

    // Metallurgy: the panel lists the donations of Donate.txt with their cost, rewards and counts; a
    // donation sends its type and the reply sets the counts, the coins (the home's bar too) and the
    // guild's experience (the copper one costs gold, so it goes out while the gems are short); the same
    // donation again is refused past its count, another one short of gems.
    [Fact]
    public void DonationsAreMadeThenRefusedPastTheCountOrShortOfGems()
    {
        CAccountData account = Single<CAccountData>.Instance;
        Close();
        SetGuild((byte)CGuildInfo.eJobTitle.eJT_Member);
        string rows = "UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Main(Clone)/TemplateChildUIBase(Clone)/m_rootChild/Metallurgy/m_grid/DonateItem(Clone)";
        uint uiGems = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem], uiGold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        using (TestServer server = new TestServer())
        {
            server.Connect();
            Home();
            Do("click UI_Home/ButtonRoot/icon_juntuan");
            m_Scene.m_Player.Wait(0.1f);
            Do("click UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Main(Clone)/ScrollView/Stretch/Grid/Metallurgy/Btn");
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains("DonateItem(Clone)/LabelName: \"Silver donation\"", screen);
            Assert.Contains("DonateItem(Clone)/LabelCost: \"700\"", screen);

            account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = 100;
            Do("click " + rows + "#1/btnDonate");
            CMsg request = Next(server, eServerPrivate.MSG_CBM_REQ_DONATE);
            Assert.Equal((byte)eDonateType.Primary, request.GetMsgExtra());
            CMsgPacket reply = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_DONATE);
            reply.PushU16(2);
            reply.PushU16((ushort)eDonateType.Primary);
            reply.PushU32(1);
            reply.PushU16(95);
            reply.PushU32(20);
            reply.PushU16(1);
            reply.PushU8((byte)CAccountData.eCoinType.eCT_Gold);
            reply.PushU32(uiGold - 1000);
            reply.PushU32(100);
            server.Send(reply, m_Scene.m_Player);
            Assert.Equal((uiGold - 1000).ToString(), HomeWindow.Instance.goldLabel.text);
            Assert.Equal(20u, account.m_GuildCountMap[(ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD]);
            Assert.Equal(100u, account.m_selfGuildInfo.uiGuildExp);
            Assert.Contains("DonateItem(Clone)/LabelCount: \"1/1\"", m_Scene.m_Player.Screen());

            Do("click " + rows + "#1/btnDonate");
            Assert.True(GameScene.Popped(Language.Get("1660")));
            Do("click " + rows + "#2/btnDonate");
            Assert.True(GameScene.Popped(Language.Get("20163")));
        }
        account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = uiGems;
        account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] = uiGold;
        account.m_GuildCountMap.Remove((ushort)eDonateType.Primary);
        account.m_GuildCountMap.Remove((ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD);
        Close();
    }

    // Suppress: refused below the contribution of GuildBOSSInfo.xml; with it the panel asks for the
    // day's plays and lists the stages open at the guild's level; choosing one starts it, and the
    // start reply prepares the scene as the guild's suppress (eCT_GUILDBOSS) with the monster's HP.
    [Fact]
    public void SuppressIsGatedByContributionThenStarts()
    {
        CAccountData account = Single<CAccountData>.Instance;
        Close();
        SetGuild((byte)CGuildInfo.eJobTitle.eJT_Member);
        string button = "click UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Main(Clone)/ScrollView/Stretch/Grid/Suppress/Btn";
        using (TestServer server = new TestServer())
        {
            server.Connect();
            Home();
            Do("click UI_Home/ButtonRoot/icon_juntuan");
            m_Scene.m_Player.Wait(0.1f);
            account.m_GuildCountMap[(ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD] = 99;
            Do(button);
            Assert.True(GameScene.Popped(string.Format(Language.Get("10828"), 100)));

            account.m_GuildCountMap[(ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD] = 100;
            Do(button);
            Assert.NotNull(Next(server, eServerPrivate.MSG_CBM_REQ_ENTER_SUPPRESS));
            CMsgPacket enter = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_ENTER_SUPPRESS);
            enter.PushU16(1);
            enter.PushU16(12501);
            enter.PushU8(0);
            server.Send(enter, m_Scene.m_Player);
            Assert.Contains("SuppressItem(Clone)/LabelCount: \"0/1\"", m_Scene.m_Player.Screen());

            Do("click UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Main(Clone)/TemplateChildUIBase(Clone)/m_rootChild/Suppress/m_grid/SuppressItem(Clone)/_Bg");
            CMsg request = Next(server, eServerPrivate.MSG_CBM_REQ_START_SUPPRESS);
            Assert.Equal((ushort)12501, request.PopU16());
            CMsgPacket start = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_START_SUPPRESS);
            start.SetMsgExtra((byte)eCampaignType.eCT_GUILDBOSS);
            start.PushU16(12501);
            start.PushU32(250);
            start.PushU32(180);
            server.Send(start, m_Scene.m_Player);
            Assert.Equal((byte)eCampaignType.eCT_GUILDBOSS, Single<CSceneManager>.Instance.m_SceneData.type);
            Assert.Equal(250, Single<CSceneManager>.Instance.curHP);
        }
        account.m_GuildCountMap.Remove((ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD);
        m_Scene.Home();
        Close();
    }

    // Through the servers' stand-in (replies.txt): the guild founded shows the name typed and the founder, who dissolves
    // it; the list's second guild joined shows its own name and the player as a member, and its founder's look her own
    // record.
    [Fact]
    public void FoundedGuildShowsItsTypedNameAndAJoinedOneTheMember()
    {
        m_Scene.Home();
        Close();
        string create = "UI_GuildWindow/CreateGuildWindow(Clone)/Create/Stretch/";
        m_Scene.Do("click UI_Home/ButtonRoot/icon_juntuan");
        m_Scene.Do("click UI_GuildWindow/CreateGuildWindow(Clone)/CreateItem/Btn");
        m_Scene.Do("type " + create + "InputGuildName Duskfall");
        m_Scene.Do("click " + create + "BtnCreate");
        m_Scene.m_Player.Wait(0.5f);
        string screen = m_Scene.m_Player.Screen();
        Assert.Contains("LabelPlayerName: \"Duskfall\"", screen);
        Assert.Contains("LabelJob: \"" + Language.Get("eJT_Founder") + "\"", screen);

        m_Scene.Do("click UI_GuildWindow/MyGuildWindow(Clone)/ScrollView/Stretch/Grid/Leave/Btn");
        m_Scene.Do("click UI_MessageWindow/OkButton");
        m_Scene.Do("click UI_GuildWindow/CreateGuildWindow(Clone)/Join/JoinScrollView/Stretch/Grid/TemplateGuildItem(Clone)#2/m_btnApply");
        m_Scene.m_Player.Wait(0.5f);
        screen = m_Scene.m_Player.Screen();
        Assert.Contains("LabelPlayerName: \"Silver Dawn\"", screen);
        Assert.Contains("LabelJob: \"" + Language.Get("eJT_Member") + "\"", screen);
        m_Scene.Do("click UI_GuildWindow/MyGuildWindow(Clone)/Stretch/Bar/BtnMembers");
        m_Scene.Do("click UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Members(Clone)/ScrollView/Stretch/Grid/TemplateGuildMember(Clone)/BtnSelect");
        m_Scene.Do("click UI_GuildWindow/Operation(Clone)/Stretch/function/btn_look");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal("Gwen", PlayerModelWindow.Instance.lbl_name.text);
        m_Scene.m_Player.Do("click UI_PlayerModel/btn_close");
        Close();
    }

    // Through the servers' stand-in: the player joins Iron Wolves, at war with Silver Dawn, and attacks its elixir furnace
    // alone, then its gold furnace; each reply (picked by the furnace's type and the furnaces taken so far) shows only
    // those taken, and the second one's cooldown locks the furnaces left.
    [Fact]
    public void MemberAttacksTwoFurnacesOfTheGuildAtWar()
    {
        CAccountData account = Single<CAccountData>.Instance;
        m_Scene.Home();
        Close();
        string row = "click " + WAR + "ScrollView/Stretch/Grid/TemplateDeclareWarItem(Clone)";
        m_Scene.Do("click UI_Home/ButtonRoot/icon_juntuan");
        m_Scene.Do("click UI_GuildWindow/CreateGuildWindow(Clone)/Join/JoinScrollView/Stretch/Grid/TemplateGuildItem(Clone)/m_btnApply");
        m_Scene.m_Player.Wait(0.5f);
        m_Scene.Do("click UI_GuildWindow/MyGuildWindow(Clone)/ScrollView/Stretch/Grid/Leave/Btn");
        Assert.True(GameScene.Popped("You cannot leave the guild during a guild war."));
        m_Scene.Do("click UI_GuildWindow/MyGuildWindow(Clone)/MyGuildWindow_Main(Clone)/ScrollView/Stretch/Grid/DeclareWar/Btn");
        m_Scene.Do(row + "#4/GuildInfoItem/Btn");
        m_Scene.m_Player.Wait(0.5f);
        string screen = m_Scene.m_Player.Screen();
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "GameObject/SpriteHas: \\[yzj\\]"));
        Assert.Contains("GameObject/PlayerName: \"[ff0000]Gwen\"", screen);
        m_Scene.Do(row + "/GuildInfoItem/Btn");
        m_Scene.m_Player.Wait(0.5f);
        screen = m_Scene.m_Player.Screen();
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(screen, "GameObject/SpriteHas: \\[yzj\\]").Count);
        TemplateDeclareWarItem[] items = TemplateDeclareWar.Instance.GetComponentsInChildren<TemplateDeclareWarItem>();
        Assert.False(items[2].btnItem.GetComponentInChildren<BoxCollider>().enabled);
        account.SetTotalCountMap(eActionCountType.eACT_AttFurnaceCD, 0);
        Close();
    }
}
