using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A game server for one test: the client connects to it, it reads the client's requests off the
/// wire and writes the replies that the test builds (the stream's XOR both ways, as the client codes it).
/// </summary>
sealed class ModeServer : IDisposable
{
    TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
    TcpClient m_Client;
    NetworkStream m_Stream;
    byte m_ucRecvKey = 201, m_ucSendKey = 102;
    List<byte> m_Plain = new List<byte>();
    Player m_Player;

    public ModeServer(Player player)
    {
        m_Player = player;
        m_Listener.Start();
        Assert.True(Single<CNetwork>.Instance.Connect("127.0.0.1", ((IPEndPoint)m_Listener.LocalEndpoint).Port));
        m_Client = m_Listener.AcceptTcpClient();
        m_Stream = m_Client.GetStream();
    }

    /// <summary>The next request that the client sends, its body at the read position.</summary>
    public CMsg Next()
    {
        byte[] chunk = new byte[1024];
        for (int frame = 0; frame < 100 && (m_Plain.Count < 12 || m_Plain.Count < BitConverter.ToUInt32(m_Plain.ToArray(), 0)); frame++)
        {
            m_Player.Wait(Player.FrameTime);
            while (m_Stream.DataAvailable)
            {
                int n = m_Stream.Read(chunk, 0, chunk.Length);
                for (int i = 0; i < n; i++)
                {
                    m_Plain.Add((byte)(chunk[i] ^ m_ucRecvKey));
                    m_ucRecvKey ^= chunk[i];
                }
            }
        }
        Assert.True(m_Plain.Count >= 12, "no request came");
        int length = (int)BitConverter.ToUInt32(m_Plain.ToArray(), 0);
        CMsg msg = new CMsg(m_Plain.GetRange(0, length).ToArray());
        m_Plain.RemoveRange(0, length);
        msg.SetOffset(12);
        return msg;
    }

    public void Reply(CMsgPacket reply)
    {
        byte[] wire = new byte[reply.GetLength()];
        for (int i = 0; i < wire.Length; i++)
        {
            wire[i] = (byte)(reply.m_Buffer[i] ^ m_ucSendKey);
            m_ucSendKey ^= wire[i];
        }
        m_Stream.Write(wire);
        m_Player.Wait(0.2f);
    }

    public void Dispose()
    {
        MGUtility.CloseConnected();
        m_Client.Close();
        m_Listener.Stop();
    }
}

[Collection("scene")]
public class PveTests : IDisposable
{
    GameScene m_Scene;
    GameObject m_IConManager;

    // The windows take their icons from the IConManager that the version update loads from its bundle;
    // the test scene downloads nothing, so the test brings one and takes it away again.
    public PveTests(GameScene scene)
    {
        m_Scene = scene;
        if (IConManager.Instance == null)
        {
            m_IConManager = new GameObject("IConManager");
            m_IConManager.AddComponent<IConManager>();
        }
    }

    public void Dispose()
    {
        if (m_IConManager != null)
        {
            UnityEngine.Object.DestroyImmediate(m_IConManager);
        }
    }

    /// <summary>A table of data/Android as the version update hands it to its loader.</summary>
    static string Table(string name)
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.slnx"))) dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
        return File.ReadAllText(Path.Combine(dir, "data", "Android", name));
    }

    /// <summary>A GameConfig loader (some are internal) given its table, as VersionManager.LoadConfigData calls it.</summary>
    static void Load(string loader, string name)
    {
        typeof(GameConfig).GetMethod(loader, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GameConfig.Instance, new object[] { Table(name) });
    }

    static void Tables(ushort usSceneID)
    {
        if (GameConfig.Instance.GetItemInfo(1) == null) GameConfig.Instance.LoadItemInfo(Table("Item.txt"));
        if (GameConfig.Instance.GetSceneInfo(usSceneID) == null) GameConfig.Instance.LoadSceneDataInfo(Table("SceneCfg.xml"));
        // The role of the role data reply (its hero in Hero.txt): the home screen under the windows shows it.
        if (!GameConfig.Instance.m_HeroInfoDic.ContainsKey(200)) Load("LoadHeroInfo", "Hero.txt");
        CAccountData.Instance.m_usRoleID = 200;
    }

    /// <summary>
    /// The start request that the window sends, answered with the mode's enter reply (whose loading then takes the
    /// windows away); a window that closes on its start is closed by then.
    /// </summary>
    void Start(string button, eCampaignType type, ushort usSceneID, eServerPrivate enterReply, GameObject closes = null)
    {
        using (ModeServer server = new ModeServer(m_Scene.m_Player))
        {
            m_Scene.m_Player.Do("click " + button);
            CMsg start = server.Next();
            Assert.False(closes != null && closes.activeSelf);
            Assert.Equal((ushort)eServerPrivate.MSG_C2SV_REQ_START_CAMPAIGN, start.GetMsgType());
            Assert.Equal((byte)type, start.GetMsgExtra());
            Assert.Equal(usSceneID, start.PopU16());
            CMsgPacket enter = new CMsgPacket(enterReply);
            enter.SetMsgExtra((byte)type);
            enter.PushU16(usSceneID);
            enter.PushU32(180);
            server.Reply(enter);
        }
        Assert.Equal(usSceneID, Single<CSceneManager>.Instance.m_SceneData.usID);
        Assert.Equal((byte)type, Single<CSceneManager>.Instance.m_SceneData.type);
        Assert.Equal(180u, Single<CSceneManager>.Instance.m_SceneData.uiFightTime);
    }

    /// <summary>The popup messages, the ones still queued behind the one on show too.</summary>
    static List<string> Popups()
    {
        return new List<UILabel>(MessageWindow.Instance.tsParent.GetComponentsInChildren<UILabel>(true)).ConvertAll(l => l.text);
    }

    UILabel Label(string path)
    {
        return m_Scene.m_Player.Find(path).GetComponent<UILabel>();
    }

    // The gold stage shows its plays, force and rewards from GoldInfo.xml; with no plays left the start
    // is refused; else it sends the stage's campaign type and scene, and the enter reply's case prepares
    // that scene.
    [Fact]
    public void GoldStageShowsPlaysStartsAndRefusesWithNoPlaysLeft()
    {
        Tables(11600);
        Load("LoadGoldInfoConfig", "GoldInfo.xml");
        CAccountData.Instance.m_EctypeCountMap[11600] = 3;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Gold;
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal("0/3", Label("UI_GoldWindow/_timesLabel").text);
        m_Scene.m_Player.Do("click UI_GoldWindow/_startBtn");
        Assert.Contains("没有挑战次数了！", Popups());
        m_Scene.m_Player.Do("click UI_GoldWindow/_closeBtn");

        CAccountData.Instance.m_EctypeCountMap[11600] = 1;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Gold;
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal("2/3", Label("UI_GoldWindow/_timesLabel").text);
        Assert.Equal("800", Label("UI_GoldWindow/_comatLabel").text);
        Assert.Equal(2, GoldWindow.Instance._awardRoot.GetComponentsInChildren<CapacityAwardIcon>().Length);

        Start("UI_GoldWindow/_startBtn", eCampaignType.eCT_GOLDENLAND, 11600, eServerPrivate.MSG_MBC_ACK_ENTER_GOLDENLAND);
        m_Scene.m_Player.Do("click UI_GoldWindow/_closeBtn");
    }

    // The life well lists its difficulties from LifeWellsInfor.xml with the first one chosen; on a day
    // it is closed the start is refused; on an open day it sends the chosen scene (its Hard, level 30),
    // and the enter reply's case prepares it.
    [Fact]
    public void LifeWellRefusesOnClosedDayAndStartsOnOpenDay()
    {
        Tables(15101);
        Load("LoadCapacityInfoConfig", "LifeWellsInfor.xml");
        CAccountData.Instance.m_EctypeCountMap[15100] = 0;
        CAccountData.Instance.LoginDateTime = new DateTime(2026, 1, 1);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Capacity;
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal("3/3", Label("UI_CapacityWindow/_timesLabel").text);
        Assert.Equal("600", Label("UI_CapacityWindow/_comatLabel").text);
        Assert.Equal(2, CapacityWindow.Instance._grid.GetComponentsInChildren<DifficultyItem>().Length);
        m_Scene.m_Player.Do("click UI_CapacityWindow/_startBtn");
        Assert.Contains(Language.Get(20071), Popups());

        CAccountData.Instance.LoginDateTime = new DateTime(2026, 1, 3);
        byte ucLevel = CAccountData.Instance.m_ucLevel;
        CAccountData.Instance.m_ucLevel = 30;
        m_Scene.m_Player.Do("click UI_CapacityWindow/_grid/DifficultyItem(Clone)#2");
        Start("UI_CapacityWindow/_startBtn", eCampaignType.eCT_LIFEWELL, 15102, eServerPrivate.MSG_MBC_ACK_ENTER_LIFEWELL);
        CAccountData.Instance.m_ucLevel = ucLevel;
        m_Scene.m_Player.Do("click UI_CapacityWindow/_closeBtn");
    }

    // The trial dungeons show their difficulties from PitfallInfo.xml and MagicEctypeInfo.xml; a
    // difficulty above the hero's level is refused; the easy one starts with the dungeon's campaign
    // type, and the enter reply's case prepares its scene.
    [Fact]
    public void TrialDungeonRefusesLevelTooLowAndStartsEasyDifficulty()
    {
        Tables(15201);
        Load("LoadPitfallInfoConfig", "PitfallInfo.xml");
        Load("LoadMagicEctypeConfig", "MagicEctypeInfo.xml");
        CAccountData.Instance.m_ucLevel = 1;
        CAccountData.Instance.m_usActivityValue = 60;
        CAccountData.Instance.m_EctypeCountMap[15200] = 0;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_MagicEctype;
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal("Storm Eye", Label("UI_MagicEctypeWindow/DifficultEctypeInfo(Clone)/UIStretchX/TopTitleBar/TopTitle/MapNameLabel").text);
        m_Scene.m_Player.Do("click UI_MagicEctypeWindow/btn_Close");

        Single<CUIManager>.Instance.UIState = eUIState.eUI_Pitfall;
        m_Scene.m_Player.Wait(0.1f);
        string info = "UI_PitfallWindow/DifficultEctypeInfo(Clone)/";
        Assert.Equal("700", Label(info + "UIStretchX/MapInfo/lb_Force").text);
        Assert.Equal("[9DFF00]2[9DFF00]/2", Label(info + "UIStretchX/MapInfo/lb_Count").text);
        Transform grid = m_Scene.m_Player.Find(info + "ScrollView/UIStretchX/Grid").transform;
        UICamera.Click(grid.GetChild(1).gameObject);
        Assert.Equal("3500", Label(info + "UIStretchX/MapInfo/lb_Force").text);
        m_Scene.m_Player.Do("click " + info + "UIStretchX/btn_Start");
        Assert.Contains(Single<CUIManager>.Instance.localText(1423, "30"), Popups());

        UICamera.Click(grid.GetChild(0).gameObject);
        Start(info + "UIStretchX/btn_Start", eCampaignType.eCT_TRAP, 15201, eServerPrivate.MSG_MBC_ACK_ENTER_TRAP);
        m_Scene.m_Player.Do("click UI_PitfallWindow/btn_Close");
    }

    // The sky city lists its stages from SkyCityInfo.txt with the plays they share (counted under 15800); a
    // chosen stage shows its force, plays and rewards; with no plays left its start is refused; else the second
    // stage starts as eCT_SKYCITY, the window closes, and the enter reply's case prepares the stage's scene.
    [Fact]
    public void SkyCityShowsStageRefusesWithNoPlaysAndStarts()
    {
        Tables(15801);
        if (GameConfig.Instance.m_SkyCityDic.Count == 0) Load("LoadSkyCityConfig", "SkyCityInfo.txt");
        CAccountData.Instance.m_usActivityValue = 60;
        CAccountData.Instance.m_EctypeCountMap[15800] = 2;
        // The sky city window opens over the home screen (its OnEnable sets the home's mask).
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        m_Scene.m_Player.Wait(0.1f);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_SkyCity;
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal("0/2", Label("UI_SkyCityWindow/UIStretchX/Grid/EctypeItem(Clone)/m_lbCount").text);
        Assert.Equal("0/2", Label("UI_SkyCityWindow/UIStretchX/Grid/EctypeItem(Clone)#2/m_lbCount").text);
        m_Scene.m_Player.Do("click UI_SkyCityWindow/UIStretchX/Grid/EctypeItem(Clone)");
        Assert.Equal("1000", Label("UI_SkyCityWindow/CommonEctypeInfo/UIStretchX/MapInfo/lb_Force").text);
        m_Scene.m_Player.Do("click UI_SkyCityWindow/CommonEctypeInfo/UIStretchX/btn_Start");
        Assert.Contains(Language.Get("1660"), Popups());

        CAccountData.Instance.m_EctypeCountMap[15800] = 0;
        m_Scene.m_Player.Do("click UI_SkyCityWindow/UIStretchX/Grid/EctypeItem(Clone)#2");
        Start("UI_SkyCityWindow/CommonEctypeInfo/UIStretchX/btn_Start", eCampaignType.eCT_SKYCITY, 15802, eServerPrivate.MSG_MBC_ACK_ENTER_STORMEYE, SkyCityWindow.Instance.gameObject);
    }

    // The fallen nest shows its difficulties, plays and rewards from FallenNestInfo.xml; a difficulty
    // above the hero's level cannot be chosen; the start sends the easy scene as eCT_FALLENNEST and
    // closes the window, and the enter reply's case prepares the scene.
    [Fact]
    public void FallenNestKeepsLockedDifficultyAndStarts()
    {
        Tables(11501);
        if (GameConfig.Instance.m_FallenNestInfo.btSceneType == 0) Load("LoadFallenNestInfoConfig", "FallenNestInfo.xml");
        CAccountData.Instance.m_ucLevel = 1;
        CAccountData.Instance.m_usActivityValue = 60;
        CAccountData.Instance.m_EctypeCountMap[11500] = 1;
        // The window shows its panels 0.3 s after it opens (RefreshAni).
        Single<CUIManager>.Instance.UIState = eUIState.eUI_FallenNestInfo;
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal("[9DFF00]2[9DFF00]/3", Label("UI_FallenNestInfoWindow/ScenePayerCountLabel").text);
        Assert.Equal("Money1", FallenNestInfoWindow.Instance.AwardIconPrefabArray[1].AwardIconSprite.spriteName);
        m_Scene.m_Player.Do("click UI_FallenNestInfoWindow/ViewPanel/gird/1");
        Assert.Equal("800", Label("UI_FallenNestInfoWindow/SceneCombatValLabel").text);

        Start("UI_FallenNestInfoWindow/StartGameButton", eCampaignType.eCT_FALLENNEST, 11501, eServerPrivate.MSG_MBC_ACK_ENTER_FALLENNEST, FallenNestInfoWindow.Instance.gameObject);
    }

    // The gold nation shows its difficulties, plays and rewards from GuardInfo.xml; with no plays left
    // the start is refused; else it prepares the scene itself and sends it as a main task, whose enter
    // reply (CMsgFactory.OnEnterEctype) sets the fight.
    [Fact]
    public void GoldNationRefusesWithNoPlaysAndStartsAsMainTask()
    {
        Tables(12701);
        if (GameConfig.Instance.m_GoldNationInfo.btSceneType == 0) Load("LoadGoldNationConfig", "GuardInfo.xml");
        CAccountData.Instance.m_ucLevel = 1;
        CAccountData.Instance.m_usActivityValue = 60;
        CAccountData.Instance.m_EctypeCountMap[12701] = 2;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_GoldLand;
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal("0/2", Label("UI_GoldNationWindow/ScenePayerCountLabel").text);
        Assert.Equal("900", Label("UI_GoldNationWindow/SceneCombatValLabel").text);
        m_Scene.m_Player.Do("click UI_GoldNationWindow/StartGameButton");
        Assert.Contains(Single<CUIManager>.Instance.localText(sLocalStrID.eLS_ectypeInfoPlayedOut), Popups());
        m_Scene.m_Player.Do("click UI_GoldNationWindow/CloseButton");

        CAccountData.Instance.m_EctypeCountMap[12701] = 0;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_GoldLand;
        m_Scene.m_Player.Wait(0.1f);
        using (ModeServer server = new ModeServer(m_Scene.m_Player))
        {
            m_Scene.m_Player.Do("click UI_GoldNationWindow/StartGameButton");
            CMsg start = server.Next();
            Assert.Equal((ushort)eServerPrivate.MSG_GT2M_REQ_MAIN_TASK, start.GetMsgType());
            start.PopU8();
            start.PopU8();
            Assert.Equal(12701, start.PopU16());
            CMsgPacket enter = new CMsgPacket(eServerPrivate.MSG_SV2C_ENTER_ECTYPE);
            enter.SetMsgExtra((byte)eCampaignType.eCT_FRESHENEMY);
            enter.PushU32(180);
            server.Reply(enter);
        }
        Assert.Equal(12701, Single<CSceneManager>.Instance.m_SceneData.usID);
        Assert.Equal(180u, Single<CSceneManager>.Instance.m_SceneData.uiFightTime);
        m_Scene.m_Player.Do("click UI_GoldNationWindow/CloseButton");
    }

    // The boss tower shows the account's floor from BossTowerInfo.txt: the current stage's text,
    // plays, force and rewards; with no plays left the fight is refused; else it starts the stage as
    // eCT_BOSSTOWER and the enter reply's case prepares it. A cleared floor's chest shows the box's
    // items and asks for the floor bonus, whose reply's case credits them once.
    [Fact]
    public void BossTowerShowsStageRefusesWithNoPlaysStartsAndAsksFloorChest()
    {
        Tables(13101);
        if (GameConfig.Instance.m_BossTowerDic.Count == 0) GameConfig.Instance.LoadBossTowerInfo(Table("BossTowerInfo.txt"));
        CAccountData.Instance.m_ucLevel = 1;
        CAccountData.Instance.m_ucTowerLevel = 1;
        CAccountData.Instance.m_ucTowerIndexInLevel = 1;
        CAccountData.Instance.m_EctypeCountMap[13102] = 3;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_BossTower;
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal("The ghoul captain.", Label("UI_BossTowerWindow/lbl_desc").text);
        Assert.Equal("[AEFF00]0/3", Label("UI_BossTowerWindow/lbl_surplusCount").text);
        Assert.Equal("[FFC411]1200", Label("UI_BossTowerWindow/lblBattleValue").text);
        Assert.Equal("Money1", BossTowerWindow.Instance.AwardIconArray[1].AwardIconSprite.spriteName);
        m_Scene.m_Player.Do("click UI_BossTowerWindow/BattleButton");
        Assert.Contains(Single<CUIManager>.Instance.localText(1660), Popups());
        m_Scene.m_Player.Do("click UI_BossTowerWindow/CloseButton");

        CAccountData.Instance.m_EctypeCountMap[13102] = 0;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_BossTower;
        m_Scene.m_Player.Wait(0.1f);
        Start("UI_BossTowerWindow/BattleButton", eCampaignType.eCT_BOSSTOWER, 13102, eServerPrivate.MSG_SV2C_ACK_ENTER_BOSSTOWER, BossTowerWindow.Instance.gameObject);

        // Floor 1 cleared up to its boss: opening the tower asks for the next floor, whose reply moves the
        // account and the window to floor 2.
        CAccountData.Instance.m_ucTowerIndexInLevel = 3;
        CAccountData.Instance.m_BossLayerReward.Remove(1);
        using (ModeServer server = new ModeServer(m_Scene.m_Player))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_BossTower;
            CMsg next = server.Next();
            Assert.Equal((ushort)eServerPrivate.MSG_CBM_REQ_GOTO_NEXT_TOWERLEVEL, next.GetMsgType());
            Assert.Equal(13103, next.PopU16());
            CMsgPacket floor = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_GOTO_NEXT_TOWERLEVEL);
            floor.PushU8(2);
            floor.PushU8(0);
            server.Reply(floor);
        }
        Assert.Equal(2, CAccountData.Instance.m_ucTowerLevel);
        Assert.Equal("The second floor wakes.", Label("UI_BossTowerWindow/lbl_desc").text);
        UICamera.Click(BossTowerWindow.Instance.grid.transform.GetChild(0).gameObject);
        Assert.Equal("Money0", BossTowerWindow.Instance.TaskAwardItemArray[0].AwardIconSprite.spriteName);
        Assert.Equal("10", BossTowerWindow.Instance.TaskAwardItemArray[1].AwardItemCount.text);
        uint uiGold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold], uiGems = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem];
        using (ModeServer server = new ModeServer(m_Scene.m_Player))
        {
            m_Scene.m_Player.Do("click UI_BossTowerWindow/gotoRoot/layerGet");
            CMsg bonus = server.Next();
            Assert.Equal((ushort)eServerPrivate.MSG_CBM_REQ_BOSSTOWER_LEVEL_BONUS, bonus.GetMsgType());
            Assert.Equal(13103, bonus.PopU16());
            server.Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_BOSSTOWER_LEVEL_BONUS"));
        }
        Assert.Equal(1, CAccountData.Instance.m_BossLayerReward[1]);
        // the chest's reward (Item.txt 3) credited as the reply gives it
        Assert.Equal(uiGold + 1000, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.Equal(uiGems + 10, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        // claimed once: its button is gone with the chest's panel, and the opened chest opens no panel again
        Assert.False(BossTowerWindow.Instance.layerGet.activeInHierarchy);
        m_Scene.m_Player.Do("click UI_BossTowerWindow/CloseButton");
        Single<CUIManager>.Instance.UIState = eUIState.eUI_BossTower;
        m_Scene.m_Player.Wait(0.1f);
        UICamera.Click(BossTowerWindow.Instance.grid.transform.GetChild(0).gameObject);
        Assert.False(BossTowerWindow.Instance.layerGet.activeInHierarchy);
        m_Scene.m_Player.Do("click UI_BossTowerWindow/CloseButton");
    }

    // The spirit world puts its stages from SpiritWorldInfo.txt on the map; a stage above the hero's
    // level cannot be chosen; the chosen stage shows its plays, force and rewards and starts as
    // eCT_SPIRITWORLD, and the enter reply's case prepares its scene.
    [Fact]
    public void SpiritWorldLocksHighStageAndStartsChosenStage()
    {
        Tables(11101);
        if (GameConfig.Instance.m_SPetMapDic.Count == 0) Load("LoadSpiritWorldInfo", "SpiritWorldInfo.txt");
        CAccountData.Instance.m_ucLevel = 1;
        CAccountData.Instance.m_usActivityValue = 60;
        CAccountData.Instance.m_EctypeCountMap[SceneTypeDef.PetMap] = 1;
        // The map opens over the home screen (it refreshes the home's player info).
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        m_Scene.m_Player.Wait(0.1f);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_PetMap;
        m_Scene.m_Player.Wait(0.1f);
        Assert.False(petMapWindow.Instance.petMapDic[2].GetComponent<BoxCollider>().enabled);
        m_Scene.m_Player.Do("click UI_PetMapWindow/mapRoot/PetMapItem(Clone)");
        Assert.Equal("[9DFF00]2[9DFF00]/3", Label("UI_PetMapWindow/petMapInfoRoot/lblPlayCount").text);
        Assert.Equal("600", Label("UI_PetMapWindow/petMapInfoRoot/lblBattle").text);
        Assert.Equal("300", Label("UI_PetMapWindow/petMapInfoRoot/awardArray0/AwardItemCount").text);

        Start("UI_PetMapWindow/petMapInfoRoot/btnStart", eCampaignType.eCT_SPIRITWORLD, 11101, eServerPrivate.MSG_SV2C_ACK_ENTER_SPIRITWORLD);
        m_Scene.m_Player.Do("click UI_PetMapWindow/CloseButton");
    }

    // The dark portals show their names from DarkDoorInfo.xml; a portal open today lists its
    // difficulties, force and rewards; with no plays left the start is refused; else it starts the
    // portal's campaign type, the window closes, and the enter reply's case prepares the scene.
    [Fact]
    public void DarkPortalRefusesWithNoPlaysAndStartsOpenPortal()
    {
        Tables(11201);
        if (GameConfig.Instance.m_DarkPortalList.Count == 0) Load("LoadDarkPortalInfo", "DarkDoorInfo.xml");
        CAccountData.Instance.m_ucLevel = 1;
        CAccountData.Instance.m_usActivityValue = 60;
        CAccountData.Instance.LoginDateTime = new DateTime(2026, 1, 1);
        CAccountData.Instance.m_EctypeCountMap[11200] = 2;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_DarkPortal;
        m_Scene.m_Player.Wait(0.1f);
        Assert.Equal("Zombie Portal", Label("UI_DarkPortalWindow/DarkPortalTitleLabel1").text);
        m_Scene.m_Player.Do("click UI_DarkPortalWindow/DarkPortalArray/0");
        m_Scene.m_Player.Wait(0.5f);
        Assert.Equal("700", Label("UI_DarkPortalWindow/PortalInfoGameObject/SceneCombatValLabel").text);
        Assert.Equal("[ef0000]0[9DFF00]/2", Label("UI_DarkPortalWindow/PortalInfoGameObject/ScenePayerCountLabel").text);
        m_Scene.m_Player.Do("click UI_DarkPortalWindow/PortalInfoGameObject/StartGameButton");
        Assert.Contains(Single<CUIManager>.Instance.localText(1660), Popups());

        CAccountData.Instance.m_EctypeCountMap[11200] = 0;
        m_Scene.m_Player.Do("click UI_DarkPortalWindow/PortalInfoGameObject/SceneViewCloseButton");
        m_Scene.m_Player.Do("click UI_DarkPortalWindow/DarkPortalArray/0");
        m_Scene.m_Player.Wait(0.5f);
        Start("UI_DarkPortalWindow/PortalInfoGameObject/StartGameButton", eCampaignType.eCT_DEVIL, 11201, eServerPrivate.MSG_SV2C_ACK_ENTER_DARKDOOR, DarkPortalWindow.Instance.gameObject);
    }

    // Pet mining lays out its sites from FamInfo.txt and asks the server for the account's mines on
    // open; the reply's case (CMsgFactory.OnEnterFam) sets each site free, or closed below its level.
    [Fact]
    public void PetMiningAsksMinesOnOpenAndShowsFreeAndClosedSites()
    {
        Tables(11600);
        if (GameConfig.Instance.m_famList.Count == 0) Load("LoadFamInfo", "FamInfo.txt");
        CAccountData.Instance.m_ucLevel = 1;
        CAccountData.Instance.m_MinesMap.Clear();
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        m_Scene.m_Player.Wait(0.1f);
        using (ModeServer server = new ModeServer(m_Scene.m_Player))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Mining;
            CMsg enter = server.Next();
            Assert.Equal((ushort)eServerPrivate.MSG_CBM_REQ_ENTER_FAM, enter.GetMsgType());
            MiningItemInfo[] sites = MiningWindow.Instance.grid.GetComponentsInChildren<MiningItemInfo>();
            Assert.Equal(2, sites.Length);
            Assert.Equal(string.Empty, sites[1].lblState.text ?? string.Empty);
            CMsgPacket mines = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_ENTER_FAM);
            mines.PushU16(0);
            mines.PushU32(1767225600);
            server.Reply(mines);
            Assert.Equal(Single<CUIManager>.Instance.localText(1460), sites[0].lblState.text);
            Assert.Equal(Single<CUIManager>.Instance.localText(1461, "30"), sites[1].lblState.text);
            Assert.False(sites[1].GetComponent<BoxCollider>().enabled);
        }
        m_Scene.m_Player.Do("click UI_MiningWindow/btnClose");
    }

    // From the home's mines button a free site takes a pet: its list shows the pet and the dig's gold from
    // FamInfo.txt, the send starts the dig (OnStartPetMining; the mines reply after it puts the pet and its
    // time on the site), and the site's call back ends it (OnFinishPetMining): the reply's gold, the site free.
    [Fact]
    public void PetMiningSendsPetAndCallsItBack()
    {
        // logged in afresh: the role data sets the stand-in's kept totals and the role's alike
        m_Scene.Home(true);
        m_Scene.Do("click UI_Home/ButtonRoot/icon_mijing");
        string site = "UI_MiningWindow/miningRoot/grid/MiningItem(Clone)";
        m_Scene.Do("click " + site);
        m_Scene.Do("click UI_MiningWindow/selectPetRoot/PetGrid/3001");
        Assert.Equal("Fox", Label("UI_MiningWindow/selectPetRoot/PetGrid/3001/lblPetName").text);
        Assert.Equal("300", MiningWindow.Instance.awardArray[0].AwardItemCount.text);
        m_Scene.Do("click UI_MiningWindow/selectPetRoot/petGo");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal(1767232800u, CAccountData.Instance.m_MinesMap[14001].uiMiningEndTime);
        Assert.Equal(Single<CUIManager>.Instance.localText(1463), Label(site + "/btnCancel/Label").text);
        Assert.StartsWith(Language.Get("REMAIN_TIME"), Label(site + "/lblState").text);

        m_Scene.Do("click " + site + "/btnCancel");
        m_Scene.m_Player.Wait(1f);
        Assert.False(CAccountData.Instance.m_MinesMap.ContainsKey(14001));
        Assert.Equal(50300u, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.Equal(Single<CUIManager>.Instance.localText(1460), Label(site + "/lblState").text);
        Assert.False(m_Scene.m_Player.Find(site).GetComponent<MiningItemInfo>().awardArray[0].gameObject.activeSelf);
        m_Scene.Do("click UI_MiningWindow/btnClose");
    }

    // From the home's spirit realm button a chosen stage's sweep asks for one round; the reply's case
    // (OnSweepEctype) adds the round's items, sets the stamina and opens the sweep window with the round's exp;
    // with no plays left it buys one.
    [Fact]
    public void SpiritWorldSweepShowsTheRoundAndAddsItsItems()
    {
        // logged in afresh: the stand-in's energy is the role data's 60
        m_Scene.Home(true);
        ushort usCrystals = CAccountData.Instance.GetItemCount(143);
        m_Scene.Do("click UI_Home/ButtonRoot/icon_lingjie");
        m_Scene.Do("click UI_PetMapWindow/mapRoot/PetMapItem(Clone)");
        m_Scene.Do("click UI_PetMapWindow/petMapInfoRoot/btnSweep");
        m_Scene.m_Player.Wait(3f);
        Assert.Equal("20", Label("UI_SweepingWindow/sweepTotal/lbl_exp").text);
        Assert.Equal("item_143", SweepingWindow.Instance.sweepTotal.awardList[0].AwardIconSprite.spriteName);
        Assert.Equal(usCrystals + 1, CAccountData.Instance.GetItemCount(143));
        Assert.Equal(54, CAccountData.Instance.m_usActivityValue);
        m_Scene.Do("click UI_SweepingWindow/btn_exit");
        // With no plays left the sweep opens the buy window (BuyCount.xml: one a day); the purchase's reply gives a play
        // back, and a second purchase is refused with the code's message.
        CAccountData.Instance.m_EctypeCountMap[SceneTypeDef.PetMap] = 3;
        CAccountData.Instance.m_BuyCountMap[(byte)eBuyCountType.eBCT_SpiritWorld] = 0;
        m_Scene.Do("click UI_PetMapWindow/petMapInfoRoot/btnSweep");
        Assert.Equal(Single<CUIManager>.Instance.localText(1950, 1, 1), Label("UI_TopupWindow/root/lblCount").text);
        m_Scene.Do("click UI_TopupWindow/root/btnOk");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal("[9DFF00]1[9DFF00]/3", Label("UI_PetMapWindow/petMapInfoRoot/lblPlayCount").text);
        m_Scene.Do("click UI_TopupWindow/root/btnOk");
        Assert.Equal(Single<CUIManager>.Instance.localText(1943), Label("UI_TopupWindow/childRoot/lblHint").text);
        m_Scene.Do("click UI_TopupWindow/childRoot/btnChildCancel");
        m_Scene.Do("click UI_PetMapWindow/petMapInfoRoot/btnExit");
        m_Scene.Do("click UI_PetMapWindow/CloseButton");
    }

    // With the first floor's ghoul captain cleared, its stage is chosen from the home's boss tower button and
    // its sweep asks for one round; the reply's case (OnSweepBossTower) counts the play and opens the sweep
    // window with the round's exp.
    [Fact]
    public void BossTowerSweepsClearedStage()
    {
        m_Scene.Home();
        CAccountData.Instance.m_ucTowerLevel = 1;
        CAccountData.Instance.m_ucTowerIndexInLevel = 2;
        CAccountData.Instance.m_EctypeCountMap[13102] = 0;
        m_Scene.Do("click UI_Home/ButtonRoot/icon_bosstower");
        m_Scene.Do("click UI_BossTowerWindow/bossTowerBar1");
        Assert.Equal("The ghoul captain.", Label("UI_BossTowerWindow/lbl_desc").text);
        Assert.True(BossTowerWindow.Instance.StartGameButton.GetComponent<BoxCollider>().enabled);
        m_Scene.Do("click UI_BossTowerWindow/StartGameButton");
        m_Scene.m_Player.Wait(3f);
        Assert.Equal("40", Label("UI_SweepingWindow/sweepTotal/lbl_exp").text);
        Assert.Equal(1, CAccountData.Instance.GetEctypePlayCount(13102));
        Assert.Equal("[AEFF00]2/3", Label("UI_BossTowerWindow/lbl_surplusCount").text);
        m_Scene.Do("click UI_SweepingWindow/btn_exit");
        m_Scene.Do("click UI_BossTowerWindow/CloseButton");
    }

    // The home's doomsday button opens the doomsday battle with ArmageddonInfo.xml's title, courage points
    // and plays for the role's VIP level, the role in the first party slot; its fight sends the boss scene and the friend invited
    // as eCT_ARMAGEDDON, and the reply's case (LoadingArmageddon) prepares the scene.
    [Fact]
    public void DoomsdayShowsBossBuysPlaysAndStartsFight()
    {
        // logged in afresh: the role data sets the stand-in's kept totals and the role's alike
        m_Scene.Home(true);
        CAccountData.Instance.m_EctypeCountMap[12801] = 0;
        m_Scene.Do("click UI_Home/ButtonRoot/icon_mrjz");
        Assert.Equal("Doomsday Battle", Label("LayoutLastDayBattle/MainWidget/Title/TitleBg/TitleBg/Label").text);
        Assert.Equal("30", Label("LayoutLastDayBattle/MainWidget/FriendWidget/ScoreBg/ScoreNum").text);
        Assert.Equal("[83F400]2/2", Label("LayoutLastDayBattle/MainWidget/FriendWidget/VipCount").text);
        Assert.Equal(CAccountData.Instance.m_ucLevel.ToString(), Label("LayoutLastDayBattle/FriendScrollView/Widget/Grid/TemplateAddFriend(Clone)/MainWidget/LevelBg/Lv").text);
        // Its buy-plays goes through the buy window (BuyCount.xml: one a day at VIP 0): the reply's case (OnBuyCounts)
        // counts the purchase and sets the gems, and the window hides its buy button (UpdataBuyLastDayCount); a second
        // purchase is refused with the code's message.
        CAccountData.Instance.m_BuyCountMap[(byte)eBuyCountType.eBCT_Armageddon] = 0;
        m_Scene.Do("click LayoutLastDayBattle/MainWidget/ResetBtn");
        Assert.Equal(Single<CUIManager>.Instance.localText(1950, 1, 1), Label("UI_TopupWindow/root/lblCount").text);
        m_Scene.Do("click UI_TopupWindow/root/btnOk");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal(1, CAccountData.Instance.m_BuyCountMap[(byte)eBuyCountType.eBCT_Armageddon]);
        Assert.Equal(980u, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
        Assert.False(m_Scene.m_Player.Find("LayoutLastDayBattle/MainWidget/ResetBtn").activeSelf);
        m_Scene.Do("click UI_TopupWindow/root/btnOk");
        Assert.Equal(Single<CUIManager>.Instance.localText(1943), Label("UI_TopupWindow/childRoot/lblHint").text);
        m_Scene.Do("click UI_TopupWindow/childRoot/btnChildCancel");

        // A free party slot's add lists the role's friends; the friend picked fills the slot and goes with the fight.
        Transform slots = m_Scene.m_Player.Find("LayoutLastDayBattle/FriendScrollView/Widget/Grid").transform;
        UICamera.Click(slots.GetChild(1).Find("MainWidget/Add").gameObject);
        m_Scene.m_Player.Wait(0.1f);
        Transform friends = TemplateChildUIBase.Instance.m_gridInviteFriend.transform;
        Assert.Equal(CAccountData.Instance.FriendTipList.Count, friends.childCount);
        SMsgS2CFriendTip friend = friends.GetChild(0).GetComponent<TemplateInviteFriendItem>().m_FriendData;
        UICamera.Click(friends.GetChild(0).gameObject);
        Assert.Equal(friend.Tip.PlayerName, slots.GetChild(1).Find("MainWidget/Name").GetComponent<UILabel>().text);

        using (ModeServer server = new ModeServer(m_Scene.m_Player))
        {
            m_Scene.Do("click LayoutLastDayBattle/MainWidget/FriendWidget/ChallengeBtn");
            CMsg start = server.Next();
            Assert.Equal((ushort)eServerPrivate.MSG_CBM_REQ_START_BIGBOSS, start.GetMsgType());
            Assert.Equal((byte)eCampaignType.eCT_ARMAGEDDON, start.GetMsgExtra());
            Assert.Equal(12801, start.PopU16());
            Assert.Equal(1, start.PopU16());
            Assert.Equal(friend.Tip.uiCharID, start.PopU32());
            CMsgPacket fight = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_START_BIGBOSS);
            fight.SetMsgExtra((byte)eCampaignType.eCT_ARMAGEDDON);
            fight.PushU16(12801);
            fight.PushU32(1);
            fight.PushU32(180);
            server.Reply(fight);
            Assert.Equal(12801, Single<CSceneManager>.Instance.m_SceneData.usID);
            Assert.Equal((byte)eCampaignType.eCT_ARMAGEDDON, Single<CSceneManager>.Instance.m_SceneData.type);
            Assert.Equal(180u, Single<CSceneManager>.Instance.m_SceneData.uiFightTime);
            // Its boss comes by the scene's wave (SceneCfg.xml 12801) under the boss bar's name; its death sends
            // BIGBOSS_RESULT, whose reply's case (OnFinishArmageddon) opens the win window.
            m_Scene.m_Player.Wait(3f);
            Assert.Equal("Wolf", Label("UI_GameWindow/m_labName").text);
            m_Scene.Do("click UI_GameWindow/Skill1/SkillIcon1");
            m_Scene.m_Player.Wait(1f);
            m_Scene.Do("click UI_GameWindow/Skill1/SkillIcon1");
            m_Scene.m_Player.Wait(2f);
            Assert.Equal((ushort)eServerPrivate.MSG_CBM_REQ_BIGBOSS_RESULT, server.Next().GetMsgType());
            server.Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_BIGBOSS_RESULT"));
        }
        Assert.True(WinWindow.Instance != null && WinWindow.Instance.gameObject.activeSelf, m_Scene.m_Player.Screen());
        m_Scene.Do("click UI_WinWindow/ButtonNextObj");
        m_Scene.m_Player.Wait(2f);
    }

    // The expedition map puts its stages from EternalFantasyInfo.txt on its path; with stage 1 cleared its chest can be
    // claimed and stage 2 is the next; stage 1 itself is refused (cleared); the chest's reward window sends the claim, and
    // the reply's case marks the chest taken, adds its reward and closes the reward window; the next stage shows its
    // enemy team from the team reply.
    [Fact]
    public void ExpeditionRefusesClearedStageClaimsItsChestAndShowsNextTeam()
    {
        Tables(13101);
        if (GameConfig.Instance.GetExpeditionData().Count == 0) Load("LoadExptditionConfig", "EternalFantasyInfo.txt");
        CAccountData.Instance.SetTotalCountMap(eActionCountType.eACT_Expedition, 2);
        CAccountData.Instance.SetTotalCountMap(eActionCountType.eACT_ExpeditionBonus, 0);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Expedition;
        m_Scene.m_Player.Wait(0.1f);
        ExpeditionLevelItem first = ExpeditionWindow.Instance._scrollRoot.GetChild(0).GetComponent<ExpeditionLevelItem>();
        ExpeditionLevelItem second = ExpeditionWindow.Instance._scrollRoot.GetChild(1).GetComponent<ExpeditionLevelItem>();
        Assert.Equal("Frozen Pass", first._itemName.text);
        Assert.Equal("Mammoth Ridge", second._itemName.text);
        Assert.True(first.effect.activeSelf);
        Assert.True(second.LevelEffect.activeSelf);
        UICamera.Click(first._levelIcon.gameObject);
        Assert.Contains(Language.Get("20346"), Popups());

        UICamera.Click(first._boxIcon.gameObject);
        m_Scene.m_Player.Wait(0.1f);
        // The chest's gold comes from the role's level and the stage ((1 + 0) * 500 + 10000), its items from chest 181.
        Assert.Equal("10500", TaskAwardWindow.Instance.TaskAwardItemArray[0].AwardItemCount.text);
        Assert.Equal("2", TaskAwardWindow.Instance.TaskAwardItemArray[1].AwardItemCount.text);
        uint gold = CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        using (ModeServer server = new ModeServer(m_Scene.m_Player))
        {
            UICamera.Click(TaskAwardWindow.Instance.BottomCloseButton);
            CMsg claim = server.Next();
            Assert.Equal((ushort)eServerPrivate.MSG_CBM_REQ_EXPEDITION_BONUS, claim.GetMsgType());
            Assert.Equal(14, claim.GetMsgExtra());
            Assert.Equal(1, claim.PopU8());
            CMsgPacket taken = new CMsgPacket(eServerPrivate.MSG_MBC_ACK_EXPEDITION_BONUS);
            taken.PushU32(2);
            taken.PushU32(10500);
            taken.PushU32(0);
            taken.PushU16(1);
            taken.PushU16(121);
            taken.PushU16(2);
            server.Reply(taken);
        }
        Assert.Equal(gold + 10500, CAccountData.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.False(TaskAwardWindow.Instance.gameObject.activeSelf);
        Assert.Equal("qrmr_bx1_kai", first._boxIcon.spriteName);
        Assert.True(first.BoxOpenEnd.activeSelf);
        Assert.False(first.effect.activeSelf);

        // The next stage opens its team: the window asks for the stage's enemy team, and the reply's case shows it with
        // the enemy's power times the stage's force (2500 * 1.2) beside the role's own row.
        GameConfig.Instance.m_showEnemyDic.Remove(13010);
        using (ModeServer server = new ModeServer(m_Scene.m_Player))
        {
            UICamera.Click(second._levelIcon.gameObject);
            CMsg menu = server.Next();
            Assert.Equal((ushort)eServerPrivate.MSG_CBM_REQ_ENTER_EXPEDITION_MENU, menu.GetMsgType());
            Assert.Equal(14, menu.GetMsgExtra());
            Assert.Equal(13010, menu.PopU16());
            server.Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_ENTER_EXPEDITION_MENU"));
        }
        Assert.Equal("Mammoth Ridge", TeamInfoWindow.Instance._titleLabel.text);
        HeroInfoItem enemy = TeamInfoWindow.Instance._enemyItemList.GetChild(0).GetComponent<HeroInfoItem>();
        Assert.Equal("Brannoc", enemy._heroName.text);
        Assert.Equal("3000", enemy._heroPower.text);
        Assert.Equal(CAccountData.Instance.NickName, TeamInfoWindow.Instance._friendItemList.GetChild(0).GetComponent<HeroInfoItem>()._heroName.text);
        m_Scene.m_Player.Do("click UI_TeamerInfo/_breakBtn");
        m_Scene.m_Player.Do("click UI_Expedition/_closeBtn");
    }

    // A lost fight's result reply (OnFinishExpedition, 0 stars) opens the lose window and counts a play of 13001; with the day's
    // plays used (failCount 3 of 13000) the map refuses the stage with the code's message. With plays left the first stage's team
    // window starts its fight: the start (SMsgC2SStartExpedition) sends the stage's scene and the friends invited (none), and the
    // start reply's case (LoadingExpedition) prepares that scene as an expedition fight; a won fight's result shows its stars.
    [Fact]
    public void ExpeditionCountsLostFightRefusesWithNoPlaysStartsNextStageAndShowsWin()
    {
        m_Scene.Home();
        Tables(13000);
        if (GameConfig.Instance.GetExpeditionData().Count == 0) Load("LoadExptditionConfig", "EternalFantasyInfo.txt");
        CAccountData account = CAccountData.Instance;
        account.SetTotalCountMap(eActionCountType.eACT_Expedition, 0);
        account.m_EctypeCountMap[13001] = 2;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Expedition;
        m_Scene.m_Player.Wait(0.1f);
        ExpeditionLevelItem first = ExpeditionWindow.Instance._scrollRoot.GetChild(0).GetComponent<ExpeditionLevelItem>();
        GameConfig.Instance.m_showEnemyDic.Remove(13000);
        using (ModeServer server = new ModeServer(m_Scene.m_Player))
        {
            server.Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_EXPEDITION_RESULT:0"));
            Assert.Equal(3, account.GetEctypePlayCount(13001));
            Assert.Equal(eUIState.eUI_AthleticsLose, Single<CUIManager>.Instance.UIState);
            UICamera.Click(first._levelIcon.gameObject);
            Assert.Contains(Language.Get("20345"), Popups());
            Assert.False(TeamInfoWindow.Instance != null && TeamInfoWindow.Instance.gameObject.activeSelf);

            account.m_EctypeCountMap[13001] = 0;
            UICamera.Click(first._levelIcon.gameObject);
            Assert.Equal((ushort)eServerPrivate.MSG_CBM_REQ_ENTER_EXPEDITION_MENU, server.Next().GetMsgType());
            server.Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_ENTER_EXPEDITION_MENU"));
            m_Scene.m_Player.Do("click UI_TeamerInfo/_battleBtn");
            CMsg start = server.Next();
            Assert.Equal((ushort)eServerPrivate.MSG_CBM_REQ_START_EXPEDITION, start.GetMsgType());
            Assert.Equal(14, start.GetMsgExtra());
            Assert.Equal(13000, start.PopU16());
            Assert.Equal(0, start.PopU16());
            server.Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_START_EXPEDITION"));
            Assert.Equal(13000, Single<CSceneManager>.Instance.m_SceneData.usID);
            Assert.Equal((byte)eCampaignType.eCT_EXPEDITION, Single<CSceneManager>.Instance.m_SceneData.type);
            Assert.Equal(180u, Single<CSceneManager>.Instance.m_SceneData.uiFightTime);
            Assert.Equal("Brannoc", Single<CSceneManager>.Instance.m_OpponentDic[2205].PlayerName);

            server.Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_EXPEDITION_RESULT"));
            Assert.True(WinWindow.Instance.gameObject.activeSelf);
            Assert.Equal(7u, Single<CUIManager>.Instance.uiEvaluate);
        }
        // the fight's loading put the cached windows (the map, the team) away; the fight itself is the battle's
        Assert.True(ExpeditionWindow.Instance == null);
    }

    // The map's sweep asks the server; its reply's case (OnSweepExpedition) opens the expedition's sweep window (eUI_YZSweep) over the
    // map with the rounds, adds each round's gold to the role's, sets the stage bits and the plays, and the map, told of the sweep,
    // marks the swept stage 2 cleared.
    [Fact]
    public void ExpeditionSweepShowsRoundsAddsGoldAndClearsSweptStage()
    {
        m_Scene.Home();
        Tables(13000);
        if (GameConfig.Instance.GetExpeditionData().Count == 0) Load("LoadExptditionConfig", "EternalFantasyInfo.txt");
        CAccountData account = CAccountData.Instance;
        account.SetTotalCountMap(eActionCountType.eACT_Expedition, 2);
        account.SetTotalCountMap(eActionCountType.eACT_ExpeditionBonus, 2);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Expedition;
        m_Scene.m_Player.Wait(0.1f);
        ExpeditionLevelItem second = ExpeditionWindow.Instance._scrollRoot.GetChild(1).GetComponent<ExpeditionLevelItem>();
        Assert.True(second.LevelEffect.activeSelf);
        Assert.False(second.OpenEnd.activeSelf);
        uint gold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
        using (ModeServer server = new ModeServer(m_Scene.m_Player))
        {
            m_Scene.m_Player.Do("click UI_Expedition/_sweepBtn");
            CMsg sweep = server.Next();
            Assert.Equal((ushort)eServerPrivate.MSG_CBM_REQ_SWEEP_EXPEDITION, sweep.GetMsgType());
            Assert.Equal(14, sweep.GetMsgExtra());
            server.Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_SWEEP_EXPEDITION"));
        }
        Assert.Equal(eUIState.eUI_YZSweep, Single<CUIManager>.Instance.UIState);
        Assert.True(ExpeditionWindow.Instance.gameObject.activeSelf);
        Assert.Equal(gold + 2500, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.Equal(6u, account.GetTotalCountMap(eActionCountType.eACT_Expedition));
        Assert.Equal(0, account.GetEctypePlayCount(13001));
        Assert.True(second.OpenEnd.activeSelf);
        Assert.False(second.LevelEffect.activeSelf);
        m_Scene.m_Player.Wait(1.6f);
        Assert.Equal("2500", SweepingWindow.Instance.sweepTotal.awardList[0].AwardItemCount.text);
        m_Scene.m_Player.Do("click UI_YZSweepingWindow/btn_exit");
        m_Scene.m_Player.Do("click UI_Expedition/_closeBtn");
    }

    // The world boss (demon event) opens at level 34 (LevelLock.xml; the role is raised to it here and put back): the home's
    // demon button opens its panel with WorldBoss.xml's intro and cheer price and WorldBossReward.xml's rewards; the info
    // reply's case (OnBigBossInfo) shows the boss's level, HP share (Monster.txt 1 at level 1: 300 HP), hurt rank and, on the
    // first opening, the role data's attack cooldown; a cheer's reply (OnEncourage) counts it and sets the gems; the next cheer
    // costs more gems than the role has and is refused with the code's message; the fight button buys the cooldown off and
    // that reply's case (OnBuyWorldBossCD) ends it.
    [Fact]
    public void WorldBossShowsRankCheersRefusesAndBuysCooldown()
    {
        m_Scene.Home();
        CAccountData account = CAccountData.Instance;
        byte ucLevel = account.m_ucLevel;
        float fDuration = GameConfig.Instance.m_worldBoss.m_fDurationTime;
        DateTime login = account.LoginDateTime;
        MethodInfo setDemonLevel = typeof(HomeWindow).GetMethod("SetDemonLevel", BindingFlags.NonPublic | BindingFlags.Instance);
        account.m_ucLevel = 34;
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_WordBossAttFlag] = 0;
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_BigBossCourage] = 1;
        account.m_TotalCountMap[(ushort)eActionCountType.eACT_BigBossChallenge] = (uint)(GameGlobal.Now.AddSeconds(60) - GameGlobal.ConvertDateTime(0)).TotalSeconds;
        account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = 1000;
        LimitActivityManage.Instance.DemonHp = 0;   // the boss's HP unknown, as after a login
        try
        {
            setDemonLevel.Invoke(HomeWindow.Instance, new object[] { new object[0] });
            Assert.True(HomeWindow.Instance.DemonButton.activeSelf);
            using (ModeServer server = new ModeServer(m_Scene.m_Player))
            {
                UICamera.Click(HomeWindow.Instance.DemonButton);
                CMsg info = server.Next();
                Assert.Equal((ushort)eServerPrivate.MSG_CBMR_REQ_BIGBOSS_INFO, info.GetMsgType());
                Assert.Equal(1u, info.PopU32());
                Assert.Equal(3u, info.PopU32());
                server.Reply(GrowthTests.ReplyOf("MSG_CBMR_REQ_BIGBOSS_INFO"));
                // the boss's HP known, the panel is shown again (SetInfo: its rank asked again) with the attack cooldown running
                Assert.Equal((ushort)eServerPrivate.MSG_CBMR_REQ_BIGBOSS_INFO, server.Next().GetMsgType());
                server.Reply(GrowthTests.ReplyOf("MSG_CBMR_REQ_BIGBOSS_INFO"));
                m_Scene.m_Player.Wait(1.1f);
                string demon = "UI_LimitActivityWindow/_demonWindow/";
                Assert.True(m_Scene.m_Player.Find(demon + "_levelCDBtnObj").activeSelf);
                Assert.Equal(Language.Get(10820), Label(demon + "_startBtn/_startBtnLabel").text);
                Assert.Equal("1 level", Label(demon + "_bossLevel").text);
                Assert.Equal("60%", Label(demon + "_hpObj/_hpLaber").text);
                Assert.Equal(Language.Get(1404) + "20", Label(demon + "_bufferBtn/_needGemLabel").text);
                Transform rank = LimitActivityWindow.Instance._demonWindow._hurtGrid.transform;
                Assert.Equal(3, rank.childCount);
                Assert.Equal("Garrick", rank.GetChild(0).GetComponent<DemonHurtRankItem>()._nameLabel.text);
                Assert.Equal("1", rank.GetChild(0).GetComponent<DemonHurtRankItem>()._rankLabel.text);
                Assert.Equal("20%", rank.GetChild(0).GetComponent<DemonHurtRankItem>()._hurtLabel.text);
                Assert.Equal("6.67%", Label(demon + "_hurtRankObj/_myHurtLabel").text);
                Assert.Equal(1, LimitActivityWindow.Instance._demonWindow._demonAwardInfo._lastGrid.transform.childCount);
                // the hurt tab clicked while it is shown, then the list dragged to its end: ranks 11 to 20 asked for once
                m_Scene.Do("click " + demon + "_hurtRankBtn");
                LimitActivityWindow.Instance._demonWindow._hurtScrollView.onDragFinished();
                CMsg page = server.Next();
                Assert.Equal((ushort)eServerPrivate.MSG_CBMR_REQ_BIGBOSS_INFO, page.GetMsgType());
                Assert.Equal(11u, page.PopU32());
                Assert.Equal(20u, page.PopU32());
                server.Reply(GrowthTests.ReplyOf("MSG_CBMR_REQ_BIGBOSS_INFO"));

                m_Scene.Do("click " + demon + "_bufferBtn");
                m_Scene.Do("click UI_MessageWindow/OkButton");
                CMsg cheer = server.Next();
                Assert.Equal((ushort)eServerPrivate.MSG_CBM_REQ_ENCOURAGE, cheer.GetMsgType());
                Assert.Equal((byte)eCampaignType.eCT_BIGBOSS, cheer.GetMsgExtra());
                Assert.Equal(15501, cheer.PopU16());
                server.Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_ENCOURAGE"));
                Assert.Equal(1u, account.m_TotalCountMap[(ushort)eActionCountType.eACT_WordBossAttFlag]);
                Assert.Equal(980u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
                Assert.Equal(Language.Get(1404) + "5000", Label(demon + "_bufferBtn/_needGemLabel").text);
                m_Scene.Do("click " + demon + "_bufferBtn");
                Assert.Contains(Language.Get(1121), Popups());

                m_Scene.Do("click " + demon + "_startBtn");
                m_Scene.Do("click UI_MessageWindow/OkButton");
                CMsg cd = server.Next();
                Assert.Equal((ushort)eServerPrivate.MSG_CBM_REQ_BUY_WORLDBOSS_CD, cd.GetMsgType());
                Assert.Equal(15501, cd.PopU16());
                server.Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_BUY_WORLDBOSS_CD"));
                Assert.Equal(970u, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);
                Assert.False(m_Scene.m_Player.Find(demon + "_levelCDBtnObj").activeSelf);
                m_Scene.Do("click UI_LimitActivityWindow/_closeBtn");
            }
            // the cheers' buffs of WorldBoss.xml are whole after the panel dropped the ones bought in another hour
            Assert.Equal(2, GameConfig.Instance.m_worldBoss.m_encourageDataDic[0].attChangeDic.Count);
            // a half-hour fight, at minute 45 of its start hour: over, the home's demon button hidden
            GameConfig.Instance.m_worldBoss.m_fDurationTime = 1800;
            account.LoginDateTime = account.LoginDateTime.AddMinutes(45 - GameGlobal.Now.Minute);
            setDemonLevel.Invoke(HomeWindow.Instance, new object[] { new object[0] });
            Assert.False(HomeWindow.Instance.DemonButton.activeSelf);
        }
        finally
        {
            GameConfig.Instance.m_worldBoss.m_fDurationTime = fDuration;
            account.LoginDateTime = login;
            account.m_ucLevel = ucLevel;
            setDemonLevel.Invoke(HomeWindow.Instance, new object[] { new object[0] });
            if (LimitActivityWindow.Instance != null) LimitActivityWindow.Instance.gameObject.SetActive(false);
        }
    }

    /// <summary>A stage's fight from its start in the window: its wolf killed with two fireballs.</summary>
    void Fight(string window, string start)
    {
        m_Scene.Do("click UI_Home/ButtonRoot/" + window);
        m_Scene.Do("click " + start);
        m_Scene.m_Player.Wait(3f);
        m_Scene.Do("click UI_GameWindow/Skill1/SkillIcon1");
        m_Scene.m_Player.Wait(1f);
        m_Scene.Do("click UI_GameWindow/Skill1/SkillIcon1");
        m_Scene.m_Player.Wait(3f);
    }

    // The gold stage's wolf dies (SceneCfg.xml 11600: its finish trigger 7000) under a role past level 1, whose level the
    // result looks the keeper's HP up at (MonsterAttribute.txt): GOLDENLAND_RESULT goes out with the damage capped at it, and
    // its reply's case (OnFinishSpiritWorld) counts the play under 11600 and the role's energy less the stage's 6
    // (GoldInfo.xml), at the role's own level (no level-up), and opens the win window; its button goes home.
    [Fact]
    public void GoldStageFightEndsWithItsWinWindow()
    {
        // logged in afresh: the role's energy is the role data's
        m_Scene.Home(true);
        byte ucLevel = CAccountData.Instance.m_ucLevel;
        CAccountData.Instance.m_ucLevel = 34;
        CAccountData.Instance.m_EctypeCountMap[11600] = 0;
        m_Scene.Do("click UI_Home/ButtonRoot/icon_hjgd");
        m_Scene.Do("click UI_GoldWindow/_startBtn");
        m_Scene.m_Player.Wait(3f);
        try
        {
            // the gold stage keeps auto combat off: its auto button stays hidden at level 34 too
            Assert.False(GameWindow.Instance.m_btnAutoCombat[0].activeSelf);
            using (ModeServer server = new ModeServer(m_Scene.m_Player))
            {
                m_Scene.Do("click UI_GameWindow/Skill1/SkillIcon1");
                m_Scene.m_Player.Wait(1f);
                m_Scene.Do("click UI_GameWindow/Skill1/SkillIcon1");
                CMsg result = server.Next();
                Assert.Equal((ushort)eServerPrivate.MSG_CBM_REQ_GOLDENLAND_RESULT, result.GetMsgType());
                result.PopU8();
                Assert.Equal(300u, result.PopU32());
                server.Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_GOLDENLAND_RESULT"));
                Assert.True(WinWindow.Instance != null && WinWindow.Instance.gameObject.activeSelf, m_Scene.m_Player.Screen());
                Assert.Equal(1, CAccountData.Instance.m_EctypeCountMap[11600]);
                Assert.Equal(54, CAccountData.Instance.m_usActivityValue);
                Assert.Equal(34, CAccountData.Instance.m_ucLevel);
                m_Scene.Do("click UI_WinWindow/ButtonNextObj");
                Assert.Equal((ushort)eServerPrivate.MSG_GT2M_ENTER_CITY, server.Next().GetMsgType());
                server.Reply(GrowthTests.ReplyOf("MSG_GT2M_ENTER_CITY"));
            }
        }
        finally
        {
            CAccountData.Instance.m_ucLevel = ucLevel;
        }
        Assert.True(HomeWindow.Instance != null, m_Scene.m_Player.Screen());
    }

    // Floor 1's boss won (13103: BOSSTOWER_RESULT's reply puts the role on its third stage of three, with the role's own level
    // and hero), the tower opened again asks for the next floor (GOTO_NEXT_TOWERLEVEL), whose reply puts the role on floor 2.
    [Fact]
    public void BossTowerWinOpensTheNextFloor()
    {
        m_Scene.Home();
        CAccountData.Instance.m_ucTowerLevel = 1;
        CAccountData.Instance.m_ucTowerIndexInLevel = 2;
        CAccountData.Instance.m_EctypeCountMap[13103] = 0;
        Fight("icon_bosstower", "UI_BossTowerWindow/BattleButton");
        Assert.Equal(3, CAccountData.Instance.m_ucTowerIndexInLevel);
        Assert.False(CAccountData.Instance.bIsLevelup);
        m_Scene.Do("click UI_WinWindow/ButtonNextObj");
        m_Scene.m_Player.Wait(2f);
        m_Scene.Do("click UI_Home/ButtonRoot/icon_bosstower");
        m_Scene.m_Player.Wait(1f);
        Assert.Equal(2, CAccountData.Instance.m_ucTowerLevel);
        Assert.Equal(0, CAccountData.Instance.m_ucTowerIndexInLevel);
        m_Scene.Do("click UI_BossTowerWindow/CloseButton");
        // the role's tower as it was
        CAccountData.Instance.m_ucTowerLevel = 1;
    }
}
