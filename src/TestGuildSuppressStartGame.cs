/*
 * Test handler whose Update drops the incoming message unread and logs TestGuildSuppressStartGame
 * instead.
 */
using UnityEngine;

/// <summary>
/// 测试请求：军团收服游戏开始，回复只记日志
/// </summary>
public class TestGuildSuppressStartGame : Test
{
    public TestGuildSuppressStartGame(eTestType testType) : base(testType)
    {
    }

    public override void Update(CMsg msg)
    {
        Debug.Log("TestGuildSuppressStartGame");
    }
}
