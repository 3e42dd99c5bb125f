using System;
using System.IO;
using Xunit;

/// <summary>
/// The game's first scene, built once per test run as the start builds it (the engine stand-in
/// holds one scene per process). No web server runs for it: the boot's downloads fail, which leaves
/// the scene free for the tests that open a window themselves.
/// </summary>
public class GameScene
{
    public Player m_Player = new Player();

    public GameScene()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
        m_Player.Start(1);
        m_Player.Wait(0.2f);
    }
}

[CollectionDefinition("scene")]
public class SceneCollection : ICollectionFixture<GameScene>
{
}
