/*
 * Scans QR codes from the rear camera into an NGUI display. The singleton is used in order: SetUI
 * supplies the display, sight marker and scan size, and CamPlay starts the first camera that is
 * not front-facing. The GetWebCamWidthAndHeight coroutine then waits for real frames, fits the
 * display to the screen and works out the square camera region under the sight. Scan is then
 * called each frame and decodes that region every quarter second until it gets text.
 */
using UnityEngine;
using System.Collections;

public class TQRScaner
{
    private static TQRScaner s_Instance;
    
    /// <summary>
    /// m_ScanRange is measured in screen units; m_RealRange is the same square converted to camera
    /// pixels.
    /// </summary>
    private int m_ScanRange = 256;
    private int m_RealRange;
    private int m_StartX;
    private int m_StartY;
    private float m_Count;
    private float m_CaptureTime = 0.25f;
    private float m_ScaleRatio = 1f;
    private UITexture m_Display;
    private Transform m_Sight;
    private WebCamTexture m_WebCam;
    private WebCamDevice[] m_Devices;
    /// <summary> 如果解碼成功一次，設為true，就不對WebCam進行掃描 </summary>
    private bool m_IsDecoded = true;
    
    private TQRScaner(){}
    
    public static TQRScaner GetInstance()
    {
        if (s_Instance == null)
        {
            s_Instance = new TQRScaner();
        }
        
        return s_Instance;
    }
    
    public void SetUI(UITexture iDisplay, Transform iSight, int iScanRange)
    {
        // A null object or a non-positive range makes the whole call do nothing.
        if (iDisplay != null && iSight != null && iScanRange > 0)
        {
            m_Display = iDisplay;
            m_Sight = iSight;
            m_ScanRange = iScanRange;
        }
    }
    
    public void CamPlay()
    {
        if (m_WebCam == null)
        {
            m_Devices = WebCamTexture.devices;

            // If no rear-facing device exists, m_WebCam stays null.
            foreach (var _Device in m_Devices)
            {
                if (!_Device.isFrontFacing)
                {
                    m_WebCam = new WebCamTexture(_Device.name);
                    m_WebCam.deviceName = _Device.name;
                    m_WebCam.Play();
                    // Turns the display back by the camera's reported rotation so the image
                    // appears upright.
                    m_Display.cachedTransform.localRotation *= Quaternion.AngleAxis(-m_WebCam.videoRotationAngle, Vector3.forward);
                    m_Display.mainTexture = m_WebCam;
                    
                    TDebug.Log("CamName: " + _Device.name);
                    
                    break;
                }
            }
        }
        else
        {
            // When a camera already exists, the reference is dropped and device selection runs
            // again.
            m_WebCam = null;
            CamPlay();
        }
    }
    
    public IEnumerator GetWebCamWidthAndHeight() 
    {
        // Waits while the camera still reports 16x16, the size it has before its first frames
        // arrive.
        while (m_WebCam.width == 16 && m_WebCam.height == 16)
        {
            yield return null;
        }
        
        // The ratio maps the camera's longer side onto the screen's longer side. For a 1920x1080
        // screen and a 1280x720 camera it is 1920/1280 = 1.5.
        if (Screen.width > Screen.height)
        {
            if (m_WebCam.width > m_WebCam.height)
                m_ScaleRatio = (float)Screen.width / m_WebCam.width;
            else
                m_ScaleRatio = (float)Screen.width / m_WebCam.height;
        }
        else
        {
            if (m_WebCam.width > m_WebCam.height)
                m_ScaleRatio = (float)Screen.height / m_WebCam.width;
            else
                m_ScaleRatio = (float)Screen.height / m_WebCam.height;
        }

        // Continuing that example, a scan range of 256 becomes 170 camera pixels and the display
        // becomes 1920x1080.
        float _RealRange = m_ScanRange / m_ScaleRatio;
        float _DisplayW = m_WebCam.width * m_ScaleRatio;
        float _DisplayH = m_WebCam.height * m_ScaleRatio;
        
        m_RealRange = (int)_RealRange;
        m_Display.width = (int)_DisplayW;
        m_Display.height = (int)_DisplayH;
        
        //Use new start position to adapt to the "rotated" image data
        m_StartX = (m_WebCam.width - m_RealRange) / 2 - (int)(m_Sight.localPosition.y / m_ScaleRatio);
        m_StartY = (m_WebCam.height - m_RealRange) / 2 + (int)(m_Sight.localPosition.x / m_ScaleRatio);
        
        // Scanning is enabled only now, after the region is known.
        m_IsDecoded = false;
        
        TDebug.Log("ScaleRatio: " + m_ScaleRatio);
        TDebug.Log("WebcamRes: " + m_WebCam.width + "x" + m_WebCam.height);
        TDebug.Log("ScreenRes: " + Screen.width + "x" + Screen.height);
        TDebug.Log("WebcamRequestRes: " + m_WebCam.requestedWidth + "x" + m_WebCam.requestedHeight);
        TDebug.Log("VideoRotation: " + m_WebCam.videoRotationAngle);
    }
    
    public void CamStop()
    {
        if (m_WebCam == null)
            return;
        
        m_WebCam.Stop();
    }
    
    public string  Scan()
    {
        if (m_IsDecoded == true)
            return string.Empty;
        
        // m_Count collects frame time, so a capture happens on the first frame after more than
        // 0.25 seconds have passed.
        m_Count += Time.deltaTime;
        
        if (m_Count > m_CaptureTime)
        {
            m_Count = 0;
                            
            Color[] _CamColorData = m_WebCam.GetPixels(m_StartX, m_StartY, m_RealRange, m_RealRange);
            Color32[] _Cam32Data = new Color32[_CamColorData.Length];
                            
            for (int _Inc = 0; _Inc < _CamColorData.Length; ++_Inc)
            {
                // Uses the implicit Color-to-Color32 conversion, since the decoder takes 32-bit
                // pixels.
                _Cam32Data[_Inc] = _CamColorData[_Inc];
            }
                        
            string _DecodedText = TQRCoder.DecodeColor32(_Cam32Data, m_RealRange, m_RealRange);
                                        
            if (!string.IsNullOrEmpty(_DecodedText))
            {
                // After a success the camera stops, and Scan returns empty until the coroutine
                // runs again.
                m_WebCam.Stop();
                m_IsDecoded = true;
            
                return _DecodedText;
            }
        }
        
        return string.Empty;
    }
}
