/*
 * Test handler whose Update never reads the message, writing only TestGuildSearch to the log.
 */
using UnityEngine;

/// <summary>
/// 测试请求：搜索界面，回复只记日志
/// </summary>
public class TestGuildSearch : Test
{
    public TestGuildSearch(eTestType testType) : base(testType)
    {
    }

    public override void Update(CMsg msg)
    {
        Debug.Log("TestGuildSearch");
    }
}
