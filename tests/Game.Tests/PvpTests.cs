using UnityEngine;
using Xunit;

[Collection("scene")]
public class PvpTests
{
    GameScene m_Scene;

    public PvpTests(GameScene scene)
    {
        m_Scene = scene;
    }

    // The icon bundle's manager, which the windows use for their return buttons; the test that
    // made it takes it away at its end, so the scene is left as it was.
    static GameObject IconManager()
    {
        if (IConManager.Instance != null)
        {
            return null;
        }
        GameObject go = new GameObject("IConManager");
        go.AddComponent<IConManager>();
        return go;
    }

    // A reply as the server sends it: it goes into the receive queue that ServerMsgUpdate reads.
    static void Reply(CMsgPacket msg)
    {
        Single<CNetwork>.Instance.DebugLocalMessage(new CMsg(msg.m_Buffer, (int)msg.GetLength(), 0));
    }

    // An arena member (SMsgArenaMemberInfo) with no skills and 8 empty equipment slots.
    static void PushMember(CMsgPacket msg, ushort usHeroID, byte ucLevel, string name, uint uiCombat)
    {
        msg.PushU16(usHeroID); msg.PushU8(ucLevel); msg.PushUtf8String(name); msg.PushU32(uiCombat);
        msg.PushU16(1001); msg.PushU16(2001); msg.PushU16(0); msg.PushU16(0); msg.PushU16(0); msg.PushU8(0);
        msg.PushU16(0);
        for (int i = 0; i < 8; i++)
        {
            msg.PushU16(0); msg.PushU8(0); msg.PushU8(0); msg.PushU8(0); msg.PushU8(0); msg.PushU32(0);
            msg.PushU16(0); msg.PushU16(0); msg.PushU16(0); msg.PushU16(0); msg.PushU16(0);
        }
    }

    // The ranking window asks for the level board when it opens; the rows of the stand-in's reply
    // (replies.txt) fill its level grid in order, the first three places with their medal; the second
    // row's look shows that player (Selene); the arena board's own row shows the role's arena place.
    [Fact]
    public void RankingWindowFillsLevelBoardFromReply()
    {
        m_Scene.Home();
        GameObject icons = IconManager();
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Ranking;
        m_Scene.m_Player.Wait(1.5f);

        RankingWindow window = RankingWindow.Instance;
        Assert.Equal(3, window.levelItemList.Count);
        RankingItem first = window.levelItemList[0].GetComponent<RankingItem>();
        Assert.Equal("Brutus", first.playerNameLable.text);
        Assert.Equal("paihang_1", first.rankingIconSprite.spriteName);
        RankingItem third = window.levelItemList[2].GetComponent<RankingItem>();
        Assert.Equal("1", third.tmpLabel.text);
        Assert.Equal("paihang_3", third.rankingIconSprite.spriteName);
        Assert.Equal(1002u, third.uiCharID);
        m_Scene.m_Player.Do("click UI_RankingWindow/scrollView/levelGrid/RankingItem(Clone)#2/showButton");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal("Selene", PlayerModelWindow.Instance.lbl_name.text);
        m_Scene.m_Player.Do("click UI_PlayerModel/btn_close");
        // the reply's own place (2, from 0) fills the own row
        Assert.Equal("paihang_3", window.MyRank.rankingIconSprite.spriteName);
        m_Scene.m_Player.Do("click UI_RankingWindow/tab2Bar");
        m_Scene.m_Player.Wait(1.5f);
        Assert.Equal("120", window.MyRank.rankLable.text);
        window.gameObject.SetActive(false);
        if (icons != null) Object.DestroyImmediate(icons);
    }

    // The arena hub refuses the abattoir below its level; the arena's enter reply fills the own
    // rank, the tries and the opponent cards; a challenge is refused while the cooldown runs, and
    // once the clear-cooldown reply has paid it, the challenge closes the panel to start the fight.
    [Fact]
    public void ArenaEnterListsOpponentsAndChallengeWaitsForCooldown()
    {
        // The replies are this test's own (the stand-in's challenge reply would load its arena scene).
        using TestServer server = new TestServer();
        server.Connect();
        GameObject icons = IconManager();
        Single<GameConfig>.Instance.ArenaRewardDic[999] = new SArenaReward { usLimitStart = 101, usLimitEnd = 999, usArenaPoints = 50, usGem = 5 };
        Single<GameConfig>.Instance.m_CAbattoirInfoData.LevelLock = 30;
        Single<CAccountData>.Instance.m_ucLevel = 1;
        if (Single<CCityManager>.Instance.MainRole == null || Single<CCityManager>.Instance.MainRole.gameObject == null)
        {
            // The main role as entering the city makes it (the arena stops its walk).
            CCityCharacter role = new CCityCharacter();
            role.gameObject = new GameObject("MainRole");
            role.gameObject.AddComponent<Animation>();
            role.NavMeshAgentController = role.gameObject.AddComponent<NavMeshAgent>();
            Single<CCityManager>.Instance.MainRole = role;
        }
        if (GameMain.Instance.AthleticsTime == null)
        {
            // The home screen starts the timers.
            GameMain.Instance.StoreHouseInit();
        }
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Athletics;
        m_Scene.m_Player.Wait(0.1f);
        AthWindow hub = AthWindow.Instance;
        hub.gameObject.SetActive(true);
        hub.SetBtnType(true);
        hub._pvpObj.gameObject.SetActive(false);
        m_Scene.m_Player.Do("click UI_AthleticsWindow/_pvpBtn");
        Assert.False(hub._pvpObj.gameObject.activeSelf);

        m_Scene.m_Player.Do("click UI_AthleticsWindow/_athBtn");
        CMsgPacket enter = new CMsgPacket(eServerPrivate.MSG_SV2C_ACK_ENTER_ARENA);
        enter.PushU32(120); enter.PushU32(300); enter.PushU8(5); enter.PushU8(1);
        enter.PushU32(118); enter.PushU32(2101);
        PushMember(enter, 100, 12, "Orrin", 2600);
        Reply(enter);
        m_Scene.m_Player.Wait(0.2f);
        AthleticsWindow arena = AthleticsWindow.Instance;
        Assert.Equal("120", arena.plyaeRankLabel.text);
        Assert.Equal("5/10", arena.challengeLabel.text);
        Assert.Equal("[ffffff]Orrin", arena.AthleticsItemArray[0].playName.text);
        Assert.Equal("118", arena.AthleticsItemArray[0].rankingLabel.text);
        // the reward table lists ArenaReward.txt's tiers, and closes
        m_Scene.m_Player.Do("click UI_AthleticsWindow/_athObj/CheckButton");
        CheckItem[] tiers = Rows<CheckItem>(arena.CheckObj.transform, 4);
        Assert.Equal("101 - 999", tiers[3]._randNum.text);
        Assert.Equal("50", tiers[3]._scoreNum.text);
        m_Scene.m_Player.Do("click UI_AthleticsWindow/_athObj/CheckObj/CloseBtn");
        Assert.False(arena.CheckObj.activeSelf);

        m_Scene.m_Player.Do("click UI_AthleticsWindow/_athObj/AthleticsItemArray0/combatButton");
        Assert.True(arena.gameObject.activeSelf);

        CMsgPacket clear = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_ARENA_CLEARCD);
        clear.PushU16(1); clear.PushU8(1); clear.PushU32(990);
        Reply(clear);
        m_Scene.m_Player.Wait(0.2f);
        Assert.Equal(990u, Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        m_Scene.m_Player.Do("click UI_AthleticsWindow/_athObj/AthleticsItemArray0/combatButton");
        Assert.False(arena.gameObject.activeSelf);
        Assert.Equal(118u, arena.rankIndex);
        Assert.True(GameMain.Instance.loadData.activeSelf);

        // The start reply ends the wait (a scene missing from the table loads nothing).
        CMsgPacket start = new CMsgPacket(eServerPrivate.MSG_SV2C_ACK_START_BATTLE);
        start.PushU16(0); start.PushU32(180);
        PushMember(start, 200, 1, "Ariel", 1200);
        start.PushU16(0);
        Reply(start);
        m_Scene.m_Player.Wait(0.1f);
        Assert.False(GameMain.Instance.loadData.activeSelf);
        hub.gameObject.SetActive(false);
        Single<GameConfig>.Instance.m_CAbattoirInfoData.LevelLock = 1;
        if (icons != null) Object.DestroyImmediate(icons);
    }

    // The abattoir asks for its rank list when it opens; the stand-in's reply's rows fill the list and its
    // own place and score; a match outside the opening hours is refused.
    [Fact]
    public void AbattoirRankListFromReplyAndMatchRefusedWhenClosed()
    {
        GameObject icons = IconManager();
        CAbattoirInfoData info = Single<GameConfig>.Instance.m_CAbattoirInfoData;
        info.LevelLock = 1;
        info.StartTime = 0;
        info.EndTime = 0;
        Single<CAccountData>.Instance.m_ucLevel = 1;
        foreach (ushort usHeroID in new ushort[] { 100, 200 })
        {
            // The rows' pictures come from the hero table (Hero.txt).
            Single<GameConfig>.Instance.m_HeroInfoDic.TryAdd(usHeroID, new CHeroInfo { usHeroID = usHeroID, PictureName = "head_100" });
        }
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Athletics;
        m_Scene.m_Player.Wait(0.1f);
        AthWindow hub = AthWindow.Instance;
        hub.gameObject.SetActive(true);
        hub.SetBtnType(true);
        hub._athObj.gameObject.SetActive(false);
        hub._pvpObj.gameObject.SetActive(false);
        m_Scene.m_Player.Do("click UI_AthleticsWindow/_pvpBtn");
        m_Scene.m_Player.Wait(0.5f);

        AbattoirWindow window = AbattoirWindow.Instance;
        AbattoirItem[] rows = window._grid.GetComponentsInChildren<AbattoirItem>(true);
        Assert.Equal(3, rows.Length);
        Assert.Equal("Selene", rows[1]._name.text);
        Assert.Equal("2", rows[1]._rank.text);
        Assert.Equal("3", window._myRankLabel.text);
        Assert.Equal("40", window._myScore.text);

        m_Scene.m_Player.Do("click UI_AthleticsWindow/_pvpObj/_statrFightBtn");
        Assert.False(window._findPlayer.activeSelf);
        window.gameObject.SetActive(false);
        hub.gameObject.SetActive(false);
        if (icons != null) Object.DestroyImmediate(icons);
    }

    // The limited lottery fills its score ranking (ranking extra 4) and its rank rewards and point
    // chests from the stand-in's replies (replies.txt); a chest with more points than the player has is refused.
    [Fact]
    public void LimitLotteryShowsRankingAndChestsAndRefusesChestWithoutPoints()
    {
        // logged in afresh: the stand-in's points are the role data's (a draw of another test adds to them)
        m_Scene.Home(true);
        GameObject icons = IconManager();
        Single<CAccountData>.Instance.m_LimitLotteryInfo = null;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_LimitLottery;
        m_Scene.m_Player.Wait(0.5f);
        LimitLotteryWindow window = LimitLotteryWindow.Instance;
        Assert.Equal(20u, Single<CAccountData>.Instance.m_uiLotteryPoint);
        Assert.Equal(100u, Single<CAccountData>.Instance.m_LimitLotteryInfo.uiOnePrice);
        Assert.Equal("Brutus", window.m_RankList[0].transform.Find("lb_Name").GetComponent<UILabel>().text);
        Assert.Equal("2-10", window.m_RankReward[1].GetComponent<LimitLotteryAwardItem>().m_lbRank.text);
        Assert.Equal(3, window.m_BoxList.Count);
        Assert.Equal("50", window.m_BoxList[0].transform.Find("lb_Score").GetComponent<UILabel>().text);

        UICamera.Click(window.m_BoxList[0]);
        m_Scene.m_Player.Wait(0.1f);
        // The message may wait behind a dialog that an earlier window left.
        UILabel[] shown = MessageWindow.Instance.GetComponentsInChildren<UILabel>(true);
        Assert.Contains(shown, label => label.text == Language.Get("20139"));
        m_Scene.m_Player.Do("click UI_LimitLotteryWindow/btn_Cloth");
        if (icons != null) Object.DestroyImmediate(icons);
    }

    // The god tree of a new role (level 0, ready) is harvested and planted: level, exp, the award
    // popup and the home button's red point follow the reply (as the stand-in's replies.txt
    // writes it); the free watering uses one of the free tries; the paid watering asks first and
    // pays, and the next price (2000) is refused with the role's 990 gems.
    [Fact]
    public void GodTreeHarvestsWatersAndRefusesPaidWateringWithoutGems()
    {
        GameObject icons = IconManager();
        CAccountData account = Single<CAccountData>.Instance;
        account.m_ucTreeLevel = 0;
        account.m_uiTreeExp = 0;
        foreach (eActionCountType type in new eActionCountType[] { eActionCountType.eACT_TreePlantTime, eActionCountType.eACT_TreeFreeTimes, eActionCountType.eACT_TreeFeeTimes })
        {
            account.SetTotalCountMap(type, 0);
        }
        account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = 1000;
        if (HomeWindow.Instance == null)
        {
            // The locality opens from the home screen, whose buttons it refreshes.
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
            m_Scene.m_Player.Wait(0.2f);
        }
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_dbqb");
        m_Scene.m_Player.Wait(0.1f);
        m_Scene.m_Player.Do("click UI_GodLocality/_leftBtn");
        m_Scene.m_Player.Wait(0.2f);
        GodTree tree = TacticWindow.Instance._godTree;
        Assert.Equal(Language.Get("20338") + "0", tree._treeLevel.text);
        GameObject redPoint = HomeWindow.Instance.GodLocalityButton.transform.Find("RedPoint(Clone)").gameObject;
        Assert.True(redPoint.activeSelf);

        m_Scene.m_Player.Do("click UI_GodLocality/_godTree/_treeBtn");
        CMsgPacket harvest = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_HARVEST_AND_PLANT_TREE);
        harvest.PushU8(1); harvest.PushU32(50); harvest.PushU32(1767229200);
        harvest.PushU8(1); harvest.PushU16(5101); harvest.PushU16(2);
        Reply(harvest);
        m_Scene.m_Player.Wait(1.2f);
        Assert.Equal(1, account.m_ucTreeLevel);
        // The home's god tree timer runs again until the next harvest.
        Assert.False(redPoint.activeSelf);
        Assert.Equal("50/150", tree._barLabel.text);
        Assert.True(TacticWindow.Instance._awardForRobBox.gameObject.activeSelf);
        Assert.Equal(2, GodTreeDataManage.Instance._awardItemDic[5101]);
        m_Scene.m_Player.Do("click UI_GodLocality/_awardForRobBox/_closeBtn");

        m_Scene.m_Player.Do("click UI_GodLocality/_godTree/_growBtn");
        CMsgPacket free = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_REDUCE_HARVEST_TIME_FREE);
        free.PushU32(1767227400); free.PushU32(1); free.PushU32(1767225600);
        Reply(free);
        m_Scene.m_Player.Wait(0.2f);
        Assert.Equal(1u, account.GetTotalCountMap(eActionCountType.eACT_TreeFreeTimes));
        Assert.Equal(Language.Get("20337") + "1/2", tree._restTimeLabel.text);

        m_Scene.m_Player.Do("click UI_GodLocality/_godTree/_diamGrowBtn");
        m_Scene.m_Player.Do("click UI_MessageWindow/OkButton");
        CMsgPacket fee = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_REDUCE_HARVEST_TIME_FEE);
        fee.PushU16(1); fee.PushU8(1); fee.PushU32(990);
        fee.PushU32(1767226500); fee.PushU32(1);
        Reply(fee);
        m_Scene.m_Player.Wait(0.2f);
        Assert.Equal(990u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.Equal(Language.Get("20340") + "2000", tree._priceLabel.text);

        m_Scene.m_Player.Do("click UI_GodLocality/_godTree/_diamGrowBtn");
        m_Scene.m_Player.Wait(0.1f);
        UILabel[] shown = MessageWindow.Instance.GetComponentsInChildren<UILabel>();
        Assert.Contains(shown, label => label.text == Language.Get("20342"));
        Assert.Equal(1u, account.GetTotalCountMap(eActionCountType.eACT_TreeFeeTimes));
        m_Scene.m_Player.Do("click UI_GodLocality/_godTree/_closeBtn");
        m_Scene.m_Player.Do("click UI_GodLocality/_closeBtn");
        if (icons != null) Object.DestroyImmediate(icons);
    }

    // The god locality's rule button opens its rules box with the rules' text and hides the window's effects; its close
    // button hides the box and shows the effects again.
    [Fact]
    public void GodLocalityRulesOpenAndClose()
    {
        m_Scene.Home();
        GameObject icons = IconManager();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_dbqb");
        m_Scene.m_Player.Wait(0.1f);
        m_Scene.m_Player.Do("click UI_GodLocality/_ruleBtn");
        TacticWindow window = TacticWindow.Instance;
        Assert.True(window._ruleBox.gameObject.activeSelf);
        Assert.StartsWith("Harvest the god tree", window._ruleBox._tipsLabel.text);
        Assert.False(window._effectObj[0].activeSelf);
        m_Scene.m_Player.Do("click UI_GodLocality/_ruleBox/_closeBtn");
        Assert.False(window._ruleBox.gameObject.activeSelf);
        Assert.True(window._effectObj[0].activeSelf);
        m_Scene.m_Player.Do("click UI_GodLocality/_closeBtn");
        if (icons != null) Object.DestroyImmediate(icons);
    }

    // A draw pays its gems, gives its item and points and shows them in the award panel; the
    // point chest those points reach opens its award window, whose claim marks the chest opened,
    // and a second click is refused.
    [Fact]
    public void LimitLotteryDrawGivesPointsAndTheirChestIsClaimedOnce()
    {
        GameObject icons = IconManager();
        CAccountData account = Single<CAccountData>.Instance;
        account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = 1000;
        account.SetTotalCountMap(eActionCountType.eACT_TimedLotteryChest, 0);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_LimitLottery;
        m_Scene.m_Player.Wait(0.1f);
        CMsgPacket info = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_TIMED_LOTTERY_INFO);
        info.PushU16(1); info.PushU32(1767225600); info.PushU8(7); info.PushU16(0); info.PushU32(100); info.PushU32(900);
        info.PushU8(1); info.PushU8(2); info.PushFloat(1f); info.PushU16(0);
        info.PushU8(0);
        info.PushU8(1);
        info.PushU8(1); info.PushU32(50); info.PushU32(0); info.PushU32(0); info.PushU16(1); info.PushU16(5201); info.PushU16(3);
        info.PushU32(20);
        info.PushU16(0);
        Reply(info);
        m_Scene.m_Player.Wait(0.2f);

        m_Scene.m_Player.Do("click UI_LimitLotteryWindow/UIStretchX/Middle/btn_One");
        CMsgPacket draw = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_TIMED_LOTTERY_BOX);
        draw.PushU8(1); draw.PushU16(5201); draw.PushU16(1);
        draw.PushU32(1767312000); draw.PushU32(900); draw.PushU32(60); draw.PushU8(0);
        Reply(draw);
        m_Scene.m_Player.Wait(1.5f);
        LimitLotteryWindow window = LimitLotteryWindow.Instance;
        Assert.Equal(900u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.Equal(60u, account.m_uiLotteryPoint);
        Assert.Equal("Egg Shard", window.m_panelAward.GetComponentInChildren<LimitLotteryGetAwardItem>().m_Icon.AwardIconNameLabel.text);

        m_Scene.m_Player.Do("click UI_LimitLotteryWindow/Panel_Award/Stretch/Btn/btn_Close");
        UICamera.Click(window.m_BoxList[0]);
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal("Egg Shard", TaskAwardWindow.Instance.TaskAwardItemArray[0].AwardIconNameLabel.text);
        m_Scene.m_Player.Do("click UI_TaskAwardWindow/BottomCloseButton");
        CMsgPacket chest = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_TIMED_LOTTERY_POINTCHEST);
        chest.PushU32(1); chest.PushU16(0);
        chest.PushU8(1); chest.PushU16(5201); chest.PushU16(3);
        Reply(chest);
        m_Scene.m_Player.Wait(0.2f);
        Assert.Equal(1u, account.GetTotalCountMap(eActionCountType.eACT_TimedLotteryChest));
        Assert.False(TaskAwardWindow.Instance.gameObject.activeSelf);

        UICamera.Click(window.m_BoxList[0]);
        m_Scene.m_Player.Wait(0.1f);
        // The message waits behind the draw's points message.
        UILabel[] shown = MessageWindow.Instance.GetComponentsInChildren<UILabel>(true);
        Assert.Contains(shown, label => label.text == Language.Get("20138"));
        m_Scene.m_Player.Do("click UI_LimitLotteryWindow/btn_Cloth");
        if (icons != null) Object.DestroyImmediate(icons);
    }

    // Waits (up to 5 s) until the rows of a list are there.
    T[] Rows<T>(Component list, int count) where T : Component
    {
        for (int i = 0; i < 250 && list.GetComponentsInChildren<T>().Length < count; i++)
        {
            m_Scene.m_Player.Wait(0.02f);
        }
        return list.GetComponentsInChildren<T>();
    }

    // The artifact's energy button is refused with no artifact in use; with one it opens the plunder
    // level of the locality (OpenRobItem), whose plunders left come from ArtifactLooting.txt; its
    // refresh asks for opponents after the shuffle, and the stand-in's enter reply fills the rows
    // (a win's power times the table's energy ratio, at least 1).
    [Fact]
    public void PlunderLevelFromArtifactListsOpponentsAndRefusesWithoutArtifact()
    {
        m_Scene.Home();
        GameObject icons = IconManager();
        CAccountData account = Single<CAccountData>.Instance;
        ushort usArtifactID = account.m_ArtifactId;
        account.m_ArtifactId = 0;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Artifact;
        m_Scene.m_Player.Wait(0.1f);
        // The button is on the panel of an awoken artifact; its handler is the one the tap runs.
        GameObject energy = m_Scene.m_Player.Find("UI_ArtifactWindow/UIStretchX/Root_Activate/btn_GetEnergy");
        UIEventListener.Get(energy).onClick(energy);
        m_Scene.m_Player.Wait(0.1f);
        Assert.True(GameScene.Popped(Language.Get("10888")));
        Assert.False(account.FromGodWeapon);

        account.m_ArtifactId = 4001;
        UIEventListener.Get(energy).onClick(energy);
        m_Scene.m_Player.Wait(0.1f);
        FightLevel level = TacticWindow.Instance._fightLevel.GetComponent<FightLevel>();
        Assert.True(level.gameObject.activeInHierarchy);
        Assert.EndsWith("/5", level._vipPlunderLabel.text);
        m_Scene.m_Player.Do("click UI_GodLocality/_fightLevel/_refurbishBtn");
        FightLevelItem[] rows = Rows<FightLevelItem>(level._itemListRoot, 2);
        Assert.Equal(2, rows.Length);
        Assert.Equal("Garrick", rows[0]._name.text);
        Assert.Equal("5", rows[0]._powerLabel.text);
        Assert.Equal("1", rows[1]._powerLabel.text);
        Assert.Equal(2202u, PlunderDataManage.Instance.m_RobbedDic[1].uiCharID);

        m_Scene.m_Player.Do("click UI_GodLocality/_fightLevel/_closeBtn");
        Assert.False(TacticWindow.Instance.gameObject.activeSelf);
        // Back in the city from a plunder fight, the locality opens on the same level again.
        PlunderDataManage.Instance.OpenRobPlane(true, false);
        m_Scene.m_Player.Wait(0.1f);
        Assert.True(level.gameObject.activeInHierarchy);
        Assert.Equal(1, PlunderDataManage.Instance._levelID);
        m_Scene.m_Player.Do("click UI_GodLocality/_fightLevel/_closeBtn");
        ArtifactWindow.Instance.gameObject.SetActive(false);
        account.FromGodWeapon = false;
        account.m_ArtifactId = usArtifactID;
        if (icons != null) Object.DestroyImmediate(icons);
    }

    // The locality's plunder map opens its reports box: the stand-in's reports show last first, the
    // robbery with its revenge, the defence with its reward, whose claim pays the report's 15 gems (on the role data's 1000).
    [Fact]
    public void PlunderReportsShowRevengeAndPayDefenceReward()
    {
        m_Scene.Home(true);
        GameObject icons = IconManager();
        m_Scene.Do("click UI_Home/ButtonRoot/icon_dbqb");
        m_Scene.Do("click UI_GodLocality/_rightBtn");
        m_Scene.Do("click UI_GodLocality/_fight/_figtTaskBtn");
        FightTaskItem[] rows = Rows<FightTaskItem>(TacticWindow.Instance._fightTaskBox._grid, 3);
        Assert.Equal(3, rows.Length);
        Assert.Equal("Brutus", rows[2]._name.text);
        Assert.Equal(Language.Get("2241"), rows[2]._titleLabel.text);
        Assert.False(rows[2]._fightTaskAwardBtn.activeSelf);
        Assert.Equal("Garrick", rows[1]._name.text);
        Assert.True(rows[1]._revengeBtn.activeSelf);

        UICamera.Click(rows[0]._fightTaskAwardBtn);
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal(1015u, Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        m_Scene.Do("click UI_GodLocality/_fightTaskBox/_closeBtn");
        m_Scene.Do("click UI_GodLocality/_fight/_closeBtn");
        m_Scene.Do("click UI_GodLocality/_closeBtn");
        if (icons != null) Object.DestroyImmediate(icons);
    }

    // The artifact window's plunder rank fills the glory board (extra 7) and the shame board (extra 8)
    // from their replies; its reports page shows the attacks, then the defences.
    [Fact]
    public void ArtifactPlunderRankBoardsAndReportPages()
    {
        m_Scene.Home();
        GameObject icons = IconManager();
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Artifact;
        m_Scene.m_Player.Wait(0.1f);
        RobRankWindow rank = ArtifactWindow.Instance.m_rank;
        m_Scene.Do("click UI_ArtifactWindow/UIStretchX/btn_Rank");
        RobRankItem[] ranks = Rows<RobRankItem>(rank.Grid, 3);
        Assert.Equal(3, ranks.Length);
        Assert.Equal("Garrick", ranks[0].NameLabel.text);
        Assert.Equal("paihang_1", ranks[0].RankUI.spriteName);
        Assert.Equal("300", ranks[1].PowerLabel.text);
        m_Scene.Do("click UI_ArtifactWindow/Rank/RevengeRankBtn");
        m_Scene.m_Player.Wait(0.5f);
        ranks = rank.Grid.GetComponentsInChildren<RobRankItem>();
        Assert.Equal(2, ranks.Length);
        Assert.Equal("Ysolde", ranks[0].NameLabel.text);
        Assert.Equal(Language.Get(10987), rank.PowerLabel.text);
        m_Scene.Do("click UI_ArtifactWindow/Rank/CloseBtn");

        RobInfoWindow reports = ArtifactWindow.Instance.m_fightTaskBox;
        m_Scene.Do("click UI_ArtifactWindow/UIStretchX/btn_RobInfo");
        Assert.Equal(3, Rows<RobInfoItem>(reports._grid, 3).Length);
        m_Scene.Do("click UI_ArtifactWindow/UI_FightingReport/_defBtn");
        m_Scene.m_Player.Wait(0.3f);
        RobInfoItem[] items = reports._grid.GetComponentsInChildren<RobInfoItem>();
        Assert.Equal(2, items.Length);
        Assert.Equal("Garrick", items[0]._playerNameLabel[1].text);
        Assert.Equal(Language.Get(10951), items[0]._resultLabel[0].text);
        m_Scene.Do("click UI_ArtifactWindow/UI_FightingReport/_closeBtn");
        ArtifactWindow.Instance.gameObject.SetActive(false);
        if (icons != null) Object.DestroyImmediate(icons);
    }

    // A plunder level's fight button asks for the fight (extra 0: a plunder, the opponent's character
    // id) and marks it a plunder; the start reply is read as the arena's (this test's reply names a
    // scene missing from the table, which loads nothing).
    [Fact]
    public void PlunderFightSendsItsRequestAndReadsTheStartReply()
    {
        m_Scene.Home();
        GameObject icons = IconManager();
        using TestServer server = new TestServer();
        server.Connect();
        PlunderDataManage.Instance.OpenRobItem(1, 0);
        m_Scene.m_Player.Wait(0.1f);
        CMsgPacket enter = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_ENTER_ROB);
        enter.PushU16(1);
        enter.PushU32(2301); enter.PushU16(100); enter.PushU8(9); enter.PushUtf8String("Odo"); enter.PushU32(800); enter.PushU32(10);
        Reply(enter);
        FightLevelItem row = Rows<FightLevelItem>(TacticWindow.Instance._fightLevel.GetComponent<FightLevel>()._itemListRoot, 1)[0];
        Assert.Equal("Odo", row._name.text);

        UICamera.Click(row._fightBtn);
        CMsg request = server.Read(m_Scene.m_Player);
        Assert.Equal((ushort)eServerPrivate.MSG_CBMR_REQ_START_ROB_BATTLE, request.GetMsgType());
        Assert.Equal(0, request.GetMsgExtra());
        Assert.Equal(2301u, request.PopU32());
        Assert.Equal(eRobFightType.eRob_Fight, Single<CSceneManager>.Instance.robFightType);
        Assert.True(GameMain.Instance.loadData.activeSelf);

        CMsgPacket start = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_START_ROB_BATTLE);
        start.PushU16(14999); start.PushU32(180);
        PushMember(start, 200, 1, "Ariel", 1200);
        start.PushU16(1); start.PushU32(2301);
        PushMember(start, 100, 9, "Odo", 800);
        Reply(start);
        m_Scene.m_Player.Wait(0.1f);
        Assert.False(GameMain.Instance.loadData.activeSelf);
        TacticWindow.Instance.gameObject.SetActive(false);
        if (icons != null) Object.DestroyImmediate(icons);
    }

    // The arena fight's end: a win keeps the better place and counts the points won; a loss opens the lose window; each takes
    // one of the challenges left that the stand-in keeps for the role (5 in its role data).
    [Fact]
    public void ArenaResultWinKeepsBestPlaceAndLossOpensLoseWindow()
    {
        m_Scene.Home();
        CAccountData account = Single<CAccountData>.Instance;
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_ArenaRank] = 0;
        GameScene.Kept("(u8:arena.left=5)");
        Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_ARENA_RESULT:1"));
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal(eUIState.eUI_AthleticsWin, Single<CUIManager>.Instance.UIState);
        Assert.Equal(4, account.m_btArenaPlayCount);
        Assert.Equal(120u, account.m_TotalCountMap[(ushort)eActionCountType.eACT_ArenaRank]);
        Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_ARENA_RESULT:0"));
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal(eUIState.eUI_AthleticsLose, Single<CUIManager>.Instance.UIState);
        Assert.Equal(3, account.m_btArenaPlayCount);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
    }

    // The arena fought by a role with no artifact in use (a new role, the arena first): the start answer's own info is the role's
    // (no artifact), so the models counted from the account (CSceneManager.LoadResource.cs) and loaded from the info (CFighter.cs) meet and
    // the fight loads; Tobin falls to the fireball and the stand-in's result opens the win window with one challenge less.
    [Fact]
    public void ArenaFightOfARoleWithNoArtifactEndsWithItsWinWindow()
    {
        m_Scene.Home(true);
        CAccountData account = Single<CAccountData>.Instance;
        Assert.Equal(0, account.m_ArtifactId);
        Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_START_BATTLE@121"));
        m_Scene.m_Player.Wait(3f);
        Assert.True(Single<CSceneManager>.Instance.IsComplate(), m_Scene.m_Player.Screen());
        m_Scene.Do("click UI_GameWindow/Skill1/SkillIcon1");
        m_Scene.m_Player.Wait(3f);
        Assert.Equal(eUIState.eUI_AthleticsWin, Single<CUIManager>.Instance.UIState);
        Assert.Equal(4, account.m_btArenaPlayCount);
        m_Scene.Do("click UI_WinWindow/ButtonNextObj");
        m_Scene.m_Player.Wait(4f);
        Assert.True(HomeWindow.Instance != null, m_Scene.m_Player.Screen());
    }

    // The plunder map's level shows the plunders left of ArtifactLooting.txt's 5 (none below 0) and opens its level, where an
    // opponent's look answer opens the attack box with his name, power and the award (the artifact in use); the rob fight's
    // result counts the plunder, on the map and on the level, and opens the win window; a second plunder's result counts two
    // (the stand-in keeps the day's plunders since the role data) and adds the artifact energy again.
    [Fact]
    public void PlunderMapLevelOpensEnemyBoxAndRobResultCountsThePlunder()
    {
        m_Scene.Home();
        GameObject icons = IconManager();
        CAccountData account = Single<CAccountData>.Instance;
        FightChapterData data = Single<GameConfig>.Instance.GetArtifactLootingData(1, 1);
        account.m_RobCountMap.Clear();
        GameScene.Kept("(u16:plunders=0)");
        account.m_RobCountMap[1] = 7;
        Assert.Equal(0, PlunderDataManage.Instance.GetRobCount(data, false));
        account.m_RobCountMap[1] = 2;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_GodLocality;
        m_Scene.m_Player.Do("click UI_GodLocality/_rightBtn");
        GodFightItem item = TacticWindow.Instance._fight.GetComponentInChildren<GodFightItem>();
        Assert.Equal("Lv.1", item._name.text);
        Assert.EndsWith("3/5", item._tips.text);
        UICamera.Click(item._icon.gameObject);
        Assert.True(TacticWindow.Instance._fightLevel.activeInHierarchy);
        Reply(GrowthTests.ReplyOf("MSG_CBMR_REQ_ENTER_ROB"));
        ushort usArtifactID = account.m_ArtifactId;
        account.m_ArtifactId = 4001;
        Reply(GrowthTests.ReplyOf("MSG_CBMR_REQ_CHECK_ROLEDATA"));
        m_Scene.m_Player.Wait(0.1f);
        EnemyBox box = TacticWindow.Instance._enemyBox;
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal(1, box._levelID);
        Assert.Equal(Language.Get("20145") + "Garrick", box._playerName.text);
        Assert.Equal(Language.Get("20146") + "3100", box._comat.text);
        Assert.Equal("item_4001", box._grid.GetComponentInChildren<FigtAwaitItem>()._icon.spriteName);
        account.m_ArtifactId = usArtifactID;

        Reply(GrowthTests.ReplyOf("MSG_CBMR_REQ_ROB_BATTLE_RESULT"));
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal(1, account.m_RobCountMap[1]);
        Assert.Equal(eUIState.eUI_TaskWin, Single<CUIManager>.Instance.UIState);
        TacticWindow.Instance._fightLevel.SetActive(false);
        PlunderDataManage.Instance.OpenRobPlane(true, false);
        Assert.EndsWith("4/5", TacticWindow.Instance._fightLevel.GetComponent<FightLevel>()._vipPlunderLabel.text);
        uint energy = account.m_ArtifactEnergy;
        Reply(GrowthTests.ReplyOf("MSG_CBMR_REQ_ROB_BATTLE_RESULT"));
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal(2, account.m_RobCountMap[1]);
        TacticWindow.Instance._fightLevel.SetActive(false);
        PlunderDataManage.Instance.OpenRobPlane(true, false);
        Assert.EndsWith("3/5", TacticWindow.Instance._fightLevel.GetComponent<FightLevel>()._vipPlunderLabel.text);
        Assert.Equal(energy + 5, account.m_ArtifactEnergy);
        account.m_RobCountMap.Clear();
        account.m_EctypeCountMap[14001] = 0;
        TacticWindow.Instance.gameObject.SetActive(false);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        if (icons != null) Object.DestroyImmediate(icons);
    }

    // The 1v1 match's room answer keeps the room id and loads the fight as PvP, with an artifact in use: the own info is the
    // role's (its artifact), so the fight's models load to the end; the battle server's result (a win) opens the win
    // window, counts the abattoir's fight and ends the PvP mode; back in the city the timed lottery's button shows again (the
    // bonus events of the login keep it open).
    [Fact]
    public void AbattoirRoomLoadsThePvpFightAndItsResultOpensTheWinWindow()
    {
        m_Scene.Home();
        CAccountData account = Single<CAccountData>.Instance;
        account.m_EctypeCountMap[15900] = 0;
        ushort usArtifactID = account.m_ArtifactId;
        account.m_ArtifactId = 4001;
        Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_BATTLE_1V1"));
        m_Scene.m_Player.Wait(3f);
        account.m_ArtifactId = usArtifactID;
        Assert.True(Single<CSceneManager>.Instance.IsComplate());
        Assert.Equal(7, GameGlobal.BattleRoomID);
        Assert.True(Single<CSceneManager>.Instance.IsPvP());
        Assert.True(GameGlobal.IsRealFighter);
        Reply(GrowthTests.ReplyOf("MSG_GBC_ACK_BATTLE_SKILL_1V1"));
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal(eUIState.eUI_AthleticsWin, Single<CUIManager>.Instance.UIState);
        Assert.Equal(1, account.m_EctypeCountMap[15900]);
        Assert.False(GameGlobal.IsRealFighter);
        m_Scene.Do("click UI_WinWindow/ButtonNextObj");
        m_Scene.m_Player.Wait(2f);
        Reply(GrowthTests.ReplyOf("MSG_GT2M_ENTER_CITY"));
        m_Scene.m_Player.Wait(1f);
        Assert.True(HomeWindow.Instance != null, m_Scene.m_Player.Screen());
        Assert.True(HomeWindow.Instance.LimitLotteryBtn.GetComponent<BtnItem>().m_show);
    }

    // The match after two wins in a row is lost (the stand-in's rule): the battle server's result names another account as
    // the winner, so the loss window opens with its PvP block, the streak that ended and the loss's base points; the streak
    // goes back to 0, the fight is counted and PvP ends; OK goes back to the city.
    [Fact]
    public void AbattoirMatchLostShowsTheEndedStreakAndResetsIt()
    {
        m_Scene.Home();
        CAccountData account = Single<CAccountData>.Instance;
        account.m_EctypeCountMap[15900] = 0;
        account.currentPvpWin = 2;
        Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_BATTLE_1V1"));
        m_Scene.m_Player.Wait(3f);
        Assert.True(Single<CSceneManager>.Instance.IsPvP());
        Reply(GrowthTests.ReplyOf("MSG_GBC_ACK_BATTLE_SKILL_1V1?pvp.streak=2"));
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal(eUIState.eUI_AthleticsLose, Single<CUIManager>.Instance.UIState);
        Assert.True(LoseWindow.Instance.pvpObject.activeSelf);
        Assert.Equal("Your streak of 2 wins has ended.", LoseWindow.Instance.pvpObject.transform.Find("WinEndLabel").GetComponent<UILabel>().text);
        Assert.Equal("Base points: 10", LoseWindow.Instance.pvpObject.transform.Find("BaseScorceLabel").GetComponent<UILabel>().text);
        Assert.Equal(0u, account.currentPvpWin);
        Assert.Equal(1, account.m_EctypeCountMap[15900]);
        Assert.False(GameGlobal.IsRealFighter);
        m_Scene.Do("click UI_LoseWindow/ButtonOk");
        m_Scene.m_Player.Wait(2f);
        Reply(GrowthTests.ReplyOf("MSG_GT2M_ENTER_CITY"));
        m_Scene.m_Player.Wait(1f);
        Assert.True(HomeWindow.Instance != null, m_Scene.m_Player.Screen());
    }

    // The arena's challenges used up (the enter answer's 0 left) show its buy button, which opens the buy window at
    // BuyCount.xml's price and the day's purchases; OK buys a challenge back, in the window and the account, for the gems of
    // the price; the second purchase costs the second price and a third is refused with the code's message.
    [Fact]
    public void ArenaChallengesUsedUpAreBoughtBackUntilTheDaysPurchasesRunOut()
    {
        m_Scene.Home(true);
        GameObject icons = IconManager();
        CAccountData account = Single<CAccountData>.Instance;
        account.m_BuyCountMap[(byte)eBuyCountType.eBCT_Arena] = 0;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Athletics;
        m_Scene.m_Player.Wait(0.1f);
        AthWindow.Instance.SetBtnType(true);
        m_Scene.Do("click UI_AthleticsWindow/_athBtn");
        m_Scene.m_Player.Wait(1f);
        GameScene.Kept("(u8:arena.left=0)");
        Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_ENTER_ARENA"));
        m_Scene.m_Player.Wait(0.2f);
        AthleticsWindow arena = AthleticsWindow.Instance;
        Assert.Equal("0/10", arena.challengeLabel.text);
        m_Scene.Do("click UI_AthleticsWindow/_athObj/addChallengeCountButton");
        Assert.Equal("Spend 50 gems to Buy?", TopupWindow.Instance.lblValue.text);
        Assert.Equal("Left today: 2/2", TopupWindow.Instance.lblCount.text);
        m_Scene.Do("click UI_TopupWindow/root/btnOk");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal("1/10", arena.challengeLabel.text);
        Assert.False(arena.addChallengeCountButton.activeSelf);
        Assert.Equal(950u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.Equal("Spend 100 gems to Buy?", TopupWindow.Instance.lblValue.text);
        m_Scene.Do("click UI_TopupWindow/root/btnOk");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal(2, account.m_btArenaPlayCount);
        Assert.Equal(850u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        m_Scene.Do("click UI_TopupWindow/root/btnOk");
        Assert.Equal("No purchases left today.", TopupWindow.Instance.lblHint.text);
        m_Scene.Do("click UI_TopupWindow/childRoot/btnChildCancel");
        AthWindow.Instance.gameObject.SetActive(false);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        if (icons != null) Object.DestroyImmediate(icons);
    }

    // The sky city's shared plays and the abattoir's matches used up show their buy buttons; a purchase gives a play back
    // in the window that counts it (OnBuyCounts: the sky city's stage panel, the abattoir's matches fought), whose buy
    // button hides, for the gems of BuyCount.xml's price.
    [Fact]
    public void SkyCityAndAbattoirPlaysUsedUpAreBoughtBack()
    {
        m_Scene.Home(true);
        GameObject icons = IconManager();
        CAccountData account = Single<CAccountData>.Instance;
        account.m_BuyCountMap[(byte)eBuyCountType.eBCT_SkyCity] = 0;
        account.m_BuyCountMap[(byte)eBuyCountType.eBCT_PvP] = 0;
        account.m_EctypeCountMap[15800] = 2;
        m_Scene.Do("click UI_Home/ButtonRoot/icon_tkzc");
        m_Scene.Do("click UI_SkyCityWindow/UIStretchX/Grid/EctypeItem(Clone)");
        UILabel count = m_Scene.m_Player.Find("UI_SkyCityWindow/CommonEctypeInfo/UIStretchX/MapInfo/lb_Count").GetComponent<UILabel>();
        Assert.Equal("[ef0000]0[9DFF00]/2", count.text);
        m_Scene.Do("click UI_SkyCityWindow/CommonEctypeInfo/UIStretchX/MapInfo/btn_Add");
        Assert.Equal("Left today: 2/2", TopupWindow.Instance.lblCount.text);
        m_Scene.Do("click UI_TopupWindow/root/btnOk");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal("[9DFF00]1[9DFF00]/2", count.text);
        Assert.False(m_Scene.m_Player.Find("UI_SkyCityWindow/CommonEctypeInfo/UIStretchX/MapInfo/btn_Add").activeSelf);
        Assert.Equal(980u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        m_Scene.Do("click UI_TopupWindow/root/btnCancel");
        m_Scene.Do("click UI_SkyCityWindow/btn_Close");

        account.m_EctypeCountMap[15900] = 10;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Athletics;
        m_Scene.m_Player.Wait(0.1f);
        AthWindow.Instance.SetBtnType(true);
        m_Scene.Do("click UI_AthleticsWindow/_pvpBtn");
        m_Scene.m_Player.Wait(0.5f);
        AbattoirWindow window = AbattoirWindow.Instance;
        Assert.Equal("0/10", window._fightCount.text);
        m_Scene.Do("click UI_AthleticsWindow/_pvpObj/_buyTimesBtn");
        Assert.Equal("Spend 20 gems for one more play?", TopupWindow.Instance.lblValue.text);
        m_Scene.Do("click UI_TopupWindow/root/btnOk");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal("1/10", window._fightCount.text);
        Assert.False(window._buyTimesBtn.activeSelf);
        Assert.Equal(960u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        m_Scene.Do("click UI_TopupWindow/root/btnCancel");
        window.gameObject.SetActive(false);
        AthWindow.Instance.gameObject.SetActive(false);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        if (icons != null) Object.DestroyImmediate(icons);
    }
}
