// Runs one TModuleBase at a time: ReadyChangeModule fades out, runs the old module's DoLastRun and the new one's DoFirstRun, then fades in.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TModuleSystem : MonoBehaviour
{
    protected static TModuleSystem s_Instance;

    public static TModuleSystem Instance
    {
        get { return s_Instance; }
    }

    protected Dictionary<int, TModuleBase> m_Modules = new Dictionary<int, TModuleBase>();
    protected TModuleBase m_CurrentModule;
    protected TModuleBase m_NextModule;
    protected float m_FadeTime;
    protected Action m_Callback;

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
    }

    void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    public void AddModule(TModuleBase iModule)
    {
        m_Modules[iModule.ModuleID] = iModule;
    }

    public TModuleBase CurrentModule()
    {
        return m_CurrentModule;
    }

    public void ReadyChangeModule(TGlobalEnum.MODULE_TYPE iModule, float iTime, Action iCallback = null)
    {
        ReadyChangeModule((int)iModule, iTime, iCallback);
    }

    /// <summary>
    /// iTime is the whole change: half to fade out, half to fade in. iCallback runs once the fade-out
    /// ends, while the old module is still there.
    /// </summary>
    public void ReadyChangeModule(int iModuleID, float iTime, Action iCallback = null)
    {
        TModuleBase _Module;
        if (!m_Modules.TryGetValue(iModuleID, out _Module))
        {
            TDebug.Error("TModuleSystem has no module " + iModuleID);
            return;
        }
        m_NextModule = _Module;
        m_FadeTime = iTime * 0.5f;
        m_Callback = iCallback;
        TFadeSystem.Instance.FadeOut(m_FadeTime, ChangeModule);
    }

    protected void ChangeModule()
    {
        Action _Callback = m_Callback;
        m_Callback = null;
        if (_Callback != null)
        {
            _Callback();
        }
        if (m_CurrentModule != null)
        {
            m_CurrentModule.DoLastRun();
        }
        m_CurrentModule = m_NextModule;
        m_NextModule = null;
        m_CurrentModule.DoFirstRun();

        TFadeSystem.Instance.FadeIn(m_FadeTime, null);
    }

    void Update()
    {
        if (m_CurrentModule != null)
        {
            m_CurrentModule.DoRun();
        }
    }
}
