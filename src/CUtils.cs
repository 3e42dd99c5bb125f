using UnityEngine;

/// <summary>
/// 调试工具
/// </summary>
public static class CUtils
{
    /// <summary>
    /// 用红色输出一条格式化日志
    /// </summary>
    public static void LogRedFormat(string format, params object[] args)
    {
        Debug.Log("<color=red>" + string.Format(format, args) + "</color>");
    }
}
