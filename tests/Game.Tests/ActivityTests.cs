using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[Collection("scene")]
public class ActivityTests
{
    GameScene m_Scene;

    public ActivityTests(GameScene scene)
    {
        m_Scene = scene;
    }

    static string Table(string file)
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
        return File.ReadAllText(Path.Combine(root, "data", "Android", file));
    }

    // The tables the home screen reads, as the version download loads them, and a level 1 Mage whose bonus states
    // hold the tomorrow gift, as CAccountData.Deserialize fills them; then the home screen as the enter-city reply
    // opens it.
    void EnterHome()
    {
        GameConfig config = Single<GameConfig>.Instance;
        if (config.m_HeroInfoDic.Count == 0) config.LoadHeroInfo(Table("Hero.txt"));
        if (config.m_IconInfoDic.Count == 0) config.LoadLevelLock(Table("LevelLock.xml"));
        if (Language.Get("1401") == "1401") Language.DoSwitch(LanguageCode.EN, Table("HintEN.txt"));
        // The icon manager that the version load brings from its asset bundle (blank atlases here).
        if (IConManager.Instance == null) new UnityEngine.GameObject("IConManager").AddComponent<IConManager>();
        CAccountData account = Single<CAccountData>.Instance;
        account.m_usRoleID = 200;
        account.m_ucLevel = 1;
        account.m_BonusDic[23] = 0;
        for (int i = 0; i < account.m_EquipArray.Length; i++) account.m_EquipArray[i] = new CEquipData();
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
        m_Scene.m_Player.Wait(0.2f);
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
}
