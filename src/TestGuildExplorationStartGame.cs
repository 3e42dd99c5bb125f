/*
 * Test handler for the exploration start reply; Update discards the message and logs only its
 * name.
 */
using UnityEngine;

/// <summary>
/// 测试请求：军团探索开始游戏，回复只记日志
/// </summary>
public class TestGuildExplorationStartGame : Test
{
    public TestGuildExplorationStartGame(eTestType testType) : base(testType)
    {
    }

    public override void Update(CMsg msg)
    {
        Debug.Log("TestGuildExplorationStartGame");
    }
}
