/*
 * Collects what the character-select screen needs for one slot: the role's identity and appearance
 * IDs, its equipment, its placement and target position, and the model, effect, audio and UI
 * objects made for it.
 */
using UnityEngine;

/// <summary>
/// 选角界面的一个角色：服务器上的已有角色，或按职业表（CharacterJob.xml）补上的可新建职业（isLocal），
/// 以及界面为它加载的模型、特效、音效和贴图所在的网格。
/// </summary>
public class CRoleIntroduction
{
    public uint uiCharacterID;
    public string NickName;
    public byte ucLevel;
    /// <summary>
    /// For example, hero IDs 1201 and 1203 both give the job 1200.
    /// </summary>
    public ushort usHeroID;             //职业（英雄ID取整到百）
    public string heroType;             //职业名
    public string PictureName;
    public ushort usRoleModleID;
    public ushort usFashionID;          //武器时装ID
    public ushort usFashionArmor;       //衣服时装ID
    public ushort usFashionWing;
    public ushort usLWeaponID;          //左手武器模型ID
    public ushort usRWeaponID;          //右手武器模型ID
    public ushort usPetID;
    public ushort usGodID;              //神器ID
    public ushort usBlood;
    public byte btMagicArrayID;
    public byte btIndex;                //在选角界面中的位置
    public byte btSeverIndex;           //在服务器角色列表中的序号
    public bool isLocal;                //本地的可新建职业，尚无角色
    public CEquipData[] m_EquipArray;
    public Vector3 vPos;
    public Vector3 vRot;
    public Vector3 vScale;
    public Vector3 vTargetPos;
    public ushort usSoundID;
    public string strAnimationName;
    public GameObject ObjRoleModle;
    public GameObject ObjPetModle;
    public GameObject goEffect;
    public AudioClip clip;
    public RoleItem RoleItem;
    /// <summary>
    /// 按 FashionType 存放换贴图用的网格，每格只有其一。
    /// </summary>
    public MeshRenderer[] mesh = new MeshRenderer[FashionType.Max.GetHashCode()];
    /// <summary>
    /// Enum GetHashCode returns the underlying value, so both arrays have one slot per FashionType
    /// below Max; for a given slot, a renderer is stored in either mesh or skinMesh according to
    /// its kind.
    /// </summary>
    public SkinnedMeshRenderer[] skinMesh = new SkinnedMeshRenderer[FashionType.Max.GetHashCode()];
}
