/*
 * Holds the data for one town NPC as plain fields with no behaviour: what to show (models, name,
 * idle talk), how to frame it with the camera and name label, and where to place, face and scale
 * it.
 */
using UnityEngine;

/// <summary>
/// 主城里的一个NPC(SceneCfg.xml 城镇场景的子项), 也作为 BundleManager 加载时带回的数据
/// </summary>
public class CNPC : CBundleBase
{
    public ushort usRealID;
    public uint uiID;
    public string Name;
    public ushort usModelID;
    public ushort usWeaponID;
    public ushort usWingID;
    public ushort usPetID;
    public string strDailyTalk;
    public float fNameHeight;
    public float fCameraSize;
    public float fCameraHeight;
    /// <summary>
    /// 城主建筑
    /// </summary>
    public bool isCity;
    public float fFace;
    public Vector3 vPos;
    public float size;
}
