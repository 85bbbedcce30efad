/*
 * Static QR helpers built on ZXing. Encoding turns text into a square Texture2D of the shared
 * s_QRCodeSize, which can then be written as QRcode.png under TGlobal.s_DataPath. Decoding reads
 * either PNG bytes or raw Color32 pixels and returns the text, or an empty string when nothing is
 * found.
 */
using System;
using UnityEngine;
using ZXing;
using ZXing.QrCode;

public class TQRCoder
{
    private const string ARCHIVE_FILE_NAME = "QRcode";

    private static int s_QRCodeSize = 256;
    
    public static void SetQRcodeSize(int iSize)
    {
        // A size of zero or less is refused and the previous size is kept.
        if (iSize > 0)
            s_QRCodeSize = iSize;
        else
            TDebug.Log("The Value cannot be less than 1!");
    }
    
    public static void EncodeAndSaveAsPNG(string iText)
    {
        SaveTexture2DAsPNG(EncodeToTexture2D(iText));
    }
    
    public static Texture2D EncodeToTexture2D(string iText)
    {
        Texture2D _EncodedTexture = new Texture2D(s_QRCodeSize, s_QRCodeSize);
        
        // Null or empty text returns the new texture without drawing a QR code or calling Apply.
        if (string.IsNullOrEmpty(iText))
        {
            TDebug.Log("String to be Encoded to Texture2D is Null or Empty!");
            return _EncodedTexture;
        }
        
        // The writer uses the same s_QRCodeSize for width and height, so the pixel array matches
        // this texture.
        _EncodedTexture.SetPixels32(EncodeToColor32(iText));
        _EncodedTexture.Apply();
        
        return _EncodedTexture;
    }
    
    public static void SaveTexture2DAsPNG(Texture2D iTexture2D)
    {
        try
        {
            byte[] _Bytes = iTexture2D.EncodeToPNG();
            
            // Each save overwrites the same QRcode.png; errors are logged and not rethrown.
            System.IO.File.WriteAllBytes(TGlobal.s_DataPath + "/" + ARCHIVE_FILE_NAME + ".png", _Bytes);
            TDebug.Log("Save QR code successfully!");
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            TDebug.Log("The Path or the name error!");
        }
    }
    
    private static Color32[] EncodeToColor32(string iText)
    {
        var _Writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE, 
            Options = new QrCodeEncodingOptions
            {
                Width = s_QRCodeSize,
                Height = s_QRCodeSize
            }
        };
        
        return _Writer.Write(iText);
    }
    
    public static string DecodePNG(byte[] iPNGData)
    {
        // LoadImage resizes this 1x1 texture to the PNG's dimensions.
        Texture2D _Texture2D = new Texture2D(1, 1);
        
        _Texture2D.LoadImage(iPNGData);
        return DecodeColor32(_Texture2D.GetPixels32(), _Texture2D.width, _Texture2D.height);
    }
    
    public static string DecodeColor32(Color32[] iColor32Data, int iWidth, int iHeight)
    {
        string _DecodedText = string.Empty;
        
        try
        {         
            LuminanceSource _Source = new Color32LuminanceSource(iColor32Data, iWidth, iHeight); //32-bit array
            var _Reader = new BarcodeReader {AutoRotate = false, Options = { TryHarder = false }};
            // When no code is found, ZXing returns null, so ToString throws and the catch below
            // leads to string.Empty.
            Result _Result = _Reader.Decode(_Source);
            
            _DecodedText = _Result.ToString();
            
            TDebug.Log(_DecodedText);
            
            return _DecodedText;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            TDebug.Log("The String is empty!");
        }
        
        return string.Empty;
    }
}
