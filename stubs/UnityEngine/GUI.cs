// Stand-in for the Unity engine's immediate-mode GUI and old GUI elements: GUI, GUILayout, GUIUtility, GUIStyle, GUIContent, GUITexture, GUIText, and WebCamTexture (no camera device here). Nothing is drawn and nothing is clicked.
using System;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text = string.Empty;
        public Texture image;
        public string tooltip = string.Empty;

        public GUIContent()
        {
        }

        public GUIContent(string text)
        {
            this.text = text;
        }

        public GUIContent(Texture image)
        {
            this.image = image;
        }

        public GUIContent(string text, Texture image)
        {
            this.text = text;
            this.image = image;
        }

        public static GUIContent none
        {
            get { return new GUIContent(string.Empty); }
        }
    }

    public class GUIStyle
    {
        public string name = string.Empty;
        public int fontSize;
        public bool wordWrap;
        public bool richText;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            fontSize = other.fontSize;
            wordWrap = other.wordWrap;
            richText = other.richText;
        }

        public static GUIStyle none
        {
            get { return new GUIStyle(); }
        }
    }

    public class GUILayoutOption
    {
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static Color contentColor = Color.white;
        public static Color backgroundColor = Color.white;
        public static bool enabled = true;
        public static int depth;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void DrawTexture(Rect position, Texture image)
        {
        }

        public static void Label(Rect position, string text)
        {
        }

        public static void Label(Rect position, Texture image)
        {
        }

        public static void Box(Rect position, string text)
        {
        }

        // Nothing is ever clicked here.
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }

        public static bool Button(Texture image, params GUILayoutOption[] options)
        {
            return false;
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static void Label(Texture image, params GUILayoutOption[] options)
        {
        }

        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            return selected;
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }
    }

    public static class GUIUtility
    {
        // GUI.matrix = T(pivot) * Rz(angle) * T(-pivot) * GUI.matrix
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
            GUI.matrix = Matrix4x4.Translate(p) * Matrix4x4.Rotate(Quaternion.Euler(0f, 0f, angle)) * Matrix4x4.Translate(-p) * GUI.matrix;
        }

        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
            GUI.matrix = Matrix4x4.Translate(p) * Matrix4x4.Scale(new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.Translate(-p) * GUI.matrix;
        }
    }

    public class GUIElement : Behaviour
    {
        public bool HitTest(Vector3 screenPosition)
        {
            return HitTest(screenPosition, null);
        }

        public bool HitTest(Vector3 screenPosition, Camera camera)
        {
            return GetScreenRect(camera).Contains(new Vector2(screenPosition.x, screenPosition.y));
        }

        // The element's position (viewport units, from its transform) plus its pixel inset.
        public virtual Rect GetScreenRect(Camera camera)
        {
            return new Rect(0f, 0f, 0f, 0f);
        }

        public Rect GetScreenRect()
        {
            return GetScreenRect(null);
        }

        protected Vector2 ScreenAnchor(Camera camera)
        {
            Rect area = camera != null ? camera.pixelRect : new Rect(0f, 0f, Screen.width, Screen.height);
            Vector3 p = transform != null ? transform.position : Vector3.zero;
            return new Vector2(area.x + p.x * area.width, area.y + p.y * area.height);
        }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        public override Rect GetScreenRect(Camera camera)
        {
            Vector2 a = ScreenAnchor(camera);
            float w = pixelInset.width;
            float h = pixelInset.height;
            if (w == 0f && h == 0f && texture != null)
            {
                w = texture.width;
                h = texture.height;
            }
            return new Rect(a.x + pixelInset.x, a.y + pixelInset.y, w, h);
        }
    }

    public class GUIText : GUIElement
    {
        public string text = string.Empty;
        public Color color = Color.white;
        public Material material;
        public Vector2 pixelOffset;
        public int fontSize;
        public float lineSpacing = 1f;
        public float tabSize = 4f;
        public bool richText = true;

        public override Rect GetScreenRect(Camera camera)
        {
            Vector2 a = ScreenAnchor(camera);
            return new Rect(a.x + pixelOffset.x, a.y + pixelOffset.y, 0f, 0f);
        }
    }

    public struct WebCamDevice
    {
        internal string m_Name;
        internal bool m_IsFrontFacing;

        public string name { get { return m_Name; } }
        public bool isFrontFacing { get { return m_IsFrontFacing; } }
    }

    // There is no camera device on this machine: devices is empty and a WebCamTexture stays 16x16
    // and black, as Unity's does before a camera delivers a frame.
    public class WebCamTexture : Texture
    {
        private bool m_Playing;

        public string deviceName = string.Empty;
        public int requestedWidth;
        public int requestedHeight;
        public float requestedFPS;

        public WebCamTexture()
        {
            m_Width = 16;
            m_Height = 16;
        }

        public WebCamTexture(string deviceName)
            : this()
        {
            this.deviceName = deviceName ?? string.Empty;
        }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
            : this(deviceName)
        {
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
        }

        public static WebCamDevice[] devices
        {
            get { return new WebCamDevice[0]; }
        }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public int videoRotationAngle
        {
            get { return 0; }
        }

        public bool videoVerticallyMirrored
        {
            get { return false; }
        }

        public bool didUpdateThisFrame
        {
            get { return false; }
        }

        public void Play()
        {
            m_Playing = true;
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public Color GetPixel(int x, int y)
        {
            return Color.black;
        }

        public Color[] GetPixels()
        {
            return GetPixels(0, 0, m_Width, m_Height);
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] result = new Color[Math.Max(0, blockWidth) * Math.Max(0, blockHeight)];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Color.black;
            }
            return result;
        }

        public Color32[] GetPixels32()
        {
            Color32[] result = new Color32[m_Width * m_Height];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new Color32(0, 0, 0, 255);
            }
            return result;
        }
    }
}
