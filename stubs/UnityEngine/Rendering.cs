// Stand-in for the Unity engine: what draws (renderers, meshes, materials, shaders, textures, fonts),
// state only: the values the game sets are kept and read back, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_materials = new Material[] { new Material() };

        /// <summary>
        /// Both material and sharedMaterial hand back the same shared object in this stub, and
        /// materials returns the array itself, unlike Unity, where reading material or materials
        /// gives this renderer its own copies, so changing them leaves other renderers unchanged.
        /// </summary>
        public Material material { get { return m_materials[0]; } set { m_materials = new Material[] { value }; } }
        public Material sharedMaterial { get { return m_materials[0]; } set { m_materials = new Material[] { value }; } }
        public Material[] materials { get { return m_materials; } set { m_materials = value; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];

        /// <summary>Nothing is lit here: no normals to compute.</summary>
        public void RecalculateNormals() { }
    }

    public class Shader : Object
    {
    }

    /// <summary>Keeps the properties set on it by name ("_Color", "_MainTex", ...).</summary>
    public class Material : Object
    {
        Dictionary<string, object> m_properties = new Dictionary<string, object>();

        internal Material() { }

        public int renderQueue { get; set; } = -1;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        object Get(string name) { object v; return m_properties.TryGetValue(name, out v) ? v : null; }

        Color GetColor(string name) { object v = Get(name); return v is Color ? (Color)v : Color.white; }
        public void SetColor(string name, Color color) { m_properties[name] = color; }
        public float GetFloat(string name) { object v = Get(name); return v is float ? (float)v : 0f; }
        public void SetFloat(string name, float value) { m_properties[name] = value; }
        public Texture GetTexture(string name) { return Get(name) as Texture; }
        void SetTexture(string name, Texture value) { m_properties[name] = value; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D() { }
        internal Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        /// <summary>Nothing is drawn, so the screen holds no pixels to read: the texture stays blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Apply() { }

        /// <summary>A blank PNG of the texture's size (all pixels clear).</summary>
        public byte[] EncodeToPNG() { return Png.Blank(Math.Max(1, width), Math.Max(1, height)); }
    }

    public sealed class RenderTexture : Texture
    {
        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }
        public int antiAliasing { get; set; } = 1;
    }

    public sealed class Font : Object
    {
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
    }

    public enum FilterMode
    {
        Point = 0,
    }

    public enum TextureFormat
    {
        RGB24 = 3,
    }
}
