/*
 * Shows a 3D model in the UI by rendering it with a child camera into a RenderTexture that a
 * UITexture draws. ImportFromXML stores the panel position, model type, model id and an optional
 * callback, then LoadFile fetches a per-scene binary layout file. Its callback ReadTXT fills the
 * camera, texture and model fields, applies them, and then either clones the main role or loads a
 * model asynchronously; the placed object goes to the callback. WriteTXT builds that binary layout
 * from the live camera, and ReadXml and WriteXml carry the same settings as XML.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

[RequireComponent(typeof(UITexture))]
public class UIProjection : MonoBehaviour, IXmlSerializable
{
    private Camera camera;

    private UITexture tex;

    private RenderTexture rt;

    private int texWidth;

    private int texHeight;

    private int depth;

    private float fieldOfView;

    private float orthographicSize;

    private float nearClipPlane;

    private float farClipPlane;

    private int cullingMask;

    private TransparencySortMode cameraType;

    private Action<GameObject> m_action;

    public int sceneID;
    /// <summary>
    /// 模型的旋转
    /// </summary>
    public Vector3 vRotate;
    /// <summary>
    /// 人物模型的坐标
    /// </summary>
    public Vector3 vPos;
    /// <summary>
    ///  试图中的模型
    /// </summary>
    public GameObject model;

    /// <summary>
    /// The panel position given to ImportFromXML and applied by SetPos; vPos instead positions the
    /// model and comes from the layout file.
    /// </summary>
    private Vector3 pos;

    private string type;

    private ushort modelID;

    /// <summary>
    /// The camera and texture are looked up under fixed child paths. One 512x512 RenderTexture
    /// becomes both the camera target and the texture image, so whatever the camera sees appears in
    /// the UI.
    /// </summary>
    public void Awake()
    {
        if (camera == null)
        {
            camera = MGUtility.GetCompt<Camera>(gameObject,  "UIStretch/CameraView/Camera");
        }
        if (tex == null)
        {
            tex = MGUtility.GetCompt<UITexture>(gameObject, "UIStretch/CameraView");
        }
        if (rt == null)
        {
            rt = new RenderTexture(512, 512, 0);
            rt.antiAliasing = 8;
            rt.depth = 1;
            rt.wrapMode = TextureWrapMode.Repeat;
            rt.filterMode = FilterMode.Point;
            tex.mainTexture = rt;
            camera.targetTexture = rt;
        }
    }

    /// <summary>
    /// The camera target is cleared only if it still points at this texture, so a target set
    /// elsewhere is left alone before the texture is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (rt != null)
        {
            if (camera != null && camera.targetTexture == rt)
            {
                camera.targetTexture = null;
            }
            Destroy(rt);
            rt = null;
        }
    }

    /// <summary>
    /// The camera's local position becomes the negated panel position; for example, pos (100, 20,
    /// 0) puts the camera at (-100, -20, 0).
    /// </summary>
    private void SetPos(Vector3 pos)
    {
        transform.localPosition = pos;
        camera.transform.localPosition = transform.localPosition * -1;
    }

    /// <summary>
    /// 设置相机的初始化
    /// </summary>
    private void SetCameraInfo()
    {
        camera.cullingMask = cullingMask;
        camera.transparencySortMode = cameraType;
        camera.fieldOfView = fieldOfView;
        camera.orthographicSize = orthographicSize;
        camera.nearClipPlane = nearClipPlane;
        camera.farClipPlane = farClipPlane;
    }

    /// <summary>
    /// 设置图片的宽高
    /// </summary>
    private void SetUITexture()
    {
        tex.width = texWidth;
        tex.height = texHeight;
        tex.depth = depth;
        tex.GetComponent<BoxCollider>().enabled = false;
    }
    /// <summary>
    /// Example: a Vector3 whose ToString is "(1.0, 2.5, 0.0)" becomes "1.0,2.5,0.0", the comma form
    /// that ReadXml splits with GameGlobal.asVector3.
    /// </summary>
    private string VectorToString(Vector3 s)
    {
        return s.ToString().Substring(1, s.ToString().Length - 2).Replace(" ", string.Empty);
    }

    public XmlSchema GetSchema()
    {
        return null;
    }
    /// <summary>
    /// 读取内容
    /// </summary>
    /// <param name="reader"></param>
    public void ReadXml(XmlReader reader)
    {
        // Elements are read by name in the exact order WriteXml writes them, and
        // ReadElementContentAsString throws when the next element has another name. Values are
        // only stored in fields; nothing is applied to the camera or texture here.
        string s = String.Empty;
        reader.ReadStartElement();
        s = reader.ReadElementContentAsString("Width", String.Empty);
        this.texWidth = int.Parse(s);
        s = reader.ReadElementContentAsString("Height", String.Empty);
        this.texHeight = int.Parse(s);
        s = reader.ReadElementContentAsString("cameraType", String.Empty);
        this.cameraType = (TransparencySortMode)Enum.Parse(typeof(TransparencySortMode), s);
        s = reader.ReadElementContentAsString("orthographicSize", String.Empty);
        this.orthographicSize = float.Parse(s);
        s = reader.ReadElementContentAsString("fieldOfView", String.Empty);
        this.fieldOfView = float.Parse(s);
        s = reader.ReadElementContentAsString("nearClipPlane", String.Empty);
        this.nearClipPlane = float.Parse(s);
        s = reader.ReadElementContentAsString("farClipPlane", String.Empty);
        this.farClipPlane = float.Parse(s);
        s = reader.ReadElementContentAsString("cullingMask", String.Empty);
        this.cullingMask = int.Parse(s);
        // sceneID must fit in a ushort (0 to 65535) even though the field is an int.
        s = reader.ReadElementContentAsString("sceneID", String.Empty);
        this.sceneID = ushort.Parse(s);
        s = reader.ReadElementContentAsString("pos", String.Empty);
        this.vPos = GameGlobal.asVector3(s, ',');
        s = reader.ReadElementContentAsString("rotate", String.Empty);
        this.vRotate = GameGlobal.asVector3(s, ',');
        reader.ReadEndElement();
    }
    /// <summary>
    /// 写入内容
    /// </summary>
    /// <param name="writer"></param>
    public void WriteXml(XmlWriter writer)
    {
        // Size and camera values come from the live texture and camera rather than from the stored
        // fields, while pos and rotate come from vPos and vRotate.
        writer.WriteElementString("Width", this.tex.width.ToString());
        writer.WriteElementString("Height", this.tex.height.ToString());
        writer.WriteElementString("cameraType", this.camera.transparencySortMode.ToString());
        writer.WriteElementString("orthographicSize", this.camera.orthographicSize.ToString());
        writer.WriteElementString("fieldOfView", this.camera.fieldOfView.ToString());
        writer.WriteElementString("nearClipPlane", this.camera.nearClipPlane.ToString());
        writer.WriteElementString("farClipPlane", this.camera.farClipPlane.ToString());
        writer.WriteElementString("cullingMask", this.camera.cullingMask.ToString());
        writer.WriteElementString("sceneID", this.sceneID.ToString());
        writer.WriteElementString("pos", VectorToString(this.vPos));
        writer.WriteElementString("rotate", VectorToString(this.vRotate));
    }

    /// <summary>
    /// The sceneID argument only chooses which layout file is read; the sceneID field is later
    /// overwritten from that file's contents.
    /// </summary>
    public void ImportFromXML(ushort sceneID, Vector3 pos, string type, ushort modelID, Action<GameObject> action = null)
    {
        this.pos = pos;
        this.type = type;
        this.modelID = modelID;
        this.m_action = action;
        LoadFile(sceneID);
    }


    /// <summary>
    /// The model name is type followed by modelID, so type "A" with id 12 gives "A12". vPos and
    /// vRotate travel on the loader, so OnLoadEvent uses the values that were current when the load
    /// started.
    /// </summary>
    private void LoadModel(string type, ushort modelID)
    {
        AsyncLoadGameObject async = new AsyncLoadGameObject(type+modelID, new AsyncLoadGameObject.LoadDoneCallBack(OnLoadEvent));
        async.vPos = vPos;
        async.vRotate = vRotate;
        async.StartLoading();
    }
    private void OnLoadEvent(GameObject GmObj,AsyncLoadGameObject loader)
    {
        model = GmObj;
        // The model moves to the layer named from the index that GameGlobal.BitOnIndex takes from
        // cullingMask, the same mask the camera culls with, so the projection camera can render
        // it.
        GameMain.Instance.OnChangeModelLayer(model, LayerMask.LayerToName(GameGlobal.BitOnIndex(cullingMask)));
        GmObj.transform.localScale = Vector3.one;
        GmObj.transform.localPosition = loader.vPos;
        GmObj.transform.localEulerAngles = loader.vRotate;
        if (m_action!=null)
        {
            m_action(model);
        }
    }

    private void LoadFile(int sceneID)
    {
        // For sceneID 3 the file name is "UIProjection3.txt" in the UIProjection folder under
        // GameGlobal.PathURL.
        AsyncLoadFile ansyLocal = new AsyncLoadFile(GameGlobal.PathURL + @"\UIProjection\", "UIProjection" + sceneID + ".txt", new AsyncLoadFile.LoadDoneCallBack(this.ReadTXT));
        ansyLocal.StartLoading();
    }

    public void ReadTXT(byte[] bytes)
    {
        // Values must be read in the same order and sizes that WriteTXT writes them. Fractional
        // values are stored as shorts scaled by 100, so 0.3 comes back from 30 and 60 from 6000;
        // the short range limits each one to about -327.68 to 327.67.
        CMemorySerialize serialize = new CMemorySerialize(bytes);
        this.texWidth = serialize.asInt;
        this.texHeight = serialize.asInt;
        this.cameraType = (TransparencySortMode)Enum.Parse(typeof(TransparencySortMode), serialize.asString);
        this.orthographicSize = (float)serialize.asShort / 100f;
        this.fieldOfView = (float)serialize.asShort / 100f;
        this.nearClipPlane = (float)serialize.asShort / 100f;
        this.farClipPlane = (float)serialize.asShort / 100f;
        this.cullingMask = serialize.asInt;
        this.sceneID = serialize.asInt;

        float x = (float)serialize.asShort / 100f;
        float y = (float)serialize.asShort / 100f;
        float z = (float)serialize.asShort / 100f;
        this.vPos = new Vector3(x, y, z);

        x = (float)serialize.asShort / 100f;
        y = (float)serialize.asShort / 100f;
        z = (float)serialize.asShort / 100f;
        this.vRotate = new Vector3(x, y, z);

        // pos, type and modelID come from ImportFromXML; when ReadTXT is called on its own they
        // keep their defaults, so modelID 0 clones the main role.
        SetPos(pos);
        SetCameraInfo();
        SetUITexture();
        // modelID 0 selects a copy of the main role, kept in CUIManager.Instance.cachePlayerObj,
        // instead of a downloaded model.
        if (modelID == 0)
        {
            CUIManager.Instance.cachePlayerObj = (GameObject)UnityEngine.Object.Instantiate(CCityManager.Instance.MainRole.gameObject);
            // DestroyImmediate removes the NavMeshAgent, the "shadow" child and the
            // CharacterController at once, so the copy placed below carries none of them.
            if (CUIManager.Instance.cachePlayerObj.GetComponent<NavMeshAgent>() != null)
            {
                UnityEngine.Object.DestroyImmediate(CUIManager.Instance.cachePlayerObj.GetComponent<NavMeshAgent>());
            }
            if(CUIManager.Instance.cachePlayerObj.transform.FindChild("shadow")!=null)
            {
                UnityEngine.Object.DestroyImmediate(CUIManager.Instance.cachePlayerObj.transform.FindChild("shadow").gameObject);
            }
            if (CUIManager.Instance.cachePlayerObj.GetComponent<CharacterController>() != null)
            {
                UnityEngine.Object.DestroyImmediate(CUIManager.Instance.cachePlayerObj.GetComponent<CharacterController>());
            }
            GameMain.Instance.OnChangeModelLayer(CUIManager.Instance.cachePlayerObj, LayerMask.LayerToName(GameGlobal.BitOnIndex(cullingMask)));

            CUIManager.Instance.cachePlayerObj.transform.localScale = Vector3.one;
            CUIManager.Instance.cachePlayerObj.transform.localPosition = vPos;
            CUIManager.Instance.cachePlayerObj.transform.localEulerAngles = vRotate;
            if (m_action != null)
            {
                m_action(CUIManager.Instance.cachePlayerObj);
            }
        }
        else
        {
            LoadModel(type, modelID);
        }
    }




    public byte[] WriteTXT()
    {
        // The sort mode is first set from the camera's orthographic flag, which changes the live
        // camera, so the written mode matches its projection.
        camera.transparencySortMode = camera.orthographic ? TransparencySortMode.Orthographic : TransparencySortMode.Perspective;
        CMemorySerialize serialize = new CMemorySerialize();
        serialize.asInt = this.tex.width;
        serialize.asInt = this.tex.height;
        serialize.asString = this.camera.transparencySortMode.ToString();
        // The cast truncates toward zero after scaling, so 0.305 is written as 30 and read back as
        // 0.3.
        serialize.asShort = (short)(this.camera.orthographicSize * 100f);
        serialize.asShort = (short)(this.camera.fieldOfView * 100f);
        serialize.asShort = (short)(this.camera.nearClipPlane * 100f);
        serialize.asShort = (short)(this.camera.farClipPlane * 100f);
        serialize.asInt = this.camera.cullingMask;
        serialize.asInt = this.sceneID;
        // Position and rotation come from the vPos and vRotate fields, not from the model's
        // current transform.
        serialize.asShort = (short)(this.vPos.x * 100f);
        serialize.asShort = (short)(this.vPos.y * 100f);
        serialize.asShort = (short)(this.vPos.z * 100f);
        serialize.asShort = (short)(this.vRotate.x * 100f);
        serialize.asShort = (short)(this.vRotate.y * 100f);
        serialize.asShort = (short)(this.vRotate.z * 100f);
        return serialize.GetBuffer();
    }
}
