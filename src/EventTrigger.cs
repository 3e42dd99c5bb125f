/*
 * Plain data for one area event trigger. It bundles every field a trigger may carry: the linked
 * wave and area, action name, tag and timing, a trigger position with X length and Z width, story
 * and next trigger point, monster type and count, particles, attribute changes keyed by byte, and
 * camera settings.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 区域事件里的一个触发器(SceneCfg.xml Trigger), usTriggerID 为 eTriggerType
/// </summary>
public class EventTrigger
{
    public ushort usTriggerID;
    public ushort usItemID;
    public ushort usActionSound;
    public List<CSkillConfig.CSkillParticle> ParticalList = new List<CSkillConfig.CSkillParticle>();
    public Dictionary<byte, CSkillConfig.CAttributeChange> attChangeDic = new Dictionary<byte, CSkillConfig.CAttributeChange>();
    public ushort usWaveID;
    public ushort usAreaID;
    public string ActionName;
    public string ActionTag;
    public float fDelayTime;
    public float fTimeScale;
    public Vector3 vTriggerPos;
    public float XLength;
    public float ZWidth;
    public ushort usStoryID;
    public ushort usNextTriggerPoint;
    public ushort usParticleID;
    public byte btMonsterType;
    public byte ucStarNum;
    public byte ucUINum;
    public ushort usMonsterNumber;
    public ushort usTimeID;
    public float fTime;
    public float fCameraTime;
    public float HightOff;
    public float fSpeed;
    public CSkillConfig.CCameraSetting CameraSetting;
}
