using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The game's first scene, built once per test run as the start builds it (the engine stand-in
/// holds one scene per process), and played as the README's run plays it: against the servers'
/// stand-in, the commands of player/start-to-home.txt go from the splash (the language and config
/// tables downloaded and loaded) through login and a new role to the home screen, which the tests
/// start from.
/// </summary>
public class GameScene : IDisposable
{
    public Player m_Player = new Player();

    Process m_Server;

    string[] m_Start;

    string m_strServerIP;

    /// <summary>The project's root (the folder of Game.slnx) and the build's folder below a project.</summary>
    public static string Root(out string build)
    {
        string bin = AppContext.BaseDirectory;
        string root = bin;
        while (!File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
        build = Path.GetRelativePath(Path.Combine(root, "tests", "Game.Tests"), bin);
        return root;
    }

    public GameScene()
    {
        string build;
        string root = Root(out build);
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        string server = Path.Combine(root, "stubs", "GameServer", build, "GameServer.dll");
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + server + "\" 8180 8181");
        info.RedirectStandardOutput = true;
        info.WorkingDirectory = Path.GetDirectoryName(server);
        m_Server = Process.Start(info);
        Assert.StartsWith("http on", m_Server.StandardOutput.ReadLine());
        new System.Threading.Thread(() => m_Server.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();

        Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
        m_Player.Start(8180);
        m_Start = File.ReadAllLines(Path.Combine(root, "player", "start-to-home.txt"));
        foreach (string line in m_Start)
        {
            Do(line);
        }
        m_strServerIP = GameGlobal.ServerIP;
        Assert.NotNull(HomeWindow.Instance);
    }

    /// <summary>
    /// Back to the home screen, connected to the servers' stand-in: after a test that logged out or
    /// talked to a server of its own, logs in again from a new login window as the start does; afresh: logs in
    /// again in any case, so the role data sets the role and the stand-in's totals anew.
    /// </summary>
    public void Home(bool bAfresh = false)
    {
        if (s_bLocalTotals || bAfresh)
        {
            // a test's own reply moved the role's totals past the stand-in's: its role data sets both again
            s_bLocalTotals = false;
            Login();
        }
        // a loaded machine once lost a login here (no role window came within the waits): one more then
        for (int i = 0; i < 2 && !(HomeWindow.Instance != null && GameMain.Instance.IsConnected && GameGlobal.ServerIP == m_strServerIP); i++)
        {
            Login();
        }
        Assert.True(HomeWindow.Instance != null, m_Player.Screen());
    }

    void Login()
    {
        GameGlobal.ServerIP = m_strServerIP;
        MGUtility.CloseConnected();
        Single<CUIManager>.Instance.DesortyPopupUI(eUIState.eUI_Home, true);
        Single<CUIManager>.Instance.DesortyPopupUI(eUIState.eUI_CreateRole, true);
        Single<CUIManager>.Instance.DesortyPopupUI(eUIState.eUI_Login, true);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Login;
        m_Player.Wait(0.5f);
        LoginWindow.Instance.bSendLogin = false;
        // the role made at the start is in the stand-in's role list now: it is picked again
        foreach (string line in m_Start[Array.FindIndex(m_Start, l => l.StartsWith("type UI_Login"))..Array.FindIndex(m_Start, l => l.StartsWith("click UI_RoleSelectWindow"))])
        {
            Do(line);
        }
        Do("click UI_RoleSelectWindow/StretchX/root_Have/btn_Start");
        Do("wait 4");
    }

    static bool s_bLocalTotals;

    static System.Collections.Generic.Dictionary<string, long[]> s_dicSet = new System.Collections.Generic.Dictionary<string, long[]>();

    /// <summary>
    /// A value that the servers' stand-in keeps for the role (replies.txt: gold=50000, gold+300, gems-20, (gems-20), gold,
    /// name; typed: u8:level=34, u32:exp+60, (u16:energy-6), u16:hero), as it sends it, for a reply of replies.txt that a
    /// test hands to the client itself: the stand-in's values are the client's. A change moves the client's values past
    /// the stand-in's, so the next Home() logs in again. A typed req@N (u64:req@0) is the value of the request that the
    /// client sent last at that offset. Null for any other value.
    /// </summary>
    public static byte[] Kept(string token)
    {
        Match m = Regex.Match(token, "^\\(?(?:(u8|u16|u32|u64):)?(req@[0-9+s]+|gold|gems|arena|guild|courage|dream|lottery|crystal|feather|name|[a-z][a-z.]*)([=+-].*?)?\\)?$");
        if (!m.Success) return null;
        CAccountData account = Single<CAccountData>.Instance;
        int width = m.Groups[1].Value.Length == 0 ? 4 : m.Groups[1].Value == "u8" ? 1 : m.Groups[1].Value == "u16" ? 2 : m.Groups[1].Value == "u32" ? 4 : 8;
        if (m.Groups[2].Value.StartsWith("req@")) return Sent(m.Groups[2].Value.Substring(4), width);
        if (m.Groups[2].Value == "name")
        {
            byte[] name = System.Text.Encoding.UTF8.GetBytes(account.m_stNickName ?? string.Empty);
            return BitConverter.GetBytes((ushort)name.Length).Concat(name).ToArray();
        }
        string key = m.Groups[2].Value;
        if (key == "req" || key.StartsWith("name.")) return null;
        int coin = Array.IndexOf(new string[] { "gold", "gems", "arena", "guild", "courage", "dream", "lottery", "crystal", "feather" }, key);
        string[] fields = { "level", "vip", "hero", "energy", "weapon", "clothes", "wing", "exp", "power", "role", "artifact", "artifact.energy", "account", "pvp.streak" };
        long total = 0;
        switch (Array.IndexOf(fields, key))
        {
            case 0: total = account.m_ucLevel; break;
            case 1: total = account.m_ucVIPLevel; break;
            case 2: total = account.m_usRoleID; break;
            case 3: total = account.m_usActivityValue; break;
            case 4: total = account.m_usFashionWeaponID; break;
            case 5: total = account.m_usFashionClothesID; break;
            case 6: total = account.m_usWingID; break;
            case 7: total = account.m_uiExp; break;
            case 8: total = account.m_uiBattleValue; break;
            case 9: total = account.m_uiCharID; break;
            case 10: total = account.m_ArtifactId; break;
            case 11: total = account.m_ArtifactEnergy; break;
            case 12: total = account.m_uiAccountID; break;
            case 13: total = account.currentPvpWin; break;
            default: if (coin >= 0) total = account.m_CoinArray[coin]; else s_dicOwn.TryGetValue(key, out total); break;
        }
        // a value set earlier in the same reply (role data: guild=500, then guild), while the client still holds its own
        long[] set;
        if (s_dicSet.TryGetValue(key, out set) && set[1] == total) total = set[0];
        string change = m.Groups[3].Value;
        if (change.Length > 0)
        {
            s_bLocalTotals = true;
            string value = change.Substring(1);
            long amount = value.StartsWith("req@") ? BitConverter.ToInt64(Sent(value.Substring(4), width).Concat(new byte[8]).ToArray(), 0) : long.Parse(value);
            long before = total;
            total = change[0] == '=' ? amount : change[0] == '+' ? total + amount : total - amount;
            s_dicSet[key] = new long[] { total, before };
        }
        // a value that the role data does not hold (count.plunders): the tests keep it as the stand-in does
        if (coin < 0 && Array.IndexOf(fields, key) < 0) s_dicOwn[key] = total;
        return token.StartsWith("(") ? new byte[0] : BitConverter.GetBytes(total).Take(width).ToArray();
    }

    static System.Collections.Generic.Dictionary<string, long> s_dicOwn = new System.Collections.Generic.Dictionary<string, long>();

    /// <summary>The value of that many bytes at an offset of the request that the client sent last (zeros past its end).</summary>
    static byte[] Sent(string offset, int width)
    {
        object queue = typeof(CNetwork).GetField("m_SendQueue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Single<CNetwork>.Instance);
        CMsg sent = (CMsg)queue.GetType().GetField("m_Last").GetValue(queue);
        byte[] body = sent.m_Buffer.Skip(12).Take((int)sent.GetLength() - 12).ToArray();
        int at = 0;
        foreach (string part in offset.Split('+')) at += part == "s" ? 2 + BitConverter.ToUInt16(body, at) : int.Parse(part);
        return body.Concat(new byte[at + width]).Skip(at).Take(width).ToArray();
    }

    /// <summary>
    /// A line of a command file, as a user does it on a slow machine: a click or typing waits (up
    /// to 20 s) for its object to show.
    /// </summary>
    public string Do(string line)
    {
        if (line == "quit") return string.Empty;
        m_Player.WaitShown(line);
        return m_Player.Do(line);
    }

    /// <summary>Whether the message window holds the popup text, shown or queued behind others.</summary>
    public static bool Popped(string text)
    {
        foreach (UILabel label in MessageWindow.Instance.tsParent.GetComponentsInChildren<UILabel>(true))
        {
            if (label.text == text) return true;
        }
        return false;
    }

    public void Dispose()
    {
        m_Server.Kill();
        m_Server.WaitForExit();
    }
}

[CollectionDefinition("scene")]
public class SceneCollection : ICollectionFixture<GameScene>
{
}
