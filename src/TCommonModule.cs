// The game's modules, one per TGlobalEnum.MODULE_TYPE: each shows its root prefab (Resources Module/<name>) under the game UI system while it runs; the root gets "Loaded" when it is there and "Initial" once the fade in is over.
using System;
using UnityEngine;

public class TCommonModule : TModuleBase
{
    protected string m_PrefabName;
    protected GameObject m_Root;
    protected bool m_IsRunning;
    protected bool m_IsInitialed;

    public TCommonModule(TGlobalEnum.MODULE_TYPE iType)
    {
        m_ModuleID = (int)iType;
        m_PrefabName = iType.ToString();
    }

    /// <summary>
    /// Registers one module for every MODULE_TYPE between NONE and MAX with the module system.
    /// </summary>
    public static void CreateModules()
    {
        for (int i = (int)TGlobalEnum.MODULE_TYPE.NONE + 1; i < (int)TGlobalEnum.MODULE_TYPE.MAX; ++i)
        {
            TModuleSystem.Instance.AddModule(new TCommonModule((TGlobalEnum.MODULE_TYPE)i));
        }
    }

    public override void DoFirstRun()
    {
        m_IsRunning = true;
        m_IsInitialed = false;
        TPrefabLoader.LoadPrefabWithInstance(m_PrefabName, "Module", LoadFinish, "Load Module");
    }

    public override void DoLastRun()
    {
        m_IsRunning = false;
        if (m_Root != null)
        {
            UnityEngine.Object.Destroy(m_Root);
            m_Root = null;
        }
    }

    protected void LoadFinish(GameObject iObj)
    {
        // The module may already have been left while its prefab was loading.
        if (!m_IsRunning)
        {
            if (iObj != null)
            {
                UnityEngine.Object.Destroy(iObj);
            }
            return;
        }
        m_Root = iObj;
        if (m_Root != null)
        {
            TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, m_Root.transform);
            m_Root.SendMessage("Loaded", SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void DoRun()
    {
        if (m_Root != null && !m_IsInitialed && TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE)
        {
            m_IsInitialed = true;
            m_Root.SendMessage("Initial", SendMessageOptions.DontRequireReceiver);
        }
    }
}
