using System;
using Xunit;

[Collection("scene")]
public class ForgeTests
{
    GameScene m_Scene;

    public ForgeTests(GameScene scene)
    {
        m_Scene = scene;
    }

    // A reply as the server sends it, through the dispatcher (no connection: the client's local-message hook).
    void Reply(CMsgPacket reply)
    {
        Single<CNetwork>.Instance.DebugLocalMessage(new CMsg(reply.m_Buffer, (int)reply.GetLength(), 0));
        m_Scene.m_Player.Wait(0.2f);
    }

    // An equipment of the bag as the role data brings it (SMsgEquipData): id, level 0, nothing else.
    static CEquipData Equip(ushort id)
    {
        CEquipData data = new CEquipData();
        data.usEquipID = id;
        return data;
    }

    byte m_btLevel;

    // The forge opens from the character hub's equipment tab at level 10 (LevelLock.xml); the scene's role is level 1,
    // so the test gives its role level 10 and two swords of EquipLevel.txt in the bag, then opens the bag and the tab.
    void OpenForge()
    {
        m_Scene.Home();
        MGUtility.CloseConnected();
        CAccountData account = CAccountData.Instance;
        m_btLevel = account.m_ucLevel;
        account.m_ucLevel = 10;
        account.AddEquip(Equip(7101), 1001);
        account.AddEquip(Equip(7102), 1002);
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_beibao");
        m_Scene.m_Player.Do("click UI_RoleWindow/Btns0");
    }

    // Closes the hub with the forge and gives the role its own values back.
    void CloseForge()
    {
        CAccountData account = CAccountData.Instance;
        m_Scene.m_Player.Do("click UI_RoleWindow/close");
        account.m_ucLevel = m_btLevel;
        account.m_EquipKeyArray[(int)eEquip.eEquip_Weapon] = 0;
        account.m_EquipArray[(int)eEquip.eEquip_Weapon] = new CEquipData();
        account.m_EquipMap.Clear();
        HomeWindow.Instance.RefreshPlayerInfo();
    }

    // Wears the Iron Sword: its cell, the details' put-on button and the reply.
    void PutOnIronSword()
    {
        m_Scene.m_Player.Do("click UI_Back/EquipBack/gridCell/7101");
        UICamera.Click(m_Scene.m_Player.Find("UI_Back/m_rootSelect/SelectEquip(Clone)/MainFuncGrid/Equip/Btn"));
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_EQUIP_PUT_ON"));
        Assert.False(GameMain.Instance.loadData.activeSelf);
    }

    // The bag lists the swords; putting on the Iron Sword waits for the server, whose reply wears it in the weapon slot;
    // its enhance tab shows the next level and the gold, the level-up reply raises it to +1 and takes 500 gold, the auto
    // enhance from +1 (the answer picked by the sword's kept level) to its top +2 for 800; then the enhance is refused at the top level, and the level-20 Knight Sword too.
    [Fact]
    public void ForgePutsOnAndEnhancesASword()
    {
        OpenForge();
        CAccountData account = CAccountData.Instance;
        try
        {
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains("EquipBack/m_lbCount: \"Equipment 2/100\"", screen);
            Assert.Contains("EquipBack/gridCell/7101/Icon: [item_7101]", screen);
            Assert.Contains("m_rootEquips/m_EquipSlotArray0/Bg: [toukui]", screen);

            PutOnIronSword();
            Assert.Equal(1001ul, account.m_EquipKeyArray[(int)eEquip.eEquip_Weapon]);
            screen = m_Scene.m_Player.Screen();
            Assert.Contains("m_rootEquips/m_EquipSlotArray7/Icon: [item_7101]", screen);
            Assert.Contains("EquipBack/m_lbCount: \"Equipment 1/100\"", screen);

            uint uiGold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
            m_Scene.m_Player.Do("click UI_Back/m_rootSelect/SelectEquip(Clone)/FuncGrid/Intensify/Btn");
            screen = m_Scene.m_Player.Screen();
            Assert.Contains("UIStretch/next/Intensify/value: \"+1\"", screen);
            Assert.Contains("UIStretch/NeedItem/AwardIcon(Clone)/AwardItemCount: \"500\"", screen);

            string strPath = "UI_Back/EquipFunc(Clone)/EquipFuncIntensify(Clone)/UIStretch/";
            UICamera.Click(m_Scene.m_Player.Find(strPath + "btnIntersify/Btn"));
            Assert.True(GameMain.Instance.loadData.activeSelf);
            Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_EQUIP_LEVELUP"));
            Assert.Equal(1, account.m_EquipMap[1001].ucEquipLevel);
            Assert.Equal(uiGold - 500, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
            Assert.Contains("UIStretch/cur/Intensify/value: \"+1\"", m_Scene.m_Player.Screen());

            // with the sword's breakthrough at +1 done, no breakthrough is left to cap the auto enhance
            GameConfig.Instance.GetEquipList(7101)[1].Through = 1;
            account.m_EquipMap[1001].ucThroughLv = 1;
            UICamera.Click(m_Scene.m_Player.Find(strPath + "btnAuto/Btn"));
            Assert.True(GameMain.Instance.loadData.activeSelf);
            Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_ONEKEY_EQUIP_UP?sword.one.level=1"));
            Assert.Equal(2, account.m_EquipMap[1001].ucEquipLevel);
            Assert.Equal(uiGold - 1300, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
            Assert.Contains("m_EquipSlotArray7/EquipLevel: \"+2\"", m_Scene.m_Player.Screen());

            m_Scene.m_Player.Do("click " + strPath + "btnIntersify/Btn");
            Assert.True(GameScene.Popped("The equipment is at its top level."));
            m_Scene.m_Player.Do("click UI_Back/EquipFunc(Clone)/UIStretch/Root/CloseButton");

            m_Scene.m_Player.Do("click UI_Back/EquipBack/gridCell/7102");
            m_Scene.m_Player.Do("click UI_Back/m_rootSelect/SelectEquip(Clone)/MainFuncGrid/Equip/Btn");
            Assert.True(GameScene.Popped("You need level 20 to wear this."));
        }
        finally
        {
            GameConfig.Instance.GetEquipList(7101)[1].Through = 0;
            if (account.m_EquipMap.ContainsKey(1001)) account.m_EquipMap[1001].ucThroughLv = 0;
            CloseForge();
        }
    }

    // The gem button of the worn sword opens its sockets and the bag's gems (Gem.txt); the bag's Fire Bead set in the first socket waits
    // for the server, whose reply sets it and takes it from the bag; with no gem left the next socket is refused; the
    // first socket's button then takes the bead off, and its reply puts it back.
    [Fact]
    public void GemsAreSetAndTakenOff()
    {
        OpenForge();
        CAccountData account = CAccountData.Instance;
        try
        {
            PutOnIronSword();
            int iCount = account.GetItemCount(102);
            m_Scene.m_Player.Do("click UI_Back/m_rootSelect/SelectEquip(Clone)/FuncGrid/Gem/Btn");
            string strPath = "UI_Back/EquipFunc(Clone)/BackGem(Clone)/";
            m_Scene.m_Player.Do("click " + strPath + "UIStretch/_Bg/Grid/0/Btn");
            Assert.Contains("UIStretch/_BgGem/Name: \"Fire Bead\"", m_Scene.m_Player.Screen());

            UICamera.Click(m_Scene.m_Player.Find(strPath + "UIStretch/_BgGem/GuildInfoItem/Btn"));
            Assert.True(GameMain.Instance.loadData.activeSelf);
            Reply(GrowthTests.ReplyOf("MSG_C2SV_REQ_INLAY_GEMS"));
            Assert.Equal(102, account.m_EquipMap[1001].GemArray[0]);
            Assert.Equal(iCount - 1, account.GetItemCount(102));
            Assert.Contains("GemGrid/InlayGemBar(Clone)/Label: \"Fire Bead\"", m_Scene.m_Player.Screen());

            m_Scene.m_Player.Do("click " + strPath + "UIStretch/_BgGem/GuildInfoItem/Btn");
            Assert.True(GameScene.Popped("Choose a gem first."));

            UICamera.Click(m_Scene.m_Player.Find(strPath + "UIStretch/_Bg/Grid/0/Btn"));
            Assert.True(GameMain.Instance.loadData.activeSelf);
            Reply(GrowthTests.ReplyOf("MSG_C2SV_REQ_REMOVE_GEMS"));
            Assert.Equal(0, account.m_EquipMap[1001].GemArray[0]);
            Assert.Equal(iCount, account.GetItemCount(102));
        }
        finally
        {
            CloseForge();
        }
    }

    // The details' break button of the Knight Sword waits for the server, whose reply takes it from the bag and gives its
    // gold; the one-key break window with no quality picked is refused, with white picked its reply breaks the Iron Sword.
    [Fact]
    public void BreakAndOneKeyBreakTakeEquipmentForGold()
    {
        OpenForge();
        CAccountData account = CAccountData.Instance;
        try
        {
            uint uiGold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
            m_Scene.m_Player.Do("click UI_Back/EquipBack/gridCell/7102");
            UICamera.Click(m_Scene.m_Player.Find("UI_Back/m_rootSelect/SelectEquip(Clone)/MainFuncGrid/Resolve/Btn"));
            Assert.True(GameMain.Instance.loadData.activeSelf);
            Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_EQUIP_BREAK"));
            Assert.False(account.m_EquipMap.ContainsKey(1002));
            Assert.Equal(uiGold + 200, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
            Assert.Contains("EquipBack/m_lbCount: \"Equipment 1/100\"", m_Scene.m_Player.Screen());

            m_Scene.m_Player.Do("click UI_Back/EquipBack/onekeyResolve");
            string strPath = "UI_Back/EquipBack/Resolve(Clone)/UIStretch/";
            Assert.Contains("Root/ResolveSet(Clone)/Label: \"White\"", m_Scene.m_Player.Screen());
            m_Scene.m_Player.Do("click " + strPath + "Root/ResolveSet(Clone)");
            m_Scene.m_Player.Do("click " + strPath + "Btn");
            Assert.True(GameScene.Popped("Choose the qualities to break."));

            m_Scene.m_Player.Do("click " + strPath + "Root/ResolveSet(Clone)");
            UICamera.Click(m_Scene.m_Player.Find(strPath + "Btn"));
            Assert.True(GameMain.Instance.loadData.activeSelf);
            Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_EQUIP_ONEKEY_BREAK"));
            Assert.Empty(account.m_EquipMap);
            Assert.Equal(uiGold + 250, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains("EquipBack/m_lbCount: \"Equipment 0/100\"", screen);
            Assert.DoesNotContain("Resolve(Clone)", screen);
        }
        finally
        {
            CloseForge();
        }
    }

    // The breakthrough tab of the worn Iron Sword refuses a devour with nothing fed; the Knight Sword picked from the bag
    // and devoured waits for the server, whose reply fills the break bar, takes the sword and its gold; the full bar opens
    // the preview, whose breakthrough reply turns the Iron Sword into the Steel Sword (EquipBreak.txt) for 1000 gold.
    [Fact]
    public void DevourFillsTheBarAndBreakthroughTurnsTheSword()
    {
        OpenForge();
        CAccountData account = CAccountData.Instance;
        try
        {
            PutOnIronSword();
            uint uiGold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
            m_Scene.m_Player.Do("click UI_Back/m_rootSelect/SelectEquip(Clone)/FuncGrid/Train/Btn");
            m_Scene.m_Player.Do("click UI_Back/EquipFunc(Clone)/UIStretch/Root/Tab/Tab1");
            string strPath = "UI_Back/EquipFunc(Clone)/EquipFuncThrough(Clone)/";
            Assert.Contains("UIStretch/Root/curScroll/Label: \"Break: 0/120\"", m_Scene.m_Player.Screen());
            m_Scene.m_Player.Do("click " + strPath + "UIStretch/Root/BtnThrough");
            Assert.True(GameScene.Popped("Choose equipment to feed."));

            m_Scene.m_Player.Do("click " + strPath + "UIStretch/Root/Grid/Slot0");
            m_Scene.m_Player.Do("click " + strPath + "sv/UIStretch/Grid/7102");
            Assert.Contains("UIStretch/Root/g/g: \"300\"", m_Scene.m_Player.Screen());
            UICamera.Click(m_Scene.m_Player.Find(strPath + "UIStretch/Root/BtnThrough"));
            Assert.True(GameMain.Instance.loadData.activeSelf);
            Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_EQUIP_DEVOUR"));
            Assert.Equal(120u, account.m_EquipMap[1001].exp);
            Assert.False(account.m_EquipMap.ContainsKey(1002));
            Assert.Equal(uiGold - 300, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
            Assert.Contains("Preview/UIStretch/NeedLevel: \"Needs Lv.5\"", m_Scene.m_Player.Screen());

            UICamera.Click(m_Scene.m_Player.Find(strPath + "Preview/UIStretch/BtnThrough"));
            Assert.True(GameMain.Instance.loadData.activeSelf);
            Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_EQUIP_THROUGH"));
            Assert.Equal(7103, account.m_EquipMap[1001].usEquipID);
            Assert.Equal(uiGold - 1300, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains("m_rootEquips/m_EquipSlotArray7/Icon: [item_7103]", screen);
            Assert.Contains("m_rootSelect/SelectEquip(Clone)/Name: \"Steel Sword\"", screen);
        }
        finally
        {
            CloseForge();
        }
    }

    // The advance tab of the worn Iron Sword shows the Steel Sword it advances to (Item.txt ComposeResult) and its 2000 gold;
    // the advance waits for the server, whose reply turns the sword and takes the gold; the Steel Sword is refused.
    [Fact]
    public void AdvanceTurnsTheSwordUntilTheTop()
    {
        OpenForge();
        CAccountData account = CAccountData.Instance;
        try
        {
            PutOnIronSword();
            uint uiGold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
            m_Scene.m_Player.Do("click UI_Back/m_rootSelect/SelectEquip(Clone)/FuncGrid/Train/Btn");
            m_Scene.m_Player.Do("click UI_Back/EquipFunc(Clone)/UIStretch/Root/Tab/Tab2");
            string strPath = "UI_Back/EquipFunc(Clone)/EquipFuncAdvance(Clone)/UIStretch/";
            string screen = m_Scene.m_Player.Screen();
            Assert.Contains("UIStretch/AwardIcon/AwardIconNameLabel: \"Steel Sword\"", screen);
            Assert.Contains("UIStretch/NeedItem/AwardIcon(Clone)/AwardItemCount: \"2000\"", screen);

            UICamera.Click(m_Scene.m_Player.Find(strPath + "btnIntersify/Btn"));
            Assert.True(GameMain.Instance.loadData.activeSelf);
            Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_EQUIP_PROMOTE"));
            Assert.Equal(7103, account.m_EquipMap[1001].usEquipID);
            Assert.Equal(uiGold - 2000, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
            Assert.Contains("m_rootEquips/m_EquipSlotArray7/Icon: [item_7103]", m_Scene.m_Player.Screen());

            m_Scene.m_Player.Do("click " + strPath + "btnIntersify/Btn");
            Assert.True(GameScene.Popped("Already at the top level."));
        }
        finally
        {
            CloseForge();
        }
    }

    // The stage-up's reply (MSG_SV2C_ACK_EQUIP_PROMOTE, to LevelStageEquip's request) turns the worn Iron Sword into the
    // Steel Sword and takes its 2000 gold, as the advance does.
    [Fact]
    public void StageUpReplyTurnsTheWornSword()
    {
        OpenForge();
        CAccountData account = CAccountData.Instance;
        try
        {
            PutOnIronSword();
            uint uiGold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
            Reply(GrowthTests.ReplyOf("MSG_C2SV_REQ_EQUIP_PROMOTE"));
            Assert.Equal(7103, account.m_EquipArray[(int)eEquip.eEquip_Weapon].usEquipID);
            Assert.Equal(uiGold - 2000, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
            Assert.Contains("m_rootEquips/m_EquipSlotArray7/Icon: [item_7103]", m_Scene.m_Player.Screen());
        }
        finally
        {
            CloseForge();
        }
    }

    // The attribute button hides the worn slots and opens the role's attributes (the hero's attack of Hero.txt); its close
    // button shows the slots again.
    [Fact]
    public void AttributePanelOpensAndCloses()
    {
        OpenForge();
        try
        {
            m_Scene.m_Player.Do("click UI_Back/m_btnAttr");
            string screen = m_Scene.m_Player.Screen();
            string strAttack = MGUtility.GetAttributeStr(CAccountData.Instance.GetTotalAtrribute(eAttribute.eAT_Attack), eAttribute.eAT_Attack);
            Assert.Contains("m_PlayerInfo/AttackLabel: \"" + strAttack + "\"", screen);
            Assert.DoesNotContain("m_rootEquips/", screen);
            m_Scene.m_Player.Do("click UI_Back/m_PlayerInfo/btnClose");
            screen = m_Scene.m_Player.Screen();
            Assert.DoesNotContain("m_PlayerInfo/", screen);
            Assert.Contains("m_rootEquips/m_EquipSlotArray0/Bg: [toukui]", screen);
        }
        finally
        {
            CloseForge();
        }
    }

    // The refine button of the worn Iron Sword (random health 25 and attack 10; the test gives a Refine Stone and a Seal
    // Stone) lists its attributes; one is locked, a second lock is refused; the refine waits for the server, whose reply
    // takes the gold and stones and shows the new rolls beside the old; saving keeps them.
    [Fact]
    public void RefineLocksAnAttributeAndSavesTheNewRolls()
    {
        OpenForge();
        CAccountData account = CAccountData.Instance;
        account.m_EquipMap[1001].RandomAttribute[eAttribute.eAT_MaxHealthPoint] = 25;
        account.m_EquipMap[1001].RandomAttribute[eAttribute.eAT_Attack] = 10;
        account.AddItem(7301, 1, false, false);
        account.AddItem(7302, 1, false, false);
        try
        {
            PutOnIronSword();
            uint uiGold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
            m_Scene.m_Player.Do("click UI_Back/m_rootSelect/SelectEquip(Clone)/FuncGrid/Forge/Btn");
            string strPath = "UI_Back/EquipFunc(Clone)/UIStretch/";
            Assert.Contains("Root_Refine/icon_Gold/AwardItemCount: \"[9EFD00]300\"", m_Scene.m_Player.Screen());
            m_Scene.m_Player.Do("click " + strPath + "Root_Refine/Grid/0/sp_State");
            Assert.Contains("Root_Refine/Grid/0/lb_State: \"[ffda10]【Locked】\"", m_Scene.m_Player.Screen());
            m_Scene.m_Player.Do("click " + strPath + "Root_Refine/Grid/1/sp_State");
            Assert.True(GameScene.Popped("No more can be locked."));

            UICamera.Click(m_Scene.m_Player.Find(strPath + "Root_Refine/btn_Refine"));
            Assert.True(GameMain.Instance.loadData.activeSelf);
            Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_EQUIP_REFINE"));
            Assert.Equal(uiGold - 300, account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
            Assert.Equal(0, account.GetItemCount(7302));
            Assert.Contains("Root_RefineResult/z/Grid_Current/EquipAttributeItem(Clone): \"[ffffff]Attack +18 (5~20)\"", m_Scene.m_Player.Screen());
            Assert.Equal(10, account.m_EquipMap[1001].RandomAttribute[eAttribute.eAT_Attack]);

            UICamera.Click(m_Scene.m_Player.Find(strPath + "Root_RefineResult/z/btn_Save"));
            Assert.True(GameMain.Instance.loadData.activeSelf);
            Reply(GrowthTests.ReplyOf("MSG_CBM_REQ_EQUIP_REFINE_CONFIRM"));
            Assert.Equal(18, account.m_EquipMap[1001].RandomAttribute[eAttribute.eAT_Attack]);
            Assert.Contains("Root_Refine/Grid/1/EquipAttributeItem: \"[ffffff]Attack +18 (5~20)\"", m_Scene.m_Player.Screen());
        }
        finally
        {
            account.SubItem(7301, account.GetItemCount(7301));
            account.SubItem(7302, account.GetItemCount(7302));
            CloseForge();
        }
    }
}
