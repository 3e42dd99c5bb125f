using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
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

    // The stream both ways is XOR-coded with a running key (the protocol's encoding): the client
    // sends with seed 201 and reads with seed 102; each step takes the coded byte.
    static byte[] Code(byte[] data, ref byte key, bool decode)
    {
        byte[] result = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            result[i] = (byte)(data[i] ^ key);
            key ^= decode ? data[i] : result[i];
        }
        return result;
    }

    // LoginWindow reads the server list, connects to the chosen area and asks for the roles of the
    // typed account; the role-list reply goes through the dispatcher to CAccountData, which opens
    // the role window, and the reply ends the wait.
    [Fact]
    public void LoginSendsRoleRequestAndRoleReplyOpensRoleWindow()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        string list = Path.Combine(Path.GetTempPath(), "servers-" + port + ".txt");
        File.WriteAllText(list, "servers\nName\tIp\tState\tVersion\tPort\tUiLock\nTest\t127.0.0.1\t0\t0\t" + port + "\t3\n");
        GameGlobal.ServerIP = "file://" + list;
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Login;
        m_Scene.m_Player.Wait(0.2f);
        Assert.Equal("Test", LoginWindow.Instance.lbl_areaName.text);

        m_Scene.m_Player.Do("type UI_Login/input_account tester");
        m_Scene.m_Player.Do("click UI_Login/btn_register");
        Assert.True(GameMain.Instance.loadData.activeSelf);
        using (TcpClient client = listener.AcceptTcpClient())
        {
            NetworkStream stream = client.GetStream();
            byte recvKey = 201, sendKey = 102;
            List<byte> plain = new List<byte>();
            byte[] chunk = new byte[256];
            for (int frame = 0; frame < 150 && (plain.Count < 12 || plain.Count < BitConverter.ToUInt32(plain.ToArray(), 0)); frame++)
            {
                m_Scene.m_Player.Wait(Player.FrameTime);
                if (stream.DataAvailable)
                {
                    int n = stream.Read(chunk, 0, chunk.Length);
                    plain.AddRange(Code(chunk[..n], ref recvKey, true));
                }
            }
            CMsg request = new CMsg(plain.ToArray());
            Assert.Equal((ushort)eServerPrivate.MSG_CBMD_REQ_ROLEINFO, request.GetMsgType());
            request.SetOffset(12);
            Assert.Equal("tester", request.PopUtf8String());

            CMsgPacket reply = new CMsgPacket(eServerPrivate.MSG_DMBC_ACK_ROLEINFO);
            reply.PushU32(10001);
            reply.PushU16(0);
            byte[] wire = new byte[reply.GetLength()];
            Array.Copy(reply.m_Buffer, wire, wire.Length);
            stream.Write(Code(wire, ref sendKey, false));
            m_Scene.m_Player.Wait(0.3f);
        }
        listener.Stop();

        Assert.Equal(10001u, CAccountData.Instance.m_uiAccountID);
        Assert.Equal(new List<int> { 3 }, Single<CUIManager>.Instance.m_listLockId);
        Assert.Equal(eUIState.eUI_CreateRole, Single<CUIManager>.Instance.UIState);
        Assert.False(GameMain.Instance.loadData.activeSelf);
    }
}
