using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class StartTests
{
    static Process Run(string dll, string args, string persistent)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + args);
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        info.WorkingDirectory = Path.GetDirectoryName(dll);
        info.Environment["GAME_PERSISTENT_PATH"] = persistent;
        Process p = Process.Start(info);
        p.ErrorDataReceived += (s, e) => { };
        p.BeginErrorReadLine();
        return p;
    }

    // The start as README runs it: the servers' stand-in, then the player with the typed commands of
    // player/start-to-home.txt, from the splash through login and role creation (an empty name is
    // refused) to the home screen, which shows the new role from the replies.
    [Fact]
    public void StartReachesHomeWithTheCreatedRole()
    {
        string bin = AppContext.BaseDirectory;
        string root = bin;
        while (!File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
        string build = Path.GetRelativePath(Path.Combine(root, "tests", "Game.Tests"), bin);
        string persistent = Path.Combine(Path.GetTempPath(), "game-start-" + Guid.NewGuid().ToString("N"));

        Process server = Run(Path.Combine(root, "stubs", "GameServer", build, "GameServer.dll"), "8180 8181", persistent);
        try
        {
            Assert.StartsWith("http on", server.StandardOutput.ReadLine());
            Process player = Run(Path.Combine(root, "player", build, "player.dll"), "8180", persistent);
            // a name of its own for the new role: the stand-in keeps the name typed and sends it in the role list and data
            player.StandardInput.Write(File.ReadAllText(Path.Combine(root, "player", "start-to-home.txt")).Replace("ip_Name Ariel", "ip_Name Talvikki"));
            player.StandardInput.Close();
            string screen = player.StandardOutput.ReadToEnd();
            Assert.True(player.WaitForExit(60000));

            Assert.Contains("== UI_Login", screen);
            Assert.Contains("The name must not be empty or contain spaces.", screen);
            string home = screen.Substring(screen.LastIndexOf("== UI_Home"));
            Assert.Contains("playerName: \"[ffffff]Talvikki\"", home);
            Assert.Contains("playerLevelLabel: \"1\"", home);
            Assert.Contains("goldBar/goldLabel: \"50000\"", home);
            Assert.Contains("gemBar/gemLabel: \"1000\"", home);
        }
        finally
        {
            server.Kill();
            server.WaitForExit();
        }
    }
}
