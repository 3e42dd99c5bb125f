using UnityEngine;

/// <summary>
/// 场景一波里的一只怪(SceneCfg.xml Wave 下的一项)
/// </summary>
public class CMonster
{
    public ushort ID;
    public Vector3 Pos;
    public bool StartShow;
    /// <summary>
    /// 死亡时加到场景触发计数上的值
    /// </summary>
    public ushort usTriggerNumber;
    public float fAngle;
    public float delayTime;
}
