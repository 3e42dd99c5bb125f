/*
 * Test handler that receives the shop exploration reply, ignores its content and logs the class
 * name.
 */
using UnityEngine;

/// <summary>
/// 测试请求：军团商店里的探索入口，回复只记日志
/// </summary>
public class TestGuildShopExplore : Test
{
    public TestGuildShopExplore(eTestType testType) : base(testType)
    {
    }

    public override void Update(CMsg msg)
    {
        Debug.Log("TestGuildShopExplore");
    }
}
