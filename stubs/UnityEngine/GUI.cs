// Stand-in for the Unity engine's immediate-mode GUI and old GUI elements: GUI, GUILayout, GUIUtility, GUITexture, GUIText, and WebCamTexture (no camera device here). Nothing is drawn and nothing is clicked.
using System;

namespace UnityEngine
{
    public class GUILayoutOption
    {
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static Color contentColor = Color.white;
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
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options)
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
    }

    public static class GUIUtility
    {
        // GUI.matrix = T(pivot) * Rz(angle) * T(-pivot) * GUI.matrix
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
            GUI.matrix = Matrix4x4.Translate(p) * Matrix4x4.Rotate(Quaternion.Euler(0f, 0f, angle)) * Matrix4x4.Translate(-p) * GUI.matrix;
        }
    }

    public class GUIElement : Behaviour
    {
        // The element's position (viewport units, from its transform) plus its pixel inset.
        public virtual Rect GetScreenRect(Camera camera)
        {
            return new Rect(0f, 0f, 0f, 0f);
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
        public Color color = Color.white;
        public Vector2 pixelOffset;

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
    // and black, as Unity's does before a camera delivers a frame. A host may name an image file
    // (ImageFile): then there is one rear camera, whose frame, once playing, is that image (a PNG)
    // in the middle of a white frame of the screen's size, as a phone held up to a picture sees it.
    public class WebCamTexture : Texture
    {
        public static string ImageFile;

        public string deviceName = string.Empty;
        public int requestedWidth;
        public int requestedHeight;
        private Color32[] m_Frame;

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

        public static WebCamDevice[] devices
        {
            get { return ImageFile == null ? new WebCamDevice[0] : new WebCamDevice[] { new WebCamDevice { m_Name = "ImageCamera" } }; }
        }

        public int videoRotationAngle
        {
            get { return 0; }
        }

        public void Play()
        {
            Texture2D image = new Texture2D(1, 1);
            if (ImageFile == null || !System.IO.File.Exists(ImageFile) || !image.LoadImage(System.IO.File.ReadAllBytes(ImageFile)))
            {
                return;
            }
            Color32[] pixels = image.GetPixels32();
            m_Width = Math.Max(Screen.width, image.width);
            m_Height = Math.Max(Screen.height, image.height);
            m_Frame = new Color32[m_Width * m_Height];
            for (int i = 0; i < m_Frame.Length; i++)
            {
                m_Frame[i] = new Color32(255, 255, 255, 255);
            }
            int left = (m_Width - image.width) / 2;
            int bottom = (m_Height - image.height) / 2;
            for (int row = 0; row < image.height; row++)
            {
                Array.Copy(pixels, row * image.width, m_Frame, (bottom + row) * m_Width + left, image.width);
            }
        }

        public void Stop()
        {
        }

        // Rows from the bottom up, as Unity's; outside the frame (or with no frame) black.
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] result = new Color[Math.Max(0, blockWidth) * Math.Max(0, blockHeight)];
            for (int i = 0; i < result.Length; i++)
            {
                int px = x + i % blockWidth;
                int py = y + i / blockWidth;
                bool inside = m_Frame != null && px >= 0 && py >= 0 && px < m_Width && py < m_Height;
                result[i] = inside ? (Color)m_Frame[py * m_Width + px] : Color.black;
            }
            return result;
        }
    }
}
