// Stand-in for ZXing.Net's Unity binding: BarcodeWriter and BarcodeReader over Color32[] and Color32LuminanceSource,
// handing the encoding and decoding on to the ZXing.Net package.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }
    }

    public class BarcodeReader : BarcodeReaderGeneric
    {
    }

    public class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            Color32[] _Pixels = new Color32[matrix.Width * matrix.Height];
            for (int y = 0; y < matrix.Height; ++y)
            {
                for (int x = 0; x < matrix.Width; ++x)
                {
                    // Modules are always black on white here, while ZXing.Net's Color32Renderer
                    // takes its colours from its Foreground and Background properties.
                    byte _Value = matrix[x, y] ? (byte)0 : (byte)255;
                    _Pixels[y * matrix.Width + x] = new Color32(_Value, _Value, _Value, 255);
                }
            }
            return _Pixels;
        }
    }

    public class Color32LuminanceSource : BaseLuminanceSource
    {
        public Color32LuminanceSource(Color32[] color32s, int width, int height)
            : base(width, height)
        {
            for (int i = 0; i < color32s.Length && i < luminances.Length; ++i)
            {
                Color32 _Color = color32s[i];
                luminances[i] = (byte)((_Color.r * 77 + _Color.g * 150 + _Color.b * 29) >> 8);
            }
        }

        protected Color32LuminanceSource(byte[] luminanceArray, int width, int height)
            : base(luminanceArray, width, height)
        {
        }

        protected override LuminanceSource CreateLuminanceSource(byte[] newLuminances, int width, int height)
        {
            return new Color32LuminanceSource(newLuminances, width, height);
        }
    }
}
