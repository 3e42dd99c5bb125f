using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class HomeTests
{
    GameScene m_Scene;

    public HomeTests(GameScene scene)
    {
        m_Scene = scene;
    }

    static string Data(string file)
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
        return Path.Combine(root, "data", "Android", file);
    }

    static string Table(string file)
    {
        return File.ReadAllText(Data(file));
    }

    // The replies that stubs/GameServer/replies.txt writes for a request, built as the server stand-in builds them
    // and handed to the client's receive queue, where CMsgFactory.ServerMsgUpdate reads them.
    void Reply(string request)
    {
        string file = Path.Combine(Path.GetDirectoryName(Data("x")), "..", "..", "stubs", "GameServer", "replies.txt");
        List<string> entries = new List<string>();
        foreach (string raw in File.ReadAllLines(file))
        {
            string line = Regex.Replace(raw, "#.*", string.Empty);
            if (line.Trim().Length == 0) continue;
            if (char.IsWhiteSpace(line[0])) entries[entries.Count - 1] += " " + line.Trim();
            else entries.Add(line.Trim());
        }
        foreach (string entry in entries.Where(e => e.StartsWith(request + " ")))
        {
            MatchCollection tokens = Regex.Matches(entry, "str:\"[^\"]*\"|\\S+");
            CMsgPacket msg = new CMsgPacket((eServerPrivate)Enum.Parse(typeof(eServerPrivate), tokens[2].Value));
            for (int i = 3; i < tokens.Count; i++)
            {
                string[] t = tokens[i].Value.Split(':', 2);
                byte[] kept = GameScene.Kept(tokens[i].Value);
                if (kept != null) foreach (byte b in kept) msg.PushU8(b);
                else if (t.Length == 1) msg.SetMsgExtra(byte.Parse(t[0]));
                else if (t[0] == "id") msg.SetID(uint.Parse(t[1]));
                else if (t[0] == "u8") msg.PushU8(byte.Parse(t[1]));
                else if (t[0] == "u16") msg.PushU16(ushort.Parse(t[1]));
                else if (t[0] == "u32") msg.PushU32(uint.Parse(t[1]));
                else if (t[0] == "u64") msg.PushU64(ulong.Parse(t[1]));
                else if (t[0] == "f32") msg.PushFloat(float.Parse(t[1], CultureInfo.InvariantCulture));
                else if (t[0] == "str") msg.PushUtf8String(t[1].Trim('"'));
                else throw new FormatException(tokens[i].Value);
            }
            Single<CNetwork>.Instance.DebugLocalMessage(new CMsg(msg.m_Buffer, (int)msg.GetLength(), 0));
            m_Scene.m_Player.Wait(0.1f);
        }
        m_Scene.m_Player.Wait(0.2f);
    }

    // The home screen of the scene (every table loaded as the run loads them), logged in again: the role data and the
    // enter-city replies of the run set the role's values and the stand-in's totals afresh.
    void EnterHome()
    {
        m_Scene.Home(true);
    }

    // The bag button opens the bag over the character hub with the role's items; selling the chosen stack sends
    // its id and count, and the reply takes the stack out of the bag and sets the gold that home shows.
    [Fact]
    public void BagSellsAStackAndTheReplyUpdatesBagAndGold()
    {
        EnterHome();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_beibao");
        m_Scene.m_Player.Do("click UI_RoleWindow/Btns1");
        Assert.NotNull(RoleWindow.Instance);
        Assert.Equal("Broken Sword", PackageWindow.Instance.m_rootSelectEquip.SelectEquipItemLabel.text);
        m_Scene.m_Player.Do("click UI_PackageWindow/UI_SelectEquipWindow/SellButton");
        Assert.Equal("150", PackageWindow.Instance.m_rootSelectEquip.sellLabel.text);

        CMsgPacket reply = new CMsgPacket(eServerPrivate.MSG_SV2C_ACK_SELL_ITEM);
        reply.PushU32(50150);
        reply.PushDic(new Dictionary<ushort, ushort> { { 101, 3 } });
        Single<CNetwork>.Instance.DebugLocalMessage(new CMsg(reply.m_Buffer, (int)reply.GetLength(), 0));
        m_Scene.m_Player.Wait(0.2f);

        Assert.False(CAccountData.Instance.m_ItemMap.ContainsKey(101));
        Assert.Equal("50150", HomeWindow.Instance.goldLabel.text);
        Assert.Equal("Fire Bead", PackageWindow.Instance.m_rootSelectEquip.SelectEquipItemLabel.text);
        m_Scene.m_Player.Do("click UI_RoleWindow/close");
    }

    // The gold button's buy-count prompt shows the first price; buying sends the buy type and the server's reply (its
    // counts, gems and gold) reaches home and the prompt's next price, which the gems left cannot pay: the code refuses with its hint.
    [Fact]
    public void TopupBuysGoldThenRefusesWhenGemsAreShort()
    {
        EnterHome();
        m_Scene.m_Player.Do("click UI_Home/AddgoldButton");
        Assert.Equal("Spend 10 gems for 2000 gold?", TopupWindow.Instance.lblValue.text);
        m_Scene.m_Player.Do("click UI_TopupWindow/root/btnOk");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal("52000", HomeWindow.Instance.goldLabel.text);
        Assert.Equal("990", HomeWindow.Instance.gemLabel.text);
        Assert.Equal("Left today: 1/2", TopupWindow.Instance.lblCount.text);

        m_Scene.m_Player.Do("click UI_TopupWindow/root/btnOk");
        Assert.True(TopupWindow.Instance.childRoot.activeSelf);
        Assert.Equal("Not enough gems.", TopupWindow.Instance.lblHint.text);
        m_Scene.m_Player.Do("click UI_TopupWindow/childRoot/btnChildCancel");

        // the stand-in's next total follows the last one sent: the rubbish sold after the purchase adds its 150 gold to it
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_jbsd");
        m_Scene.m_Player.Do("click UI_ShopWindow/autoSellItem/OKBtn");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal("52150", HomeWindow.Instance.goldLabel.text);
        Assert.Equal("990", HomeWindow.Instance.gemLabel.text);
        m_Scene.m_Player.Do("click UI_ShopWindow/Close_Button");
    }

    // The stamina window lists the buy row and the potions 121-123 with the counts owned; using a potion and buying
    // stamina send their requests to the server, and its replies change the stamina that home shows and the rows' counts.
    [Fact]
    public void StaminaUsesAPotionAndBuysStamina()
    {
        EnterHome();
        m_Scene.m_Player.Do("click UI_Home/AddstrengthButton");
        string row = "UI_Energy/MapViewRoot/UIStretch/Grid/Item";
        Func<string, string> text = path => m_Scene.m_Player.Find(path).GetComponent<UILabel>().text;
        Assert.Equal("2", text(row + "1/lb_RemainNum"));
        Assert.Equal("0", text(row + "2/lb_RemainNum"));
        m_Scene.m_Player.Do("click " + row + "1/btn");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal("1", text(row + "1/lb_RemainNum"));
        Assert.Equal("80/100", HomeWindow.Instance.strengthLabel.text);

        m_Scene.m_Player.Do("click " + row + "0/btn");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal("200/100", HomeWindow.Instance.strengthLabel.text);
        Assert.Equal("1/2", text(row + "0/lb_RemainNum"));
        m_Scene.m_Player.Do("click UI_Energy/MapViewRoot/UIStretch/btn_Close");
    }

    // A lost connection (a socket error calls CNetwork's disconnect callback) shows the code's dialog; its OK closes
    // the connection and goes back to the login window.
    [Fact]
    public void DisconnectDialogGoesBackToLogin()
    {
        EnterHome();
        Single<CNetwork>.Instance.m_DisCallBack();
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal("The connection to the server was lost. Reconnect?", MessageWindow.Instance.LabelMessage.text);
        m_Scene.m_Player.Do("click UI_MessageWindow/OkButton");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Null(HomeWindow.Instance);
        Assert.True(LoginWindow.Instance.gameObject.activeInHierarchy);
    }

    // The game server closing the connection (a clean FIN: everything the client sent read first) is a lost
    // connection too: the next receive reads 0 bytes and shows the same dialog.
    [Fact]
    public void ServerClosingTheConnectionShowsTheDisconnectDialog()
    {
        EnterHome();
        using (TestServer server = new TestServer())
        {
            server.Connect();
            while (server.Read(m_Scene.m_Player) != null) { }
        }
        m_Scene.m_Player.Wait(0.5f);
        Assert.Contains("The connection to the server was lost. Reconnect?", m_Scene.m_Player.Screen());
        m_Scene.m_Player.Do("click UI_MessageWindow/OkButton");
    }

    // The home avatar opens the role's details from the role data; its title button opens the titles with the owned
    // title first; wearing it sends the title and the reply makes it the worn title, the button now taking it off.
    [Fact]
    public void PlayerInfoShowsTheRoleAndTitlesWearTheOwnedTitle()
    {
        EnterHome();
        m_Scene.m_Player.Do("click UI_Home/playerInfoButton");
        Assert.Equal("Ariel", PlayerInfoWindow.Instance.lbl_name.text);
        Assert.Equal("250/1000", PlayerInfoWindow.Instance.lbl_exp.text);
        m_Scene.m_Player.Do("click UI_PlayerInfo/m_rootPlayerInfo/btn_nickButton");
        Assert.Equal("Arena Fighter", NickNameWindow.Instance.lb_titleName.text);
        m_Scene.m_Player.Do("click UI_NickNameWindow/useButton");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal(1, CAccountData.Instance.m_usCurTitleID);
        Assert.Equal("Take off", NickNameWindow.Instance.useButton.GetComponentInChildren<UILabel>().text);
        m_Scene.m_Player.Do("click UI_NickNameWindow/ReturnButton");
        m_Scene.m_Player.Do("click UI_PlayerInfo/m_rootPlayerInfo/btn_close");
    }

    // Home makes the buttons of LevelLock.xml up to the role's level (level 1: the bag, not the level 10 forge) and
    // announces the next one of ForeNotice.txt; the bag
    // and the character hub open, whose equipment tab is refused below its LevelLock level with the code's message.
    [Fact]
    public void HomeButtonsFollowLevelLockAndHubTabsAreGatedByLevel()
    {
        EnterHome();
        Assert.NotNull(m_Scene.m_Player.Find("UI_Home/ButtonRoot/icon_zhanyi"));
        Assert.Null(m_Scene.m_Player.Find("UI_Home/ButtonRoot/icon_duanzao"));
        Assert.Equal("Forge", Home_ForeNotice.Instance.m_lbName.text);
        Assert.Equal("Lv.10", Home_ForeNotice.Instance.m_lbLevel.text);
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_beibao");
        // The bag brings the hub only while no hub exists; later the hub's own buttons (forge, wings) open it.
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Role;
        m_Scene.m_Player.Do("click UI_RoleWindow/Btns0");
        Assert.Contains("Opens at level 10.", m_Scene.m_Player.Screen());
        Assert.Equal("jszh_anniu1", RoleWindow.Instance.Btns[(int)RoleWindow.eBtn.Equip].spriteName);
        m_Scene.m_Player.Do("click UI_RoleWindow/Btns1");
        m_Scene.m_Player.Do("click UI_RoleWindow/close");
    }

    // The login's server list window lists every area of ServerList.txt with its state icon (new, full, maintenance);
    // picking one (the third row, by the player's name#n) makes it the area that the login connects to.
    [Fact]
    public void AreaListShowsTheAreasAndPickingOneSelectsIt()
    {
        GameGlobal.ServerIP = "file://" + Path.Combine(Path.GetDirectoryName(Data("x")), "..", "ServerList.txt");
        Single<CUIManager>.Instance.DesortyPopupUI(eUIState.eUI_Login, true);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Login;
        m_Scene.m_Player.Wait(0.2f);
        m_Scene.m_Player.Do("click UI_Login/btn_selectArea");
        m_Scene.m_Player.Wait(0.1f);
        AreaItem[] items = AreaWindow.Instance.rightGrid.GetComponentsInChildren<AreaItem>();
        Assert.Equal(new[] { "Local", "North", "Crowded", "Repair" }, items.Select(i => i.lbl_areaName.text));
        Assert.Equal("xuanqu_wh", items[3]._areaStateIcon.spriteName);
        m_Scene.m_Player.Do("click UI_Login/AreaRoot/rightGrid/AreaItem(Clone)#3");
        Assert.Equal("Crowded", LoginWindow.Instance.m_selectArea.name);
        Assert.Equal("Crowded", LoginWindow.Instance.lbl_areaName.text);
    }

    // Home asks for the VIP gifts; the reply fills the gift list and lights the VIP button's red dot while a gift the
    // role's VIP level reaches is not taken.
    [Fact]
    public void VipGiftReplyLightsTheVipButtonsRedDot()
    {
        EnterHome();
        Reply("MSG_CBM_REQ_VIPLEVEL_EVENT");
        Assert.Equal(1, Single<RewardActivityAll>.Instance.vipBonusDic[1].ucNeedLevel);
        Assert.Equal(1000u, Single<RewardActivityAll>.Instance.vipBonusDic[0].uiGold);
        Assert.True(m_Scene.m_Player.Find("UI_Home/playerVipButton/RedPoint(Clone)").activeSelf);
    }

    // The trials button walks the hero to its point of MainFuncConfig.txt (no mesh: the agent walks straight), and the
    // arrival opens the trials menu on home.
    [Fact]
    public void TrialsButtonWalksTheHeroThenOpensTheTrialsMenu()
    {
        EnterHome();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_shilian");
        Assert.True(HomeWindow.Instance.WayFinding.gameObject.activeSelf);
        Assert.False(HomeWindow.Instance.ActionLockRoot.gameObject.activeSelf);
        m_Scene.m_Player.Wait(4f);
        Assert.True(HomeWindow.Instance.ActionLockRoot.gameObject.activeSelf);
        Assert.True(Vector3.Distance(Single<CCityManager>.Instance.MainRole.gameObject.transform.position, new Vector3(0, 0, 6)) < 1f);
        m_Scene.m_Player.Do("click UI_Home/BtnActionLockExit");
    }

    // A ranking row's look button asks the server for that player's role by its character id; the reply opens the
    // player model window with the player's name, level and combat power.
    [Fact]
    public void RankingLookButtonShowsTheOtherPlayersModel()
    {
        EnterHome();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_phb");
        m_Scene.m_Player.Wait(0.5f);
        m_Scene.m_Player.Do("click UI_RankingWindow/scrollView/levelGrid/RankingItem(Clone)/showButton");
        m_Scene.m_Player.Wait(0.5f);
        Assert.True(PlayerModelWindow.Instance.gameObject.activeInHierarchy);
        Assert.Equal("Brutus", PlayerModelWindow.Instance.lbl_name.text);
        Assert.Equal("45", PlayerModelWindow.Instance.lbl_level.text);
        Assert.Equal("98000", PlayerModelWindow.Instance.lbl_combat.text);
        m_Scene.m_Player.Do("click UI_PlayerModel/btn_close");
        m_Scene.m_Player.Do("click UI_RankingWindow/closeButton");
    }

    // Home's own requests: the artifact energy update sets the energy; the timed title refresh's reply gives the titles
    // owned, and a title not owned before lights the red dots of the home avatar and of the info window's title button.
    [Fact]
    public void TitleRefreshMarksANewTitleAndEnergyUpdateSetsTheEnergy()
    {
        EnterHome();
        Reply("MSG_CBM_REQ_ENERGY_UPDATE");
        Assert.Equal(120u, CAccountData.Instance.ArtifactEnergy);
        Reply("MSG_MBC_REQ_REFRESH_TITLE");
        Assert.True(CAccountData.Instance.m_NickMap.ContainsKey(2));
        Assert.Contains((byte)2, Single<CUIManager>.Instance.btNewTitleList);
        Assert.True(m_Scene.m_Player.Find("UI_Home/playerIcon/RedPoint(Clone)").activeSelf);
        m_Scene.m_Player.Do("click UI_Home/playerInfoButton");
        Assert.True(m_Scene.m_Player.Find("UI_PlayerInfo/m_rootPlayerInfo/btn_nickButton/RedPoint(Clone)").activeSelf);
        m_Scene.m_Player.Do("click UI_PlayerInfo/m_rootPlayerInfo/btn_close");
        Single<CUIManager>.Instance.btNewTitleList.Clear();
    }

    // The artifact window's material icon opens the material's sources of MaterialOrigin.txt with the count owned; a
    // source that opens above the role's level is refused with the code's message.
    [Fact]
    public void MaterialIconListsItsSourcesAndRefusesALockedOne()
    {
        EnterHome();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_sq");
        m_Scene.m_Player.Do("click UI_ArtifactWindow/UIStretchX/Root_UnActivate/AwardIcon");
        Assert.Equal("Flame Blade Shard", MaterialOriginWindow.Instance.m_AwardIcon.AwardIconNameLabel.text);
        Assert.Equal("3/9999", MaterialOriginWindow.Instance.m_AwardIcon.AwardItemCount.text);
        string[] names = MaterialOriginWindow.Instance.m_MaterialOrigin.GetComponentsInChildren<MatOriItem>()
            .Select(c => c.transform.Find("lb_Name").GetComponent<UILabel>().text).ToArray();
        Assert.Equal(new[] { "Forge", "Chapter 1 stage 3", "Treasure shop" }, names);
        m_Scene.m_Player.Do("click UI_MaterialOrigin/m_MaterialOrigin/Grid/MatOriItem(Clone)");
        Assert.True(GameScene.Popped("Reach level 10 first."));
        m_Scene.m_Player.Do("click UI_MaterialOrigin/m_btnClose");
        m_Scene.m_Player.Do("click UI_ArtifactWindow/btn_Close");
    }

    // The gold shop opens the auto-sell panel with the bag's rubbish (type 24: the 3 Broken Swords, 50 gold each);
    // its OK sends them in one sell request, and the reply takes them out of the bag and sets the gold home shows.
    [Fact]
    public void AutoSellSellsTheBagsRubbishFromTheShop()
    {
        EnterHome();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_jbsd");
        Assert.Equal("150", StoreWindow.Instance.autoSellItem.AllCoin.text);
        m_Scene.m_Player.Do("click UI_ShopWindow/autoSellItem/OKBtn");
        m_Scene.m_Player.Wait(0.5f);
        Assert.False(StoreWindow.Instance.autoSellItem.gameObject.activeSelf);
        Assert.False(CAccountData.Instance.m_ItemMap.ContainsKey(101));
        Assert.Equal("50150", HomeWindow.Instance.goldLabel.text);
        m_Scene.m_Player.Do("click UI_ShopWindow/Close_Button");

        // the Old Relic broken: its five Relic Dust are the rubbish now, the only row the panel shows when it opens again
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_beibao");
        m_Scene.m_Player.Do("click UI_RoleWindow/Btns1");
        m_Scene.m_Player.Do("click UI_PackageWindow/Scroll View/StretchX/UIGrid/103");
        m_Scene.m_Player.Do("click UI_PackageWindow/UI_SelectEquipWindow/CompoundButton");
        m_Scene.m_Player.Wait(0.5f);
        m_Scene.m_Player.Do("click UI_RoleWindow/close");
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_jbsd");
        Assert.Equal(new[] { "Relic Dust" }, StoreWindow.Instance.autoSellItem.ItemGrid
            .GetComponentsInChildren<PackageEquipCellItem>().Select(c => c.ItemData.sName));
        m_Scene.m_Player.Do("click UI_ShopWindow/autoSellItem/CloseBtn");
        m_Scene.m_Player.Do("click UI_ShopWindow/Close_Button");
    }

    // The first stage won with two stars (the wolves' bites took the hero below half its HP, so the HP star is lost:
    // C2SV_MISSION_COMPLETE's extra 3) is the stand-in's answer that takes the role to level 10: the win window opens
    // the level-up window with the level and the forge (LevelLock.xml's level 10 button) among the unlocked buttons;
    // its close takes the role home (GuideLevel.txt 10), where the forge's button flies in to its place.
    [Fact]
    public void TwoStarWinToLevelTenFliesTheForgeIn()
    {
        m_Scene.Home();
        CAccountData account = CAccountData.Instance;
        byte level = account.m_ucLevel;
        ushort hero = account.m_usRoleID;
        uint exp = account.m_uiExp;
        try
        {
            m_Scene.Do("click UI_Home/ButtonRoot/icon_zhanyi");
            m_Scene.Do("click UI_MapWindow/_chapterObjList0/levelInfo/MapPointICon0");
            m_Scene.Do("click UI_MapWindow/MapInfoGameObject/StartGameButton");
            m_Scene.Do("click UI_GameWindow/playerHpLabel");
            m_Scene.m_Player.Wait(1f);
            CFighter player = Single<CFighterManager>.Instance.Player;
            player.HP.Value = player.HP.Max / 3;
            m_Scene.Do("click UI_GameWindow/Skill1/SkillIcon1");
            m_Scene.m_Player.Wait(3.5f);
            string up = m_Scene.m_Player.Screen();
            Assert.Contains("== UI_PlayerLevelUP", up);
            up = up.Substring(up.IndexOf("== UI_PlayerLevelUP"));
            Assert.Contains("curLevel: \"10\"", up);
            Assert.Contains("btnItems0/lb_Name: \"Forge\"", up);
            m_Scene.Do("click UI_PlayerLevelUP/btnClose");
            m_Scene.m_Player.Wait(0.5f);
            Assert.Equal("10", HomeWindow.Instance.playerLevelLabel.text);
            Assert.Contains("homeShowObj/icon_duanzao: [icon_duanzao]", m_Scene.m_Player.Screen());
            m_Scene.m_Player.Wait(2f);
            Assert.DoesNotContain("homeShowObj/icon_duanzao", m_Scene.m_Player.Screen());
            Assert.NotNull(m_Scene.m_Player.Find("UI_Home/ButtonRoot/icon_duanzao"));
        }
        finally
        {
            // the role's own values back; the next Home() logs in again and builds the home of level 1
            account.m_ucLevel = level;
            account.m_usRoleID = hero;
            account.m_uiExp = exp;
            MGUtility.CloseConnected();
        }
    }
}
