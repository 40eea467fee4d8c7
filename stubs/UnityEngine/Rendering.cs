// Stand-in for UnityEngine Renderer, MeshRenderer, Material, Shader, Texture, Texture2D, RenderTexture, Sprite, Font, TextAsset,
// TextMesh and RenderSettings (Unity engine): assets and components keep the values set on them; nothing is drawn.
using System;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Shader : Object { }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public TextureFormat format = TextureFormat.RGBA32;
        public Texture2D() { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipChain argument is ignored here, while Unity gives the texture mipmap levels when
        /// it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }
        // Nothing is drawn, so there is no frame buffer to copy and no pixels to upload.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;

        // pivot is given normalised and kept in pixels, as Unity does.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public string text = "";
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        /// <summary>
        /// Here the bytes are the text encoded as UTF-8, and null text gives an empty array,
        /// whereas Unity returns the raw bytes of the asset file, which may be binary.
        /// </summary>
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text ?? ""); } }
        public override string ToString() { return text; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Only the shader, colour, main texture and name are copied here, while Unity's copy
        /// constructor copies all of the source material's properties.
        /// </summary>
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            name = source.name;
        }
    }

    public class Renderer : Component
    {
        bool _enabled = true;
        Material[] mats;
        int owner; // instance id of the renderer whose own copies mats holds (a clone made by Instantiate does not own them)

        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        // Box of the mesh in local space (a unit cube unless set), placed in the world by the transform.
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
        public Bounds bounds { get { return Physics.WorldBounds(transform, localBounds.center, localBounds.size); } }

        public Material[] sharedMaterials
        {
            get { return mats == null ? new Material[0] : (Material[])mats.Clone(); }
            set { mats = value == null ? null : (Material[])value.Clone(); owner = 0; }
        }

        public Material sharedMaterial
        {
            get { return mats != null && mats.Length > 0 ? mats[0] : null; }
            set { SetFirst(value); owner = 0; }
        }

        // This renderer's own copies of its materials, made on first use.
        public Material[] materials
        {
            get { Own(); return sharedMaterials; }
            set { mats = value == null ? null : (Material[])value.Clone(); owner = GetInstanceID(); }
        }

        public Material material
        {
            get { Own(); return sharedMaterial; }
            set { Own(); SetFirst(value); }
        }

        void SetFirst(Material m)
        {
            Material[] a = mats == null || mats.Length == 0 ? new Material[1] : (Material[])mats.Clone();
            a[0] = m;
            mats = a;
        }

        void Own()
        {
            if (owner == GetInstanceID() || mats == null) { owner = GetInstanceID(); return; }
            Material[] a = new Material[mats.Length];
            for (int i = 0; i < a.Length; i++)
                if (mats[i] != null) { a[i] = new Material(mats[i]); a[i].name = mats[i].name + " (Instance)"; }
            mats = a;
            owner = GetInstanceID();
        }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
        public int fontSize;
        public TextAnchor anchor;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
        public static FogMode fogMode;

        internal static void Reset()
        {
            ambientLight = new Color(0.212f, 0.227f, 0.259f, 1f);
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogDensity = 0.01f;
            fogMode = FogMode.ExponentialSquared;
        }

        static RenderSettings() { Reset(); }
    }
}
