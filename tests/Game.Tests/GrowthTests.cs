using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class GrowthTests
{
    GameScene m_Scene;

    public GrowthTests(GameScene scene)
    {
        m_Scene = scene;
    }

    static string Root()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
        return root;
    }

    // The reply that stubs/GameServer/replies.txt writes for a request, as the server stand-in sends it:
    // type, extra byte, id, then the typed values in their order.
    internal static CMsgPacket ReplyOf(string request)
    {
        string[] lines = File.ReadAllLines(Path.Combine(Root(), "stubs", "GameServer", "replies.txt"));
        int i = Array.FindIndex(lines, l => l.StartsWith(request + " -> "));
        string[] head = lines[i].Split('#')[0].Substring(request.Length + 4).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        CMsgPacket reply = new CMsgPacket((eServerPrivate)Enum.Parse(typeof(eServerPrivate), head[0]));
        foreach (string word in head)
        {
            if (word.StartsWith("id:")) reply.SetID(uint.Parse(word.Substring(3)));
            else if (char.IsDigit(word[0])) reply.SetMsgExtra(byte.Parse(word));
        }
        for (i++; i < lines.Length && lines[i].Length > 0 && char.IsWhiteSpace(lines[i][0]); i++)
        {
            foreach (Match m in Regex.Matches(lines[i], "(\\w+):(\"[^\"]*\"(?:\\+name)?|\\S+)|#.*|\\S+"))
            {
                string type = m.Groups[1].Value, value = m.Groups[2].Value;
                byte[] kept = type.Length == 0 || char.IsLetter(value[0]) ? GameScene.Kept(m.Value) : null;
                if (kept != null) foreach (byte b in kept) reply.PushU8(b);
                else if (type == "u8") reply.PushU8(byte.Parse(value));
                else if (type == "u16") reply.PushU16(ushort.Parse(value));
                else if (type == "u32") reply.PushU32(uint.Parse(value));
                else if (type == "i32") reply.PushI32(int.Parse(value));
                else if (type == "u64") reply.PushU64(ulong.Parse(value));
                else if (type == "f32") reply.PushFloat(float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
                else if (type == "str") reply.PushUtf8String(value.EndsWith("+name") ? value.Substring(1, value.Length - 7) + CAccountData.Instance.m_stNickName : value.Trim('"'));
            }
        }
        return reply;
    }

    // The scene's home screen (every table of data/Android loaded as the run loads them), then the role-data
    // reply of replies.txt again through the dispatcher (CAccountData.Deserialize), which sets the role's
    // values afresh; then the city's reply opens the home screen.
    void OpenHome()
    {
        m_Scene.Home();
        // no connection: the replies come in through the client's local-message hook
        MGUtility.CloseConnected();
        Reply(ReplyOf("MSG_CBMD_REQ_SELECTROLE"));
        // the city is art that is not here: the home screen opens as the city's reply opens it
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        m_Scene.m_Player.Wait(0.2f);
        // the home screen's requests wait for a reply; any reply ends the wait
        Reply(ReplyOf("MSG_CBMD_REQ_EMAIL"));
    }

    // A reply as the server sends it, through the dispatcher.
    void Reply(CMsgPacket reply)
    {
        Single<CNetwork>.Instance.DebugLocalMessage(new CMsg(reply.m_Buffer, (int)reply.GetLength(), 0));
        m_Scene.m_Player.Wait(0.2f);
    }

    // The skill button opens the skills from Skill.xml; a level up waits for the server, whose reply
    // puts the next level in the slot and in the role's skills and takes its gold; a locked skill
    // below its level is refused with the code's message.
    [Fact]
    public void SkillLevelUpReplyRaisesTheSkillAndSpendsGold()
    {
        OpenHome();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_jineng");
        Assert.Equal("Lv.1", SkillWindow.Instance.SkillIconArray[0].SkillLevelLabel.text);
        Assert.Equal("500", SkillWindow.Instance.costGold.costValue.text);

        // the request shows the wait at once (whatever the connection does in the next frame)
        UICamera.Click(m_Scene.m_Player.Find("UI_SkillWindow/costGold"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_C2SV_REQ_SKILL_LEVELUP"));
        Assert.False(GameMain.Instance.loadData.activeSelf);
        Assert.Equal("Lv.2", SkillWindow.Instance.SkillIconArray[0].SkillLevelLabel.text);
        Assert.Equal("800", SkillWindow.Instance.costGold.costValue.text);
        Assert.Equal(49500u, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.Equal(20102, CAccountData.Instance.m_SkillArray[1]);
        Assert.Equal("49500", HomeWindow.Instance.goldLabel.text);

        m_Scene.m_Player.Do("click UI_SkillWindow/SkillIconArray2");
        m_Scene.m_Player.Do("click UI_SkillWindow/costGold");
        Assert.Contains("The skill is locked: your level is too low.", m_Scene.m_Player.Screen());
        m_Scene.m_Player.Do("click UI_SkillWindow/CloseButton");
    }

    // The magic array button opens the unactivated tier from Magic.txt; activation, a mark level up and
    // an upgrade each wait for the server, whose replies set the tier, the marks and the materials
    // spent; with the pills spent the next upgrade is refused.
    [Fact]
    public void MagicArrayActivatesRaisesAMarkAndUpgradesUntilThePillsRunOut()
    {
        OpenHome();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_fz");
        Assert.Contains("UIStretchX_Unactivate/TopTitleBar/Title/Label: \"Ember Circle\"", m_Scene.m_Player.Screen());

        UICamera.Click(m_Scene.m_Player.Find("UI_MagicArrayWindow/UIStretchX_Unactivate/btn_Activate"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_ACTIVE_MAGIC"));
        Assert.Equal(1, CAccountData.Instance.m_MagicArrayLevel);
        Assert.Contains("UIStretchX/lb_FightAbility: \"300\"", m_Scene.m_Player.Screen());

        UICamera.Click(m_Scene.m_Player.Find("UI_MagicArrayWindow/UIStretchX/sp_AdvanceProcess/btn_Advance"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_MARK_LEVELUP"));
        Assert.Equal(2, CAccountData.Instance.GetMagicArraySkillLevel(1));
        Assert.Equal(3, CAccountData.Instance.GetItemCount(4012));
        // the mark's level-up effect holds the buttons for half a second
        m_Scene.m_Player.Wait(1f);

        UICamera.Click(m_Scene.m_Player.Find("UI_MagicArrayWindow/UIStretchX/btn_AdvanceArray"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_MAGIC_UPGRADE"));
        string screen = m_Scene.m_Player.Screen();
        Assert.Contains("UIStretchX/TopTitleBar/Title/Label: \"Flame Circle\"", screen);
        Assert.Contains("UIStretchX/sp_IntensifyProcess/lb_IntensifyProcess: \"200\"", screen);
        Assert.Equal(0, CAccountData.Instance.GetItemCount(4011));

        // the level-up effect holds the buttons for 2 seconds
        m_Scene.m_Player.Wait(2.1f);
        m_Scene.m_Player.Do("click UI_MagicArrayWindow/UIStretchX/btn_AdvanceArray");
        m_Scene.m_Player.Wait(0.2f);
        Assert.Contains("MessageItem(Clone): \"Not enough materials.\"", m_Scene.m_Player.Screen());
        Assert.Equal(2, CAccountData.Instance.m_MagicArrayLevel);
        m_Scene.m_Player.Do("click UI_MagicArrayWindow/btn_Close");
    }

    // The book button opens the shortcut rows with their texts from the language table; the skill
    // shortcut opens the skill window over the book.
    [Fact]
    public void BookShortcutOpensTheSkillWindow()
    {
        OpenHome();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_mnbd");
        string screen = m_Scene.m_Player.Screen();
        Assert.Contains("strongView/strongBtn0/BtnListRoot/Btn1/Name: \"Skills\"", screen);
        Assert.Contains("strongView/strongBtn2/BtnListRoot/Btn3/Name: \"Pet stars\"", screen);

        m_Scene.m_Player.Do("click UI_BookWindow/strongView/strongBtn0/BtnListRoot/Btn1/Icon");
        Assert.True(SkillWindow.Instance.gameObject.activeInHierarchy);
        Assert.Equal("Fireball", SkillWindow.Instance.selectSkillNameLabel.text);
        m_Scene.m_Player.Do("click UI_SkillWindow/CloseButton");
        m_Scene.m_Player.Do("click UI_BookWindow/CloseButton");
        Assert.False(BookWindow.Instance.gameObject.activeSelf);
    }

    // The artifact button opens the Flame Blade of Artifact.txt, awakable with the role's shards; the
    // awake, use and level-up replies give the role the artifact, put it in use and raise its level
    // for energy; the next level needs a higher role level and is refused; the skill level-up reply
    // raises its skill for gold and energy.
    [Fact]
    public void ArtifactAwakesIsUsedAndLevelsUpUntilTheRoleLevelIsShort()
    {
        OpenHome();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_sq");
        string screen = m_Scene.m_Player.Screen();
        Assert.Contains("UIStretchX/TopTitleBar/Title/Label: \"Flame Blade\"", screen);
        Assert.Contains("UIStretchX/Root_UnActivate/AwardIcon/AwardItemCount: \"3/3\"", screen);

        UICamera.Click(m_Scene.m_Player.Find("UI_ArtifactWindow/UIStretchX/Root_UnActivate/btn_Awake"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_ACTIVE_ARTIFACT"));
        // the awake effect plays for 1.5 seconds before the panels change
        m_Scene.m_Player.Wait(1.6f);
        Assert.Equal(1, CAccountData.Instance.GetArtifactLevel(4001));
        Assert.Equal(0, CAccountData.Instance.GetItemCount(4002));
        Assert.True(m_Scene.m_Player.Find("UI_ArtifactWindow/UIStretchX/Root_Activate").activeInHierarchy);

        UICamera.Click(m_Scene.m_Player.Find("UI_ArtifactWindow/UIStretchX/Root_Activate/btn_Use"));
        Reply(ReplyOf("MSG_CBM_REQ_CHANGE_ARTIFACT"));
        Assert.Equal(4001, CAccountData.Instance.m_ArtifactId);

        m_Scene.m_Player.Do("click UI_ArtifactWindow/UIStretchX/Root_Activate/btn_Develop");
        UICamera.Click(m_Scene.m_Player.Find("UI_ArtifactWindow/UIStretchX/Root_Develop/Root_Weapon/btn_LevelUp"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_UPGRADE_ARTIFACT"));
        m_Scene.m_Player.Wait(1.1f);
        screen = m_Scene.m_Player.Screen();
        Assert.Contains("UIStretchX/MainLevelItem/lb_Level: \"Lv.2\"", screen);
        Assert.Contains("UIStretchX/lb_TotalEnergyNum: \"90\"", screen);
        Assert.Equal(90u, CAccountData.Instance.ArtifactEnergy);

        m_Scene.m_Player.Do("click UI_ArtifactWindow/UIStretchX/Root_Develop/Root_Weapon/btn_LevelUp");
        m_Scene.m_Player.Wait(0.2f);
        Assert.Contains("MessageItem(Clone): \"Your level is too low.\"", m_Scene.m_Player.Screen());
        Assert.Equal(2, CAccountData.Instance.GetArtifactLevel(4001));

        m_Scene.m_Player.Do("click UI_ArtifactWindow/UIStretchX/Root_Develop/btn_Skill");
        UICamera.Click(m_Scene.m_Player.Find("UI_ArtifactWindow/UIStretchX/Root_Develop/Root_Skill/btn_LevelUp"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_ARTIFACT_SKILL_UPGRADE"));
        m_Scene.m_Player.Wait(1.6f);
        Assert.Contains((ushort)20502, CAccountData.Instance.m_SkillArray);
        Assert.Equal(70u, CAccountData.Instance.ArtifactEnergy);
        Assert.Contains("Root_Skill/lb_Level: \"2\"", m_Scene.m_Player.Screen());
        m_Scene.m_Player.Do("click UI_ArtifactWindow/btn_Close");
    }

    // The meridian window (opened as the character hub's meridian tab opens it) shows the Titan path's
    // first point from Blood.txt and its material; the light reply raises the point and spends the
    // essence, and with none left the next light is refused.
    [Fact]
    public void MeridianLightRaisesThePointUntilTheEssenceRunsOut()
    {
        OpenHome();
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Blood;
        m_Scene.m_Player.Wait(0.1f);
        string screen = m_Scene.m_Player.Screen();
        Assert.Contains("UIStretch/_Sprite/Label: \"1/1\"", screen);
        Assert.Contains("lblLevel: \"0/3\"", screen);

        UICamera.Click(m_Scene.m_Player.Find("UI_TendonAndVessel/UIStretch/sptCombat"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_ACTIVE_BLOOD"));
        Assert.Equal(1, CAccountData.Instance.m_BloodDic[(byte)eBloodType.titan].ucLevel);
        Assert.Equal(0, CAccountData.Instance.GetItemCount(5001));
        screen = m_Scene.m_Player.Screen();
        Assert.Contains("lblLevel: \"1/3\"", screen);
        Assert.Contains("UIStretch/_lblAllBattleDesc/lblAllBattle", screen);

        m_Scene.m_Player.Do("click UI_TendonAndVessel/UIStretch/sptCombat");
        m_Scene.m_Player.Wait(0.2f);
        Assert.Contains("MessageItem(Clone): \"Not enough materials.\"", m_Scene.m_Player.Screen());
        UI_TendonAndVessel.Instance.gameObject.SetActive(false);
    }

    // The meridian window's second and third tabs show the Demon and Gods paths' points of Blood.txt.
    [Fact]
    public void MeridianPathsTwoAndThreeShowTheirPoints()
    {
        OpenHome();
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Blood;
        m_Scene.m_Player.Do("click UI_TendonAndVessel/UIStretch/btn2");
        string screen = m_Scene.m_Player.Screen();
        Assert.Contains("HeroTendonItem(Clone)/lblName: \"Abyss Vein\"", screen);
        Assert.Contains("UIStretch/btn2: [Tab01]", screen);
        m_Scene.m_Player.Do("click UI_TendonAndVessel/UIStretch/btn3");
        Assert.Contains("HeroTendonItem(Clone)/lblName: \"Sun Vein\"", m_Scene.m_Player.Screen());
        UI_TendonAndVessel.Instance.gameObject.SetActive(false);
    }

    // The wing window (opened as the character hub's wing tab opens it) lists the wings of Wing.txt;
    // the exchange, equip, refine and buy replies give, put on, refine and sell the wings for their
    // feathers and gold, and the refined wings at their top level refuse another refine.
    [Fact]
    public void WingsAreExchangedWornRefinedAndBought()
    {
        OpenHome();
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Wing;
        m_Scene.m_Player.Wait(0.1f);
        Assert.Contains("UIStretchX/root_No/m_lbMaterialCount: \"13/5\"", m_Scene.m_Player.Screen());

        UICamera.Click(m_Scene.m_Player.Find("UI_WingWindow/UIStretchX/root_No/m_btnExchange"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_ACTIVE_WING"));
        m_Scene.m_Player.Wait(1.1f);
        Assert.Equal(6001, CAccountData.Instance.m_WingDic[6001]);
        Assert.Equal(8, CAccountData.Instance.GetItemCount(6101));

        UICamera.Click(m_Scene.m_Player.Find("UI_WingWindow/UIStretchX/root_Have/btn_Equip"));
        Reply(ReplyOf("MSG_CBM_REQ_CHANGE_WING"));
        Assert.Equal(6001, CAccountData.Instance.m_usWingID);
        Assert.Equal("Take off", m_Scene.m_Player.Find("UI_WingWindow/UIStretchX/root_Have/btn_Equip/lb_Equip").GetComponent<UILabel>().text);

        m_Scene.m_Player.Do("click UI_WingWindow/UIStretchX/root_Have/btn_Refine");
        UICamera.Click(m_Scene.m_Player.Find("UI_WingWindow/UIStretchX/Panel_Refine/btn_Refine"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_WING_LEVELUP"));
        m_Scene.m_Player.Wait(1.6f);
        Assert.Equal(6002, CAccountData.Instance.m_WingDic[6001]);
        Assert.Equal(6002, CAccountData.Instance.m_usWingID);
        Assert.Contains("UIStretchX/WingRefineItem/lb_Name: \"Blaze Wings\"", m_Scene.m_Player.Screen());
        m_Scene.m_Player.Do("click UI_WingWindow/UIStretchX/Panel_Refine/btn_Close");
        m_Scene.m_Player.Do("click UI_WingWindow/UIStretchX/root_Have/btn_Refine");
        m_Scene.m_Player.Wait(0.2f);
        Assert.Contains("MessageItem(Clone): \"Already at the top level.\"", m_Scene.m_Player.Screen());

        m_Scene.m_Player.Do("click UI_WingWindow/ScrollView/StretchX/Grid/60030");
        UICamera.Click(m_Scene.m_Player.Find("UI_WingWindow/UIStretchX/root_No/m_btnBuy"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_BUY_WING"));
        Assert.Equal(6003, CAccountData.Instance.m_WingDic[6003]);
        Assert.Equal(30000u, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        // the effect of the new wings plays for a second before the window shows them
        m_Scene.m_Player.Wait(1.1f);
        Assert.Contains("m_lbCount: \"2\"", m_Scene.m_Player.Screen());
        WingWindow.Instance.gameObject.SetActive(false);
    }

    // The awakened Flame Blade's forge panel (ArtifactForge.txt) shows its forge stones; the forge reply raises its forge
    // level for them, the promote reply at the top forge level turns it into the Inferno Blade, whose forge is refused
    // with no stones left; the reset reply turns it back for gems and returns half the stones.
    [Fact]
    public void ArtifactIsForgedPromotedAndReset()
    {
        OpenHome();
        Reply(ReplyOf("MSG_CBM_REQ_ACTIVE_ARTIFACT"));
        uint gems = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem];
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_sq");
        m_Scene.m_Player.Do("click UI_ArtifactWindow/UIStretchX/Root_Activate/btn_Forge");
        Assert.Contains("Forge/forgeRoot/award/AwardItemCount: \"2/2\"", m_Scene.m_Player.Screen());

        UICamera.Click(m_Scene.m_Player.Find("UI_ArtifactWindow/Forge/forgeRoot/forge"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_FORGE_ARTIFACT"));
        Assert.Equal(1, CAccountData.Instance.GetArtifactData(4001).ucForgeLevel);
        Assert.Equal(0, CAccountData.Instance.GetItemCount(4003));
        Assert.True(m_Scene.m_Player.Find("UI_ArtifactWindow/Forge/adavRoot").activeInHierarchy);

        UICamera.Click(m_Scene.m_Player.Find("UI_ArtifactWindow/Forge/adavRoot/adav"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_PROMOTE_ARTIFACT"));
        Assert.Null(CAccountData.Instance.GetArtifactData(4001));
        string screen = m_Scene.m_Player.Screen();
        Assert.Contains("UIStretchX/TopTitleBar/Title/Label: \"Inferno Blade\"", screen);
        Assert.Contains("Forge/forgeRoot/award/AwardItemCount: \"0/4\"", screen);

        m_Scene.m_Player.Do("click UI_ArtifactWindow/Forge/forgeRoot/forge");
        m_Scene.m_Player.Wait(0.2f);
        Assert.Contains("MessageItem(Clone): \"Not enough materials.\"", m_Scene.m_Player.Screen());
        Assert.Equal(0, CAccountData.Instance.GetArtifactData(4005).ucForgeLevel);

        m_Scene.m_Player.Do("click UI_ArtifactWindow/Forge/close");
        m_Scene.m_Player.Do("click UI_ArtifactWindow/UIStretchX/Root_Activate/btn_Reset");
        Assert.Contains("Reset/lblResetGem: \"50\"", m_Scene.m_Player.Screen());
        UICamera.Click(m_Scene.m_Player.Find("UI_ArtifactWindow/Reset/reset"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_RESET_ARTIFACT"));
        Assert.False(m_Scene.m_Player.Find("UI_ArtifactWindow/Reset").activeSelf);
        Assert.Equal(gems - 50, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.Equal(1, CAccountData.Instance.GetItemCount(4003));
        Assert.Contains("UIStretchX/TopTitleBar/Title/Label: \"Flame Blade\"", m_Scene.m_Player.Screen());
        m_Scene.m_Player.Do("click UI_ArtifactWindow/btn_Close");
    }

    // The home's rune button opens the grooves of RuneGroove.txt (the third locked to level 30); the Fire Rune does not
    // fit the cold groove and is refused without a request; fitted into the fire groove, the reply takes it from the bag
    // and the window adds its fire bonus of RuneAttribute.txt.
    [Fact]
    public void FireRuneIsRefusedByTheColdGrooveAndFitsTheFireGroove()
    {
        OpenHome();
        m_Scene.m_Player.Do("click UI_Home/RuneGrooveButton");
        Assert.Contains("m_RuneList/RuneProperty(Clone)/UnlockLevel: \"Unlocks at level 30\"", m_Scene.m_Player.Screen());

        Transform grooves = RuneGrooveWindow.Instance.m_RuneList.transform;
        m_Scene.m_Player.Wait(0.1f);
        UICamera.Click(grooves.GetChild(1).gameObject);
        m_Scene.m_Player.Wait(0.1f);
        Assert.Contains("playerEnchantRuneSubWindow/itemNameLabel: \"Fire Rune\"", m_Scene.m_Player.Screen());
        UICamera.Click(m_Scene.m_Player.Find("UI_RuneGrooveWindow/playerEnchantRuneSubWindow/MosaicButton"));
        Assert.False(GameMain.Instance.loadData.activeSelf);
        m_Scene.m_Player.Wait(0.2f);
        Assert.Contains("MessageItem(Clone): \"This rune does not fit the groove.\"", m_Scene.m_Player.Screen());
        m_Scene.m_Player.Do("click UI_RuneGrooveWindow/playerEnchantRuneSubWindow/closeButton");

        UICamera.Click(grooves.GetChild(0).gameObject);
        m_Scene.m_Player.Wait(0.1f);
        UICamera.Click(m_Scene.m_Player.Find("UI_RuneGrooveWindow/playerEnchantRuneSubWindow/MosaicButton"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_ELEMENT_OPER"));
        Assert.Equal(0, CAccountData.Instance.GetItemCount(8001));
        Assert.Equal("30", RuneGrooveWindow.Instance.m_fireReinforce.text);
        Assert.Equal(8001, grooves.GetChild(0).GetComponent<RuneItem>().EnchantGemId);
        m_Scene.m_Player.Do("click UI_RuneGrooveWindow/MainWidget/Close");
    }

    // A fitted rune's groove opens its take-off view (SelectEquipView); its button's reply puts the rune back in the bag and
    // clears the groove, its fire bonus and the view.
    [Fact]
    public void FittedRuneIsTakenOff()
    {
        OpenHome();
        CAccountData.Instance.AddItem(8001, 1, false, false);
        m_Scene.m_Player.Do("click UI_Home/RuneGrooveButton");
        Transform grooves = RuneGrooveWindow.Instance.m_RuneList.transform;
        m_Scene.m_Player.Wait(0.1f);
        UICamera.Click(grooves.GetChild(0).gameObject);
        m_Scene.m_Player.Wait(0.1f);
        UICamera.Click(m_Scene.m_Player.Find("UI_RuneGrooveWindow/playerEnchantRuneSubWindow/MosaicButton"));
        Reply(ReplyOf("MSG_CBM_REQ_ELEMENT_OPER"));
        int iCount = CAccountData.Instance.GetItemCount(8001);

        UICamera.Click(grooves.GetChild(0).gameObject);
        m_Scene.m_Player.Wait(0.1f);
        Assert.Contains("SelectEquipView/SelectEquipItemLabel: \"Fire Rune\"", m_Scene.m_Player.Screen());
        m_Scene.m_Player.Do("click UI_RuneGrooveWindow/SelectEquipView/CompoundButton");
        Reply(ReplyOf("MSG_C2SV_REQ_REMOVE_GEMS@524358656"));
        Assert.Equal(iCount + 1, CAccountData.Instance.GetItemCount(8001));
        Assert.Equal("0", RuneGrooveWindow.Instance.m_fireReinforce.text);
        Assert.Equal(0, grooves.GetChild(0).GetComponent<RuneItem>().EnchantGemId);
        Assert.False(RuneGrooveWindow.Instance.SelectEquipView.gameObject.activeSelf);
        CAccountData.Instance.SubItem(8001, 1);
        m_Scene.m_Player.Do("click UI_RuneGrooveWindow/MainWidget/Close");
    }

    // Costumes open at level 15 (the hub's costume tab refuses the role at level 1, see the run); opened as the home's
    // costume button opens it, the window shows the Crimson costume of Fashion.txt; the buy reply gives its first skin for
    // gold, the put-on reply wears it, the exchange reply gives the second skin for its dyes, the third skin's price is
    // refused, and the take-off reply puts the hero's own suit back.
    [Fact]
    public void CostumeIsBoughtWornAndItsSkinExchanged()
    {
        OpenHome();
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Fashion;
        FashionWindow.Instance.ShowNormal();
        m_Scene.m_Player.Wait(0.5f);
        string screen = m_Scene.m_Player.Screen();
        Assert.Contains("UIStretch/FashionAttributeRoot/lb_Name: \"Crimson Blade\"", screen);
        Assert.Contains("m_rootNo/m_lbCoinCount: \"5000\"", screen);
        uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];

        UICamera.Click(m_Scene.m_Player.Find("UI_FashionWindow/UIStretch/FashionAttributeRoot/m_rootNo/m_btnBuy"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_BUY_FASHION_SUIT"));
        Assert.True(CAccountData.Instance.m_FashionDataMap.ContainsKey(1071));
        Assert.Equal(gold - 5000, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        // the activate effect holds the window for 1.8 seconds
        m_Scene.m_Player.Wait(2f);
        Assert.Contains("btn_Activate/lb_BtnState: \"Put on\"", m_Scene.m_Player.Screen());

        UICamera.Click(m_Scene.m_Player.Find("UI_FashionWindow/UIStretch/FashionAttributeRoot/btn_Activate"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_CHANGE_FASHION_SUIT@7"));
        Assert.Equal(7, CAccountData.Instance.m_usFashionSuitID);
        Assert.Contains("btn_Activate/lb_BtnState: \"Take off\"", m_Scene.m_Player.Screen());

        Transform skins = m_Scene.m_Player.Find("UI_FashionWindow/UIStretch/FashionQualityGrid").transform;
        UICamera.Click(skins.GetChild(1).Find("sp_Icon").gameObject);
        m_Scene.m_Player.Wait(0.5f);
        Assert.Contains("m_rootNo/m_lbMaterialCount: \"2/2\"", m_Scene.m_Player.Screen());
        UICamera.Click(m_Scene.m_Player.Find("UI_FashionWindow/UIStretch/FashionAttributeRoot/m_rootNo/m_btnExchange"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_ADD_FASHION_SUIT_SKIN"));
        Assert.True(CAccountData.Instance.m_FashionDataMap.ContainsKey(1072));
        Assert.Equal(0, CAccountData.Instance.GetItemCount(8101));
        m_Scene.m_Player.Wait(2f);

        UICamera.Click(skins.GetChild(2).Find("sp_Icon").gameObject);
        m_Scene.m_Player.Wait(0.5f);
        m_Scene.m_Player.Do("click UI_FashionWindow/UIStretch/FashionAttributeRoot/m_rootNo/m_btnBuy");
        m_Scene.m_Player.Wait(0.2f);
        Assert.Contains("MessageItem(Clone): \"Not enough coins.\"", m_Scene.m_Player.Screen());
        Assert.False(CAccountData.Instance.m_FashionDataMap.ContainsKey(1073));

        // the worn skin's button takes the costume off: the server puts the hero's own suit back
        UICamera.Click(skins.GetChild(0).Find("sp_Icon").gameObject);
        m_Scene.m_Player.Wait(0.5f);
        UICamera.Click(m_Scene.m_Player.Find("UI_FashionWindow/UIStretch/FashionAttributeRoot/btn_Activate"));
        Reply(ReplyOf("MSG_CBM_REQ_CHANGE_FASHION_SUIT"));
        Assert.Equal(1, CAccountData.Instance.m_usFashionSuitID);
        Assert.Contains("btn_Activate/lb_BtnState: \"Put on\"", m_Scene.m_Player.Screen());
        FashionWindow.Instance.gameObject.SetActive(false);
    }

    // The home's costume button opens the window with its return button, which closes it and lets the home's buttons
    // (blocked while it is open) work again.
    [Fact]
    public void CostumeWindowReturnsHome()
    {
        OpenHome();
        HomeWindow.Instance.OnFashionShopButtonEvent(null);
        Assert.False(HomeWindow.Instance.isOpenBtn);
        m_Scene.m_Player.Wait(0.5f);
        m_Scene.m_Player.Do("click UI_FashionWindow/UIMenuStateBar/returnMenu");
        Assert.False(FashionWindow.Instance.gameObject.activeSelf);
        Assert.True(HomeWindow.Instance.isOpenBtn);
    }

    // With no card worn the cards window opens on no card chosen: the left panel shows its no-card part, and the chosen
    // card's parts under _canCardObj (quality, put on, show, lock, attributes) are hidden, so the lock takes no click.
    [Fact]
    public void CardsWindowWithNoCardChosenHidesTheCardsLock()
    {
        OpenHome();
        Single<CUIManager>.Instance.UIState = eUIState.eUI_ChangeCard;
        m_Scene.m_Player.Wait(0.2f);
        Assert.True(ChangeCardWindow.Instance._leftPanel._noCardObj.activeSelf);
        Assert.False(ChangeCardWindow.Instance._leftPanel._lcokObj.activeInHierarchy);
        Assert.False(ChangeCardWindow.Instance._leftPanel._attribInfo[0].gameObject.activeInHierarchy);
        Assert.DoesNotContain("_leftPanel/", m_Scene.m_Player.Screen());
        m_Scene.m_Player.Do("click UI_ChangeCardWindow/_closeBtn");
        Assert.False(ChangeCardWindow.Instance.gameObject.activeSelf);
    }

    // Cards open at level 32 (no home button at level 1); opened as the home's card button opens it, the window lists the
    // role's three cards of Contract.txt. The chosen Wolf Spirit is put on, locked and shown by the replies; the Bear Spirit
    // is sold for gold; the upgrade with no card to feed is refused, then the worn card eats the other Wolf Spirit for gold.
    [Fact]
    public void ContractCardIsWornLockedShownAndTheOtherSold()
    {
        OpenHome();
        uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        Single<CUIManager>.Instance.UIState = eUIState.eUI_ChangeCard;
        m_Scene.m_Player.Wait(0.2f);
        Transform cards = m_Scene.m_Player.Find("UI_ChangeCardWindow/_allCardPanel/_grid").transform;
        Assert.Equal(3, cards.childCount);
        Assert.Contains("_allCardPanel/_grid/_prefab(Clone)/_levelLabel: \"Lv.1/3\"", m_Scene.m_Player.Screen());

        UICamera.Click(cards.GetChild(0).gameObject);
        m_Scene.m_Player.Wait(0.2f);
        string screen = m_Scene.m_Player.Screen();
        Assert.Contains("_cardInfoPanel/_cardNameLabel: \"Wolf Spirit\"", screen);
        Assert.Contains("_leftPanel/_canCardObj/_equipBtn/_equipLabel: \"Put on\"", screen);

        UICamera.Click(m_Scene.m_Player.Find("UI_ChangeCardWindow/_leftPanel/_canCardObj/_equipBtn"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_CHANGE_CONTRACT_CARD"));
        Assert.True(ChangeCardDataManage.Instance.isEquip(CAccountData.Instance.m_ContractMap[1]));
        Assert.Contains("_leftPanel/_canCardObj/_equipBtn/_equipLabel: \"Take off\"", m_Scene.m_Player.Screen());

        UICamera.Click(m_Scene.m_Player.Find("UI_ChangeCardWindow/_leftPanel/_canCardObj/_lcokObj"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_LOCK_CONTRACT_CARD:1@1?card.worn=1"));
        Assert.True(ChangeCardDataManage.Instance.isLock(CAccountData.Instance.m_ContractMap[1]));
        Assert.Contains("_leftPanel/_canCardObj/_lcokObj/_lockLabel: \"Unlock\"", m_Scene.m_Player.Screen());

        UICamera.Click(m_Scene.m_Player.Find("UI_ChangeCardWindow/_leftPanel/_canCardObj/_displayBtn"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_SHOW_CONTRACT_CARD:1"));
        Assert.Equal(1, CAccountData.Instance.m_usContractCardID);
        Assert.Contains("_leftPanel/_canCardObj/_displayBtn/_displayLabel: \"Hide\"", m_Scene.m_Player.Screen());

        // back to the list: the sell list leaves out the worn and locked card
        m_Scene.m_Player.Do("click UI_ChangeCardWindow/_closeBtn");
        m_Scene.m_Player.Do("click UI_ChangeCardWindow/_leftPanel/_sellBtn");
        Transform sell = m_Scene.m_Player.Find("UI_ChangeCardWindow/_choiceCardPanel/ScorllList/_grid").transform;
        Assert.Equal(2, sell.childCount);
        int bear = sell.GetChild(0).GetComponent<AllCardItem>()._uLIndex == 2 ? 0 : 1;
        UICamera.Click(sell.GetChild(bear).gameObject);
        UICamera.Click(m_Scene.m_Player.Find("UI_ChangeCardWindow/_choiceCardPanel/_okBtn"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(ReplyOf("MSG_CBM_REQ_SELL_CONTRACT_CARD"));
        Assert.False(CAccountData.Instance.m_ContractMap.ContainsKey(2));
        Assert.Equal(gold + 300, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.Equal(2, m_Scene.m_Player.Find("UI_ChangeCardWindow/_allCardPanel/_grid").transform.childCount);

        // the worn card's upgrade: refused with no card to feed, then fed the second Wolf Spirit
        m_Scene.m_Player.Do("click UI_ChangeCardWindow/_leftPanel/_strongBtn");
        m_Scene.m_Player.Do("click UI_ChangeCardWindow/_cardStoringPanel/_strongBtn");
        m_Scene.m_Player.Wait(0.2f);
        Assert.Contains("MessageItem(Clone): \"Choose the cards to feed first.\"", m_Scene.m_Player.Screen());
        UICamera.Click(m_Scene.m_Player.Find("UI_ChangeCardWindow/_cardStoringPanel/_listGrid").transform.GetChild(0).Find("_addItemBtn").gameObject);
        Transform feed = m_Scene.m_Player.Find("UI_ChangeCardWindow/_choiceCardPanel/ScorllList/_grid").transform;
        Assert.Equal(1, feed.childCount);
        UICamera.Click(feed.GetChild(0).gameObject);
        m_Scene.m_Player.Do("click UI_ChangeCardWindow/_choiceCardPanel/_okBtn");
        Assert.Equal("500", ChangeCardWindow.Instance._cardStoringPanel._needGoldLabel.text);
        // reopened, the pick undone, then closed: the pick made before that opening stays
        UICamera.Click(m_Scene.m_Player.Find("UI_ChangeCardWindow/_cardStoringPanel/_listGrid").transform.GetChild(0).Find("_addItemBtn").gameObject);
        UICamera.Click(feed.GetChild(0).gameObject);
        m_Scene.m_Player.Do("click UI_ChangeCardWindow/_choiceCardPanel/_closeBtn");
        Assert.Single(ChangeCardDataManage.Instance._needItemDic);
        gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        UICamera.Click(m_Scene.m_Player.Find("UI_ChangeCardWindow/_cardStoringPanel/_strongBtn"));
        Reply(ReplyOf("MSG_CBM_REQ_UPGRADE_CONTRACT_CARD"));
        Assert.Equal(2, CAccountData.Instance.m_ContractMap[1].ucLevel);
        Assert.False(CAccountData.Instance.m_ContractMap.ContainsKey(3));
        Assert.Equal(gold - 500, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.Contains("_cardStoringPanel/_cardInfoItem0/_currentLevelLabel: \"2\"", m_Scene.m_Player.Screen());
        m_Scene.m_Player.Do("click UI_ChangeCardWindow/_cardStoringPanel/_closeBtn");
        m_Scene.m_Player.Do("click UI_ChangeCardWindow/_closeBtn");
        Assert.False(ChangeCardWindow.Instance.gameObject.activeSelf);
        // the role's cards as the role data gives them (no card worn) for the other tests
        OpenHome();
    }
}
