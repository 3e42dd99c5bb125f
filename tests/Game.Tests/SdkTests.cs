using UnityEngine;
using Xunit;

/// <summary>
/// The phone SDK's callbacks, sent as the host sends them (UnitySendMessage: the player's send
/// command) to the SDKMgr object and to the SDKCallback object that InitSDKType adds.
/// </summary>
[Collection("scene")]
public class SdkTests
{
    GameScene m_Scene;

    public SdkTests(GameScene scene)
    {
        m_Scene = scene;
    }

    /// <summary>A new login window on the test server's list, with the SDK of the given type set up.</summary>
    void LoginWithSdk(TestServer server, string sdkType)
    {
        server.OpenLogin(m_Scene.m_Player);
        m_Scene.m_Player.Do("send SDKMgr InitSDKType " + sdkType);
    }

    void NoSdk()
    {
        GameMain.GetSDKManager().m_eSDKType = ESDKType.ESDK_None;
        for (GameObject go = GameObject.Find("SDKCallback"); go != null; go = GameObject.Find("SDKCallback")) Object.DestroyImmediate(go);
        MGUtility.CloseConnected();
        GameMain.Instance.loadData.SetActive(false);
    }

    // The SDK's sign-in: an empty user id is refused with the code's message; a user id logs in
    // with the SDK's token, the channel code joined to the id; a changed account (IsChange Y)
    // and the SDK's logout both close the connection and go back to the login window, which asks
    // the SDK to sign in again.
    [Fact]
    public void SdkSignInLogsInRefusesAnEmptyUserAndLogoutReturnsToLogin()
    {
        try
        {
            using (TestServer server = new TestServer())
            {
                LoginWithSdk(server, "1");
                m_Scene.m_Player.Do("send SDKCallback OnLoginCallback {\"IsChange\":\"N\",\"ChannelCode\":\"qq\",\"UserId\":\"\",\"Token\":\"t1\"}");
                Assert.True(GameScene.Popped(Language.Get("10844")));

                m_Scene.m_Player.Do("send SDKCallback OnLoginCallback {\"IsChange\":\"N\",\"ChannelCode\":\"qq\",\"UserId\":\"tester\",\"Token\":\"t1\"}");
                CMsg request = server.Read(m_Scene.m_Player);
                Assert.Equal((ushort)eServerPrivate.MSG_CBMD_REQ_ROLEINFO, request.GetMsgType());
                Assert.Equal("tester@qq", request.PopUtf8String());
                Assert.Equal("t1", request.PopUtf8String());

                m_Scene.m_Player.Do("send SDKCallback OnLogoutCallback Y");
                Assert.False(GameMain.Instance.IsConnected);
                Assert.Equal(string.Empty, SDKCallback.UserId);
                Assert.False(LoginWindow.Instance.childRoot.activeSelf);
                Assert.True(GameMain.Instance.loadData.activeSelf);
            }
        }
        finally
        {
            NoSdk();
        }
    }

    // The Tencent channel logs in with the "wx" token, and once the role has entered the server
    // it asks the server for the balance with the SDK's open id and keys.
    [Fact]
    public void TencentSignInUsesWxTokenAndAsksForTheBalance()
    {
        try
        {
            using (TestServer server = new TestServer())
            {
                LoginWithSdk(server, "3");
                m_Scene.m_Player.Do("send SDKCallback OnLoginCallback {\"IsChange\":\"N\",\"ChannelCode\":\"tm\",\"UserId\":\"u7\",\"Token\":\"t\",\"OpenId\":\"o1\",\"Openkey\":\"k1\",\"PayToken\":\"p1\",\"Pf\":\"pf\",\"PfKey\":\"pk\",\"LoginType\":2}");
                CMsg request = server.Read(m_Scene.m_Player);
                Assert.Equal("u7@tm", request.PopUtf8String());
                Assert.Equal("wx", request.PopUtf8String());

                GameMain.GetSDKManager().SubmitDate("enterServer");
                request = server.Read(m_Scene.m_Player);
                Assert.Equal((ushort)eServerPrivate.MSG_CBMH_TECENT_LOGIN, request.GetMsgType());
                Assert.StartsWith("openid=o1&openkey=k1&pay_token=p1&pf=pf&pfkey=pk&loginType=2", request.PopUtf8String());
                Assert.Equal("&actionType=get_balance_m", request.PopUtf8String());
            }
        }
        finally
        {
            NoSdk();
        }
    }

    // The PP channel checks the session with its outside web service, which this machine cannot
    // reach: the code's failure message shows and nobody is logged in.
    [Fact]
    public void SessionCheckThatFailsShowsTheValidError()
    {
        try
        {
            using (TestServer server = new TestServer())
            {
                LoginWithSdk(server, "4");
                m_Scene.m_Player.Do("send SDKCallback OnLoginCallback {\"ChannelCode\":\"pp\",\"Token\":\"s1\"}");
                Assert.True(GameScene.Popped(Language.Get("VALID_ERROR")));
                Assert.False(LoginWindow.Instance.bSendLogin);
            }
        }
        finally
        {
            NoSdk();
        }
    }

    // Pay notices: the SDK's pay success is passed to the server with the order's extra text and
    // price; an Apple receipt is sent for checking once the player is in the city (before that it
    // is only kept) and stays in the lost-order queue until the server's answer, which, unpaid,
    // credits nothing; a cancelled payment ends the wait.
    [Fact]
    public void PayNoticesGoToTheServerAndAnUnpaidCheckCreditsNothing()
    {
        try
        {
            using (TestServer server = new TestServer())
            {
                LoginWithSdk(server, "1");
                m_Scene.m_Player.Do("send SDKCallback OnLoginCallback {\"IsChange\":\"N\",\"ChannelCode\":\"qq\",\"UserId\":\"tester\",\"Token\":\"t1\"}");
                server.Read(m_Scene.m_Player);
                uint uiGems = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem];
                GameMain.GetSDKManager().G_appExt = "order9";
                GameMain.GetSDKManager().G_Price = 30;
                m_Scene.m_Player.Do("send SDKCallback PaySuccess ok");
                CMsg request = server.Read(m_Scene.m_Player);
                Assert.Equal((ushort)eServerPrivate.MSG_CBMH_TECENT_PAY, request.GetMsgType());
                Assert.Equal("&actionType=paySuccess&appExt=order9&amt=30", request.PopUtf8String());

                Single<CAccountData>.Instance.bIsFirstInCity = false;
                m_Scene.m_Player.Do("send SDKCallback ProvideContent 42_receipt");
                request = server.Read(m_Scene.m_Player);
                Assert.Equal((ushort)eServerPrivate.MSG_CBMH_IOS_CHECK_PAY, request.GetMsgType());
                Assert.Equal("42", request.PopUtf8String());
                Assert.Equal("receipt", request.PopUtf8String());
                Assert.True(IOSIAPCallback.Instance.ContainOrder("42"));
                CMsgPacket reply = new CMsgPacket(eServerPrivate.MSG_CBMH_IOS_CHECK_PAY);
                reply.SetMsgExtra(0);
                server.Send(reply, m_Scene.m_Player);
                Assert.False(IOSIAPCallback.Instance.ContainOrder("42"));
                Assert.Equal(uiGems, Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem]);

                Single<CAccountData>.Instance.bIsFirstInCity = true;
                m_Scene.m_Player.Do("send SDKCallback ProvideContent 43_receipt");
                Assert.True(IOSIAPCallback.Instance.ContainOrder("43"));
                Assert.False(GameMain.Instance.loadData.activeSelf);

                GameMain.Instance.loadData.SetActive(true);
                m_Scene.m_Player.Do("send SDKCallback CancelledPay 44");
                Assert.False(GameMain.Instance.loadData.activeSelf);
            }
        }
        finally
        {
            Single<CAccountData>.Instance.bIsFirstInCity = true;
            NoSdk();
        }
    }

    // The SDK's quit asks first; cancel keeps the game running.
    [Fact]
    public void QuitAsksAndCancelKeepsTheGame()
    {
        try
        {
            using (TestServer server = new TestServer())
            {
                LoginWithSdk(server, "1");
                m_Scene.m_Player.Do("send SDKCallback QuitGame x");
                string screen = m_Scene.m_Player.Screen();
                Assert.Contains("LabelMessage: \"" + Language.Get("CONFIRM_QUIT_GAME") + "\"", screen);
                m_Scene.m_Player.Do("click UI_MessageWindow/CancelButton");
                Assert.False(EngineLoop.QuitRequested);
                Assert.DoesNotContain(Language.Get("CONFIRM_QUIT_GAME"), m_Scene.m_Player.Screen());
            }
        }
        finally
        {
            NoSdk();
        }
    }

    // A phone call (TelephoneCallBack with "1": the call starts) pauses a fight; "0" (the call
    // ends) leaves it running; the pause's continue goes on.
    [Fact]
    public void PhoneCallPausesAFight()
    {
        m_Scene.Home();
        m_Scene.Do("click UI_Home/ButtonRoot/icon_zhanyi");
        m_Scene.Do("click UI_MapWindow/_chapterObjList0/levelInfo/MapPointICon0");
        m_Scene.Do("click UI_MapWindow/MapInfoGameObject/StartGameButton");
        for (int i = 0; i < 100 && (GameWindow.Instance == null || !GameWindow.Instance.gameObject.activeInHierarchy); i++) m_Scene.m_Player.Wait(0.1f);
        Assert.False(GameWindow.Instance.continueButton.activeInHierarchy);
        m_Scene.m_Player.Do("send SDKMgr TelephoneCallBack 0");
        Assert.Equal(1f, Time.timeScale);
        m_Scene.m_Player.Do("send SDKMgr TelephoneCallBack 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameWindow.Instance.pauseRoot.activeSelf);
        m_Scene.m_Player.Do("click UI_GameWindow/pauseRoot/continueButton");
        Assert.Equal(1f, Time.timeScale);
    }
}
