/*
 * Holds the parameters of one model asset and starts its asynchronous load in one of three ways.
 * It can create a standalone loader and start it, create a child under an existing loader at a
 * bone path, or go through the shared AsynLoader. Subclasses call Init through a base constructor
 * and then choose a load method. The path and asset name are the load-type name followed by the
 * model id.
 */
using UnityEngine;

/// <summary>
/// 角色模型基类
/// 用于动态载入角色模型
/// </summary>
public class CModel
{
    protected AsynGameObject.LoadDoneCallBack m_loadcb;
    protected eLoadType m_eLoadType;
    protected ushort m_usModelID;
    protected Vector3 m_vPos;
    protected Quaternion m_qRotate;
    protected Vector3 m_vScale;

    protected AsynGameObject m_aysnModel;

    /// <summary>
    /// Leaves all fields unset, so Init must run before any Load method.
    /// </summary>
    public CModel()
    {}

    public CModel(ushort modelID, AsynGameObject.LoadDoneCallBack loadcb,eLoadType loadType)
    {
        Init(modelID, loadcb,loadType, Vector3.zero, Quaternion.identity, Vector3.one);
    }


    public CModel(ushort modelID, AsynGameObject.LoadDoneCallBack loadcb,eLoadType loadType, Vector3 pos, Quaternion qua, Vector3 scale)
    {
        Init(modelID, loadcb, loadType, pos, qua, scale);
    }

    public void Init(ushort modelID, AsynGameObject.LoadDoneCallBack loadcb, eLoadType loadType, Vector3 pos, Quaternion qua, Vector3 scale)
    {
        m_usModelID = modelID;
        m_vPos = pos;
        m_qRotate = qua;
        m_vScale = scale;
        m_loadcb = loadcb;
        m_eLoadType = loadType;
    }

    public AsynGameObject LoadMonomerModel()
    {
        // Unlike the other two methods, this one creates its own loader and must start it
        // explicitly.
        m_aysnModel = new AsynGameObject(true);
        
        // For type W and id 12, the file is W12.unity3d and the asset name is W12.
        string path = GameGlobal.GetFullPath(m_eLoadType.ToString() + m_usModelID + ".unity3d", false);
        m_aysnModel.Set(path, m_eLoadType.ToString() + m_usModelID, m_vPos, m_qRotate, m_vScale, m_loadcb, string.Empty);
        m_aysnModel.StartLoad();
        
        return m_aysnModel;
    }
    public AsynGameObject LoadChildModel(AsynGameObject aysnModel, string childPath)
    {
        string path = GameGlobal.GetFullPath(m_eLoadType.ToString() + m_usModelID + ".unity3d", false);
        m_aysnModel = aysnModel.CreateChild(path, m_eLoadType.ToString() + m_usModelID, childPath, m_vPos, m_qRotate, m_vScale, m_loadcb);
        return m_aysnModel;
    }

    public AsynGameObject LoadCollectiveModel()
    {
        string path = GameGlobal.GetFullPath(m_eLoadType.ToString() + m_usModelID + ".unity3d", false);
        m_aysnModel = AsynLoader.CreateGameObject(path, m_eLoadType.ToString() + m_usModelID, m_vPos, m_qRotate, m_vScale, m_loadcb,string.Empty);

        return m_aysnModel;
    }
}
