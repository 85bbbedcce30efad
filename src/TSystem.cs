using UnityEngine;

public class TSystem : MonoBehaviour
{
    protected static TSystem s_Instance;
    public static TSystem Instance
    {
        get
        {
            return s_Instance;
        }
    }

    public bool m_IsScreenShot = true;
    public bool m_IsDontDestroy = true;
    public bool m_IsShowCopyRight = true;
    public bool m_IsDebug = true;
    public bool m_IsCommonModules = true;

    public int m_GCFrequence = 60;
    public int m_SystemLayerID = 7;
    /// <summary>
    /// Must have a non-zero y, from the inspector or the anchor scale, for m_Aspect in Awake to be
    /// a usable ratio.
    /// </summary>
    public Vector2 m_TargetResolution = Vector2.zero;
    public int m_FirstModuleID;
    public string m_GameSystemName = string.Empty;

    public TAnchorScale m_AnchorScale;
    [HideInInspector]
    public float m_Aspect;

    public Camera m_GameUICamera;

    /// <summary>
    /// Whole-hour offset built from m_TimeZone, so 8 becomes an eight-hour span.
    /// </summary>
    public static System.TimeSpan s_TimeZoneSpan;
    public int m_TimeZone;


    protected GameObject m_CopyRight;
    protected GameObject m_SystemUI;
    protected GameObject m_DebugSystem;
    protected GameObject m_GameUISystem;

    public GameObject GameUISystem
    {
        get
        {
            return m_GameUISystem;
        }
    }

    public int m_TargetFPS = 30;

    public string m_VersionCode;
    public string m_iOSExamineCode;
    public string m_iOSExamineServerIP;
    public int m_iOSExamineServerPort;
    public string m_iOSExamineFileServerIP;

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            // Removes only this duplicate component; its GameObject stays.
            Destroy(this);
            return;
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        s_TimeZoneSpan = new System.TimeSpan(m_TimeZone, 0, 0);

        if (m_AnchorScale != null)
        {
            m_TargetResolution = m_AnchorScale.m_TargetSize;
        }

        TCoreDefine.Initial();
        if (m_IsDontDestroy)
        {
            DontDestroyOnLoad(gameObject);
        }

        Transform _SystemUIRoot = TCoreTools.GetChildByEquals(transform, "SystemUI");
        if (_SystemUIRoot != null)
        {
            m_SystemUI = _SystemUIRoot.gameObject;

            // change default layer
            TCoreTools.RecursiveDownSetLayer(_SystemUIRoot, m_SystemLayerID);

            Camera _Camera = m_SystemUI.GetComponentInChildren<Camera>();
            UICamera _UICamera = m_SystemUI.GetComponentInChildren<UICamera>();
            // With layer 7 the mask is 1 << 7 = 128, so the system camera draws, and the UI camera
            // receives events, only on that layer.
            _Camera.cullingMask = 1 << m_SystemLayerID;
            _UICamera.eventReceiverMask = 1 << m_SystemLayerID;
        }

        Transform _CopyRightRoot = TCoreTools.GetChildByEquals(transform, "CopyRight");
        if (_CopyRightRoot != null)
        {
            m_CopyRight = _CopyRightRoot.gameObject;
            if (!m_IsShowCopyRight)
            {
                Destroy(m_CopyRight);
                m_CopyRight = null;
            }
        }

        Transform _DebugRoot = TCoreTools.GetChildByEquals(transform, "DebugSystem");
        if (_DebugRoot != null)
        {
            m_DebugSystem = _DebugRoot.gameObject;

            if (!m_IsDebug)
            {
                Destroy(_DebugRoot.gameObject);
                m_DebugSystem = null;
            }
        }

        Transform _GameUISystemRoot = TCoreTools.GetChildByEquals(transform, "GameUISystem");
        if (_GameUISystemRoot != null)
        {
            m_GameUISystem = _GameUISystemRoot.gameObject;
        }

        // For a 1280x720 target this gives about 1.778, which TGameUI compares with the design
        // aspect.
        m_Aspect = m_TargetResolution.x / m_TargetResolution.y;

		if(Application.isPlaying)
		{
    		// Added only in play mode, matching the play-mode check before the module switch in
    		// Start.
    		gameObject.AddComponent<TModuleSystem>();
    	}

        if (!string.IsNullOrEmpty(m_GameSystemName))
        {
            TPrefabLoader.LoadPrefabWithInstance(m_GameSystemName, string.Empty, null, "Load Prefab");
        }
        Application.targetFrameRate = m_TargetFPS;

        // Setting quality to fast. Because this is a 2D game.
        string[] _QualityNames = QualitySettings.names;

        // Picks the first quality level named exactly Fastest; if there is none, the level is left
        // unchanged.
        for (int i = 0; i < _QualityNames.Length; ++i)
        {
            if (_QualityNames[i].Equals("Fastest"))
            {
                QualitySettings.SetQualityLevel(i, true);
                break;
            }
        }

        // To avoid call Update and OnGUI, we need to set active to false
        if (!m_IsShowCopyRight && !m_IsDebug)
        {
            m_SystemUI.SetActive(false);
        }

        // Baseline for the garbage-collection timer in Update.
        m_Time = Time.time;
    }

    void Start()
    {
        if (m_CopyRight != null)
        {
            TCopyRightSystem _CopyRight = m_CopyRight.GetComponent<TCopyRightSystem>();
            if (_CopyRight != null)
            {
                _CopyRight.Initial();
            }
        }
        if (m_DebugSystem != null)
        {
            TDebugSystem _DebugSystem = m_DebugSystem.GetComponent<TDebugSystem>();
            if (_DebugSystem != null)
            {
                _DebugSystem.Initial();
            }
        }


        // Runs in Start, after every Awake in the scene has run.
        if (m_IsCommonModules && Application.isPlaying)
        {
            TCommonModule.CreateModules();
            TModuleSystem.Instance.ReadyChangeModule(m_FirstModuleID, 2.0f);
        }
        GPUInfo();
    }

    protected float m_Time;

    void Update()
    {
        // With the default of 60, a collection runs at most once every 60 seconds of game time.
        if (Time.time - m_Time >= m_GCFrequence)
        {
            System.GC.Collect();
            m_Time = Time.time;
        }
		if(m_IsScreenShot)
		{
		    if(Input.GetKeyUp(KeyCode.F4) == true)
		    {
		        // The file name joins the time parts without padding or separators.
		        TScreenShot.CaptureScreen("ScreenShot", 
		                                  System.DateTime.Now.Year.ToString() + 
		                                  System.DateTime.Now.Month.ToString() + 
		                                  System.DateTime.Now.Day.ToString() + 
		                                  System.DateTime.Now.Hour.ToString() + 
		                                  System.DateTime.Now.Minute.ToString() + 
		                                  System.DateTime.Now.Second.ToString());
		    }
		}
    }

    void GPUInfo()
    {
        TDebug.Log("GPU Device ID : " + SystemInfo.graphicsDeviceID.ToString());
        TDebug.Log("GPU Device Name : " + SystemInfo.graphicsDeviceName);
        TDebug.Log("GPU Device Type : " + SystemInfo.graphicsDeviceType.ToString());
        TDebug.Log("GPU Device Vendor : " + SystemInfo.graphicsDeviceVendor);
        TDebug.Log("GPU Device Vendor ID : " + SystemInfo.graphicsDeviceVendorID.ToString());
        TDebug.Log("GPU Device Version : " + SystemInfo.graphicsDeviceVersion);
        TDebug.Log("GPU Memory Size : " + SystemInfo.graphicsMemorySize.ToString());
        TDebug.Log("GPU Multithread : " + SystemInfo.graphicsMultiThreaded.ToString());
        TDebug.Log("GPU Shader Level : " + SystemInfo.graphicsShaderLevel.ToString());
        TDebug.Log("GPU NPOT Support : " + SystemInfo.npotSupport.ToString());
        TDebug.Log("GPU Support Image Effect : " + SystemInfo.supportsImageEffects.ToString());
    }
}
