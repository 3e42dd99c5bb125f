using UnityEngine;

/// <summary>
/// 管理UI所用的图集和地图贴图，并提供替换控件图片的方法．
/// </summary>
public class IConManager : MonoBehaviour
{
    /// <summary>
    /// 物品icon的图集
    /// </summary>
    public UIAtlas ItemAtlas;
    /// <summary>
    /// UI的图集
    /// </summary>
    public UIAtlas UIAtlas;
    /// <summary>
    /// 语言图集
    /// </summary>
    public UIAtlas LanguagAtlas;
    /// <summary>
    /// 地图
    /// </summary>
    public Texture2D[] MapTexture;
    /// <summary>
    /// 实例
    /// </summary>
    public static IConManager Instance { get; private set; }

    /// <summary>
    /// The manager stays across scene loads, and the newest instance becomes Instance.
    /// </summary>
    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// 清除
    /// </summary>
    public void Clear()
    {

    }
    /// <summary>
    /// 清空地图
    /// </summary>
    public void DestoryMapTexture()
    {
        if (MapTexture != null)
        {
            for (int i = 0; i < MapTexture.Length; i++)
            {
                DestroyImmediate(MapTexture[i]);
            }
            // The textures are destroyed first and the array entries then cleared, so no slot
            // still points at a destroyed texture.
            System.Array.Clear(MapTexture, 0, MapTexture.Length);
        }
        MapTexture = null;
    }

    void OnDestroy()
    {
        Instance = null;
    }



    #region 切换图片
    /// <summary>
    /// 替换图片
    /// </summary>
    /// <param name="sptName">图片名字</param>
    /// <param name="spt">要替换的精灵</param>
    public void ChangeSpt(string sptName, ref UISprite spt)
    {
        // The sprite is always moved to the language atlas, so sptName must be a sprite in
        // LanguagAtlas.
        spt.atlas = LanguagAtlas;
        spt.spriteName = sptName;
    }
    /// <summary>
    /// 替换图片
    /// </summary>
    /// <param name="sptName">图片名字</param>
    /// <param name="go">gameobject</param>
    public void ChangeSpt(string sptName, ref GameObject go)
    {
        UISprite sp = go.GetComponent<UISprite>();
        if (sp == null)
        {
            // With no UISprite on the object the sprite is left unchanged and only an error is
            // logged.
            Debug.LogError("error" + go);
            return;
        }
        ChangeSpt(sptName, ref sp);
    }
    #endregion
}
