/*
 * Runs an in-game debug overlay: static Log, Warning and Error send each message to TSDebug and
 * the Unity console, and a single TDebug instance rebuilds its label from TSDebug's stored text
 * for whichever categories are switched on in the e_DebugType bit flags. TDebugButton toggles
 * those categories, the overlay and a panel of named debug actions, which are registered by name,
 * shown as copies of a template TDebugFunctionButton and run on click. TDebugSystem scales and
 * places the overlay widgets for the UI root height and screen aspect, and keeps a drag collider
 * sized to the message text. On, Off and the toggles go through the instance, so they need its
 * Awake to have run.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenvelin.Network;

#region Basic
public class TDebug : MonoBehaviour
{
    /// <summary>
    /// Values are single bits, so categories combine with | and are removed with &amp; ~;
    /// DEBUG_NONE means no section is shown.
    /// </summary>
    public enum DEBUGMSG_TYPE
    {
        DEBUG_NONE = 0x00,       //無
        DEBUG_LOG = 0x01,        //一般
        DEBUG_WARNING = 0x02,    //警告 (黃色)
        DEBUG_ERROR = 0x04,      //錯誤 (紅色)
    }

    /// <summary>
    /// Caps on how many lines of each category RefreshMsg copies into the label, counted from the
    /// start of TSDebug's text.
    /// </summary>
    public const int MAX_LOG = 100;
    public const int MAX_WARNNING = 50;
    public const int MAX_ERROR = 50;
    
    public UILabel m_DebugMsg;
    public GameObject m_DebugFunctionRoot = null;
    public GameObject m_DebugFunctionButton = null;

    /// <summary>
    /// Set by the first Awake; any later copy destroys itself.
    /// </summary>
    protected static TDebug s_Instance;
    protected static DEBUGMSG_TYPE e_DebugType = DEBUGMSG_TYPE.DEBUG_NONE;
    /// <summary>
    /// Keyed by display name, shared by every instance, and not cleared in OnDestroy.
    /// </summary>
    private static Dictionary<string, System.Action> m_DebugFunction = new Dictionary<string, System.Action>();
    protected static List<string> m_LogList = new List<string>();
    protected static List<string> m_WarnningList = new List<string>();
    protected static List<string> m_ErrorList = new List<string>();
    /// <summary>
    /// Gate checked first by every method except the two function-registry methods.
    /// </summary>
    protected static bool s_IsDebug = true;

    #region Basic Function
    /// <summary>
    /// m_DebugFunctionRoot must be assigned, since it is hidden here; Off then deactivates the
    /// whole object, so Update does not run until On is called.
    /// </summary>
    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            s_Instance.m_DebugFunctionRoot.SetActive(false);
            RefreshMsg();
            Off();
        }
        else
        {
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
    }

    void Update()
    {
        // The label is rebuilt every frame while any category bit is set, so new messages appear
        // without further calls.
        if (e_DebugType != DEBUGMSG_TYPE.DEBUG_NONE)
        {
            RefreshMsg();
        }
    }

    void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
            m_LogList.Clear();
            m_LogList = null;
            m_WarnningList.Clear();
            m_WarnningList = null;
            m_ErrorList.Clear();
            m_ErrorList = null;
            // The lists are now null and the instance gone; clearing the gate makes Log, Warning,
            // Error and the toggles return early instead of touching them.
            s_IsDebug = false;
        }
    }
    #endregion

    #region Debug Function
    public static void RegisterDebugFunction(string iName, System.Action iDebugFunction)
    {
        // Null or empty names and null actions are ignored, and a name already present keeps its
        // first action rather than being replaced.
        if (string.IsNullOrEmpty(iName) || iDebugFunction == null)
        {
            return;
        }
        if (!m_DebugFunction.ContainsKey(iName))
        {
            m_DebugFunction.Add(iName, iDebugFunction);
        }
    }

    public static void CallDebugFunction(string iName)
    {
        if (string.IsNullOrEmpty(iName))
        {
            return;
        }
        // The name must have been registered; the dictionary indexer throws KeyNotFoundException
        // for an unknown key.
        if (m_DebugFunction[iName] != null)
        {
            m_DebugFunction[iName]();
        }
    }
    #endregion

    #region Debug Msg
    public static void Log(string iDebug)
    {
        if (!s_IsDebug)
        {
            return;
        }
        if (string.IsNullOrEmpty(iDebug))
        {
            return;
        }
        // TSDebug holds the text RefreshMsg later reads back; m_LogList keeps a separate copy.
        TSDebug.Info(iDebug);
        Debug.Log(iDebug);
        m_LogList.Add(iDebug);
    }

    public static void Error(string iDebug)
    {
        if (!s_IsDebug)
        {
            return;
        }
        if (string.IsNullOrEmpty(iDebug))
        {
            return;
        }
        TSDebug.Err(iDebug);
        Debug.LogError(iDebug);
        m_ErrorList.Add(iDebug);
    }

    public static void Warning(string iDebug)
    {
        if (!s_IsDebug)
        {
            return;
        }
        if (string.IsNullOrEmpty(iDebug))
        {
            return;
        }
        TSDebug.Warning(iDebug);
        Debug.LogWarning(iDebug);
        m_WarnningList.Add(iDebug);
    }
    #endregion

    #region Debug Function
    public static void On()
    {
        if (!s_IsDebug)
        {
            return;
        }
        // Shows the whole overlay, which also restarts its per-frame refresh in Update.
        s_Instance.gameObject.SetActive(true);
    }

    public static void Off()
    {
        if (!s_IsDebug)
        {
            return;
        }
        s_Instance.gameObject.SetActive(false);
    }

    public static void OnLog()
    {
        if (!s_IsDebug)
        {
            return;
        }
        // Adds the log bit without touching the others, e.g. WARNING (2) becomes 3, and redraws at
        // once rather than waiting for the next Update.
        e_DebugType |= DEBUGMSG_TYPE.DEBUG_LOG;
        RefreshMsg();
    }

    public static void OnError()
    {
        if (!s_IsDebug)
        {
            return;
        }
        e_DebugType |= DEBUGMSG_TYPE.DEBUG_ERROR;
        RefreshMsg();
    }

    public static void OnWarning()
    {
        if (!s_IsDebug)
        {
            return;
        }
        e_DebugType |= DEBUGMSG_TYPE.DEBUG_WARNING;
        RefreshMsg();
    }

    public static void OffLog()
    {
        if (!s_IsDebug)
        {
            return;
        }
        // Clears only the log bit: 7 becomes 6. If no bit is left, Update stops refreshing, and
        // this RefreshMsg call empties the label.
        e_DebugType &= ~DEBUGMSG_TYPE.DEBUG_LOG;
        RefreshMsg();
    }

    public static void OffError()
    {
        if (!s_IsDebug)
        {
            return;
        }
        e_DebugType &= ~DEBUGMSG_TYPE.DEBUG_ERROR;
        RefreshMsg();
    }

    public static void OffWarning()
    {
        if (!s_IsDebug)
        {
            return;
        }
        e_DebugType &= ~DEBUGMSG_TYPE.DEBUG_WARNING;
        RefreshMsg();
    }

    public static void OnFunction()
    {
        if (!s_IsDebug)
        {
            return;
        }

        // The first entry relabels the template button itself; every later entry gets a clone
        // placed below it.
        bool sIsFirst = true;
        int i32FunctionCount = 0;
        float f32ButtonHeight = 0f;
        // Order follows the dictionary's enumeration; with no entries nothing is relabelled and
        // the template keeps its previous text.
        foreach (KeyValuePair<string, System.Action> tData in m_DebugFunction)
        {
            //get first function
            if (sIsFirst)
            {
                TDebugFunctionButton sFuncBtn = s_Instance.m_DebugFunctionButton.GetComponent<TDebugFunctionButton>();
                sFuncBtn.SetFunctionName(tData.Key);
                // Spacing uses the template sprite's height, read once from the first entry.
                f32ButtonHeight = sFuncBtn.m_Button.height;
                sIsFirst = false;
            }
            else {
                //instantiate other function
                GameObject sFuncBtn = Instantiate(s_Instance.m_DebugFunctionButton, Vector3.zero, Quaternion.identity) as GameObject;
                if (sFuncBtn != null)
                {
                    // Sharing the template's parent is what lets OffFunction find and remove the
                    // clones.
                    sFuncBtn.transform.parent = s_Instance.m_DebugFunctionButton.transform.parent;
                    sFuncBtn.transform.localScale = s_Instance.m_DebugFunctionButton.transform.localScale;
                    // Each clone sits (height + 10) times its index below the template: with
                    // height 40 the second entry (index 1) is 50 units down and the third 100.
                    sFuncBtn.transform.localPosition = s_Instance.m_DebugFunctionButton.transform.localPosition - new Vector3(0f, f32ButtonHeight + 10f, 0f) * i32FunctionCount;
                    TDebugFunctionButton tFuncBtn = sFuncBtn.GetComponent<TDebugFunctionButton>();
                    tFuncBtn.SetFunctionName(tData.Key);
                }
            }
            i32FunctionCount++;
        }

        s_Instance.m_DebugFunctionRoot.SetActive(true);
    }

    public static void OffFunction()
    {
        if (!s_IsDebug)
        {
            return;
        }

        // Removes every sibling of the template, leaving only the template for the next
        // OnFunction; Destroy takes effect after the current update loop, so children are not
        // removed while being enumerated.
        Transform tParent = s_Instance.m_DebugFunctionButton.transform.parent;
        foreach (Transform tTrans in tParent)
        {
            if(tTrans.gameObject == s_Instance.m_DebugFunctionButton)
            {
                continue;
            }
            Destroy(tTrans.gameObject);
        }

        s_Instance.m_DebugFunctionRoot.SetActive(false);
    }
    #endregion

    #region UI
    protected static void RefreshMsg()
    {
        if (!s_IsDebug)
        {
            return;
        }

        // Sections are added in fixed order log, warning, error, each with a coloured heading and
        // white entries wrapped in [colour]…[-] tags.
        string sMsg = string.Empty;
        if ((e_DebugType & DEBUGMSG_TYPE.DEBUG_LOG) == DEBUGMSG_TYPE.DEBUG_LOG)
        {
            sMsg += "[FFFFFF][Log List][-]\n";
            string tStr = TSDebug.GetAllInfo();
            string[] tSplit = tStr.Split('\n');
            sMsg += "[FFFFFF]";
            if (tSplit.Length > MAX_LOG)
            {
                for (int i32Index = 0; i32Index < MAX_LOG; ++i32Index)
                {
                    sMsg += (tSplit[i32Index] + "\n");
                }
            }
            else {
                for (int i32Index = 0; i32Index < tSplit.Length; ++i32Index)
                {
                    sMsg += (tSplit[i32Index] + "\n");
                }
            }
            sMsg += "[-]";
        }
        
        if ((e_DebugType & DEBUGMSG_TYPE.DEBUG_WARNING) == DEBUGMSG_TYPE.DEBUG_WARNING)
        {
            sMsg += "\n[FFFF00][Warning List][-]\n";
            string tStr = TSDebug.GetAllWarning();
            string[] tSplit = tStr.Split('\n');
            sMsg += "[FFFFFF]";
            if (tSplit.Length > MAX_WARNNING)
            {
                for (int i32Index = 0; i32Index < MAX_WARNNING; ++i32Index)
                {
                    sMsg += (tSplit[i32Index] + "\n");
                }
            }
            else {
                for (int i32Index = 0; i32Index < tSplit.Length; ++i32Index)
                {
                    sMsg += (tSplit[i32Index] + "\n");
                }
            }
            sMsg += "[-]";  
        }
        
        if ((e_DebugType & DEBUGMSG_TYPE.DEBUG_ERROR) == DEBUGMSG_TYPE.DEBUG_ERROR)
        {
            sMsg += "\n[FF0000][Error List][-]\n";
            string tStr = TSDebug.GetAllErr();
            string[] tSplit = tStr.Split('\n');
            sMsg += "[FFFFFF]";
            if (tSplit.Length > MAX_ERROR)
            {
                for (int i32Index = 0; i32Index < MAX_ERROR; ++i32Index)
                {
                    sMsg += (tSplit[i32Index] + "\n");
                }
            }
            else {
                for (int i32Index = 0; i32Index < tSplit.Length; ++i32Index)
                {
                    sMsg += (tSplit[i32Index] + "\n");
                }
            }
            sMsg += "[-]";
        }

        // Assigned even when empty, which clears the label once all categories are off.
        s_Instance.m_DebugMsg.text = sMsg;
    }
    #endregion
}
#endregion

#region Button
public class TDebugButton : MonoBehaviour
{

    /***************************************/
    /***             PUBLIC              ***/
    /***************************************/
    public enum BUTTON_TYPE
    {
        TOGGLE,
        LOG,
        WARNING,
        ERROR,
        FUNCTION,
    }
    public BUTTON_TYPE e_ButtonType;
    /// <summary>
    /// Each button keeps its own on/off state, starting off, separate from TDebug's flags.
    /// </summary>
    protected bool m_IsOn = false;

    /***************************************/
    /***             PRIVATE             ***/
    /***************************************/
    void OnClick()
    {
        // The first click of each type turns its target on, the next turns it off.
        switch (e_ButtonType)
        {
            case BUTTON_TYPE.TOGGLE:
                if (m_IsOn)
                {
                    TDebug.Off();
                }
                else {
                    TDebug.On();
                }
                break;
            case BUTTON_TYPE.LOG:
                if (m_IsOn)
                {
                    TDebug.OffLog();
                }
                else {
                    TDebug.OnLog();
                }
                break;
            case BUTTON_TYPE.WARNING:
                if (m_IsOn)
                {
                    TDebug.OffWarning();
                }
                else {
                    TDebug.OnWarning();
                }
                break;
            case BUTTON_TYPE.ERROR:
                if (m_IsOn)
                {
                    TDebug.OffError();
                }
                else {
                    TDebug.OnError();
                }
                break;
            case BUTTON_TYPE.FUNCTION:
                if (m_IsOn)
                {
                    TDebug.OffFunction();
                }
                else {
                    TDebug.OnFunction();
                }
                break;
            default:
                break;
        }

        // Flipped after every click, including one that falls to default.
        m_IsOn = !m_IsOn;
    }
}
#endregion

#region Debug Function Button
public class TDebugFunctionButton : MonoBehaviour
{

    /***************************************/
    /***             PUBLIC              ***/
    /***************************************/
    public string m_FunctionName;

    public UILabel m_Label;
    public UISprite m_Button;

    /***************************************/
    /***             PRIVATE             ***/
    /***************************************/
    public void SetFunctionName(string iName)
    {
        // Stores the name used on click; the label is updated only when one is assigned.
        m_FunctionName = iName;
        if (m_Label != null)
        {
            m_Label.text = iName;
        }
    }

    void OnClick()
    {
        // Runs the action registered under the stored name.
        TDebug.CallDebugFunction(m_FunctionName);
    }
}
#endregion

#region Debug System
public class TDebugSystem : MonoBehaviour
{
    /// <summary>
    /// Fraction of the virtual screen the message panels and text width cover, leaving a 2% margin.
    /// </summary>
    protected const float SCALE = 0.98f;

    public UIRoot m_Root;
    public GameObject m_ToggleButton;
    public GameObject m_DebugButtons;
    public GameObject m_DebugFunction;
    public UISprite m_Background;
    public UIPanel m_DragButtonPanel;
    public UIPanel m_DragMsgPanel;
    public UILabel m_DebugText;
    public BoxCollider m_DragDebugCollider;

    #region Basic Function
    public void Initial()
    {
        // Scale relative to a 960-unit height, clamped: manualHeight 640 gives about 0.667, while
        // 2000 would give 2.08 and is clamped to 1.5.
        float iResolutuionRatioH = m_Root.manualHeight / 960.0f;
        iResolutuionRatioH = Mathf.Clamp(iResolutuionRatioH, 0.5f, 1.5f);

        // Virtual width in UI units at the current aspect: 640 high on a 1920x1080 screen gives
        // about 1137.8.
        float iResolutionWidthFix = (m_Root.manualHeight * (Screen.width / (float)Screen.height));
        UISprite iTestSprite = m_ToggleButton.GetComponentInChildren<UISprite>();
        m_ToggleButton.transform.localScale = new Vector3(iResolutuionRatioH, iResolutuionRatioH, 1f); ;
        // Places the toggle at the top-right corner, measured from the root's centre and inset by
        // half its scaled sprite size.
        m_ToggleButton.transform.localPosition = new Vector3(iResolutionWidthFix / 2.0f - (iTestSprite.width / 2) * iResolutuionRatioH, m_Root.manualHeight / 2 - (iTestSprite.height / 2) * iResolutuionRatioH, 0f);

        m_DebugButtons.transform.localScale = new Vector3(iResolutuionRatioH, iResolutuionRatioH, 1f); ;
        // Bottom-right, inset by 96 and 32 scaled units plus 5 units.
        m_DebugButtons.transform.localPosition = new Vector3(iResolutionWidthFix / 2.0f - ((64 + 32)) * iResolutuionRatioH - 5f, -(m_Root.manualHeight / 2) + 32f * iResolutuionRatioH + 5f, 0f);

        // RecursiveSetObject multiplies existing sizes, so each call of Initial scales the
        // function panel again and repeated calls compound.
        RecursiveSetObject(m_DebugFunction.transform, iResolutuionRatioH, iResolutuionRatioH);
        m_DebugFunction.transform.localPosition = new Vector3(iResolutionWidthFix / 2.0f - 75.0f * iResolutuionRatioH - 5f, 0f, 0f);

        //fix functiuon
        m_DragButtonPanel.baseClipRegion = new Vector4(m_DragButtonPanel.baseClipRegion.x, m_DragButtonPanel.baseClipRegion.y, iResolutionWidthFix * SCALE, m_Root.manualHeight * SCALE); ;

        m_DragMsgPanel.baseClipRegion = new Vector4(m_DragMsgPanel.baseClipRegion.x, m_DragMsgPanel.baseClipRegion.y, iResolutionWidthFix * SCALE, m_Root.manualHeight * SCALE);

        m_DebugText.width = (int)(iResolutionWidthFix * SCALE);
        // Puts the label at the top-left of the clipped area, e.g. (-557.5, 313.6) for a 1137.8 x
        // 640 virtual screen.
        m_DebugText.transform.localPosition = new Vector3(iResolutionWidthFix * SCALE * -0.5f, m_Root.manualHeight * SCALE * 0.5f, 0f);
        // Truncated to int, so a 20-point font at ratio 0.667 becomes 13.
        m_DebugText.fontSize = (int)(m_DebugText.fontSize * iResolutuionRatioH);

        m_DragDebugCollider.center = new Vector3(m_DebugText.width * 0.5f, 0f, 0f);
        
    }

    private void RecursiveSetObject(Transform iTrans, float iW, float iH)
    {
        if(iTrans == null)
        {
            return;
        }

        // Only the first matching component on each node is scaled (panel clip, else sprite size,
        // else label font), then every child is visited the same way.
        if(iTrans.GetComponent<UIPanel>() != null)
        {
            UIPanel tUIPanel = iTrans.GetComponent<UIPanel>();
            tUIPanel.baseClipRegion = new Vector4(tUIPanel.baseClipRegion.x, tUIPanel.baseClipRegion.y, tUIPanel.baseClipRegion.z * iW, tUIPanel.baseClipRegion.w * iH);
        }
        else if (iTrans.GetComponent<UISprite>() != null)
        {
            UISprite tUISprite = iTrans.GetComponent<UISprite>();
            tUISprite.width = (int)(tUISprite.width * iW);
            tUISprite.height = (int)(tUISprite.height * iH);
        }
        else if (iTrans.GetComponent<UILabel>())
        {
            UILabel tUILabel = iTrans.GetComponent<UILabel>();
            tUILabel.fontSize = (int)(tUILabel.fontSize * iW);
        }

        foreach (Transform tTransform in iTrans)
        {
            RecursiveSetObject(tTransform, iW, iH);
        }
    }
    #endregion

    #region Update
    void Update()
    {
        // Runs on every tenth frame only.
        if (Time.frameCount % 10 != 0)
        {
            return;
        }

        // The collider covers whichever is taller, the text or the clip area; e.g. clip 1115 x 627
        // with 900-high text gives size 1115 x 900 and centre (557.5, -450), spanning right and
        // down from the text's top-left.
        if (m_DebugText.height > m_DragMsgPanel.baseClipRegion.w)
        {
            m_DragDebugCollider.size = new Vector3(m_DragMsgPanel.baseClipRegion.z, m_DebugText.height, 1.0f);
        }
        else {
            m_DragDebugCollider.size = new Vector3(m_DragMsgPanel.baseClipRegion.z, m_DragMsgPanel.baseClipRegion.w, 1.0f);
        }
        m_DragDebugCollider.center = new Vector3(m_DragDebugCollider.size.x * 0.5f, m_DragDebugCollider.size.y * -0.5f, 0f);
    }
    #endregion
}
#endregion
