/*
 * Test handler whose Update ignores the reply contents and only logs its class name.
 */
using UnityEngine;

/// <summary>
/// 测试请求：搜索到目标对象后的进攻界面，回复只记日志
/// </summary>
public class TestGuildAtk : Test
{
    public TestGuildAtk(eTestType testType) : base(testType)
    {
    }

    public override void Update(CMsg msg)
    {
        Debug.Log("TestGuildAtk");
    }
}
