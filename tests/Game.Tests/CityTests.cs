using System;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class CityTests
{
    GameScene m_Scene;

    public CityTests(GameScene scene)
    {
        m_Scene = scene;
    }

    // A reply as the server sends it, through the dispatcher.
    void Reply(CMsgPacket reply)
    {
        Single<CNetwork>.Instance.DebugLocalMessage(new CMsg(reply.m_Buffer, (int)reply.GetLength(), 0));
        m_Scene.m_Player.Wait(0.2f);
    }

    // The city lord's window as a user opens it: a touch on the lord's statue in the city (the city comes
    // back with the role data's entry into it when a test left it for a fight); the lord data's state first.
    void OpenCity(bool bIsHaveCity = false, bool bIsCity = false)
    {
        City();
        CityDataManage.Instance.IsHaveCity = bIsHaveCity;
        CityDataManage.Instance.IsCity = bIsCity;
        Assert.Equal("tapped C9001", m_Scene.Do("tap C9001"));
        m_Scene.m_Player.Wait(0.3f);
        Assert.True(CityWindow.Instance != null && CityWindow.Instance.gameObject.activeInHierarchy, m_Scene.m_Player.Screen());
    }

    void City()
    {
        m_Scene.Home();
        if (GameObject.Find("C9001") == null)
        {
            Reply(GrowthTests.ReplyOf("MSG_CBMD_REQ_SELECTROLE"));
            for (int i = 0; i < 100 && GameObject.Find("C9001") == null; i++) m_Scene.m_Player.Wait(0.1f);
        }
    }

    void CloseCity()
    {
        CityDataManage.Instance.IsHaveCity = false;
        CityDataManage.Instance.IsCity = false;
        if (CityWindow.Instance != null) CityWindow.Instance.gameObject.SetActive(false);
    }

    string Label(string path)
    {
        return m_Scene.m_Player.Find(path).GetComponent<UILabel>().text;
    }

    // The statue is on layer 13: below LordOfCityConfig's unlock level a touch is refused with the code's
    // message; at it the window opens, with no lord its title, tip and challenges left.
    [Fact]
    public void StatueTouchOpensTheWindowFromItsUnlockLevel()
    {
        City();
        CCityData city = GameConfig.Instance.m_cityData;
        byte ucUnlock = city.UnlockLevel;
        Assert.Equal(13, GameObject.Find("C9001").layer);
        city.UnlockLevel = (byte)(CAccountData.Instance.m_ucLevel + 1);
        try
        {
            Assert.Equal("tapped C9001", m_Scene.Do("tap C9001"));
            m_Scene.m_Player.Wait(0.2f);
            Assert.True(GameScene.Popped(string.Format(Language.Get(10824), city.UnlockLevel)));
            Assert.False(CityWindow.Instance != null && CityWindow.Instance.gameObject.activeInHierarchy);
        }
        finally
        {
            city.UnlockLevel = ucUnlock;
        }
        CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityChallengeCount] = 1;
        try
        {
            OpenCity();
            Assert.Equal(Language.Get(10786), Label("UI_City/_name"));
            Assert.Equal(Language.Get(10735), Label("UI_City/_tackLabel"));
            Assert.Equal("(" + (city.MaxChallengeCount - 1) + "/" + city.MaxChallengeCount + ")", Label("UI_City/_bossObj/_bossLabel0"));
            Assert.False(CityWindow.Instance._playerObj.activeSelf);
        }
        finally
        {
            CloseCity();
        }
    }

    // Under a lord a player worships: after the bar the request goes, its reply's case counts the worship
    // and sets the coins, the window shows one worship fewer; with none left the worship is refused.
    [Fact]
    public void WorshipUnderALordCountsAndIsRefusedWithNoneLeft()
    {
        CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityWorshipCount] = 0;
        try
        {
            OpenCity(true);
            ushort usMax = GameConfig.Instance.m_cityData.MaxCultCount;
            Assert.Equal(Language.Get(10801), Label("UI_City/_name"));
            Assert.Equal("(" + usMax + "/" + usMax + ")", Label("UI_City/_playerObj/_playerLabel0"));
            uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
            m_Scene.Do("click UI_City/_playerObj/_grid0/_playerBtns0");
            m_Scene.m_Player.Wait(4f);
            CMsg reply = new CMsg(GrowthTests.ReplyOf("MSG_CBM_REQ_CITY_WORSHIP").m_Buffer);
            reply.SetOffset(12);
            Assert.Equal(reply.PopU32(), CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityWorshipCount]);
            Assert.Equal(gold + GameConfig.Instance.m_cityData.CultGoldCount, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
            Assert.True(GameScene.Popped("膜拜成功，获得: " + GameConfig.Instance.m_cityData.CultGoldCount * CAccountData.Instance.m_ucLevel));
            Assert.Equal("(" + (usMax - 1) + "/" + usMax + ")", Label("UI_City/_playerObj/_playerLabel0"));

            CityDataManage.Instance.WorshipTimes = usMax;
            m_Scene.Do("click UI_City/_playerObj/_grid0/_playerBtns0");
            Assert.True(GameScene.Popped(Language.Get(10788)));
        }
        finally
        {
            CloseCity();
        }
    }

    // The lord takes his salary: its reply's case marks it taken and sets the coins; a second one is
    // refused with the code's message.
    [Fact]
    public void LordTakesTheSalaryOnceADay()
    {
        CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CitySalary] = 0;
        try
        {
            OpenCity(true, true);
            Assert.True(CityWindow.Instance._cityObj.activeSelf);
            uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
            uint gems = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem];
            m_Scene.Do("click UI_City/_cityObj/_grid1/_cityBtns1");
            m_Scene.m_Player.Wait(0.5f);
            CMsg reply = new CMsg(GrowthTests.ReplyOf("MSG_CBM_REQ_CITY_SALARY").m_Buffer);
            reply.SetOffset(12);
            Assert.Equal(reply.PopU32(), CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CitySalary]);
            Assert.Equal(gold + GameConfig.Instance.m_cityData.LoadGoldCount, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
            Assert.Equal(gems + GameConfig.Instance.m_cityData.LoadDiamondCount, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
            Assert.True(CityDataManage.Instance.IsGetGold);

            m_Scene.Do("click UI_City/_cityObj/_grid1/_cityBtns1");
            Assert.True(GameScene.Popped(Language.Get(10787)));
        }
        finally
        {
            CloseCity();
        }
    }

    // The vote list shows the rank reply's candidates; a vote sends the candidate, its reply's case
    // counts it and sets the gold, every vote button goes and the reward pops up.
    [Fact]
    public void VoteForACandidateOfTheList()
    {
        CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityVoteCount] = 0;
        try
        {
            OpenCity();
            m_Scene.Do("click UI_City/_bossObj/_grid2/_bossBtns1");
            m_Scene.m_Player.Wait(0.5f);
            VoteItem[] rows = CityWindow.Instance._voteObj.GetComponentsInChildren<VoteItem>();
            Assert.Equal(2, rows.Length);
            Assert.Equal("Garrick", rows[0]._nameLabel.text);
            Assert.Equal("12", rows[0]._voteLabel.text);
            uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
            m_Scene.Do("click UI_City/_voteObj/_voteScrollView/_grid/VoteItem(Clone)/_voteBtn");
            m_Scene.m_Player.Wait(0.5f);
            CMsg reply = new CMsg(GrowthTests.ReplyOf("MSG_CBMR_REQ_CITY_VOTE").m_Buffer);
            reply.SetOffset(12);
            Assert.Equal(reply.PopU32(), CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityVoteCount]);
            Assert.Equal(gold + GameConfig.Instance.m_cityData.VoteGoldCount, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
            Assert.True(CityDataManage.Instance.VoteTimes);
            Assert.All(rows, r => Assert.False(r._voteBtn.activeSelf));
            Assert.True(GameScene.Popped("投票成功，获得: " + GameConfig.Instance.m_cityData.VoteGoldCount));
        }
        finally
        {
            CloseCity();
        }
    }

    // A rank page that holds the role's own place puts it on the list: the window takes its challenge
    // button away.
    [Fact]
    public void RoleOnTheVoteListLosesTheChallenge()
    {
        try
        {
            OpenCity();
            Assert.False(CityDataManage.Instance.OnRank);
            CMsgPacket rank = new CMsgPacket(eServerPrivate.MSG_RMBC_ACK_CITYMASTER_RANKINFO);
            rank.PushU32(1);
            rank.PushU32(10);
            rank.PushU32(3);
            rank.PushU16(0);
            Reply(rank);
            Assert.True(CityDataManage.Instance.OnRank);
            Assert.True(CityWindow.Instance._bossBtns[0] == null);
        }
        finally
        {
            CityDataManage.Instance.OnRank = false;
            CloseCity();
            Single<CUIManager>.Instance.DesortyPopupUI(eUIState.eUI_City, true);
        }
    }

    // The reroll: its reply's case marks it used and gives the challenges back; a second one is refused.
    [Fact]
    public void RerollOnceADay()
    {
        CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityDailyRoll] = 0;
        CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityChallengeCount] = 2;
        try
        {
            OpenCity();
            m_Scene.Do("click UI_City/_bossObj/_grid2/_bossBtns2");
            m_Scene.m_Player.Wait(0.5f);
            Assert.NotEqual(0u, CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityDailyRoll]);
            Assert.Equal(0u, CityDataManage.Instance.CityTimes);
            m_Scene.Do("click UI_City/_bossObj/_grid2/_bossBtns2");
            Assert.True(GameScene.Popped(Language.Get(10953)));
        }
        finally
        {
            CloseCity();
        }
    }

    // The challenge's reply (eCT_CITYMASTER) loads LordOfCityConfig's fight stage; the guard killed, the city's
    // finish sends the result, whose reply opens the win window with its EXP; its return goes home.
    [Fact]
    public void ChallengeFightsTheGuardAndGoesHomeAfterTheWin()
    {
        CAccountData.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityChallengeCount] = 0;
        try
        {
            OpenCity();
            m_Scene.Do("click UI_City/_bossObj/_grid2/_bossBtns0");
            m_Scene.m_Player.Wait(3f);
            Assert.Equal((ushort)GameConfig.Instance.m_cityData.LordFightSceneId, Single<CSceneManager>.Instance.m_SceneData.usID);
            Assert.Equal((byte)eCampaignType.eCT_CITYMASTER, Single<CSceneManager>.Instance.m_SceneData.type);
            m_Scene.Do("click UI_GameWindow/Skill1/SkillIcon1");
            for (int i = 0; i < 60 && !(WinWindow.Instance != null && WinWindow.Instance.gameObject.activeInHierarchy); i++) m_Scene.m_Player.Wait(0.1f);
            Assert.Equal("60", Label("UI_WinWindow/AwardInfoBar/expLabel"));
            m_Scene.Do("click UI_WinWindow/ButtonNextObj");
            m_Scene.m_Player.Wait(3f);
            Assert.True(HomeWindow.Instance != null && HomeWindow.Instance.gameObject.activeInHierarchy, m_Scene.m_Player.Screen());
        }
        finally
        {
            CloseCity();
        }
    }
}
