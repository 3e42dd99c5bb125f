using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NetworkTests
{
    // A request as the windows build it: typed values after the 12-byte header, whose length,
    // type and extra byte the receiver reads back.
    [Fact]
    public void MessageBodyReadsBackInPushOrderAndHeaderCarriesLength()
    {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMD_REQ_CREATEROLE);
        msg.SetMsgExtra(3);
        msg.PushU16(2);
        msg.PushU32(70000);
        msg.PushUtf8String("Hero");
        msg.Serialize(new List<ushort> { 5, 6 });

        CMsg read = new CMsg(msg.m_Buffer, (int)msg.GetLength(), 0);
        Assert.Equal(12 + 2 + 4 + (2 + 4) + (2 + 2 * 2), (int)read.GetLength());
        Assert.Equal((ushort)eServerPrivate.MSG_CBMD_REQ_CREATEROLE, read.GetMsgType());
        Assert.Equal(3, read.GetMsgExtra());
        read.SetOffset(12);
        Assert.Equal(2, read.PopU16());
        Assert.Equal(70000u, read.PopU32());
        Assert.Equal("Hero", read.PopUtf8String());
        List<ushort> list = new List<ushort>();
        read.Deserialize(ref list);
        Assert.Equal(new List<ushort> { 5, 6 }, list);
    }
}

[Collection("scene")]
public class LoginTests
{
    GameScene m_Scene;

    public LoginTests(GameScene scene)
    {
        m_Scene = scene;
    }

    // LoginWindow reads the server list, connects to the chosen area and asks for the roles of the
    // typed account; the role-list reply goes through the dispatcher to CAccountData, which opens
    // the role window.
    [Fact]
    public void LoginSendsRoleRequestAndRoleReplyOpensRoleWindow()
    {
        using (TestServer server = new TestServer())
        {
            server.OpenLogin(m_Scene.m_Player);
            Assert.Equal("Test", LoginWindow.Instance.lbl_areaName.text);

            m_Scene.m_Player.Do("type UI_Login/input_account tester");
            m_Scene.m_Player.Do("click UI_Login/btn_register");
            Assert.True(GameMain.Instance.loadData.activeSelf);
            CMsg request = server.Read(m_Scene.m_Player);
            Assert.Equal((ushort)eServerPrivate.MSG_CBMD_REQ_ROLEINFO, request.GetMsgType());
            Assert.Equal("tester", request.PopUtf8String());

            CMsgPacket reply = new CMsgPacket(eServerPrivate.MSG_DMBC_ACK_ROLEINFO);
            reply.PushU32(10001);
            reply.PushU16(0);
            server.Send(reply, m_Scene.m_Player);
            // The role window, once open, asks for the city lord's data with a wait of its own.
            Assert.Equal((ushort)eServerPrivate.MSG_CBMR_REQ_CITYMASTER_DATA, server.Read(m_Scene.m_Player).GetMsgType());
        }

        Assert.Equal(10001u, CAccountData.Instance.m_uiAccountID);
        Assert.Equal(new List<int> { 3 }, Single<CUIManager>.Instance.m_listLockId);
        Assert.Equal(eUIState.eUI_CreateRole, Single<CUIManager>.Instance.UIState);
    }
}
