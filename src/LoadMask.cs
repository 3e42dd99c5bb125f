/*
 * Builds a trapezoid mesh sized to the UIRoot's virtual screen and rebuilds it every frame. Awake
 * works out that size, Start takes the mesh and overwrites size, top and buttom, and Update places
 * the vertices from those fields.
 */
using System;
using UnityEngine;

/// <summary>
/// 用于读条、进度条的mesh生成脚本，支持绘制几何图形环绕。
/// </summary>
public class LoadMask : MonoBehaviour 
{
    private int width;
    private int height;
    /// <summary>
    /// 半径缩放参数
    /// </summary>
    public float size;
    #region mesh
    private MeshFilter meshFilter;
    /// <summary>
    /// 绘图mesh对象。
    /// </summary>
    private Mesh mesh;

    public float top;

    public float buttom;
    #endregion

    public Camera camera;

    void Awake()
    {
        var uiRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();

        if (uiRoot != null)
        {
            // Scales the screen into UIRoot units. For example, activeHeight 640 on 1280x720 gives
            // height 640 and width 1138. Without a UIRoot, both stay 0 and the mesh collapses.
            var s = uiRoot.activeHeight / (float)Screen.height;
            height = Mathf.CeilToInt(Screen.height * s);
            width = Mathf.CeilToInt(Screen.width * s);        
        }
    }

    void Start()
    {
        meshFilter = (MeshFilter)this.gameObject.GetComponent(typeof(MeshFilter));
        mesh = meshFilter.mesh;

        size = 1.25f;
        top = 0.25f;
        buttom = 0.09f;
    }

    

    void Update()
    {
        mesh.vertices = new Vector3[] { new Vector3(-width * top * size, height * 0.5f * size, 0f), new Vector3(width * top * size, height * 0.5f * size, 0f), new Vector3(-width * buttom * size, -height * 0.5f * size, 0f), new Vector3(-width * buttom * size, -height * 0.5f * size, 0f), new Vector3(width * top * size, height * 0.5f * size, 0f), new Vector3(width * buttom * size, -height * 0.5f * size, 0f) };
        mesh.triangles = new int[] { 0, 1, 2, 3, 4, 5 };

        camera.fieldOfView = 30;
    }
}
