using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// The game server's end of the client's connection, for a test: a listener on a free port of this
/// machine, named in a server list file that the login window reads (GameGlobal.ServerIP). It reads
/// the client's requests off the XOR-coded stream and codes its replies back.
/// </summary>
public class TestServer : IDisposable
{
    TcpListener m_Listener;
    TcpClient m_Client;
    NetworkStream m_Stream;
    byte m_RecvKey = 201, m_SendKey = 102;
    List<byte> m_Plain = new List<byte>();

    public TestServer()
    {
        m_Listener = new TcpListener(IPAddress.Loopback, 0);
        m_Listener.Start();
        int port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
        string list = Path.Combine(Path.GetTempPath(), "servers-" + port + ".txt");
        File.WriteAllText(list, "servers\nName\tIp\tState\tVersion\tPort\tUiLock\nTest\t127.0.0.1\t0\t0\t" + port + "\t3\n");
        GameGlobal.ServerIP = "file://" + list;
    }

    /// <summary>Opens a new login window, which reads this server's list and selects it.</summary>
    public void OpenLogin(Player player)
    {
        MGUtility.CloseConnected();
        Single<CUIManager>.Instance.DesortyPopupUI(eUIState.eUI_Login, true);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Login;
        player.Wait(0.2f);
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

    /// <summary>Runs the game until the client's next request has come in whole; null if none comes.</summary>
    public CMsg Read(Player player)
    {
        byte[] chunk = new byte[4096];
        for (int frame = 0; frame < 150; frame++)
        {
            if (m_Plain.Count >= 12 && m_Plain.Count >= BitConverter.ToUInt32(m_Plain.ToArray(), 0))
            {
                int length = (int)BitConverter.ToUInt32(m_Plain.ToArray(), 0);
                CMsg msg = new CMsg(m_Plain.GetRange(0, length).ToArray());
                m_Plain.RemoveRange(0, length);
                msg.SetOffset(12);
                return msg;
            }
            player.Wait(Player.FrameTime);
            if (m_Client == null && m_Listener.Pending())
            {
                m_Client = m_Listener.AcceptTcpClient();
                m_Stream = m_Client.GetStream();
            }
            if (m_Stream != null && m_Stream.DataAvailable)
            {
                int n = m_Stream.Read(chunk, 0, chunk.Length);
                m_Plain.AddRange(Code(chunk[..n], ref m_RecvKey, true));
            }
        }
        return null;
    }

    /// <summary>Sends a reply and lets the game run until it has been handled.</summary>
    public void Send(CMsgPacket reply, Player player)
    {
        byte[] wire = new byte[reply.GetLength()];
        Array.Copy(reply.m_Buffer, wire, wire.Length);
        m_Stream.Write(Code(wire, ref m_SendKey, false));
        player.Wait(0.3f);
    }

    public void Dispose()
    {
        if (m_Client != null) m_Client.Close();
        m_Listener.Stop();
    }
}
