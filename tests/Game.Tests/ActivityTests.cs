using System;
using System.Collections.Generic;
using Xunit;

[Collection("scene")]
public class ActivityTests : IDisposable
{
    GameScene m_Scene;

    // The test's own game server: it takes the requests, so that the only replies are the ones the test hands on.
    TestServer m_Server;

    public ActivityTests(GameScene scene)
    {
        m_Scene = scene;
    }

    // The game closes its end first, as a logout does, so that the server's going away raises no disconnect notice.
    public void Dispose()
    {
        if (m_Server == null) return;
        MGUtility.CloseConnected();
        m_Server.Dispose();
    }

    // The scene's home screen (every table loaded as the run loads them) with the role of the role data, a level 1
    // Mage whose bonus states hold the tomorrow gift, connected to the test's server.
    void EnterHome()
    {
        if (HomeWindow.Instance == null) m_Scene.Home();
        m_Server = new TestServer();
        m_Server.Connect();
        CAccountData account = Single<CAccountData>.Instance;
        account.m_usRoleID = 200;
        account.m_ucLevel = 1;
        account.m_BonusDic[(uint)eRewardActivityType.eRAT_TomorrowGift] = 0;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        m_Scene.m_Player.Wait(0.2f);
    }

    // The client's request of this type has reached the server (the window's other requests are passed over).
    void Sent(eServerPrivate type)
    {
        CMsg msg = m_Server.Read(m_Scene.m_Player);
        while (msg != null && msg.GetMsgType() != (ushort)type) msg = m_Server.Read(m_Scene.m_Player);
        Assert.NotNull(msg);
    }

    // A reply as the network hands it on: the dispatcher reads it on the next frames.
    void Reply(CMsgPacket reply)
    {
        Single<CNetwork>.Instance.DebugLocalMessage(new CMsg(reply.m_Buffer, (int)reply.GetLength(), 0));
        m_Scene.m_Player.Wait(0.1f);
    }

    // The mail window asks for the list when it opens; the list reply fills it with the texts of
    // Mail.txt and the attachments, and the claim reply adds them to the account and takes the mail
    // out of the list and the window.
    [Fact]
    public void MailListShowsTemplatesAndClaimAddsAttachments()
    {
        Single<GameConfig>.Instance.m_MailData[1] = "Welcome, {0}!";
        EnterHome();
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_youjian");
        Assert.True(MailWindow.Instance.gameObject.activeInHierarchy);

        CMsgPacket list = new CMsgPacket(eServerPrivate.MSG_DMBC_ACK_EMAIL);
        list.PushU16(1);
        list.PushU32(501);
        list.PushU32(1767229200);
        list.PushUtf8String("1\tAriel");
        list.PushUtf8String("2\t1000\t50");
        list.PushU16(1);
        list.PushU8((byte)CAccountData.eCoinType.eCT_Gold);
        list.PushU32(1000);
        list.PushU16(0);
        Reply(list);
        Assert.Equal("Welcome, Ariel!", MailWindow.Instance.mailTitleLabel.text);
        Assert.Equal("Claim", MailWindow.Instance.getButtonLabel.text);
        Assert.Equal("1000", MailWindow.Instance.AwardArray[0].AwardItemCount.text);
        Assert.False(MailWindow.Instance.noDataObj.activeSelf);

        uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        m_Scene.m_Player.Do("click UI_MailWindow/MailInfoBar/getButton");
        Sent(eServerPrivate.MSG_CBMD_REQ_EMAIL_ITEM);
        CMsgPacket claim = new CMsgPacket(eServerPrivate.MSG_DMBC_ACK_EMAIL_ITEM);
        claim.PushU32(501);
        claim.PushU32(1000);
        claim.PushU32(0);
        claim.PushU16(0);
        Reply(claim);
        Assert.Equal(gold + 1000, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.Empty(Single<CUIManager>.Instance.mailData);
        Assert.Null(MailWindow.Instance.itemTable.transform.Find("501"));
        Assert.True(MailWindow.Instance.noDataObj.activeSelf);
    }

    // The states of the bonus events as the enter-city reply brings them: the given ones open, the others closed; the
    // tomorrow gift keeps its state of the role data. The online gift's tiers come with them, as the server sends them.
    void OpenEvents(params eRewardActivityType[] open)
    {
        Dictionary<uint, uint> states = new Dictionary<uint, uint>();
        for (uint i = 0; i < (uint)eRewardActivityType.eRAT_Max; i++) if (i != (uint)eRewardActivityType.eRAT_TomorrowGift) states[i] = uint.MaxValue;
        foreach (eRewardActivityType type in open) states[(uint)type] = 0;
        CMsgPacket reply = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_ALL_BONUSEVENT_INFO);
        reply.PushDic(states);
        Reply(reply);
        // With them the online gift's tiers: 300 gold at once, and one after 100 hours online.
        CMsgPacket tiers = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_ONLINE_GIFT_INFO);
        tiers.PushU16(2);
        foreach (uint seconds in new uint[] { 0, 360000 })
        {
            tiers.PushU8((byte)(seconds == 0 ? 0 : 1));
            tiers.PushU32(seconds);
            tiers.PushU32(300);
            tiers.PushU32(0);
            tiers.PushU16(0);
        }
        Reply(tiers);
        // And the VIP welfare's weekly packs (its tab opens only with one not bought): VIP 0's for 50 gems, VIP 3's for 300.
        CMsgPacket packs = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_VIPBAG_INFO);
        packs.PushU16(2);
        foreach (byte vip in new byte[] { 0, 3 })
        {
            packs.PushU8(vip);
            packs.PushU16((ushort)(vip + 1));
            packs.PushUtf8String("VIP " + vip + " weekly pack");
            packs.PushU32(vip == 0 ? 50u : 300u);
            packs.PushU16((ushort)eUIState.eUI_Topup);
            packs.PushU32(1767225600);
            packs.PushU8(1);
            packs.PushU32(0);
            packs.PushU32(0);
            packs.PushDic(new Dictionary<ushort, ushort> { { 121, 3 } });
        }
        Reply(packs);
    }

    // The events the hub tests open, so that whichever test makes the hub first makes all their tabs.
    static readonly eRewardActivityType[] Hub = { eRewardActivityType.eBET_CRLevelGift, eRewardActivityType.eBET_Sign,
        eRewardActivityType.eRAT_OnlineGift, eRewardActivityType.eRAT_EveryTopup, eRewardActivityType.eRAT_EveryUse,
        eRewardActivityType.eRAT_LimitPurchase, eRewardActivityType.eBET_BattleValueBonus, eRewardActivityType.eBET_HeartBonus,
        eRewardActivityType.eBET_WitchTest, eRewardActivityType.eBET_MonthCardLottery, eRewardActivityType.eBET_Bless,
        eRewardActivityType.eBET_VipWelfare, eRewardActivityType.eBET_RMBGift, eRewardActivityType.eBET_TimedRate,
        eRewardActivityType.eRAT_SevenDaySign, eRewardActivityType.eRAT_TimedSign, eRewardActivityType.eBET_TodayRecharge,
        eRewardActivityType.eRAT_Physical };

    // The hub as the user opens it from home, after its back button if it is still open.
    void OpenHub()
    {
        if (RewardActivityWindow.Instance != null) m_Scene.m_Player.Do("click UI_RewardActivity/btnBack");
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_kfhd");
    }

    // The hub makes a tab for each open event and opens the first one's panel, which asks for its rows; the level
    // event's rows show the goals against the role's level, and claiming a reached goal adds its reward and marks
    // the row taken.
    [Fact]
    public void HubOpensLevelEventAndClaimMarksRowTaken()
    {
        EnterHome();
        OpenEvents(Hub);
        OpenHub();
        Assert.Equal("Level Gift", RewardActivityWindow.Instance.lblTital.text);
        Assert.Equal(19, RewardActivityWindow.Instance.m_BtnDic.Count);

        CMsgPacket rows = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_7DAY_LEVEL_EVENT);
        rows.PushU16(2);
        foreach (uint level in new uint[] { 1, 5 })
        {
            rows.PushU16((ushort)level);
            rows.PushU8(1);
            rows.PushU16((ushort)eTaskCompleteType.eCT_LevelUP);
            rows.PushU32(level);
            rows.PushU32(0);
            rows.PushU16((ushort)eUIState.eUI_Task);
            rows.PushUtf8String("Reach level " + level);
            rows.PushUtf8String("Level up");
            rows.PushU32(0);
            rows.PushU8(7);
            rows.PushU32(500);
            rows.PushU32(0);
            rows.PushU16(0);
        }
        Reply(rows);
        string grid = "UI_RewardActivity/Mainwidget/right/rightRoot/levelRoot(Clone)/Scroll View/UIStretch/Grid/";
        Assert.Equal("Claim", m_Scene.m_Player.Find(grid + "1/Btn_GoTo/lb_State").GetComponent<UILabel>().text);
        Assert.Equal("1/5", m_Scene.m_Player.Find(grid + "5/Btn_GoTo/lb_Process").GetComponent<UILabel>().text);

        uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        m_Scene.m_Player.Do("click " + grid + "1/Btn_GoTo");
        Sent(eServerPrivate.MSG_CBM_REQ_7DAY_LEVEL_BONUS);
        CMsgPacket claim = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_7DAY_LEVEL_BONUS);
        claim.PushU16(1);
        claim.PushU32(500);
        claim.PushU32(0);
        claim.PushU16(0);
        claim.PushU32(2);
        Reply(claim);
        Assert.Equal(gold + 500, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.True(m_Scene.m_Player.Find(grid + "91/sp_AlreadyGet").activeSelf);
    }

    // The power event tab (ActivitiesOrder's eighth) shows its goals against the role's power: a reached one is claimed,
    // the reply adds its reward and marks it taken; one not reached offers its "go".
    [Fact]
    public void PowerEventClaimsReachedPower()
    {
        EnterHome();
        CAccountData.Instance.m_uiBattleValue = 1200;
        Single<RewardActivityAll>.Instance.FightabilityDic.Clear();
        OpenEvents(Hub);
        OpenHub();
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/8");
        Assert.Equal("Power Rewards", RewardActivityWindow.Instance.lblTital.text);
        Sent(eServerPrivate.MSG_CBM_REQ_BATTLEVALUE_EVENT);
        CMsgPacket rows = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_BATTLEVALUE_EVENT);
        rows.PushU16(2);
        foreach (uint power in new uint[] { 1000, 5000 })
        {
            rows.PushU16((ushort)(power / 1000));
            rows.PushU8(1);
            rows.PushU16((ushort)eTaskCompleteType.eCT_BattleValue);
            rows.PushU32(power);
            rows.PushU32(0);
            rows.PushU16((ushort)eUIState.eUI_Role);
            rows.PushUtf8String("Reach " + power + " power");
            rows.PushUtf8String("Raise your power");
            rows.PushU32(0);
            rows.PushU8(7);
            rows.PushU32(800);
            rows.PushU32(0);
            rows.PushU16(0);
        }
        Reply(rows);
        string grid = "UI_RewardActivity/Mainwidget/right/rightRoot/Fightability(Clone)/Scroll View/UIStretch/Grid/";
        Assert.Equal("Claim", m_Scene.m_Player.Find(grid + "1/Btn_GoTo/lb_State").GetComponent<UILabel>().text);
        Assert.Equal("1200/5000", m_Scene.m_Player.Find(grid + "5/Btn_GoTo/lb_Process").GetComponent<UILabel>().text);
        Assert.Equal("Go", m_Scene.m_Player.Find(grid + "5/Btn_GoTo/lb_State").GetComponent<UILabel>().text);

        uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        m_Scene.m_Player.Do("click " + grid + "1/Btn_GoTo");
        Sent(eServerPrivate.MSG_CBM_REQ_BATTLEVALUE_BONUS);
        CMsgPacket claim = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_BATTLEVALUE_BONUS);
        claim.PushU16(1);
        claim.PushU32(800);
        claim.PushU32(0);
        claim.PushU16(0);
        claim.PushU32(2);
        Reply(claim);
        Assert.Equal(gold + 800, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.True(m_Scene.m_Player.Find(grid + "91/sp_AlreadyGet").activeSelf);

        m_Scene.m_Player.Do("click " + grid + "5/Btn_GoTo");
        Assert.True(RoleWindow.Instance.gameObject.activeInHierarchy);
        m_Scene.m_Player.Do("click UI_RoleWindow/close");
    }

    // The stamina gift at lunch (the role data's time read at 13:00): the home's meal button opens the hub on its panel,
    // the lunch's claim sends its request, and the reply's stamina and taken meal show; the same stamina again (a meal
    // already taken) is refused, and the reply's state is not read.
    [Fact]
    public void StaminaGiftClaimsLunchThenRefusesItTaken()
    {
        EnterHome();
        CAccountData account = CAccountData.Instance;
        DateTime login = account.LoginDateTime;
        float loginTime = account.m_LoginTime;
        try
        {
            account.LoginDateTime = login.Date.AddHours(13);
            account.m_LoginTime = UnityEngine.Time.realtimeSinceStartup;
            account.m_usActivityValue = 60;
            OpenEvents(Hub);
            if (RewardActivityWindow.Instance != null) m_Scene.m_Player.Do("click UI_RewardActivity/btnBack");
            HomeWindow.Instance.NutritionBtn.SetActive(true);
            m_Scene.m_Player.Do("click UI_Home/NutritionBtn");
            string meal = "UI_RewardActivity/Mainwidget/right/rightRoot/physicalRoot(Clone)/physicalItemArray0/";
            m_Scene.m_Player.Do("click " + meal + "btnGet");
            Sent(eServerPrivate.MSG_CBM_REQ_ACTIVITY_EVENT_BONUS);
            foreach (uint state in new uint[] { 1, 3 })
            {
                CMsgPacket bonus = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_ACTIVITY_EVENT_BONUS);
                bonus.PushU16(120);
                bonus.PushU32(state);
                Reply(bonus);
            }
            Assert.Equal(120, account.m_usActivityValue);
            Assert.Equal(1u, account.m_BonusDic[(uint)eRewardActivityType.eRAT_Physical]);
            Assert.True(m_Scene.m_Player.Find(meal + "sptFinish").activeSelf);
            Assert.False(m_Scene.m_Player.Find(meal + "btnGet").activeSelf);
        }
        finally
        {
            account.LoginDateTime = login;
            account.m_LoginTime = loginTime;
        }
    }

    // The month card wheel tab puts the rewards of its reply round the wheel; with a month card running the day's draw
    // is sent, the wheel spins to the item of the reply and puts it in the bag when it stops, and a second draw the same
    // day is refused with the code's message.
    [Fact]
    public void MonthCardWheelDrawsOnceADay()
    {
        EnterHome();
        CAccountData account = CAccountData.Instance;
        DateTime card = account.m_MonthlyTime;
        account.m_MonthlyTime = GameGlobal.Now.AddDays(10);
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_DailyMonthCardLottery] = 0;
        Single<RewardActivityAll>.Instance.MonthCardDic.Clear();
        OpenEvents(Hub);
        OpenHub();
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/11");
        Sent(eServerPrivate.MSG_CBM_REQ_MONTHCARD_LOTTERY_INFO);
        CMsgPacket wheel = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_MONTHCARD_LOTTERY_INFO);
        wheel.PushU16(1);
        wheel.PushU8(1);
        wheel.PushU16((ushort)eTaskCompleteType.eCT_MonthlyCard);
        wheel.PushU32(0);
        wheel.PushU32(0);
        wheel.PushU16((ushort)eUIState.eUI_Topup);
        wheel.PushUtf8String("Draw once a day");
        wheel.PushUtf8String("Month card wheel");
        wheel.PushU32(0);
        wheel.PushU8(30);
        wheel.PushU32(0);
        wheel.PushU32(0);
        wheel.PushDic(new Dictionary<ushort, ushort> { { 121, 1 }, { 122, 1 }, { 123, 1 }, { 101, 1 } });
        Reply(wheel);
        string panel = "UI_RewardActivity/Mainwidget/right/rightRoot/MonthCardRoot(Clone)/StretchX/";
        Assert.Equal("Draw once a day", m_Scene.m_Player.Find(panel + "lb_Des").GetComponent<UILabel>().text);
        Assert.Equal("Draws left: 1", m_Scene.m_Player.Find(panel + "lb_Count").GetComponent<UILabel>().text);
        Assert.Equal(4, m_Scene.m_Player.Find(panel + "Texture/itemRoot").transform.childCount);

        ushort potions = account.GetItemCount(122);
        m_Scene.m_Player.Do("click " + panel + "btn_GoTo");
        Sent(eServerPrivate.MSG_CBM_REQ_MONTHCARD_LOTTERY_BONUS);
        CMsgPacket draw = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_MONTHCARD_LOTTERY_BONUS);
        draw.PushU16(122);
        draw.PushU16(1);
        draw.PushU32(2);
        draw.PushU32(1);
        Reply(draw);
        Assert.False(RewardActivityWindow.Instance.m_bCanClick);
        m_Scene.m_Player.Wait(4f);
        Assert.True(RewardActivityWindow.Instance.m_bCanClick);
        Assert.Equal(potions + 1, account.GetItemCount(122));
        Assert.Equal("Draws left: 0", m_Scene.m_Player.Find(panel + "lb_Count").GetComponent<UILabel>().text);

        m_Scene.m_Player.Do("click " + panel + "btn_GoTo");
        Assert.True(GameScene.Popped("None left for today."));
        account.m_MonthlyTime = card;
    }

    // The bless tab offers the role's current bless for its gems; buying it waits for the server, whose reply takes the
    // gems and sets the time its return can be claimed (already past here), so the tab offers the claim with the return's
    // range, and the claim's reply adds the gems returned.
    [Fact]
    public void BlessBoughtThenItsReturnClaimed()
    {
        EnterHome();
        CAccountData account = CAccountData.Instance;
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_Bless] = 0;
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_BlessBuyFlag] = 0;
        account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = 1000;
        Single<RewardActivityAll>.Instance.BlessDic.Clear();
        OpenEvents(Hub);
        OpenHub();
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/12");
        Sent(eServerPrivate.MSG_CBM_REQ_TIMED_BLESS_INFO);
        CMsgPacket info = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_TIMED_BLESS_INFO);
        info.PushU16(1);
        info.PushU8(0);
        info.PushU32(100);
        info.PushFloat(1.2f);
        info.PushFloat(1.5f);
        info.PushU32(1767225600);
        info.PushU8(3);
        info.PushU8(7);
        Reply(info);
        string panel = "UI_RewardActivity/Mainwidget/right/rightRoot/BlessRoot(Clone)/StretchX/";
        Assert.Equal("Buy", m_Scene.m_Player.Find(panel + "btn_Buy/lb_State").GetComponent<UILabel>().text);
        Assert.Equal("100", m_Scene.m_Player.Find(panel + "btn_Buy/lb_Benefit").GetComponent<UILabel>().text);

        m_Scene.m_Player.Do("click " + panel + "btn_Buy");
        Sent(eServerPrivate.MSG_CBM_REQ_BUY_TIMED_BLESS);
        CMsgPacket bought = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_BUY_TIMED_BLESS);
        bought.PushDic(new Dictionary<byte, uint> { { (byte)CAccountData.eCoinType.eCT_Gem, 900 } });
        bought.PushU32(1767225600);
        bought.PushU32(1);
        Reply(bought);
        Assert.Equal(900u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.Equal("Claim", m_Scene.m_Player.Find(panel + "btn_Buy/lb_State").GetComponent<UILabel>().text);
        Assert.Equal("120~150", m_Scene.m_Player.Find(panel + "btn_Buy/lb_Benefit").GetComponent<UILabel>().text);

        m_Scene.m_Player.Do("click " + panel + "btn_Buy");
        Sent(eServerPrivate.MSG_CBM_REQ_TIMED_BLESS_BONUS);
        CMsgPacket claim = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_TIMED_BLESS_BONUS);
        claim.PushU8(0);
        claim.PushU32(135);
        claim.PushU32(1);
        Reply(claim);
        Assert.Equal(1035u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.True(GameScene.Popped("You got 135 gems."));
    }

    // The VIP welfare tab shows the weekly packs of the reply; a pack above the role's VIP level is refused with the
    // recharge hint, the role's own pack is bought after its price is confirmed, and the reply adds its rewards and takes
    // the gems.
    [Fact]
    public void VipWelfareRefusesHigherTierAndBuysOwnPack()
    {
        EnterHome();
        CAccountData account = CAccountData.Instance;
        account.m_ucVIPLevel = 0;
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_WeeklyVipBagFlag] = 0;
        account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = 1000;
        OpenEvents(Hub);
        OpenHub();
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/13");
        Assert.Equal("VIP Welfare", RewardActivityWindow.Instance.lblTital.text);
        string grid = "UI_RewardActivity/Mainwidget/right/rightRoot/VipWelfareRoot(Clone)/Scroll View/UIStretch/Grid/";
        Assert.Equal("VIP 3 weekly pack", m_Scene.m_Player.Find(grid + "3/lb_Name").GetComponent<UILabel>().text);
        Assert.Equal("50", m_Scene.m_Player.Find(grid + "0/Btn_GoTo/lb_Gem").GetComponent<UILabel>().text);

        m_Scene.m_Player.Do("click " + grid + "3/Btn_GoTo");
        Assert.True(TopupWindow.Instance.gameObject.activeSelf);
        Assert.Equal("Your VIP level is too low for this pack. Recharge to raise it.", TopupWindow.Instance.lblHint.text);
        m_Scene.m_Player.Do("click UI_TopupWindow/childRoot/btnChildCancel");
        Assert.False(TopupWindow.Instance.gameObject.activeSelf);

        ushort potions = account.GetItemCount(121);
        m_Scene.m_Player.Do("click " + grid + "0/Btn_GoTo");
        Assert.Equal("Spend 50 gems?", MessageWindow.Instance.LabelMessage.text);
        m_Scene.m_Player.Do("click UI_MessageWindow/OkButton");
        Sent(eServerPrivate.MSG_CBM_REQ_VIPBAG_BONUS);
        CMsgPacket bought = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_VIPBAG_BONUS);
        bought.PushU32(0);
        bought.PushU32(0);
        bought.PushDic(new Dictionary<ushort, ushort> { { 121, 3 } });
        bought.PushDic(new Dictionary<byte, uint> { { (byte)CAccountData.eCoinType.eCT_Gem, 950 } });
        Reply(bought);
        Assert.Equal(potions + 3, account.GetItemCount(121));
        Assert.Equal(950u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
    }

    // The cash packs tab shows its pack from the reply; not bought, its button pays through the SDK's doPay with the
    // pack's recharge (billing has no device: nothing is credited); once its purchase flag is set (here by the test) the
    // button claims it, and the reply puts the item in the bag and marks the pack bought.
    [Fact]
    public void CashPackPaysThroughSdkThenClaimsOnceBought()
    {
        EnterHome();
        CAccountData account = CAccountData.Instance;
        GameConfig config = Single<GameConfig>.Instance;
        if (!config.m_payList.Exists(p => p.btPayLevel == 1)) config.m_payList.Add(new SPay { ID = 1, btPayLevel = 1, usChannelID = 2, MoneyCost = 600, DiamondGet = 60, pictureID = "pay_1" });
        uint flags = account.m_uiEventFlag;
        Single<RewardActivityAll>.Instance.RMBDic.Clear();
        OpenEvents(Hub);
        OpenHub();
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/14");
        Sent(eServerPrivate.MSG_CBM_REQ_CASHGIFT_INFO);
        CMsgPacket packs = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_CASHGIFT_INFO);
        packs.PushU16(1);
        packs.PushU8(1);
        packs.PushU8(10);
        packs.PushU8(1);
        packs.PushU16(122);
        packs.PushUtf8String("12 yuan|6 yuan");
        packs.PushUtf8String("Half price, once.");
        packs.PushFloat(0);
        packs.PushFloat(0);
        packs.PushFloat(0);
        Reply(packs);
        string pack = "UI_RewardActivity/Mainwidget/right/rightRoot/rmbRoot(Clone)/StretchX/RMBItem(Clone)/";
        Assert.Equal("6 yuan", m_Scene.m_Player.Find(pack + "lb_CurPrice").GetComponent<UILabel>().text);
        Assert.Equal("Buy", m_Scene.m_Player.Find(pack + "btn_Buy/lb_State").GetComponent<UILabel>().text);

        uint gems = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem];
        m_Scene.m_Player.Do("click " + pack + "btn_Buy");
        SDKManager sdk = GameMain.GetSDKManager();
        Assert.Equal(1, sdk.G_indexID);
        Assert.Equal(6, sdk.G_Price);
        Assert.Equal(gems, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);

        account.m_uiEventFlag |= 1u << 10;
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/13");
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/14");
        Assert.Equal("Claim", m_Scene.m_Player.Find(pack + "btn_Buy/lb_State").GetComponent<UILabel>().text);
        ushort potions = account.GetItemCount(122);
        m_Scene.m_Player.Do("click " + pack + "btn_Buy");
        Sent(eServerPrivate.MSG_CBM_REQ_CASHGIFT_BONUS);
        CMsgPacket claim = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_CASHGIFT_BONUS);
        claim.PushU8(1);
        claim.PushU16(122);
        claim.PushU16(5);
        claim.PushU32(2);
        Reply(claim);
        Assert.Equal(potions + 5, account.GetItemCount(122));
        Assert.True(m_Scene.m_Player.Find(pack + "sp_AlreadyBuy").activeSelf);
        account.m_uiEventFlag = flags;
    }

    // The timed boosts tab shows every boost of the reply and the hours they run; while they run, tapping the tab again
    // clears its one-time red dot.
    [Fact]
    public void TimedBoostsShowTheirTextAndClearTheirDot()
    {
        EnterHome();
        Single<RewardActivityAll>.Instance.TimedRateDic.Clear();
        ActivityUtility.Instance.m_bShowTimedRateRed = true;
        OpenEvents(Hub);
        OpenHub();
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/15");
        Sent(eServerPrivate.MSG_CBM_REQ_TIMEDRATE_INFO);
        CMsgPacket boosts = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_TIMEDRATE_INFO);
        boosts.PushU16(2);
        boosts.PushU8(1);
        boosts.PushUtf8String("Double gold");
        boosts.PushU32(1767225600);
        boosts.PushU32(7200);
        boosts.PushU8(2);
        boosts.PushUtf8String("Double experience\\nfor two hours");
        boosts.PushU32(1767225600);
        boosts.PushU32(7200);
        Reply(boosts);
        string panel = "UI_RewardActivity/Mainwidget/right/rightRoot/TimedRateRoot(Clone)/StretchX/";
        Assert.Equal("Double gold\nDouble experience\nfor two hours\n", m_Scene.m_Player.Find(panel + "lb_Des").GetComponent<UILabel>().text);
        Assert.Equal("00:00:00~02:00:00", m_Scene.m_Player.Find(panel + "lb_EndTime").GetComponent<UILabel>().text);
        Assert.True(ActivityUtility.Instance.GetTimedRateState());

        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/4");
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/15");
        Assert.False(ActivityUtility.Instance.m_bShowTimedRateRed);
    }

    // The seven-day sign-in tab shows its rewards from the reply against the days signed (a count of the role data): a
    // reward whose days are signed is claimed, the reply adds it and marks it taken; one still waiting shows the days.
    [Fact]
    public void SevenDaySignInClaimsSignedDay()
    {
        EnterHome();
        CAccountData account = CAccountData.Instance;
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_7DaySign] = 1;
        Single<RewardActivityAll>.Instance.SevenDaySignDic.Clear();
        OpenEvents(Hub);
        OpenHub();
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/16");
        Assert.Equal("Seven-day Login", RewardActivityWindow.Instance.lblTital.text);
        Sent(eServerPrivate.MSG_CBM_REQ_SEVENDAY_SIGN_INFO);
        CMsgPacket days = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_SEVENDAY_SIGN_INFO);
        days.PushU16(2);
        foreach (byte day in new byte[] { 1, 2 })
        {
            days.PushU8(day);
            days.PushU8(day);
            days.PushU32(1767225600);
            days.PushU32(1000);
            days.PushU32(0);
            days.PushU16(0);
        }
        Reply(days);
        string grid = "UI_RewardActivity/Mainwidget/right/rightRoot/UI_SevenDayGift(Clone)/Scroll View/UIStretch/Grid/";
        Assert.True(m_Scene.m_Player.Find(grid + "1/Btn_GoTo").activeSelf);
        Assert.False(m_Scene.m_Player.Find(grid + "2/Btn_GoTo").activeSelf);
        Assert.Equal("1/2", m_Scene.m_Player.Find(grid + "2/lb_Process").GetComponent<UILabel>().text);

        uint gold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        m_Scene.m_Player.Do("click " + grid + "1/Btn_GoTo");
        Sent(eServerPrivate.MSG_CBM_REQ_SEVENDAY_SIGN_BONUS);
        CMsgPacket claim = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_SEVENDAY_SIGN_BONUS);
        claim.PushU16(1);
        claim.PushU32(1000);
        claim.PushU32(0);
        claim.PushU16(0);
        claim.PushU32(2);
        Reply(claim);
        Assert.Equal(gold + 1000, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.True(m_Scene.m_Player.Find(grid + "91/sp_AlreadyGet").activeSelf);
    }

    // Today's recharge tab shows its rewards from the reply; once the role has recharged today (set here by the test: a
    // purchase never completes) its button claims them, the reply adds them and counts the claim, and the tab closes.
    [Fact]
    public void TodayRechargeClaimedAfterRechargeClosesTab()
    {
        EnterHome();
        CAccountData account = CAccountData.Instance;
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_DailyRecharge] = 60;
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_TodayRechargeBonus] = 0;
        Single<RewardActivityAll>.Instance.TodayRechargeInfo = null;
        OpenEvents(Hub);
        OpenHub();
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/19");
        Sent(eServerPrivate.MSG_CBM_REQ_TODAYRECHARGE_INFO);
        CMsgPacket info = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_TODAYRECHARGE_INFO);
        info.PushU32(0);
        info.PushU16((ushort)eUIState.eUI_Pay);
        info.PushU32(0);
        info.PushU32(100);
        info.PushDic(new Dictionary<ushort, ushort> { { 121, 5 } });
        Reply(info);
        string panel = "UI_RewardActivity/Mainwidget/right/rightRoot/TodayRechargeRoot(Clone)/StretchX/";
        Assert.Equal("Claim", m_Scene.m_Player.Find(panel + "btn_Recharge/lb_State").GetComponent<UILabel>().text);

        uint gems = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem];
        ushort potions = account.GetItemCount(121);
        m_Scene.m_Player.Do("click " + panel + "btn_Recharge");
        Sent(eServerPrivate.MSG_CBM_REQ_TODAYRECHARGE_BONUS);
        CMsgPacket claim = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_TODAYRECHARGE_BONUS);
        claim.PushU32(0);
        claim.PushU32(100);
        claim.PushDic(new Dictionary<ushort, ushort> { { 121, 5 } });
        claim.PushU32(1);
        Reply(claim);
        Assert.Equal(gems + 100, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.Equal(potions + 5, account.GetItemCount(121));
        Assert.False(RewardActivityWindow.Instance.m_BtnDic[eRewardActivityType.eBET_TodayRecharge].gameObject.activeSelf);
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_DailyRecharge] = 0;
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_TodayRechargeBonus] = 0;
    }

    // The quest lists as the server sends them: type, then the task ids; in hand, claimable, claimed.
    static void PushTasks(CMsgPacket msg, params Dictionary<byte, List<ushort>>[] lists)
    {
        foreach (Dictionary<byte, List<ushort>> list in lists)
        {
            msg.PushU16((ushort)list.Count);
            foreach (KeyValuePair<byte, List<ushort>> pair in list)
            {
                msg.PushU8(pair.Key);
                msg.PushU16((ushort)pair.Value.Count);
                foreach (ushort id in pair.Value) msg.PushU16(id);
            }
        }
    }

    // The quest button opens the daily quests from the task list reply; a guild quest's "go" is refused while the
    // role has no guild, and claiming a done quest adds its reward and liveness and moves it to the claimed ones.
    [Fact]
    public void QuestsClaimDoneQuestAndRefuseGuildQuestWithoutGuild()
    {
        EnterHome();
        CAccountData.Instance.m_uiGuildID = 0;
        CMsgPacket list = new CMsgPacket(eServerPrivate.MSG_M2GT_ACK_TASKLIST_UPDATE);
        PushTasks(list, new Dictionary<byte, List<ushort>> { { 2, new List<ushort> { 202 } } },
            new Dictionary<byte, List<ushort>> { { 2, new List<ushort> { 201 } } }, new Dictionary<byte, List<ushort>>());
        Reply(list);
        if (TaskWindow.Instance != null) m_Scene.m_Player.Do("click UI_TaskWindow/btn_Close");
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_task");
        string grid = "UI_TaskWindow/Scroll View/UIStretchX/Grid/";
        Assert.Equal("Claim", m_Scene.m_Player.Find(grid + "1/btn_Get/lb_State").GetComponent<UILabel>().text);
        Assert.Equal("0/1", m_Scene.m_Player.Find(grid + "10002/sp_Process/lb_Process").GetComponent<UILabel>().text);

        m_Scene.m_Player.Do("click " + grid + "10002/btn_Get");
        Assert.True(GameScene.Popped("You are not in a guild yet."));

        uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        m_Scene.m_Player.Do("click " + grid + "1/btn_Get");
        Sent(eServerPrivate.MSG_C2SV_REQ_APPLY_AWARD);
        CMsgPacket claim = new CMsgPacket(eServerPrivate.MSG_SV2C_ACK_APPLY_AWARD);
        claim.PushU16(201);
        claim.PushU32(200);
        claim.PushU32(0);
        claim.PushU16(0);
        claim.PushU16(10);
        PushTasks(claim, new Dictionary<byte, List<ushort>> { { 2, new List<ushort> { 202 } } }, new Dictionary<byte, List<ushort>>(),
            new Dictionary<byte, List<ushort>> { { 2, new List<ushort> { 201 } } });
        Reply(claim);
        Assert.Equal(gold + 200, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.Equal(10, CAccountData.Instance.m_usLiveness);
        Assert.True(m_Scene.m_Player.Find(grid + "20001/sp_AlreadyGet").activeSelf);
    }

    // The liveness chest's claim through the servers' stand-in answers the chest itself (task 301): its 500 gold, and
    // the chest shows claimed.
    [Fact]
    public void LivenessChestClaimAnswersTheChest()
    {
        m_Scene.Home();
        CAccountData.Instance.m_usLiveness = 10;
        CMsgPacket list = new CMsgPacket(eServerPrivate.MSG_M2GT_ACK_TASKLIST_UPDATE);
        PushTasks(list, new Dictionary<byte, List<ushort>> { { 3, new List<ushort> { 302 } } },
            new Dictionary<byte, List<ushort>> { { 3, new List<ushort> { 301 } } }, new Dictionary<byte, List<ushort>>());
        Reply(list);
        if (TaskWindow.Instance != null) m_Scene.m_Player.Do("click UI_TaskWindow/btn_Close");
        m_Scene.Do("click UI_Home/ButtonRoot/icon_task");
        m_Scene.Do("click UI_TaskWindow/UIStretchX/grid_Tab/2");
        uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        m_Scene.Do("click UI_TaskWindow/Scroll View/UIStretchX/Grid/1/btn_Get");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal(gold + 500, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.True(m_Scene.m_Player.Find("UI_TaskWindow/Scroll View/UIStretchX/Grid/20001/sp_AlreadyGet").activeSelf);
        m_Scene.m_Player.Do("click UI_TaskWindow/btn_Close");
    }

    // The sign-in tab shows the month's rewards of Sign.xml from the enter reply; tapping today's reward signs, the
    // reply adds it and marks the day, and a second tap on a signed day sends nothing.
    [Fact]
    public void SignInShowsMonthAndSignsToday()
    {
        EnterHome();
        // January of Sign.xml: 1000 gold on day 1, then a reward a day up to day 7.
        SSiginData month = new SSiginData();
        month.dataList = new List<SSiginData.SRewardData>();
        for (byte day = 1; day <= 7; day++)
        {
            SSiginData.SRewardData reward = new SSiginData.SRewardData();
            reward.btIndex = day;
            reward.rewardItem = new SItemCountInfo { usItemId = GameGlobal.goldItemID, usCount = (ushort)(1000 * day) };
            month.dataList.Add(reward);
        }
        Single<GameConfig>.Instance.m_siginDataMap[1] = month;
        OpenEvents(Hub);
        OpenHub();
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/2");
        Assert.Equal("Sign-in", RewardActivityWindow.Instance.lblTital.text);
        CMsgPacket enter = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_ENTER_SIGN);
        enter.PushU8(1);
        enter.PushU8(1);
        enter.PushU32(0);
        enter.PushU8(7);
        Reply(enter);
        SignIcon day1 = SignInWindow.Instance.AwardIconArray[0];
        Assert.Equal("1000", day1.itemCountLabel.text);
        Assert.True(SignInWindow.Instance.AwardIconArray[6].gameObject.activeSelf);
        Assert.False(SignInWindow.Instance.AwardIconArray[7].gameObject.activeSelf);

        uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        m_Scene.m_Player.Do("click UI_RewardActivity/Mainwidget/right/rightRoot/UI_SignInWindow(Clone)/m_grid/SignIcon(Clone)");
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Sent(eServerPrivate.MSG_CBM_REQ_DAILY_SIGN);
        CMsgPacket sign = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_DAILY_SIGN);
        sign.PushU32(2);
        sign.PushU32(1000);
        sign.PushU32(0);
        sign.PushU16(0);
        Reply(sign);
        Assert.Equal(gold + 1000, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.True(day1.signFlagObj.activeSelf);
        m_Scene.m_Player.Do("click UI_RewardActivity/Mainwidget/right/rightRoot/UI_SignInWindow(Clone)/m_grid/SignIcon(Clone)");
        Assert.False(GameMain.Instance.loadData.activeSelf);
    }

    // The tomorrow gift tab shows the first gift of LoginGift.txt; claiming it puts the items of the reply in the bag,
    // and the tab goes on to the next gift with the time it still waits.
    [Fact]
    public void TomorrowGiftClaimShowsNextGiftWaiting()
    {
        EnterHome();
        OpenEvents(Hub);
        OpenHub();
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/3");
        string panel = "UI_RewardActivity/Mainwidget/right/rightRoot/UI_TomorrowGiftWindow(Clone)/UIStretchX/";
        Assert.Equal("A gift for your first day: claim it now.", m_Scene.m_Player.Find(panel + "lb_Des").GetComponent<UILabel>().text);

        ushort potions = CAccountData.Instance.GetItemCount(121);
        m_Scene.m_Player.Do("click " + panel + "btn_Get");
        Sent(eServerPrivate.MSG_CBM_REQ_LOGIN_GIFT);
        CMsgPacket claim = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_LOGIN_GIFT);
        claim.PushDic(new Dictionary<ushort, ushort> { { 121, 2 } });
        claim.PushU32(1);
        claim.PushU32((uint)(GameGlobal.Now - new DateTime(1970, 1, 1)).TotalSeconds);
        Reply(claim);
        Assert.Equal(potions + 2, CAccountData.Instance.GetItemCount(121));
        Assert.Equal("Come back tomorrow for 30 gems.", m_Scene.m_Player.Find(panel + "lb_Des").GetComponent<UILabel>().text);
        Assert.True(m_Scene.m_Player.Find(panel + "lb_Time").activeSelf);
        // The gift's model comes from an asset bundle that the test scene has not downloaded; its load would give the
        // hub its clicks back.
        RewardActivityWindow.Instance.m_bCanClick = true;
    }

    // The first recharge gift shows its rewards from the reply and sends an unpaid role to the recharge; once the
    // first recharge is made (set here by the test) its claim adds the rewards and closes the window.
    [Fact]
    public void FirstGiftShowsRewardsAndClaimsOnlyAfterRecharge()
    {
        EnterHome();
        CAccountData account = CAccountData.Instance;
        account.m_BonusDic[(uint)eRewardActivityType.eRAT_First] = 0;
        account.m_ulVIPFlag = 0;
        account.m_uiVIPPoints = 0;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_FirstGift;
        m_Scene.m_Player.Wait(0.1f);
        CMsgPacket gift = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_FIRST_PAY);
        gift.PushU32(20000);
        gift.PushU32(100);
        gift.PushU16(0);
        Reply(gift);
        Assert.Equal("20000", RewardActivity_First.Instance.awardArray[0].AwardItemCount.text);
        Assert.Equal("Recharge", RewardActivity_First.Instance.lblBtnText.text);

        account.m_ulVIPFlag = 1;
        account.m_uiVIPPoints = 60;
        RewardActivity_First.Instance.gameObject.SetActive(false);
        RewardActivity_First.Instance.gameObject.SetActive(true);
        Assert.Equal("Claim", RewardActivity_First.Instance.lblBtnText.text);
        uint gold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        m_Scene.m_Player.Do("click UI_FirstGift/panel/btnGet");
        Sent(eServerPrivate.MSG_CBM_REQ_FIRST_PAY_BONUS);
        CMsgPacket claim = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_FIRST_PAY_BONUS);
        claim.PushU32(20000);
        claim.PushU32(100);
        claim.PushU16(0);
        claim.PushU32(uint.MaxValue);
        Reply(claim);
        Assert.Equal(gold + 20000, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.Equal(uint.MaxValue, account.m_BonusDic[(uint)eRewardActivityType.eRAT_First]);
        Assert.False(FirstGiftWindow.Instance.gameObject.activeSelf);
        account.m_ulVIPFlag = 0;
        account.m_uiVIPPoints = 0;
    }

    // The online gift tab shows the tiers of the gift info reply; a tier whose time online is reached is claimed, the
    // reply adds its reward and marks it taken, and a tier not reached yet offers no claim.
    [Fact]
    public void OnlineGiftClaimsReachedTier()
    {
        EnterHome();
        OpenEvents(Hub);
        // A minute online since the role data came.
        CAccountData.Instance.m_OnlineGiftStartTime = UnityEngine.Time.realtimeSinceStartup - 60;
        OpenHub();
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/4");
        string grid = "UI_RewardActivity/Mainwidget/right/rightRoot/UI_OnlineGift(Clone)/ScrollView_Item/UIStretchX/Grid_Item/";
        Assert.True(m_Scene.m_Player.Find(grid + "0/btn_Get").activeSelf);
        Assert.False(m_Scene.m_Player.Find(grid + "1/btn_Get").activeSelf);
        Assert.True(m_Scene.m_Player.Find(grid + "1/lb_NotOpen").activeSelf);

        uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        m_Scene.m_Player.Do("click " + grid + "0/btn_Get");
        Sent(eServerPrivate.MSG_CBM_REQ_ONLINE_GIFT_BONUS);
        CMsgPacket claim = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_ONLINE_GIFT_BONUS);
        claim.PushU32(300);
        claim.PushU32(0);
        claim.PushU16(0);
        claim.PushU32(1);
        Reply(claim);
        Assert.Equal(gold + 300, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.True(m_Scene.m_Player.Find(grid + "100/sp_AlreadyGet").activeSelf);
    }

    // The daily consume tab shows its tiers from the reply against the gems spent today (the role data's count): a
    // reached tier is claimed, the reply adds its reward and marks it, a tier not reached shows its progress.
    [Fact]
    public void DailyConsumeClaimsReachedTier()
    {
        EnterHome();
        CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_DailyConsume] = 150;
        OpenEvents(Hub);
        OpenHub();
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/5");
        CMsgPacket tiers = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_DAILY_CONSUME);
        tiers.PushU16(2);
        foreach (uint gems in new uint[] { 100, 1000 })
        {
            tiers.PushU8((byte)(gems == 100 ? 1 : 2));
            tiers.PushU32(gems);
            tiers.PushU32(0);
            tiers.PushU8(1);
            tiers.PushU32(500);
            tiers.PushU32(0);
            tiers.PushU16(0);
        }
        Reply(tiers);
        string grid = "UI_RewardActivity/Mainwidget/right/rightRoot/limitTopupRoot(Clone)/Scroll View/UIStretch/Grid/";
        Assert.Equal("Claim", m_Scene.m_Player.Find(grid + "1/Btn_GoTo/lb_State").GetComponent<UILabel>().text);
        Assert.Equal("150/1000", m_Scene.m_Player.Find(grid + "2/lb_Process").GetComponent<UILabel>().text);

        uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        m_Scene.m_Player.Do("click " + grid + "1/Btn_GoTo");
        Sent(eServerPrivate.MSG_CBM_REQ_DAILY_CONSUME_BONUS);
        CMsgPacket claim = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_DAILY_CONSUME_BONUS);
        claim.PushU8(1);
        claim.PushU32(500);
        claim.PushU32(0);
        claim.PushU16(0);
        claim.PushU32(2);
        Reply(claim);
        Assert.Equal(gold + 500, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.True(m_Scene.m_Player.Find(grid + "91/sp_AlreadyGet").activeSelf);
    }

    // The weekly tab shows the count of weekly quests done against the total of TaskConfig.txt; with the count reached
    // its total reward is claimed, and the reply adds it and marks it taken.
    [Fact]
    public void WeeklyTotalRewardClaimedWhenCountReached()
    {
        EnterHome();
        CAccountData account = CAccountData.Instance;
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_FinishWeeklyTask] = 5;
        if (TaskWindow.Instance != null) m_Scene.m_Player.Do("click UI_TaskWindow/btn_Close");
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_task");
        m_Scene.m_Player.Do("click UI_TaskWindow/UIStretchX/grid_Tab/3");
        Assert.Equal("5/5", m_Scene.m_Player.Find("UI_TaskWindow/UIStretchX/Root_Weekly/sp_Process/lb_Process").GetComponent<UILabel>().text);

        uint gold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        m_Scene.m_Player.Do("click UI_TaskWindow/UIStretchX/Root_Weekly/btn_Get");
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Sent(eServerPrivate.MSG_CBM_REQ_RANDTASK_BONUS);
        CMsgPacket claim = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_RANDTASK_BONUS);
        claim.PushU8((byte)eTaskType.eTT_WeeklyTask);
        claim.PushU32(2000);
        claim.PushU32(0);
        claim.PushU16(0);
        Reply(claim);
        Assert.Equal(gold + 2000, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.True(m_Scene.m_Player.Find("UI_TaskWindow/UIStretchX/Root_Weekly/sp_AlreadyGet").activeSelf);
    }

    // The limited purchase tab shows its offers from the reply; an offer dearer than the role's gems is refused with
    // the code's message and sends nothing, a cheaper one is bought and the reply's counts show how many are left.
    [Fact]
    public void LimitedPurchaseRefusesShortGemsAndCountsPurchase()
    {
        EnterHome();
        CAccountData account = CAccountData.Instance;
        account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = 1000;
        account.m_OperateEventDic.Remove((ushort)eRewardActivityType.eRAT_LimitPurchase);
        OpenEvents(Hub);
        OpenHub();
        m_Scene.m_Player.Do("click UI_RewardActivity/m_scrollLeft/gridLeft/6");
        CMsgPacket offers = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_TIMED_SHOPINFO);
        offers.PushU16(2);
        foreach (uint price in new uint[] { 50, 1500 })
        {
            offers.PushU16((ushort)(price == 50 ? 1 : 2));
            offers.PushU16(121);
            offers.PushU16(5);
            offers.PushU16(2000);
            offers.PushU32(price);
            offers.PushFloat(5);
            offers.PushU16(5);
            offers.PushU32(0);
            offers.PushU8(3);
        }
        Reply(offers);
        string grid = "UI_RewardActivity/Mainwidget/right/rightRoot/LimitPurchaseRoot(Clone)/Scroll View/UIStretchX/Grid/";
        Assert.Equal("1500", m_Scene.m_Player.Find(grid + "2/lb_CurrentCost").GetComponent<UILabel>().text);

        m_Scene.m_Player.Do("click " + grid + "2/btn_Buy");
        Assert.False(GameMain.Instance.loadData.activeSelf);
        Assert.True(GameScene.Popped("Not enough gems."));

        m_Scene.m_Player.Do("click " + grid + "1/btn_Buy");
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Sent(eServerPrivate.MSG_CBM_REQ_TIMED_SHOP_BONUS);
        CMsgPacket bought = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_TIMED_SHOP_BONUS);
        bought.PushU16(1);
        bought.PushU16(121);
        bought.PushU16(5);
        bought.PushFloat(5);
        bought.PushDic(new Dictionary<ushort, uint> { { 1, 1 } });
        bought.PushU32(0);
        Reply(bought);
        Assert.Equal("[9DFF00]4[9DFF00]/5", m_Scene.m_Player.Find(grid + "1/lb_LimitCount").GetComponent<UILabel>().text);
    }
}
