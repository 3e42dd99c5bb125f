using UnityEngine;
/// <summary>
/// Values run 0 to 2 in declaration order.
/// </summary>
public enum eStepType
{
    normal,           // 正常进行
    finish,           // 完成该步骤
    over,             // 当前步骤组
};
