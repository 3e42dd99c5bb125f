using System;
using System.Diagnostics;
using System.IO;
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
        foreach (string line in File.ReadAllLines(Path.Combine(root, "player", "start-to-home.txt")))
        {
            if (line != "quit") m_Player.Do(line);
        }
        Assert.NotNull(HomeWindow.Instance);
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
