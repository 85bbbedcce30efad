// Stand-in for the Unity engine's rendering: Camera, Shader, Material, textures (PNG really encoded/decoded), Mesh, renderers, Light, fog and quality settings; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum FogMode
    {
        Exponential = 2,
        ExponentialSquared = 3
    }

    public enum FilterMode
    {
        Bilinear = 1
    }

    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public enum RenderTextureFormat
    {
        Default = 7
    }

    public enum LightType
    {
        Point = 2
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> s_Cameras = new List<Camera>();

        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        private float m_Aspect;
        private bool m_AspectSet;

        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;
        public float depth;
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        public Camera()
        {
            lock (s_Cameras)
            {
                s_Cameras.Add(this);
            }
        }

        private static List<Camera> LiveCameras()
        {
            lock (s_Cameras)
            {
                s_Cameras.RemoveAll(c => c == null);
                return new List<Camera>(s_Cameras);
            }
        }

        // The first enabled camera tagged MainCamera, or null.
        public static Camera main
        {
            get
            {
                foreach (Camera c in LiveCameras())
                {
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        private float ScreenW
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        private float ScreenH
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public Rect pixelRect
        {
            get { return new Rect(m_Rect.x * ScreenW, m_Rect.y * ScreenH, m_Rect.width * ScreenW, m_Rect.height * ScreenH); }
            set
            {
                float w = ScreenW;
                float h = ScreenH;
                if (w > 0f && h > 0f)
                {
                    m_Rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
                }
            }
        }

        public float aspect
        {
            get
            {
                if (m_AspectSet)
                {
                    return m_Aspect;
                }
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set
            {
                m_Aspect = value;
                m_AspectSet = true;
            }
        }

        // Half the view's height at the given distance in front of the camera.
        private float HalfHeightAt(float distance)
        {
            if (orthographic)
            {
                return orthographicSize;
            }
            return distance * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
        }

        // x, y in 0..1 across the view; z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeightAt(position.z);
            float hw = hh * aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hh = HalfHeightAt(local.z);
            float hw = hh * aspect;
            if (hh == 0f || hw == 0f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(local.x / hw * 0.5f + 0.5f, local.y / hh * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            float x = p.width != 0f ? (position.x - p.x) / p.width : 0f;
            float y = p.height != 0f ? (position.y - p.y) / p.height : 0f;
            return new Vector3(x, y, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        // Every shader is known here; the same name gives the same Shader.
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            lock (s_Shaders)
            {
                Shader s;
                if (!s_Shaders.TryGetValue(name, out s) || s == null)
                {
                    // Any non-empty name gives a shader here, while Unity's Shader.Find returns
                    // null for a name it does not know.
                    s = new Shader();
                    s.name = name;
                    s_Shaders[name] = s;
                }
                return s;
            }
        }

        /// <summary>
        /// This can be set here, while Unity's Shader.renderQueue is read-only.
        /// </summary>
        public int renderQueue { get; set; } = 2000;
    }

    // Holds its shader, colours, floats, vectors and textures by property name.
    public class Material : Object
    {
        private Dictionary<string, float> m_FloatTable = new Dictionary<string, float>();
        private Dictionary<string, Color> m_ColorTable = new Dictionary<string, Color>();
        private Dictionary<string, Vector4> m_VectorTable = new Dictionary<string, Vector4>();
        private Dictionary<string, Texture> m_TextureTable = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> m_TexOffsetTable = new Dictionary<string, Vector2>();
        private Dictionary<string, Vector2> m_TexScaleTable = new Dictionary<string, Vector2>();
        private HashSet<string> m_KeywordSet = new HashSet<string>();
        private int m_RenderQueue = -1;
        private Material m_TablesOwner;

        // Object.Instantiate copies a material member by member; the copy takes its own tables
        // the first time it is used, so the two never share property values.
        private void OwnTables()
        {
            if (ReferenceEquals(m_TablesOwner, this))
            {
                return;
            }
            m_FloatTable = new Dictionary<string, float>(m_FloatTable);
            m_ColorTable = new Dictionary<string, Color>(m_ColorTable);
            m_VectorTable = new Dictionary<string, Vector4>(m_VectorTable);
            m_TextureTable = new Dictionary<string, Texture>(m_TextureTable);
            m_TexOffsetTable = new Dictionary<string, Vector2>(m_TexOffsetTable);
            m_TexScaleTable = new Dictionary<string, Vector2>(m_TexScaleTable);
            m_KeywordSet = new HashSet<string>(m_KeywordSet);
            m_TablesOwner = this;
        }

        private Dictionary<string, float> m_Floats { get { OwnTables(); return m_FloatTable; } }
        private Dictionary<string, Color> m_Colors { get { OwnTables(); return m_ColorTable; } }
        private Dictionary<string, Vector4> m_Vectors { get { OwnTables(); return m_VectorTable; } }
        private Dictionary<string, Texture> m_Textures { get { OwnTables(); return m_TextureTable; } }
        private Dictionary<string, Vector2> m_TexOffsets { get { OwnTables(); return m_TexOffsetTable; } }
        private Dictionary<string, Vector2> m_TexScales { get { OwnTables(); return m_TexScaleTable; } }
        private HashSet<string> m_Keywords { get { OwnTables(); return m_KeywordSet; } }

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            if (shader != null)
            {
                name = shader.name;
            }
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public int renderQueue
        {
            get { return m_RenderQueue >= 0 ? m_RenderQueue : (shader != null ? shader.renderQueue : 2000); }
            set { m_RenderQueue = value; }
        }

        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }

        public void SetColor(string propertyName, Color value) { m_Colors[propertyName] = value; }

        public Color GetColor(string propertyName)
        {
            Color c;
            if (m_Colors.TryGetValue(propertyName, out c))
            {
                return c;
            }
            Vector4 v;
            return m_Vectors.TryGetValue(propertyName, out v) ? (Color)v : new Color(0f, 0f, 0f, 0f);
        }

        public void SetVector(string propertyName, Vector4 value) { m_Vectors[propertyName] = value; }

        public void SetTexture(string propertyName, Texture value) { m_Textures[propertyName] = value; }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return m_Textures.TryGetValue(propertyName, out t) ? t : null;
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (KeyValuePair<string, float> kv in mat.m_Floats)
            {
                m_Floats[kv.Key] = kv.Value;
            }
            foreach (KeyValuePair<string, Color> kv in mat.m_Colors)
            {
                m_Colors[kv.Key] = kv.Value;
            }
            foreach (KeyValuePair<string, Vector4> kv in mat.m_Vectors)
            {
                m_Vectors[kv.Key] = kv.Value;
            }
            foreach (KeyValuePair<string, Texture> kv in mat.m_Textures)
            {
                m_Textures[kv.Key] = kv.Value;
            }
            foreach (KeyValuePair<string, Vector2> kv in mat.m_TexOffsets)
            {
                m_TexOffsets[kv.Key] = kv.Value;
            }
            foreach (KeyValuePair<string, Vector2> kv in mat.m_TexScales)
            {
                m_TexScales[kv.Key] = kv.Value;
            }
            m_Keywords.UnionWith(mat.m_Keywords);
            m_RenderQueue = mat.m_RenderQueue;
        }
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public FilterMode filterMode = FilterMode.Bilinear;
    }

    // Pixels are held row by row from the bottom row up, as Unity does.
    public class Texture2D : Texture
    {
        private Color32[] m_PixelArray;
        private Texture2D m_PixelsOwner;

        // A member-by-member copy (Object.Instantiate) takes its own pixels on first use.
        private Color32[] m_Pixels
        {
            get
            {
                if (!ReferenceEquals(m_PixelsOwner, this))
                {
                    m_PixelArray = m_PixelArray == null ? new Color32[0] : (Color32[])m_PixelArray.Clone();
                    m_PixelsOwner = this;
                }
                return m_PixelArray;
            }
            set
            {
                m_PixelArray = value;
                m_PixelsOwner = this;
            }
        }

        public TextureFormat format = TextureFormat.RGBA32;
        public bool mipmap;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            this.format = format;
            this.mipmap = mipmap;
            m_Pixels = new Color32[m_Width * m_Height];
        }

        public bool Resize(int width, int height)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            m_Pixels = new Color32[m_Width * m_Height];
            return true;
        }

        /// <summary>
        /// This does nothing because there is no GPU copy: pixel reads and writes go straight to
        /// the pixel array, while Unity uploads the pixels to the GPU here.
        /// </summary>
        public void Apply()
        {
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])m_Pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            Array.Copy(colors, m_Pixels, m_Pixels.Length);
        }

        // Decodes a PNG (8-bit, not interlaced) and takes its size; other data leaves the texture
        // as an 8x8 image and returns false, as Unity does with data it cannot read.
        public bool LoadImage(byte[] data)
        {
            int w;
            int h;
            Color32[] topDown;
            // Only PNG is read here, while Unity's LoadImage also reads JPG data, which this stub
            // treats as unreadable.
            if (data != null && PngCodec.TryDecode(data, out w, out h, out topDown))
            {
                m_Width = w;
                m_Height = h;
                m_Pixels = new Color32[w * h];
                for (int row = 0; row < h; row++)
                {
                    Array.Copy(topDown, row * w, m_Pixels, (h - 1 - row) * w, w);
                }
                return true;
            }
            Resize(8, 8);
            return false;
        }

        public byte[] EncodeToPNG()
        {
            Color32[] topDown = new Color32[m_Pixels.Length];
            for (int row = 0; row < m_Height; row++)
            {
                Array.Copy(m_Pixels, (m_Height - 1 - row) * m_Width, topDown, row * m_Width, m_Width);
            }
            return PngCodec.Encode(m_Width, m_Height, topDown);
        }
    }

    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> s_Pool = new List<RenderTexture>();

        public int depth;
        public RenderTextureFormat format = RenderTextureFormat.Default;

        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public bool IsCreated { get; private set; }

        public bool Create()
        {
            // This only sets IsCreated, while Unity allocates the texture on the GPU here.
            IsCreated = true;
            return true;
        }

        public void Release()
        {
            IsCreated = false;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            lock (s_Pool)
            {
                for (int i = 0; i < s_Pool.Count; i++)
                {
                    RenderTexture rt = s_Pool[i];
                    if (rt != null && rt.width == width && rt.height == height && rt.depth == depthBuffer && rt.format == format)
                    {
                        s_Pool.RemoveAt(i);
                        return rt;
                    }
                }
            }
            RenderTexture created = new RenderTexture(width, height, depthBuffer, format);
            created.Create();
            return created;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null)
            {
                return;
            }
            lock (s_Pool)
            {
                if (!s_Pool.Contains(temp))
                {
                    s_Pool.Add(temp);
                }
            }
        }
    }

    // Nothing is drawn: a blit only marks the destination as the active target, as Unity leaves it.
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            RenderTexture.active = dest;
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
            RenderTexture.active = dest;
        }
    }

    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];

        /// <summary>
        /// Unlike vertices, these are plain fields: reading one gives the mesh's own array, so
        /// changing its elements changes the mesh, while Unity's getters return a copy.
        /// </summary>
        public Vector3[] normals = new Vector3[0];
        public Vector4[] tangents = new Vector4[0];
        public Color[] colors = new Color[0];
        public Vector2[] uv = new Vector2[0];
        public Vector2[] uv2 = new Vector2[0];
        /// <summary>
        /// Assigning triangles neither checks indices against the vertex count nor updates bounds,
        /// while Unity rejects out-of-range indices and recalculates bounds on assignment.
        /// </summary>
        public int[] triangles = new int[0];
        public Bounds bounds;

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0];
            normals = new Vector3[0];
            tangents = new Vector4[0];
            colors = new Color[0];
            uv = new Vector2[0];
            uv2 = new Vector2[0];
            triangles = new int[0];
            bounds = new Bounds();
        }
    }

    public class MeshFilter : Component
    {
        private Mesh m_Mesh;
        [NonSerialized] private bool m_Instanced;

        // The filter's own copy: made from the shared mesh on first use, or a new empty mesh.
        public Mesh mesh
        {
            get
            {
                if (!m_Instanced || m_Mesh == null)
                {
                    Mesh own = new Mesh();
                    // The instance copy leaves out tangents and uv2, which stay empty, while
                    // Unity's instance carries every channel of the shared mesh.
                    if (m_Mesh != null)
                    {
                        own.name = m_Mesh.name + " Instance";
                        own.vertices = m_Mesh.vertices;
                        own.normals = (Vector3[])m_Mesh.normals.Clone();
                        own.colors = (Color[])m_Mesh.colors.Clone();
                        own.uv = (Vector2[])m_Mesh.uv.Clone();
                        own.triangles = (int[])m_Mesh.triangles.Clone();
                        own.bounds = m_Mesh.bounds;
                    }
                    m_Mesh = own;
                    m_Instanced = true;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                m_Instanced = true;
            }
        }
    }

    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        [NonSerialized] private bool m_Instanced;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                // A new array each time: a copied renderer may share the old one.
                Material[] mats = m_Materials.Length == 0 ? new Material[1] : (Material[])m_Materials.Clone();
                mats[0] = value;
                m_Materials = mats;
                m_Instanced = false;
            }
        }

        // The renderer's own copies of its materials, made on first use.
        public Material material
        {
            get
            {
                MakeInstances();
                return m_Materials.Length > 0 ? m_Materials[0] : null;
            }
            set
            {
                sharedMaterial = value;
                m_Instanced = true;
            }
        }

        private void MakeInstances()
        {
            if (m_Instanced)
            {
                return;
            }
            if (m_Materials.Length == 0)
            {
                m_Materials = new Material[] { new Material(Shader.Find("Default-Diffuse")) };
            }
            Material[] mats = (Material[])m_Materials.Clone();
            for (int i = 0; i < mats.Length; i++)
            {
                if (mats[i] != null)
                {
                    Material own = new Material(mats[i]);
                    own.name = mats[i].name + " (Instance)";
                    mats[i] = own;
                }
            }
            m_Materials = mats;
            m_Instanced = true;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity = 0.01f;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static FogMode fogMode = FogMode.ExponentialSquared;
    }

    public static class QualitySettings
    {
        private static readonly string[] s_Names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

        public static string[] names
        {
            get { return (string[])s_Names.Clone(); }
        }

        /// <summary>
        /// This does nothing: index and applyExpensiveChanges are ignored, while Unity switches the
        /// active quality level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
        }
    }

    // PNG reading and writing for Texture2D (8-bit channels, no interlace); rows top-down.
    internal static class PngCodec
    {
        private static readonly byte[] s_Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static uint[] s_CrcTable;

        public static byte[] Encode(int width, int height, Color32[] topDown)
        {
            MemoryStream raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = topDown[y * width + x];
                    raw.WriteByte(c.r);
                    raw.WriteByte(c.g);
                    raw.WriteByte(c.b);
                    raw.WriteByte(c.a);
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }

            MemoryStream png = new MemoryStream();
            png.Write(s_Signature, 0, s_Signature.Length);
            byte[] ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)width);
            WriteBE(ihdr, 4, (uint)height);
            ihdr[8] = 8;
            ihdr[9] = 6;
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        public static bool TryDecode(byte[] data, out int width, out int height, out Color32[] topDown)
        {
            width = 0;
            height = 0;
            topDown = null;
            try
            {
                return Decode(data, out width, out height, out topDown);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool Decode(byte[] data, out int width, out int height, out Color32[] topDown)
        {
            width = 0;
            height = 0;
            topDown = null;
            if (data.Length < 8)
            {
                return false;
            }
            for (int i = 0; i < 8; i++)
            {
                if (data[i] != s_Signature[i])
                {
                    return false;
                }
            }
            int bitDepth = 0;
            int colorType = 0;
            int interlace = 0;
            byte[] palette = null;
            byte[] paletteAlpha = null;
            MemoryStream idat = new MemoryStream();
            int pos = 8;
            while (pos + 8 <= data.Length)
            {
                int len = (int)ReadBE(data, pos);
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                int start = pos + 8;
                if (start + len > data.Length)
                {
                    return false;
                }
                if (type == "IHDR")
                {
                    width = (int)ReadBE(data, start);
                    height = (int)ReadBE(data, start + 4);
                    bitDepth = data[start + 8];
                    colorType = data[start + 9];
                    interlace = data[start + 12];
                }
                else if (type == "PLTE")
                {
                    palette = new byte[len];
                    Array.Copy(data, start, palette, 0, len);
                }
                else if (type == "tRNS")
                {
                    paletteAlpha = new byte[len];
                    Array.Copy(data, start, paletteAlpha, 0, len);
                }
                else if (type == "IDAT")
                {
                    idat.Write(data, start, len);
                }
                else if (type == "IEND")
                {
                    break;
                }
                pos = start + len + 4;
            }
            if (width <= 0 || height <= 0 || bitDepth != 8 || interlace != 0)
            {
                return false;
            }
            int channels;
            switch (colorType)
            {
                case 0: channels = 1; break;
                case 2: channels = 3; break;
                case 3: channels = 1; break;
                case 4: channels = 2; break;
                case 6: channels = 4; break;
                default: return false;
            }
            if (colorType == 3 && palette == null)
            {
                return false;
            }

            MemoryStream rawOut = new MemoryStream();
            idat.Position = 0;
            using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
            {
                z.CopyTo(rawOut);
            }
            byte[] raw = rawOut.ToArray();
            int stride = width * channels;
            if (raw.Length < height * (stride + 1))
            {
                return false;
            }

            byte[] prev = new byte[stride];
            byte[] cur = new byte[stride];
            topDown = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                int filter = raw[y * (stride + 1)];
                Array.Copy(raw, y * (stride + 1) + 1, cur, 0, stride);
                Unfilter(filter, cur, prev, channels);
                for (int x = 0; x < width; x++)
                {
                    int o = x * channels;
                    Color32 c;
                    switch (colorType)
                    {
                        case 0:
                            c = new Color32(cur[o], cur[o], cur[o], 255);
                            break;
                        case 2:
                            c = new Color32(cur[o], cur[o + 1], cur[o + 2], 255);
                            break;
                        case 3:
                            int p = cur[o];
                            byte a = paletteAlpha != null && p < paletteAlpha.Length ? paletteAlpha[p] : (byte)255;
                            c = 3 * p + 2 < palette.Length ? new Color32(palette[3 * p], palette[3 * p + 1], palette[3 * p + 2], a) : new Color32(0, 0, 0, a);
                            break;
                        case 4:
                            c = new Color32(cur[o], cur[o], cur[o], cur[o + 1]);
                            break;
                        default:
                            c = new Color32(cur[o], cur[o + 1], cur[o + 2], cur[o + 3]);
                            break;
                    }
                    topDown[y * width + x] = c;
                }
                byte[] tmp = prev;
                prev = cur;
                cur = tmp;
            }
            return true;
        }

        private static void Unfilter(int filter, byte[] cur, byte[] prev, int bpp)
        {
            for (int i = 0; i < cur.Length; i++)
            {
                int left = i >= bpp ? cur[i - bpp] : 0;
                int up = prev[i];
                int upLeft = i >= bpp ? prev[i - bpp] : 0;
                int add;
                switch (filter)
                {
                    case 1: add = left; break;
                    case 2: add = up; break;
                    case 3: add = (left + up) / 2; break;
                    case 4: add = Paeth(left, up, upLeft); break;
                    default: add = 0; break;
                }
                cur[i] = (byte)(cur[i] + add);
            }
        }

        private static int Paeth(int a, int b, int c)
        {
            int p = a + b - c;
            int pa = Math.Abs(p - a);
            int pb = Math.Abs(p - b);
            int pc = Math.Abs(p - c);
            if (pa <= pb && pa <= pc)
            {
                return a;
            }
            return pb <= pc ? b : c;
        }

        private static void WriteChunk(Stream s, string type, byte[] body)
        {
            byte[] head = new byte[8];
            WriteBE(head, 0, (uint)body.Length);
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            Array.Copy(typeBytes, 0, head, 4, 4);
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            uint crc = Crc(typeBytes, body);
            byte[] tail = new byte[4];
            WriteBE(tail, 0, crc);
            s.Write(tail, 0, 4);
        }

        private static uint Crc(byte[] type, byte[] body)
        {
            if (s_CrcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                s_CrcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in type)
            {
                crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            foreach (byte b in body)
            {
                crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }

        private static void WriteBE(byte[] buf, int offset, uint value)
        {
            buf[offset] = (byte)(value >> 24);
            buf[offset + 1] = (byte)(value >> 16);
            buf[offset + 2] = (byte)(value >> 8);
            buf[offset + 3] = (byte)value;
        }

        private static uint ReadBE(byte[] buf, int offset)
        {
            return ((uint)buf[offset] << 24) | ((uint)buf[offset + 1] << 16) | ((uint)buf[offset + 2] << 8) | buf[offset + 3];
        }
    }
}
