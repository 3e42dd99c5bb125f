/*
 * Plain data for one selectable job on the create-role screen. It holds the job's text and picture
 * and whether it is open. It also holds how its model is placed and how it makes its entrance,
 * with the sounds for its action and its birth.
 */
using UnityEngine;

/// <summary>
/// 职业表（CharacterJob.xml）的一项：创建角色界面的职业介绍、模型摆放和出场表现，
/// GameConfig.LoadCharacterJobInfo 填入，以英雄ID为键存在 m_CharacterJobInfoDic。
/// </summary>
public class CCharacterJobInfo
{
    public ushort usHeroID;
    public uint uiModelID;
    public string PictureName;
    public string Name;
    public string Introduction;
    public bool boolOpenend;            //是否开放
    public ushort usWeaponId;
    public string describeImage;
    public Vector3 vPos;                //模型位置
    public Vector3 vRot;                //模型旋转
    public Vector3 vScale;              //模型缩放
    public byte btIndex;                //排序
    public string strAnimationName;     //出场动作
    public Vector3 vTargetPos;          //出场动作的目标位置
    public string strEffect;            //出场特效
    public ushort usSoundID;            //动作音效
    public ushort usBornSoundID;        //出生音效
}
