using System;
using System.IO;
using Xunit;

[Collection("scene")]
public class GuideTests : IDisposable
{
    GameScene m_Scene;

    // The test's own game server: it takes the requests, so that the test reads the guide's save.
    TestServer m_Server;

    byte m_ucLevel;

    public GuideTests(GameScene scene)
    {
        m_Scene = scene;
    }

    public void Dispose()
    {
        Single<CAccountData>.Instance.m_ucLevel = m_ucLevel;
        if (m_Server == null) return;
        MGUtility.CloseConnected();
        m_Server.Dispose();
    }

    // The home screen of a level 1 role that has not finished guide 1, with the guides of NewGuide.xml as a start loads
    // them (a guide finished in this session has left the list), connected to the test's server.
    NoviceGuide EnterHome()
    {
        if (HomeWindow.Instance == null) m_Scene.Home();
        m_Server = new TestServer();
        m_Server.Connect();
        CAccountData account = Single<CAccountData>.Instance;
        m_ucLevel = account.m_ucLevel;
        account.m_ucLevel = 1;
        account.NewStageFinishList.Remove(1);
        NoviceGuide guide = Single<NoviceGuide>.Instance;
        if (!guide.GuideDic.ContainsKey(1))
        {
            string build;
            guide.ParseFile(File.ReadAllText(Path.Combine(GameScene.Root(out build), "data", "Android", "NewGuide.xml")));
        }
        return guide;
    }

    // Entering home checks the guides: an arrow marks the VIP button; its tap opens the VIP window and the guide's tip
    // on the next tier's button, whose tap ends the guide and saves it (SAVE_NEWBIEINFO with the guide's id).
    [Fact]
    public void NewRoleIsGuidedFromTheVipButtonAndTheEndIsSaved()
    {
        NoviceGuide guide = EnterHome();
        guide.OnEventCheckGuide();
        m_Scene.m_Player.Wait(0.1f);
        Assert.NotNull(m_Scene.m_Player.Find("UI_Home/playerVipButton/Arrow(Clone)"));
        Assert.False(guide.IsOpenGuide());

        m_Scene.m_Player.Do("click UI_Home/playerVipButton");
        Assert.True(guide.IsOpenGuide());
        Assert.Equal("See what the next VIP level brings.", m_Scene.m_Player.Find("UI_Guide/Vacant/UIStretch/go/nextVipButton/TestBg/Label").GetComponent<UILabel>().text);

        m_Scene.m_Player.Do("click UI_Guide/Vacant/UIStretch/go/nextVipButton");
        Assert.False(guide.IsOpenGuide());
        Assert.True(Single<CAccountData>.Instance.IsFinishGuide(1));
        Assert.NotNull(m_Scene.m_Player.Find("UI_PayWindow/nextVipButton"));
        CMsg msg = m_Server.Read(m_Scene.m_Player);
        while (msg != null && msg.GetMsgType() != (ushort)eServerPrivate.MSG_CBM_REQ_SAVE_NEWBIEINFO) msg = m_Server.Read(m_Scene.m_Player);
        Assert.Equal(1, msg.PopU16());
        m_Scene.m_Player.Do("click UI_PayWindow/CloseButton");
    }

    // A guide the role data lists as finished (the next login's list) gets no arrow; unfinished, it has one.
    [Fact]
    public void FinishedGuideIsNotShownAgain()
    {
        NoviceGuide guide = EnterHome();
        guide.OnEventCheckGuide();
        m_Scene.m_Player.Wait(0.1f);
        Assert.NotNull(m_Scene.m_Player.Find("UI_Home/playerVipButton/Arrow(Clone)"));
        Single<CAccountData>.Instance.NewStageFinishList.Add(1);
        guide.OnEventCheckGuide();
        m_Scene.m_Player.Wait(0.1f);
        Assert.Null(m_Scene.m_Player.Find("UI_Home/playerVipButton/Arrow(Clone)"));
        Single<CAccountData>.Instance.NewStageFinishList.Remove(1);
    }
}
