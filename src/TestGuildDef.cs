/*
 * Test handler that ignores the received message and just logs TestGuildDef.
 */
using UnityEngine;

/// <summary>
/// 测试请求：搜索到目标对象后的防守界面，回复只记日志
/// </summary>
public class TestGuildDef : Test
{
    public TestGuildDef(eTestType testType) : base(testType)
    {
    }

    public override void Update(CMsg msg)
    {
        Debug.Log("TestGuildDef");
    }
}
