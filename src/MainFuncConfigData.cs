using UnityEngine;

/// <summary>
/// 挑战数据
/// </summary>
public class MainFuncConfigData
{
    /// <summary>
    /// 要塞的位置
    /// </summary>
    public Vector3 WarPosition;

    /// <summary>
    /// 武斗大会的位置
    /// </summary>
    public Vector3 ArenaPosition;

    /// <summary>
    /// 挑战的位置
    /// </summary>
    public Vector3 ChallengePosition;
}
