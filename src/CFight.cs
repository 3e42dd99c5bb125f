/*
 * Builds a fighting character from a fashion skin. The body loads through the shared loader, and
 * the weapons, wing and god item load as child models attached under named bones of that body. Up
 * to three textures, for weapon, armor and wing, load in parallel. Each model callback applies its
 * texture only if that texture has already arrived, preferring a skinned mesh and falling back to
 * a plain mesh. The supplied action receives this object once the body has loaded, without waiting
 * for the attached parts.
 */
using UnityEngine;

public class CFight : CModel
{
    public GameObject m_obj;
    public GameObject m_LWeaponObj;
    public GameObject m_RWeaponObj;
    public GameObject m_WingObj;
    public GameObject m_GodObj;

    ushort m_usLWeapon;
    ushort m_usRWeapon;
    ushort m_usWing;

    ushort m_usArmorID;

    ushort m_usTextrueWeaponID;
    ushort m_usTextrueArmorID;
	ushort m_usTextrueWingID;
    ushort m_usGodID;
    Texture2D TextrueWeaponID;
    Texture2D TextrueArmorID;
    Texture2D TextrueWingID;
    /// <summary>
    /// Invoked from BodyLoadDone with this instance. It may be null.
    /// </summary>
    System.Action<CFight> action;

    public CFight(CFashionSkin role, Vector3 pos, Quaternion qua, Vector3 scale, System.Action<CFight> a)
    {
        m_usLWeapon = role.usFashionLWeapon;
        m_usRWeapon = role.usFashionRWeapon;
        // The wing comes from the account's own wing, mapped through WingUtility, not from the
        // role skin.
        m_usWing = Single<WingUtility>.Instance.GetModelID(Single<CAccountData>.Instance.m_usWingID);
        m_usArmorID = role.usFashionArmorID;
        m_usTextrueWeaponID = role.usTextrueWeaponID;
        m_usTextrueArmorID = role.usTextrueArmorID;
		m_usTextrueWingID = role.usTextrueWingID;
        m_usGodID = role.usGodID;
        action = a;

        // The path is built from the weapon texture id; the armor and wing requests build
        // their own paths from their own texture ids.
        string path = GameGlobal.GetFullPath("T" + m_usTextrueWeaponID + ".jpg", false);
        // A texture id of zero means no texture and skips the request.
        if (m_usTextrueWeaponID != 0)
        {
            AsynLoader.CreateTexture(path, "T" + m_usTextrueWeaponID + ".jpg",
                    delegate(string name, Texture2D texture)
                    {
                        TextrueWeaponID = texture;
                    }
                );
        }
        if (m_usTextrueArmorID != 0)
        {
            AsynLoader.CreateTexture(GameGlobal.GetFullPath("T" + m_usTextrueArmorID + ".jpg", false), "T" + m_usTextrueArmorID + ".jpg",
                    delegate(string name, Texture2D texture)
                    {
                        TextrueArmorID = texture;
                    }
                );
        }
        if (m_usTextrueWingID != 0)
        {
            AsynLoader.CreateTexture(GameGlobal.GetFullPath("T" + m_usTextrueWingID + ".jpg", false), "T" + m_usTextrueWingID + ".jpg",
                    delegate(string name, Texture2D texture)
                    {
                        TextrueWingID = texture;
                    }
                );
        }
        // The parameterless base constructor ran, so Init must fill the fields before
        // LoadCollectiveModel builds the path. For example, armor id 7 loads C7.unity3d.
        Init(m_usArmorID, new AsynGameObject.LoadDoneCallBack(BodyLoadDone), eLoadType.C, pos, qua, scale);
        // The child requests below attach to this body handle, so it must exist first.
        m_aysnModel = LoadCollectiveModel();
        if (m_usLWeapon != 0)
            new CEquipModel(m_aysnModel, "Bip01/Bip01 Prop2", m_usLWeapon, new AsynGameObject.LoadDoneCallBack(LWeaponLoadDone));
        if (m_usRWeapon != 0)
            new CEquipModel(m_aysnModel, "Bip01/Bip01 Prop1", m_usRWeapon, new AsynGameObject.LoadDoneCallBack(RWeaponLoadDone));
        if (m_usWing != 0)
            new CEquipModel(m_aysnModel, "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Back", m_usWing, new AsynGameObject.LoadDoneCallBack(WingLoadDone));
        if (m_usGodID != 0)
            new CEquipModel(m_aysnModel, "Bip01/shenbing", m_usGodID, new AsynGameObject.LoadDoneCallBack(GodLoadDone));
    }
    protected void GodLoadDone(GameObject go)
    {
        m_GodObj = go;
    }

    protected void BodyLoadDone(GameObject go)
    {
        m_obj = go;

        // The texture load races the model load. If the armor texture has not arrived yet, the
        // body keeps its own material texture.
        if (TextrueArmorID != null)
        {
            // Only the first skinned renderer found in the hierarchy gets the texture.
            SkinnedMeshRenderer skinMesh = m_obj.GetComponentInChildren<SkinnedMeshRenderer>();
            
            if (skinMesh == null)
            {
                MeshRenderer meshRender = m_obj.GetComponentInChildren<MeshRenderer>();
                if (meshRender == null)
                {
                    Debug.LogError("not find skinMesh and MeshRender");
                    // Returning here also skips the action, so the caller is not handed this body.
                    return;
                }
                meshRender.material.mainTexture = TextrueArmorID;
            }
            else
            {
                skinMesh.material.mainTexture = TextrueArmorID;
            }
        }

        if (action != null)
        {
            action(this);
        }
    }

    protected void LWeaponLoadDone(GameObject go)
    {
        m_LWeaponObj = go;

        if (TextrueWeaponID != null)
        {
            SkinnedMeshRenderer skinMesh = m_LWeaponObj.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skinMesh == null)
            {
                MeshRenderer meshRender = m_LWeaponObj.GetComponentInChildren<MeshRenderer>();
                if (meshRender == null)
                {
                    Debug.LogError("not find skinMesh and MeshRender");
                    return;
                }
                meshRender.material.mainTexture = TextrueWeaponID;
            }
            else
            {
                skinMesh.material.mainTexture = TextrueWeaponID;
            }
        }
    }

    protected void RWeaponLoadDone(GameObject go)
    {
        m_RWeaponObj = go;

        // Both weapon hands share the single weapon texture.
        if ( TextrueWeaponID != null)
        {
            SkinnedMeshRenderer skinMesh = m_RWeaponObj.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skinMesh == null)
            {
                MeshRenderer meshRender = m_RWeaponObj.GetComponentInChildren<MeshRenderer>();
                if (meshRender == null)
                {
                    Debug.LogError("not find skinMesh and MeshRender");
                    return;
                }
                meshRender.material.mainTexture = TextrueWeaponID;
            }
            else
            {
                skinMesh.material.mainTexture = TextrueWeaponID;
            }
        }
    }

    protected void WingLoadDone(GameObject go)
    {

        m_WingObj = go;
        
        // The same race applies here: the wing texture is used only if it loaded before the wing
        // model.
        if ( TextrueWingID != null)
        {
            SkinnedMeshRenderer skinMesh = m_WingObj.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skinMesh == null)
            {
                MeshRenderer meshRender = m_WingObj.GetComponentInChildren<MeshRenderer>();
                if (meshRender == null)
                {
                    Debug.LogError("not find skinMesh and MeshRender");
                    return;
                }
                meshRender.material.mainTexture = TextrueWingID;
            }
            else
            {
                skinMesh.material.mainTexture = TextrueWingID;
            }
        }
    }
}
