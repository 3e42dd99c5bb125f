using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class PetTests : IDisposable
{
    GameScene m_Scene;

    public PetTests(GameScene scene)
    {
        m_Scene = scene;
    }

    // The windows these tests opened are closed again, and no wait is left, for the tests that
    // share the scene.
    public void Dispose()
    {
        Single<CUIManager>.Instance.ClearCachePopupUI();
        CMsgPacket.LockTimeStop();
        GameMain.Instance.loadData.SetActive(false);
        // the atlases made below go too, as the scene had none (the boot's downloads fail)
        if (m_Icons != null)
        {
            UnityEngine.Object.DestroyImmediate(m_Icons.gameObject);
            typeof(IConManager).GetProperty("Instance").GetSetMethod(true).Invoke(null, new object[] { null });
        }
    }

    IConManager m_Icons;

    static string Root()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
        return root;
    }

    static string Data(string name)
    {
        return File.ReadAllText(Path.Combine(Root(), "data", "Android", name));
    }

    // The first reply that stubs/GameServer/replies.txt writes for the request, as the stand-in
    // sends it: 12-byte header (length, extra, type, id), then the typed values.
    static CMsg ScriptReply(string request)
    {
        string entry = null;
        foreach (string raw in File.ReadAllLines(Path.Combine(Root(), "stubs", "GameServer", "replies.txt")))
        {
            string line = raw.Split('#')[0];
            if (line.Trim().Length == 0) continue;
            if (entry != null && char.IsWhiteSpace(line[0])) entry += " " + line.Trim();
            else if (entry != null) break;
            else if (line.StartsWith(request + " ")) entry = line.Trim();
        }
        string[] tokens = entry.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        MemoryStream body = new MemoryStream();
        BinaryWriter w = new BinaryWriter(body);
        byte extra = 0;
        uint id = 0;
        for (int i = 3; i < tokens.Length; i++)
        {
            string[] kv = tokens[i].Split(':');
            byte[] kept = GameScene.Kept(tokens[i]);
            if (kept != null) { w.Write(kept); continue; }
            if (kv.Length == 1) { extra = byte.Parse(kv[0]); continue; }
            switch (kv[0])
            {
                case "id": id = uint.Parse(kv[1]); break;
                case "u8": w.Write(byte.Parse(kv[1])); break;
                case "u16": w.Write(ushort.Parse(kv[1])); break;
                case "u32": w.Write(uint.Parse(kv[1])); break;
                case "u64": w.Write(ulong.Parse(kv[1])); break;
                case "f32": w.Write(float.Parse(kv[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                case "str":
                    byte[] text = System.Text.Encoding.UTF8.GetBytes(kv[1].Trim('"'));
                    w.Write((ushort)text.Length);
                    w.Write(text);
                    break;
            }
        }
        byte[] msg = new byte[12 + body.Length];
        BitConverter.GetBytes((uint)msg.Length).CopyTo(msg, 0);
        msg[5] = extra;
        BitConverter.GetBytes((ushort)(eServerPrivate)Enum.Parse(typeof(eServerPrivate), tokens[2])).CopyTo(msg, 6);
        BitConverter.GetBytes(id).CopyTo(msg, 8);
        body.ToArray().CopyTo(msg, 12);
        return new CMsg(msg);
    }

    // The reply goes through the dispatcher on the next frames, as a reply from the server does.
    void Reply(string request)
    {
        Single<CNetwork>.Instance.DebugLocalMessage(ScriptReply(request));
        m_Scene.m_Player.Wait(0.2f);
    }

    // The servers' stand-in answers the request just sent (replies.txt); its reply ends the wait.
    void Answered()
    {
        m_Scene.m_Player.Wait(0.1f);
        for (int i = 0; i < 100 && GameMain.Instance.loadData.activeSelf; i++)
        {
            m_Scene.m_Player.Wait(Player.FrameTime);
        }
        m_Scene.m_Player.Wait(0.1f);
    }

    // The tables that the pet windows read, the role data reply (the Fox owned, soul stones, pills
    // and talent fruit in the bag), the home screen, and the pet window opened from its home button.
    void OpenPets()
    {
        m_Scene.Home(true);
        GameConfig config = Single<GameConfig>.Instance;
        Language.DoSwitch(LanguageCode.EN, Data("HintEN.txt"));
        config.m_CItemDic.Clear();
        config.LoadItemInfo(Data("Item.txt"));
        config.PetInfoDic.Clear();
        Single<CPetInfoConfig>.Instance.LoadCPetInfoConfig(Data("PetInfo.txt"));
        config.PetAttributeDic.Clear();
        Single<CPetAttributeConfig>.Instance.LoadCPetAttributeConfig(Data("PetAttribute.txt"));
        Single<CSkillManager>.Instance.LoadConfig2(Data("Skill.xml"));
        config.m_IconInfoDic.Clear();
        config.LoadLevelLock(Data("LevelLock.xml"));
        config.m_CFashionDic.Clear();
        config.LoadFashionInfo(Data("Fashion.txt"));
        config.m_HeroInfoDic.Clear();
        config.LoadHeroInfo(Data("Hero.txt"));
        Single<GuideManager>.Instance.guideAssembleList = null;
        Single<GuideManager>.Instance.LoadGuideInfo(Data("Guide.xml"));

        // the icon atlases that the language bundle brings (IConManagerEN.unity3d)
        if (IConManager.Instance == null)
        {
            m_Icons = new GameObject("IConManager").AddComponent<IConManager>();
            m_Icons.ItemAtlas = m_Icons.gameObject.AddComponent<UIAtlas>();
            m_Icons.UIAtlas = m_Icons.ItemAtlas;
            m_Icons.LanguagAtlas = m_Icons.ItemAtlas;
        }
        Reply("MSG_CBMD_REQ_SELECTROLE");
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        m_Scene.m_Player.Wait(0.2f);
        // the home screen's own requests are taken as answered: a wait from here on is the pets'
        CMsgPacket.LockTimeStop();
        GameMain.Instance.loadData.SetActive(false);
        m_Scene.m_Player.Do("click UI_Home/ButtonRoot/icon_chongwu");
        m_Scene.m_Player.Wait(0.1f);
    }

    // Roster: owned, callable and locked pets are listed by state; a pet whose soul stones are short
    // is refused with the code's message; calling the Owl sends the request, and its reply adds the
    // pet, takes the stones and shows the summon result; a Small Pet Pill then gives the Owl its own
    // exp (50 on its 0).
    [Fact]
    public void RosterCallsPetFromItsSoulStones()
    {
        OpenPets();
        Transform grid = PetWindow.Instance.m_gridPet.transform;
        Assert.NotNull(grid.Find("1003001"));
        Assert.NotNull(grid.Find("3011"));
        Assert.NotNull(grid.Find("10003021"));

        m_Scene.m_Player.Do("click UI_PetWindow/m_gridPet/10003021");
        Assert.Equal("Wolf", PetWindow.Instance.m_lbPetName.text);
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootAttribute/m_btnActive");
        Assert.Contains("Not enough materials.", m_Scene.m_Player.Screen());
        Assert.False(GameMain.Instance.loadData.activeSelf);

        m_Scene.m_Player.Do("click UI_PetWindow/m_gridPet/3011");
        Assert.Equal("10/10", PetWindow.Instance.m_rootAttribute.m_lbSoul.text);
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootAttribute/m_btnActive");
        Assert.True(GameMain.Instance.loadData.activeSelf);

        Answered();

        Assert.False(GameMain.Instance.loadData.activeSelf);
        Assert.True(Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(3011));
        Assert.Equal(0, Single<CAccountData>.Instance.GetItemCount(3111));
        Assert.NotNull(grid.Find("1003011"));
        Assert.Equal("Star up", PetWindow.Instance.m_rootAttribute.m_lbActive.text);
        Assert.Equal("star0", PetSummonWindow.Instance.petStarArray[0].spriteName);
        Assert.Equal("star1", PetSummonWindow.Instance.petStarArray[1].spriteName);

        Single<CAccountData>.Instance.m_ucLevel = 10;
        m_Scene.m_Player.Do("click UI_PetSummonWindow/okButton");
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootAttribute/m_btnLevelUp");
        m_Scene.m_Player.Do("click PetLvUp/m_gridPet/m_petLvItem(Clone)#2/OnclickObj");
        m_Scene.m_Player.Do("press PetLvUp/m_gridCL/m_cailiaoObj0 0.5");
        Answered();
        Assert.Equal(50u, Single<CAccountData>.Instance.GetPetData(3011).uiExp);
        Assert.Equal(30u, Single<CAccountData>.Instance.GetPetData(3001).uiExp);
    }

    // Level, promote and talent: holding a pill feeds the chosen pet (the role above its level) and
    // the reply raises its level by the pill's exp (a Pet Pill's 200 on the Fox's 30) and takes the
    // pill; a talent raise costs gold and fruit and is refused when the fruit is short; with every
    // talent at its top the pet is promoted, its level as the pill left it.
    [Fact]
    public void PillRaisesLevelAndTalentsLeadToPromote()
    {
        OpenPets();
        Single<CAccountData>.Instance.m_ucLevel = 10;
        m_Scene.m_Player.Do("click UI_PetWindow/m_gridPet/1003001");
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootAttribute/m_btnLevelUp");
        m_Scene.m_Player.Do("click PetLvUp/m_gridPet/m_petLvItem(Clone)/OnclickObj");
        m_Scene.m_Player.Do("press PetLvUp/m_gridCL/m_cailiaoObj1 0.5");
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Answered();
        CPetData fox = Single<CAccountData>.Instance.GetPetData(3001);
        Assert.Equal(2, fox.btLevel);
        Assert.Equal(130u, fox.uiExp);
        Assert.Equal(4, Single<CAccountData>.Instance.GetItemCount(3202));
        Assert.Equal("2", PetLvUp.Instance.m_gridPet.transform.GetChild(0).GetComponent<PetLvItem>().m_lvText.text);
        m_Scene.m_Player.Do("click PetLvUp/m_closeBtn");

        m_Scene.m_Player.Do("click UI_PetWindow/m_rootAptitude/m_btnDevelop");
        Answered();
        Assert.Equal(30000u, Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.Equal(1, Single<CAccountData>.Instance.GetItemCount(3401));
        Assert.Contains("150/150", m_Scene.m_Player.Screen());
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootAptitude/m_btnDevelop");
        Assert.Contains("Not enough materials.", m_Scene.m_Player.Screen());
        Assert.False(GameMain.Instance.loadData.activeSelf);

        m_Scene.m_Player.Do("click UI_PetWindow/m_rootAptitude/m_btnPromote");
        Answered();
        Assert.Equal(2, Single<CAccountData>.Instance.GetPetData(3001).btQuality);
        Assert.Equal(2, Single<CAccountData>.Instance.GetPetData(3001).btLevel);
        Assert.Contains("150/300", m_Scene.m_Player.Screen());
    }

    // Pet skills: a book from the bag, chosen in the sub panel, is learnt by the request whose reply
    // adds the passive and takes the book; the same book again is refused with the code's message.
    [Fact]
    public void SkillBookTeachesPassiveOnceThenIsRefused()
    {
        OpenPets();
        m_Scene.m_Player.Do("click UI_PetWindow/m_gridPet/1003001");
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootSkill/m_rootBook/m_spBookQuality");
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootSubSkill/m_rootBook/m_gridBook/m_preBookItem(Clone)/m_btnUse");
        Assert.Equal(3301, PetSkillRoot.Instance.m_SelectBook.uiID);
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootSkill/m_rootBook/m_btnLearn");
        Answered();
        Assert.Equal(5102, Single<CAccountData>.Instance.GetPetData(3001).usSkillArray[3]);
        Assert.Equal(1, Single<CAccountData>.Instance.GetItemCount(3301));
        Assert.Equal("skill_5102", PetSkillRoot.Instance.m_PetSkillList[1].m_spIcon.spriteName);

        m_Scene.m_Player.Do("click UI_PetWindow/m_rootSkill/m_rootBook/m_spBookQuality");
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootSubSkill/m_rootBook/m_gridBook/m_preBookItem(Clone)/m_btnUse");
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootSkill/m_rootBook/m_btnLearn");
        Assert.Contains("The pet knows this skill already.", m_Scene.m_Player.Screen());
        Assert.False(GameMain.Instance.loadData.activeSelf);
    }

    // Pet lock: a passive is marked in the lock panel (one lock stone each), the save sends the
    // locked slots, and the reply's lock bits show the lock on the skill.
    [Fact]
    public void LockPanelLocksPassiveSlot()
    {
        OpenPets();
        m_Scene.m_Player.Do("click UI_PetWindow/m_gridPet/1003001");
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootSkill/m_btnLock");
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootSubSkill/m_rootPassive/m_gridLock/m_preLockItem(Clone)/m_spBtnLock");
        Assert.Equal("1/1", PetSkillSub.Instance.m_lbLockCount.text);
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootSubSkill/m_rootPassive/m_btnLock");
        Assert.True(GameMain.Instance.loadData.activeSelf);
        Answered();
        Assert.Equal(4u, Single<CAccountData>.Instance.GetPetData(3001).uiState);
        Assert.Equal(new byte[] { 2 }, PetSkillRoot.Instance.m_LockIDList.ToArray());
        Assert.True(PetSkillRoot.Instance.m_PetSkillList[0].m_goLock.activeSelf);
    }

    // Battle pets: from the pet window's battle button the Fox (at star 2, as the star-up reply leaves
    // it) and the Wolf (the gem box's pet) go into the two slots, each by its own reply; the Owl is
    // refused a third; the Fox's row again takes it out, and the extra 0 reply empties its slot.
    [Fact]
    public void TwoPetsGoIntoBattleThirdIsRefusedOneComesOut()
    {
        OpenPets();
        Reply("MSG_C2SV_REQ_PET_STARUP");
        Reply("MSG_C2SV_REQ_ADD_PET");
        Reply("MSG_C2SV_REQ_BIG_GIFTBOX");
        m_Scene.m_Player.Do("click UI_PetSummonWindow/okButton");
        m_Scene.m_Player.Do("click UI_PetWindow/m_btnGoBattle");
        m_Scene.m_Player.Do("click PetGoBattle/m_gridPet/m_petLvItem(Clone)#1/OnclickObj");
        Answered();
        m_Scene.m_Player.Do("click PetGoBattle/m_gridPet/m_petLvItem(Clone)#3/OnclickObj");
        Answered();
        Assert.Equal(new ushort[] { 3002, 3021 }, Single<CAccountData>.Instance.currentPetID.ToArray());
        Assert.Equal("pet_3021", PetGoBattle.Instance.m_PetGoObj[1].GetComponent<PetCailiaoItem>().m_icon.spriteName);
        m_Scene.m_Player.Do("click PetGoBattle/m_gridPet/m_petLvItem(Clone)#2/OnclickObj");
        Assert.True(GameScene.Popped("Two pets are in battle already."));
        Assert.False(GameMain.Instance.loadData.activeSelf);

        m_Scene.m_Player.Do("click PetGoBattle/m_gridPet/m_petLvItem(Clone)#1/OnclickObj");
        Answered();
        Assert.Equal(new ushort[] { 3021 }, Single<CAccountData>.Instance.currentPetID.ToArray());
        Assert.Equal("pet_3021", PetGoBattle.Instance.m_PetGoObj[0].GetComponent<PetCailiaoItem>().m_icon.spriteName);
        Assert.Equal("black", PetGoBattle.Instance.m_PetGoObj[1].GetComponent<PetCailiaoItem>().m_icon.spriteName);
        Assert.Equal("Wolf", HomeWindow.Instance.petName.text);
        Assert.True(HomeWindow.Instance.petRoot.activeSelf);
    }

    // Active skill: below level 5 the Fox's level-up sends nothing; a Big Pet Pill's own reply takes
    // it to level 5 (the Small Pet Pills stay), and the skill level-up's reply puts Bite's next level
    // in its slot for the gold and a talent fruit.
    [Fact]
    public void BigPillLevelsFoxSoItsActiveSkillRises()
    {
        OpenPets();
        Single<CAccountData>.Instance.m_ucLevel = 10;
        Reply("MSG_C2SV_REQ_PET_STARUP");
        m_Scene.m_Player.Do("click UI_PetWindow/m_gridPet/1003002");
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootSkill/m_ActiveSkill/m_btnLvUp");
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootSubSkill/m_rootActive/m_btnLvUp");
        Assert.False(GameMain.Instance.loadData.activeSelf);

        m_Scene.m_Player.Do("click UI_PetWindow/m_rootAttribute/m_btnLevelUp");
        m_Scene.m_Player.Do("click PetLvUp/m_gridPet/m_petLvItem(Clone)/OnclickObj");
        m_Scene.m_Player.Do("press PetLvUp/m_gridCL/m_cailiaoObj2 0.5");
        Answered();
        Assert.Equal(5, Single<CAccountData>.Instance.GetPetData(3002).btLevel);
        Assert.Equal(1, Single<CAccountData>.Instance.GetItemCount(3203));
        Assert.Equal(10, Single<CAccountData>.Instance.GetItemCount(3201));
        m_Scene.m_Player.Do("click PetLvUp/m_closeBtn");

        m_Scene.m_Player.Do("click UI_PetWindow/m_rootSkill/m_ActiveSkill/m_btnLvUp");
        Assert.Equal("2", PetSkillSub.Instance.m_NextSkill.m_lbLevel.text);
        m_Scene.m_Player.Do("click UI_PetWindow/m_rootSubSkill/m_rootActive/m_btnLvUp");
        Answered();
        Assert.Equal(5002, Single<CAccountData>.Instance.GetPetData(3002).usSkillArray[0]);
        Assert.Equal("2", PetSkillRoot.Instance.m_ActiveSkill.m_lbLevel.text);
        Assert.Equal(45000u, Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold]);
        Assert.Equal(5, Single<CAccountData>.Instance.GetItemCount(3401));
    }

    // The pet exp window, as a pet exp item of the bag opens it (SelectEquipWindow): one row per
    // owned pet with its name, level and stars.
    [Fact]
    public void StarUpWindowListsOwnedPets()
    {
        OpenPets();
        Single<CUIManager>.Instance.UIState = eUIState.eUI_PetStarUp;
        PetStarUpWindow.Instance.LoadSimplePetItem(16);
        SimplePetItem fox = PetStarUpWindow.Instance.petItemTable.transform.Find("3001").GetComponent<SimplePetItem>();
        Assert.Equal("Fox", fox.petNameLabel.text);
        Assert.Equal("Lv .1", fox.petLevel.text);
        Assert.Equal("Exp", fox.lblName.text);
        Assert.True(fox.petStarArray[0].activeSelf);
        Assert.False(fox.petStarArray[1].activeSelf);
    }
}
