using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// The game's first scene, built once per test run as the start builds it (the engine stand-in
/// holds one scene per process), booted as the README's run boots it: the servers' stand-in
/// serves the data, the game downloads its language and config tables and shows the notice, and
/// its OK opens the login window. The tests then open their windows from there.
/// </summary>
public class GameScene : IDisposable
{
    public Player m_Player = new Player();

    Process m_Server;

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
        for (int i = 0; i < 600 && !Shown("UI_Version/btnOK"); i++) m_Player.Wait(0.1f);
        m_Player.Do("click UI_Version/btnOK");
        m_Player.Wait(0.5f);
    }

    bool Shown(string path)
    {
        UnityEngine.GameObject go = m_Player.Find(path);
        return go != null && go.activeInHierarchy;
    }

    public void Dispose()
    {
        m_Server.Kill();
    }
}

[CollectionDefinition("scene")]
public class SceneCollection : ICollectionFixture<GameScene>
{
}
