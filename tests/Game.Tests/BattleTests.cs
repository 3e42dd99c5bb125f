using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class BattleTests
{
    // AI.xml: each AI holds one tree; node elements name the SNode_ classes, their attributes go
    // to Init, and a sequence runs its children until one fails.
    [Fact]
    public void AiTreeFromXmlRunsItsNodesOnAFighter()
    {
        CBehaviorTreeManager manager = new CBehaviorTreeManager();
        manager.ParseFile("<AIs><AI ID=\"7\"><Sequence><IsAIStatusLess Status=\"2\" Result=\"true\"/>"
            + "<SetSwitchIndex Index=\"3\"/></Sequence></AI></AIs>");
        SBehaviorTreeBase tree = manager.GetAI(7);

        CFighter calm = new CFighter();
        calm.AIStatus = 1;
        Assert.True(tree.Execute(calm));
        Assert.Equal(3, calm.NodeIndex);

        CFighter angry = new CFighter();
        angry.AIStatus = 2;
        Assert.False(tree.Execute(angry));
        Assert.Equal(0, angry.NodeIndex);
    }

    // A hit takes the attack less the armour, with the settlement row's additions; HP stops at 0.
    [Fact]
    public void DamageFromSettlementTableBringsHpToZero()
    {
        CSkillManager skills = new CSkillManager();
        string titles = string.Join("\t", System.Enum.GetNames(typeof(eCfgDmgSttleFml)));
        string[] row = new string[System.Enum.GetNames(typeof(eCfgDmgSttleFml)).Length];
        for (int i = 0; i < row.Length; i++) row[i] = "0";
        row[(int)eCfgDmgSttleFml.SettlementID] = "41";
        row[(int)eCfgDmgSttleFml.AddATK] = "20";
        row[(int)eCfgDmgSttleFml.IsDead] = "1";
        skills.LoadFormula("damage settlement\n" + titles + "\n" + string.Join("\t", row));
        CSkillConfig.CFormula formula = skills.GetFormula(41);

        CFighter attacker = new CFighter();
        attacker.SetAttribute(eAttribute.eAT_Attack, 100);
        CFighter enemy = new CFighter();
        enemy.SetAttribute(eAttribute.eAT_Armor, 30);
        enemy.HP.Max = 150;
        enemy.HP.Value = 150;
        bool bCrit;
        int hurt = (int)attacker.DamageFormula(formula, 41, enemy, out bCrit);
        Assert.Equal(90, hurt);
        Assert.Equal(60, enemy.HP.Modify(-hurt));
        Assert.Equal(0, enemy.HP.Modify(-hurt));
    }
}

[Collection("scene")]
public class CampaignTests
{
    GameScene m_Scene;

    public CampaignTests(GameScene scene)
    {
        m_Scene = scene;
    }

    // player/battle.txt in-process against the servers' stand-in, from the home screen: the battle
    // button walks the hero and opens the chapter map, whose points and stars come from MapInfo.xml
    // and the role's chapter stars; the elite stages refuse; a point shows its scene's values; its
    // start sends GT2M_REQ_MAIN_TASK, whose reply loads the stage into the battle HUD; the fireball
    // button kills the wolf, the finish reply opens the win window; the chapter's chest is claimed and
    // the point swept; the stage again: the hero is revived once, then the fight is lost.
    [Fact]
    public void BattleButtonOpensChapterMapAndStageIsWonThenLost()
    {
        // logged in afresh: the role data sets the stand-in's kept totals and the role's alike
        m_Scene.Home(true);
        string build;
        string[] lines = File.ReadAllLines(Path.Combine(GameScene.Root(out build), "player", "battle.txt"));
        string screen = string.Empty;
        int stars = 0;
        int tickets = Single<CAccountData>.Instance.ItemCount(102);
        bool refused = false;
        float fAttack = 0f;
        foreach (string line in lines[Array.FindIndex(lines, l => l.Contains("icon_zhanyi"))..])
        {
            // the run's last stage (its two waves) is SecondWaveSpawnsAfterTheFirstDies'
            if (line.StartsWith("quit") || (line.Contains("icon_zhanyi") && screen.Contains("clicked UI_LoseWindow/ButtonOk"))) break;
            bool bRevive = line == "click UI_MessageWindow/OkButton";
            if (bRevive) fAttack = -Single<CFighterManager>.Instance.Player.GetAttribute(eAttribute.eAT_Attack);
            screen += m_Scene.Do(line) + "\n";
            if (bRevive) fAttack += Single<CFighterManager>.Instance.Player.GetAttribute(eAttribute.eAT_Attack);
            if (WinWindow.Instance != null) stars = Array.FindAll(WinWindow.Instance.StarArray, s => s.activeSelf).Length;
            if (line.EndsWith("combatO")) refused = GameScene.Popped("Sweeping five times needs VIP 2 and level 20.");
        }
        string map = screen.Substring(screen.IndexOf("== UI_MapWindow"));
        Assert.Contains("ChapterName: \"Plains\"", map);
        Assert.Contains("_chapterObjList0/levelInfo/MapPointICon2/mapNameLabel: \"Dark Wood\"", map);
        Assert.Contains("_chapterObjList0/levelInfo/MapPointICon0/MapStarLevelArray0: [star1]", map);
        Assert.Contains("Earn every star of chapter 1 to open the elite stages.", screen);
        Assert.Contains("MapInfoGameObject/SceneCombatValLabel: \"300\"", screen);
        Assert.Contains("MapInfoGameObject/MapInfoStarIconSpriteArray1/DifficultyValLabel: \"Win within 3 minutes\"", screen);
        // The fireball (SkillIcon1: the button's name gives slot 1, Skill.xml 20101) hits (a plain or a critical
        // hit's number, as the role's attributes after other tests may give) and kills the wolf: the last wave
        // is dead, C2SV_MISSION_COMPLETE goes out and its reply (OnFinishEctype) opens the win window with the
        // reply's EXP, gold and item; its three stars are lit, the chapter's stars and the role's gold are the reply's.
        string won = screen.Substring(screen.IndexOf("clicked UI_GameWindow/Skill1/SkillIcon1"));
        Assert.Contains("SkillIcon1: [skill_20101]", won);
        Assert.Matches("(player|crit)HUDTextManager/HUDText: \"[^-\"][^\"]*[0-9]\"", won);
        string win = won.Substring(won.IndexOf("== UI_WinWindow"));
        Assert.Equal(3, stars);
        Assert.Contains("AwardInfoBar/expLabel: \"60\"", win);
        Assert.Contains("AwardIconArray0/AwardIconNameLabel: \"[ffffff]Small Stamina Potion\"", win);
        Assert.Contains("goldBar/goldLabel: \"50100\"", win.Substring(win.IndexOf("clicked UI_WinWindow/ButtonNextObj")));
        Assert.Contains("MapPointICon0/MapStarLevelArray2: [star0]", win);
        // The three stars open the chapter's first chest (MapInfo.xml 3=171): its award window shows item 171's
        // goods, its claim (C2SV_REQ_GET_STARCHEST) comes back to UpdateChapter, which marks it opened and adds them.
        string chest = win.Substring(win.IndexOf("clicked UI_MapWindow/dt_lj1"));
        Assert.Contains("mapAwardTitleLabel: \"The chest of 3 stars (stars: 3/9)\"", chest);
        Assert.Contains("TaskAwardItemArray0/AwardItemCount: \"500\"", chest);
        string opened = chest.Substring(chest.IndexOf("clicked UI_TaskAwardWindow/BottomCloseButton"));
        Assert.Contains("dt_lj1/ChestsIConSprite: [Ches1_a]", opened);
        Assert.Equal(268435463u, Single<CAccountData>.Instance.GetChapterStarFlag(0));
        // Five sweeps need VIP 2 and level 20 (refused); one sweep spends the ticket (item 102) and the sweeping
        // window shows the reply's round: EXP, gold and the item; the win and the sweep each took the stage's 6 energy
        // from the role's 60 (the stand-in keeps the role's energy).
        Assert.True(refused);
        string sweep = opened.Substring(opened.IndexOf("== UI_SweepingWindow"));
        Assert.Contains("sweepTotal/lbl_exp: \"60\"", sweep);
        Assert.Contains("sweepTotal/lbl_coin: \"50\"", sweep);
        Assert.Contains("sweepTotal/awardList0/AwardIconSprite: [item_121]", sweep);
        Assert.Equal(tickets - 1, Single<CAccountData>.Instance.ItemCount(102));
        Assert.Equal(48, Single<CAccountData>.Instance.m_usActivityValue);
        // The wolf walks to the hero and bites (AI.xml, Skill.xml, DmgSttleFml.txt): the HUD counts the damage and
        // the HP falls until the stage is lost; OK goes back home.
        string battle = sweep.Substring(sweep.IndexOf("== UI_GameWindow"));
        Assert.Matches("enimyHUDManager/HUDText: \"-[0-9]+\"", battle);
        Assert.Contains("GameTimeLabel: \"02:5", battle);
        // At 0 HP the die window offers a revive for the gems of Resurrected.xml; it is asked for
        // (CBM_REQ_RESURRECTION), the hero stands up with full HP and the first revive's buff (attack
        // +100), and the reply takes the gems.
        string die = battle.Substring(battle.IndexOf("Root_Die/UIStretchX/lb_Des"));
        Assert.Contains("Root_Die/UIStretchX/lb_MaterialNum: \"20\"", die);
        Assert.Contains("LabelMessage: \"Revive for 20 gems?\"", die);
        string revived = battle.Substring(battle.IndexOf("clicked UI_MessageWindow/OkButton"));
        Assert.DoesNotMatch("playerHpLabel: \"0/", revived.Substring(0, revived.IndexOf("GameTimeLabel")));
        Assert.Equal(100f, fAttack);
        Assert.Equal(980u, Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.Contains("== UI_LoseWindow", battle);
        Assert.Contains("== UI_Home", screen.Substring(screen.LastIndexOf("clicked UI_LoseWindow/ButtonOk")));
        Assert.Null(Single<CFighterManager>.Instance.Player);
    }

    // A sweep's reply that raises the role a level (its own reply: 800 EXP past the 1000 of level 1, Hero.txt 200, and
    // the hero of the next level, Hero.txt 201): OnSweepEctype keeps the old and new hero and sets the level, and the
    // sweeping window's total (the two rounds' 50 gold drops: 100) opens the level-up window with the new level and the
    // attack, armour and HP of both heroes.
    [Fact]
    public void SweepThatRaisesTheLevelOpensTheLevelUpWindow()
    {
        m_Scene.Home();
        m_Scene.Do("click UI_Home/ButtonRoot/icon_zhanyi");
        m_Scene.Do("click UI_MapWindow/_chapterObjList0/levelInfo/MapPointICon0");
        // no connection: the reply comes in through the client's local-message hook
        MGUtility.CloseConnected();
        CAccountData account = CAccountData.Instance;
        byte level = account.m_ucLevel;
        ushort hero = account.m_usRoleID;
        uint exp = account.m_uiExp;
        if (!account.m_EctypeCountMap.ContainsKey(10001)) account.m_EctypeCountMap[10001] = 0;
        CMsgPacket reply = new CMsgPacket(eServerPrivate.MSG_MB_ACK_SWEEP_ECTYPE);
        reply.SetMsgExtra((byte)eCampaignType.eCT_ECTYPE);
        reply.PushU8(2);                                                            // two rounds
        for (int i = 0; i < 2; i++)
        {
            reply.PushU32(800);
            reply.PushU32(50);                                                      // EXP got, EXP now
            reply.PushU32(account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
            reply.PushU32(account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);// gold and gems as they are
            reply.PushU16(1);
            reply.PushU16(GameGlobal.goldItemID);
            reply.PushU16(50);                                                      // 50 gold as a drop
        }
        reply.PushU16(10001);
        reply.PushU16(0);                                                           // scene, no ticket
        reply.PushU16(account.m_usActivityValue);
        reply.PushU32(account.m_uiBattleValue);                                     // energy, battle value
        reply.PushU16(201);
        reply.PushU8((byte)(level + 1));                                            // hero, level
        reply.PushU8(0);
        reply.PushU16(0);
        reply.PushU16(0);                                                           // lottery, gift, no EXP card
        Single<CNetwork>.Instance.DebugLocalMessage(new CMsg(reply.m_Buffer, (int)reply.GetLength(), 0));
        m_Scene.m_Player.Wait(2.5f);
        string screen = m_Scene.m_Player.Screen();
        Assert.Equal(level + 1, account.m_ucLevel);
        Assert.Contains("sweepTotal/lbl_coin: \"100\"", screen);
        Assert.Contains("== UI_PlayerLevelUP", screen);
        string up = screen.Substring(screen.IndexOf("== UI_PlayerLevelUP"));
        Assert.Contains("curLevel: \"" + (level + 1) + "\"", up);
        Assert.Contains("attItems0/lblCurValue: \"[E5E0B3]100\"", up);
        Assert.Contains("attItems0/lblNextValue: \"[54FF00]110\"", up);
        Assert.Contains("attItems2/lblNextValue: \"[54FF00]1100\"", up);
        Assert.False(account.bIsLevelup);
        m_Scene.Do("click UI_PlayerLevelUP/btnClose");
        Assert.False(PlayerLeveUpWindow.Instance.gameObject.activeSelf);
        m_Scene.Do("click UI_SweepingWindow/btn_exit");
        // the role's own values back; home again
        account.m_ucLevel = level;
        account.m_usRoleID = hero;
        account.m_uiExp = exp;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        HomeWindow.Instance.RefreshPlayerInfo();
        m_Scene.m_Player.Wait(0.2f);
    }

    // Stage 10002's two waves come by their wave triggers (SceneCfg.xml, StartShow false): the stage's loading fills its wave table
    // (CSceneManager.WaveDic) and pools the wolf's model, and OnNextWaveEvent spawns wave 0 from them; once the fireball kills that
    // wolf, the next trigger spawns wave 1, and its death wins the stage: the stand-in answers the stage entered (MapInfo.xml's 150 gold).
    [Fact]
    public void SecondWaveSpawnsAfterTheFirstDies()
    {
        m_Scene.Home();
        uint stars = Single<CAccountData>.Instance.GetChapterStarFlag(0);
        Single<CCityManager>.Instance.Clear();
        Single<CSceneManager>.Instance.PrepairEctypeData(Single<GameConfig>.Instance.GetSceneInfo(10002));
        Single<CMsgFactory>.Instance.m_bIsChangingScene = true;
        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_GT2M_REQ_MAIN_TASK);
        packet.PushU8(0);
        packet.PushU8(1);
        packet.PushU16(10002);
        packet.PushU16(0);
        packet.SendMsgToServer(true, 10f, null);
        m_Scene.m_Player.Wait(3f);
        Assert.Equal("0", Wolves());
        m_Scene.Do("click UI_GameWindow/Skill1/SkillIcon1");
        m_Scene.m_Player.Wait(2f);
        Assert.Equal("1", Wolves());
        m_Scene.Do("click UI_GameWindow/Skill1/SkillIcon1");
        m_Scene.m_Player.Wait(3f);
        Assert.Equal("150", WinWindow.Instance.goldLabel.text);
        m_Scene.Do("click UI_WinWindow/ButtonNextObj");
        m_Scene.m_Player.Wait(1f);
        Assert.True(HomeWindow.Instance != null, m_Scene.m_Player.Screen());
        // the chapter's stars as they were (the win's reply gives its own)
        Single<CAccountData>.Instance.SetStarAndChestStatus(0, stars);
    }

    // Auto-combat from level 7 (GameWindow.OnAutoCombatButtonEvent): ActivityAI.txt gives the campaign's hero AI 3 (AI.xml), which finds
    // the nearest enemy, turns to it and casts the skill of button 1: stage 10002's two waves die with no skill tapped.
    [Fact]
    public void AutoCombatKillsTheStagesWolvesOnItsOwn()
    {
        m_Scene.Home();
        CAccountData account = Single<CAccountData>.Instance;
        byte level = account.m_ucLevel;
        uint stars = account.GetChapterStarFlag(0);
        using (TestServer server = new TestServer())
        {
            server.Connect();
            account.m_ucLevel = 7;
            Single<CCityManager>.Instance.Clear();
            Single<CSceneManager>.Instance.PrepairEctypeData(Single<GameConfig>.Instance.GetSceneInfo(10002));
            Single<CMsgFactory>.Instance.m_bIsChangingScene = true;
            Enter(1, 10002);
            m_Scene.m_Player.Wait(3f);
            m_Scene.Do("click UI_GameWindow/m_btnAutoCombat0");
            Assert.Contains("m_AutoLabel2: \"Auto-combat: the hero fights on its own.\"", m_Scene.m_Player.Screen());
            CMsg msg = server.Read(m_Scene.m_Player);
            while (msg != null && msg.GetMsgType() != (ushort)eServerPrivate.MSG_C2SV_MISSION_COMPLETE) msg = server.Read(m_Scene.m_Player);
            Assert.NotNull(msg);
            Assert.Equal(string.Empty, Wolves());
            account.autoState = eAuto.None;
            MGUtility.CloseConnected();
        }
        // the rest as the kill task's test ends (the answer keeps the role's level: no level-up window)
        Local(GrowthTests.ReplyOf("MSG_C2SV_MISSION_COMPLETE"));
        m_Scene.Do("click UI_WinWindow/ButtonNextObj");
        m_Scene.m_Player.Wait(2f);
        Local(GrowthTests.ReplyOf("MSG_GT2M_ENTER_CITY"));
        account.m_ucLevel = level;
        account.SetStarAndChestStatus(0, stars);
        m_Scene.m_Player.Wait(1f);
        Assert.True(HomeWindow.Instance != null, m_Scene.m_Player.Screen());
    }

    // The map's close button (ClostBtn) leaves the campaign map for the home screen (ChapterWindowDataManage.OnClickCloseBtn).
    [Fact]
    public void MapCloseButtonReturnsHome()
    {
        m_Scene.Home();
        m_Scene.Do("click UI_Home/ButtonRoot/icon_zhanyi");
        Assert.True(ChapterWindow.Instance.gameObject.activeInHierarchy);
        m_Scene.Do("click UI_MapWindow/ClostBtn");
        Assert.False(ChapterWindow.Instance.gameObject.activeSelf);
        Assert.True(HomeWindow.Instance.gameObject.activeInHierarchy);
    }

    // The fight's skill bar (Skill.xml's rows of the role data's skills, the worn card's and the artifact's): the dodge
    // (button 6) dashes the hero and its cast shows its cooldown on its button; the base attack (0) hits while held; the
    // card's transform (5) puts the hero in its form (Hero.txt 300) with its bar, hides every button's parent but 0's and
    // 7's, and the finisher (7) hits; the form ends by itself after its LifeTime, 5 comes back cooling down and a click on
    // it then is refused; the artifact in use gives 8 its ultimate, which hits.
    [Fact]
    public void SkillBarButtonsCastWithTheirCooldowns()
    {
        m_Scene.Home();
        CAccountData account = Single<CAccountData>.Instance;
        uint stars = account.GetChapterStarFlag(0);
        ulong card = account.m_ulCurContractID;
        ushort artifact = account.m_ArtifactId;
        account.m_ulCurContractID = 1;
        account.m_ArtifactId = 4001;
        m_Scene.Do("click UI_Home/ButtonRoot/icon_zhanyi");
        m_Scene.Do("click UI_MapWindow/_chapterObjList0/levelInfo/MapPointICon0");
        m_Scene.Do("click UI_MapWindow/MapInfoGameObject/StartGameButton");
        m_Scene.m_Player.Wait(2f);
        GameWindow hud = GameWindow.Instance;
        CFighter hero = Single<CFighterManager>.Instance.Player;
        CFighter wolf = Single<CFighterManager>.Instance.MonsterList.First.Value;
        UnityEngine.Vector3 start = hero.Position;
        m_Scene.Do("press UI_GameWindow/Skill6/SkillIcon6 0.1");
        Assert.Equal("3", hud.UISkilCDLabelArray[(int)eSkillType.eST_DODGESKILL].text);
        Assert.NotEqual(start, hero.Position);
        // the dash locks the input for its time (Skill.xml DeltaTime), the base attack's cast its action's
        m_Scene.m_Player.Wait(0.5f);
        int hp = wolf.HP.Value;
        m_Scene.Do("press UI_GameWindow/Skill0/SkillIcon0 0.3");
        Assert.True(wolf.HP.Value < hp, m_Scene.m_Player.Screen());
        m_Scene.m_Player.Wait(0.5f);

        m_Scene.Do("click UI_GameWindow/Skill5/SkillIcon5");
        m_Scene.m_Player.Wait(0.2f);
        Assert.Equal((ushort)300, hero.HeroInfo.usHeroID);
        Assert.True(hud.CritStateBar.gameObject.activeSelf);
        Assert.Equal(UnityEngine.Vector3.zero, hud.UISkillSpriteArray[(int)eSkillType.eST_ACTIVESKILL1].transform.parent.localScale);
        Assert.Equal(UnityEngine.Vector3.one, hud.UISkillSpriteArray[(int)eSkillType.eST_TRANSFORMULT].transform.parent.localScale);
        hp = wolf.HP.Value;
        m_Scene.Do("click UI_GameWindow/Skill7/SkillIcon7");
        Assert.True(wolf.HP.Value < hp);
        // the wolf's bites over the form's 5 s would fell the level-1 hero before the ultimate
        hero.HP.Value = hero.HP.Max;
        m_Scene.m_Player.Wait(5f);
        Assert.False(hero.bIsTranform);
        Assert.False(hud.CritStateBar.gameObject.activeSelf);
        Assert.Equal(UnityEngine.Vector3.one, hud.UISkillSpriteArray[(int)eSkillType.eST_TRANSFORMSKILL].transform.localScale);
        Assert.NotEqual(string.Empty, hud.UISkilCDLabelArray[(int)eSkillType.eST_TRANSFORMSKILL].text);
        m_Scene.Do("click UI_GameWindow/Skill5/SkillIcon5");
        Assert.False(hero.bIsTranform);

        hp = wolf.HP.Value;
        m_Scene.Do("click UI_GameWindow/Skill8/SkillIcon8");
        Assert.True(wolf.HP.Value < hp);
        account.m_ulCurContractID = card;
        account.m_ArtifactId = artifact;
        m_Scene.Do("click UI_WinWindow/ButtonNextObj");
        m_Scene.m_Player.Wait(1f);
        account.SetStarAndChestStatus(0, stars);
    }

    // A point of one or two stars (chapter flag 3: point 0 has two) below VIP 5: its sweep opens the chooser view
    // UI/Template/TemplatSweepChose over the map on its VIP tip; its cancel closes it.
    [Fact]
    public void TwoStarSweepOpensTheChooserOnItsVipTip()
    {
        m_Scene.Home();
        CAccountData account = Single<CAccountData>.Instance;
        uint stars = account.GetChapterStarFlag(0);
        account.SetStarAndChestStatus(0, 3);
        m_Scene.Do("click UI_Home/ButtonRoot/icon_zhanyi");
        m_Scene.Do("click UI_MapWindow/_chapterObjList0/levelInfo/MapPointICon0");
        m_Scene.Do("click UI_MapWindow/GameObject/MapViewRoot/UIStretch/Sprite1/combatF");
        Assert.True(TemplateSweepChose.Instance != null, m_Scene.m_Player.Screen());
        Assert.True(TemplateSweepChose.Instance.transform.Find("Backdrop/UIStretch/root_Tip").gameObject.activeSelf);
        m_Scene.Do("click UI_MapWindow/TemplatSweepChose(Clone)/Backdrop/UIStretch/root_Tip/btn_Cancel");
        m_Scene.m_Player.Wait(0.2f);
        Assert.True(TemplateSweepChose.Instance == null);
        account.SetStarAndChestStatus(0, stars);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        m_Scene.m_Player.Wait(0.2f);
    }

    // Chapter 1 starred (Hill Fort's three stars) at level 34: the map's elite tab opens chapter 1's elite stages (MapInfo.xml
    // ElementType 19), Hill Fort's with its scene's energy and two plays; with both used its buy button (eBCT_Elite) opens the
    // buy window at BuyCount.xml's price, and the stand-in's answer (OnBuyCounts) takes the gems and gives the map a play back.
    [Fact]
    public void EliteTabOpensOnceChapterOneIsStarredAndItsBuyGivesAPlayBack()
    {
        CAccountData account = OpenEliteTab();
        account.m_EctypeCountMap[10501] = 2;
        uint gems = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem];
        Assert.Equal(EctypeType.Elite, account.ectypeType);
        Assert.Equal("Hills", ChapterWindow.Instance.ChapterName.text);
        m_Scene.Do("click UI_MapWindow/_chapterObjList1/levelInfo/MapPointICon0");
        Assert.Equal("12", ChapterWindow.Instance.SceneEnergyValLabel.text);
        Assert.Equal("[ef0000]0[9DFF00]/2", ChapterWindow.Instance.ScenePayerCountLabel.text);
        m_Scene.Do("click UI_MapWindow/GameObject/MapViewRoot/UIStretch/ScenePayerCountLabel/BuyCount");
        Assert.Equal("Spend 50 gems to Buy?", TopupWindow.Instance.lblValue.text);
        m_Scene.Do("click UI_TopupWindow/root/btnOk");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal(gems - 50, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.Equal("[9DFF00]1[9DFF00]/2", ChapterWindow.Instance.ScenePayerCountLabel.text);
        m_Scene.Do("click UI_TopupWindow/root/btnCancel");
        // home, and logged in afresh: the role data's stars, level and purchases again, the normal stages
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        m_Scene.Home(true);
    }

    // The role data's elite list holds chapter 0's flags, so the elite chapter 1's flag of Hill Fort's elite win (7, which
    // OnFinishEctype hands to SetStarAndChestStatus in the elite mode) is kept: the elite point's stars are lit and its
    // chest reaches 3/3; the claim (C2SV_REQ_GET_STARCHEST, extra 19) comes back to UpdateChapter, which marks the chest
    // opened and adds EliteChestID's item 4: 1500 gold; the point's sweep is answered with its own reward.
    [Fact]
    public void EliteWinKeepsItsStarsAndItsChestIsClaimed()
    {
        CAccountData account = OpenEliteTab();
        uint gold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        // the elite win's chapter and flag, in the elite mode, as OnFinishEctype hands them on
        account.SetStarAndChestStatus(1, 7);
        ChapterWindow.Instance.RefreshChests(1);
        string map = m_Scene.m_Player.Screen();
        Assert.Contains("_chapterObjList1/levelInfo/MapPointICon0/MapStarLevelArray2: [star0]", map);
        Assert.Contains("dt_lj1/ChestsStarLabel: \"[83F300]3/[83F300]3\"", map);
        m_Scene.Do("click UI_MapWindow/dt_lj1");
        Assert.Contains("TaskAwardItemArray0/AwardItemCount: \"1500\"", m_Scene.m_Player.Screen());
        m_Scene.Do("click UI_TaskAwardWindow/BottomCloseButton");
        m_Scene.m_Player.Wait(1f);
        Assert.Contains("dt_lj1/ChestsIConSprite: [Ches1_a]", m_Scene.m_Player.Screen());
        Assert.Equal(eChestStatus.eCS_Opened, account.GetChestStatus(1, 0));
        Assert.Equal(gold + 1500, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        // the three-starred elite point's sweep (BM_REQ_SWEEP_ECTYPE, extra 19): its SweepRewardList's 200 gold, a play used
        m_Scene.Do("click UI_MapWindow/_chapterObjList1/levelInfo/MapPointICon0");
        m_Scene.Do("click UI_MapWindow/GameObject/MapViewRoot/UIStretch/Sprite1/combatF");
        m_Scene.m_Player.Wait(3f);
        Assert.Contains("sweepTotal/lbl_coin: \"200\"", m_Scene.m_Player.Screen());
        Assert.Equal(1, account.GetEctypePlayCount(10501));
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        m_Scene.Home(true);
    }

    // A role of level 7 (CSceneManager.OnMissionCompleteEvent reports kills from the level the task type names) on the
    // story task 1 of PlotTask.txt (kill the wolf in the stage of chapter 0's first point, 10001): the won stage's finish
    // sends C2SV_MISSION_COMPLETE, then MBC_REQ_SAVE_KILL_MONSTER_NUM with the wolves killed (a save sent without a wait;
    // the client reads no reply to it). The win's answer names the role's own level and hero: no level-up window.
    [Fact]
    public void WonStageOfAKillTaskSavesTheKillCount()
    {
        m_Scene.Home();
        CAccountData account = Single<CAccountData>.Instance;
        byte level = account.m_ucLevel;
        uint stars = account.GetChapterStarFlag(0);
        using (TestServer server = new TestServer())
        {
            server.Connect();
            account.m_ucLevel = 7;
            account.m_CurrentPlotTaskID = 1;
            Single<CCityManager>.Instance.Clear();
            Single<CSceneManager>.Instance.PrepairEctypeData(Single<GameConfig>.Instance.GetSceneInfo(10001));
            Single<CMsgFactory>.Instance.m_bIsChangingScene = true;
            Enter(0, 10001);
            m_Scene.m_Player.Wait(3f);
            m_Scene.Do("click UI_GameWindow/Skill1/SkillIcon1");
            CMsg msg = server.Read(m_Scene.m_Player);
            while (msg != null && msg.GetMsgType() != (ushort)eServerPrivate.MSG_C2SV_MISSION_COMPLETE) msg = server.Read(m_Scene.m_Player);
            Assert.NotNull(msg);
            msg = server.Read(m_Scene.m_Player);
            Assert.Equal((ushort)eServerPrivate.MSG_MBC_REQ_SAVE_KILL_MONSTER_NUM, msg.GetMsgType());
            Assert.Equal(1, msg.PopU16());
            MGUtility.CloseConnected();
        }
        // the rest as the story test ends: the won stage's reply and the city's, with the connection closed
        Local(GrowthTests.ReplyOf("MSG_C2SV_MISSION_COMPLETE"));
        Assert.False(account.bIsLevelup);
        Assert.Equal(7, account.m_ucLevel);
        m_Scene.Do("click UI_WinWindow/ButtonNextObj");
        m_Scene.m_Player.Wait(2f);
        Local(GrowthTests.ReplyOf("MSG_GT2M_ENTER_CITY"));
        account.m_ucLevel = level;
        account.m_CurrentPlotTaskID = 0;
        account.SetStarAndChestStatus(0, stars);
        m_Scene.m_Player.Wait(1f);
        Assert.True(HomeWindow.Instance != null, m_Scene.m_Player.Screen());
    }

    // The anti-cheat report (CSceneManager.Update in a fight, on a role whose event flag has bit 64): the fireball's hit on
    // the wolf of stage 10001 is counted (CSkillConfig), and with the battle value lowered to 1 its damage per hit passes
    // the limit of 4 within the first 10 hits, so CBM_REQ_BAN_PLAYER goes out once, with extra 0, the average damage, the
    // attack and the hits; it waits for a reply, which the test's server gives.
    [Fact]
    public void HitsPastTheLimitSendTheBanReport()
    {
        m_Scene.Home();
        CAccountData account = Single<CAccountData>.Instance;
        CSceneManager scene = Single<CSceneManager>.Instance;
        uint flag = account.m_uiEventFlag, battle = account.m_uiBattleValue, stars = account.GetChapterStarFlag(0);
        System.Reflection.FieldInfo ban = typeof(CSceneManager).GetField("ucBan", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        object banned = ban.GetValue(scene);
        using (TestServer server = new TestServer())
        {
            server.Connect();
            account.m_uiEventFlag |= 64;
            account.m_uiBattleValue = 1;
            Single<CCityManager>.Instance.Clear();
            scene.PrepairEctypeData(Single<GameConfig>.Instance.GetSceneInfo(10001));
            Single<CMsgFactory>.Instance.m_bIsChangingScene = true;
            Enter(0, 10001);
            m_Scene.m_Player.Wait(3f);
            m_Scene.Do("click UI_GameWindow/Skill1/SkillIcon1");
            int reports = 0;
            for (CMsg msg = server.Read(m_Scene.m_Player); msg != null && msg.GetMsgType() != (ushort)eServerPrivate.MSG_C2SV_MISSION_COMPLETE; msg = server.Read(m_Scene.m_Player))
            {
                if (msg.GetMsgType() != (ushort)eServerPrivate.MSG_CBM_REQ_BAN_PLAYER) continue;
                reports++;
                Assert.Equal(0, msg.GetMsgExtra());
                Assert.True(scene.usTotalHits > 0 && scene.uiTotalDamage / scene.usTotalHits >= 4);
                Assert.Equal(scene.uiTotalDamage / scene.usTotalHits, msg.PopU32());
                Assert.Equal(account.GetTotalAtrribute(eAttribute.eAT_Attack), msg.PopFloat());
                Assert.Equal(scene.usTotalHits, msg.PopU16());
                server.Send(new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BAN_PLAYER), m_Scene.m_Player);
            }
            Assert.Equal(1, reports);
            MGUtility.CloseConnected();
        }
        // the won stage's reply and the city's, as the kill task's test ends; then the role's values back
        Local(GrowthTests.ReplyOf("MSG_C2SV_MISSION_COMPLETE"));
        m_Scene.Do("click UI_WinWindow/ButtonNextObj");
        m_Scene.m_Player.Wait(2f);
        Local(GrowthTests.ReplyOf("MSG_GT2M_ENTER_CITY"));
        account.m_uiEventFlag = flag;
        account.m_uiBattleValue = battle;
        account.SetStarAndChestStatus(0, stars);
        ban.SetValue(scene, banned);
        m_Scene.m_Player.Wait(1f);
        Assert.True(HomeWindow.Instance != null, m_Scene.m_Player.Screen());
    }

    // Logged in afresh, at level 34 with chapters 0 and 1 starred (the normal stages): the map's elite tab opened.
    CAccountData OpenEliteTab()
    {
        m_Scene.Home(true);
        CAccountData account = Single<CAccountData>.Instance;
        account.m_ucLevel = 34;
        account.SetStarAndChestStatus(0, 511);
        account.SetStarAndChestStatus(1, 7);
        m_Scene.Do("click UI_Home/ButtonRoot/icon_zhanyi");
        m_Scene.Do("click UI_MapWindow/LevelTypeBtn1");
        return account;
    }

    // the stage's start as the chapter window sends it (chapter 0, the point, the scene, no card), answered with the stand-in's reply
    void Enter(byte point, ushort usSceneID)
    {
        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_GT2M_REQ_MAIN_TASK);
        packet.PushU8(0);
        packet.PushU8(point);
        packet.PushU16(usSceneID);
        packet.PushU16(0);
        packet.SendMsgToServer(true, 10f, null);
        Local(GrowthTests.ReplyOf("MSG_GT2M_REQ_MAIN_TASK"));
    }

    // a reply through the client's local-message hook
    void Local(CMsgPacket reply)
    {
        Single<CNetwork>.Instance.DebugLocalMessage(new CMsg(reply.m_Buffer, (int)reply.GetLength(), 0));
        m_Scene.m_Player.Wait(0.2f);
    }

    // the wave names of the stage's wolves that are shown and alive
    static string Wolves()
    {
        string names = string.Empty;
        foreach (CFighter monster in Single<CFighterManager>.Instance.MonsterList)
        {
            if (monster.gameObject != null && monster.gameObject.activeSelf && monster.HP.Value > 0) names += monster.gameObject.name;
        }
        return names;
    }
}

[Collection("scene")]
public class StoryTests
{
    GameScene m_Scene;

    public StoryTests(GameScene scene)
    {
        m_Scene = scene;
    }

    // A reply as the server sends it, through the dispatcher.
    void Reply(CMsgPacket reply)
    {
        Single<CNetwork>.Instance.DebugLocalMessage(new CMsg(reply.m_Buffer, (int)reply.GetLength(), 0));
        m_Scene.m_Player.Wait(0.2f);
    }

    // The new Warrior of player/story.txt (SELECTROLE@1004: event flag bit 6 clear) gets the guide hero of GuideData.txt, its pets put
    // aside, and asks for the story battle (START_CAMPAIGN extra 12, 12901); the enter reply loads scene 12901 as eCT_STORY with three
    // allies; its story trigger plays Story.xml 1 in the story panel (the role's name, then each line); its end fires the finish
    // trigger: FINISH_STORY goes out, the role's own hero and pets come back; the answers to FINISH_STORY (the quest list) and
    // GOTO_NEXT_NEWBIE_EVENT (the newbie info) are read, and the city's reply opens the home screen.
    [Fact]
    public void UnfinishedStoryPlaysTheStoryBattleThenGoesHome()
    {
        m_Scene.Home();
        CAccountData account = Single<CAccountData>.Instance;
        // no connection: the replies come in through the client's local-message hook; the role's name is the one typed for
        // the new Warrior (player/story.txt), which the stand-in keeps
        MGUtility.CloseConnected();
        string name = account.m_stNickName;
        account.m_stNickName = "Rowan";
        Reply(GrowthTests.ReplyOf("MSG_CBMD_REQ_SELECTROLE@1004"));
        Assert.Equal(12901, account.m_PointIndex);
        Assert.Equal(new ushort[] { 20101, 20201, 20601, 20501 }, account.m_SkillArray.ToArray());
        Assert.Empty(account.m_PetDataDic);

        Reply(GrowthTests.ReplyOf("MSG_C2SV_REQ_START_CAMPAIGN:12"));
        string screen = string.Empty;
        bool story = false;
        string allies = string.Empty;
        for (int i = 0; i < 200 && !account.IsEventFinished(EventFlag.eEF_FinishStory); i++)
        {
            m_Scene.m_Player.Wait(0.25f);
            story |= Single<CSceneManager>.Instance.IsStory();
            if (allies.Length == 0 && stroyInfo.Instance != null && stroyInfo.Instance.gameObject.activeInHierarchy)
            {
                foreach (CFighter ally in Single<CFighterManager>.Instance.AllianceList)
                {
                    if (ally.gameObject != null) allies += ally.HeroInfo.usHeroID + "@" + ally.Position.x + "," + ally.Position.z + " ";
                }
            }
            if (stroyInfo.Instance != null && stroyInfo.Instance.gameObject.activeInHierarchy) screen += m_Scene.m_Player.Screen() + "\n";
        }
        Assert.True(story);
        // the story's three allies (CAccountData.GetTemplate: Hero.txt 1259, 1159, 1559 in their fashions) have their models at the
        // area's FriendPos (the battle view keeps them hidden while a story scene plays: GameWindow.LateUpdate, HideAlliance)
        Assert.Equal("1259@-1,2 1159@-1,-2 1559@-2,0 ", allies);
        Assert.Contains("lblRoot/lbl_name: \"Rowan\"", screen);
        Assert.Contains("lblRoot/lbl_Desc: \"Where am I? The last thing I remember is the fire.\"", screen);
        Assert.Contains("lblRoot/lbl_Desc: \"The stone ahead is glowing. I must reach it.\"", screen);
        Assert.True(account.IsEventFinished(EventFlag.eEF_FinishStory));
        Assert.Equal(100, account.m_usRoleID);
        Assert.Equal(20001, account.m_SkillArray[0]);
        Assert.True(account.m_PetDataDic.ContainsKey(3001));
        Assert.Equal(0, account.m_PointIndex);
        account.usAssembleIdx = 0;
        Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_FINISH_STORY"));
        Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_GOTO_NEXT_NEWBIE_EVENT"));
        Assert.Equal(new ushort[] { 202 }, account.m_TaskInHand[2].ToArray());
        Assert.Equal(ushort.MaxValue, account.usAssembleIdx);

        m_Scene.m_Player.Wait(2f);
        Reply(GrowthTests.ReplyOf("MSG_GT2M_ENTER_CITY"));
        m_Scene.m_Player.Wait(1f);
        Assert.True(HomeWindow.Instance != null, m_Scene.m_Player.Screen());
        Assert.Null(Single<CFighterManager>.Instance.Player);

        // the run's role data again (its pets in the live dictionaries too), so other tests start from the same home
        account.m_stNickName = name;
        Reply(GrowthTests.ReplyOf("MSG_CBMD_REQ_SELECTROLE"));
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        m_Scene.m_Player.Wait(0.2f);
    }
}
