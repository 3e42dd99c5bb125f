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
        foreach (string line in m_Start[Array.FindIndex(m_Start, l => l.StartsWith("type UI_Login"))..])
        {
            Do(line);
        }
    }

    static bool s_bLocalTotals;

    static System.Collections.Generic.Dictionary<int, uint[]> s_dicSet = new System.Collections.Generic.Dictionary<int, uint[]>();

    /// <summary>
    /// A value that the servers' stand-in keeps for the role (replies.txt: gold=50000, gold+300, gems-20, (gems-20), gold,
    /// name), as it sends it, for a reply of replies.txt that a test hands to the client itself: the stand-in's totals are
    /// the client's. Such a reply moves the client's totals past the stand-in's, so the next Home() logs in again.
    /// Null for any other value.
    /// </summary>
    public static byte[] Kept(string token)
    {
        Match m = Regex.Match(token, "^\\(?(gold|gems|arena|guild|courage|dream|lottery|crystal|feather|name)([=+-].*?)?\\)?$");
        if (!m.Success) return null;
        CAccountData account = Single<CAccountData>.Instance;
        if (m.Groups[1].Value == "name")
        {
            byte[] name = System.Text.Encoding.UTF8.GetBytes(account.m_stNickName ?? string.Empty);
            return BitConverter.GetBytes((ushort)name.Length).Concat(name).ToArray();
        }
        int coin = Array.IndexOf(new string[] { "gold", "gems", "arena", "guild", "courage", "dream", "lottery", "crystal", "feather" }, m.Groups[1].Value);
        long total = account.m_CoinArray[coin];
        // a total set earlier in the same reply (role data: guild=500, then guild), while the client still holds its own
        uint[] set;
        if (s_dicSet.TryGetValue(coin, out set) && set[1] == total) total = set[0];
        string change = m.Groups[2].Value;
        if (change.Length > 0)
        {
            s_bLocalTotals = true;
            long amount = long.Parse(change.Substring(1));
            total = change[0] == '=' ? amount : change[0] == '+' ? total + amount : total - amount;
            s_dicSet[coin] = new uint[] { (uint)total, account.m_CoinArray[coin] };
        }
        return token.StartsWith("(") ? new byte[0] : BitConverter.GetBytes((uint)total);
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
