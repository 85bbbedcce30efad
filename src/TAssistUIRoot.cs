/*
 * Runs a singleton sub-menu that lists friend assist requests and animates them in and out. FadeIn
 * asks the server for the list, sets m_IsWaitServer and shows the sync mask. Update then polls
 * static receive flags: an assist result triggers a new request for the list and mail, and a
 * received list hides the mask and builds rows in FadeInAssistInfo by cloning m_Source. The next
 * Update slides and fades those rows in with staggered tweens, one of which calls FadeInFinish to
 * release the main menu mask and run the stored callback. FadeOut fades the rows out, and
 * FadeOutFinish destroys the clones and the menu itself.
 */
using System.Collections.Generic;
using UnityEngine;

// 好友互助
public class TAssistUIRoot : TSubMenu
{
    /// <summary>
    /// Rows up to index SHOW_NUM get staggered slide delays. When there are more rows, the row at
    /// index SHOW_NUM carries FadeInFinish and later rows slide with no delay.
    /// </summary>
    protected const int SHOW_NUM = 5;

    protected static TAssistUIRoot s_Instance = null;

    public UIWidget m_Source;
    public Vector3 m_Offset;

    /// <summary>
    /// The template's original local position, captured in Awake before any row is shifted. Row i's
    /// slot is m_SourcePos + i * m_Offset.
    /// </summary>
    protected Vector3 m_SourcePos;

    /// <summary>
    /// Holds the template m_Source at index 0 plus the clones. FadeInAssistInfo and FadeOutFinish
    /// destroy every entry except the template.
    /// </summary>
    protected List<UIWidget> m_AssistList = new List<UIWidget>();
    /// <summary>
    /// One-shot flag set by FadeInAssistInfo and cleared by the next Update after it starts the row
    /// tweens.
    /// </summary>
    protected bool m_IsReadyFadeIn;
    
    public UIPanel m_Panel;
    public UILabel m_AssistCount;
    public UILabel m_BeAssistCount;
    public UILabel m_AssistTotalCount;
    public TAssistReward m_AssistReward;
    public UILabel m_AssistRequestCount;

    /// <summary>
    /// True while a server reply is awaited. Update polls the network flags only while this is set.
    /// </summary>
    protected bool m_IsWaitServer = false;

    public static TAssistUIRoot Instance
    {
        get
        {
            return s_Instance;
        }
    }

    public bool IsWaitServer
    {
        get
        {
            return m_IsWaitServer;
        }
    }

    /// <summary>
    /// Callbacks collected through += and cleared after they fire once in the matching finish path.
    /// </summary>
    protected event System.Action m_FadeOutCallBack;
    protected event System.Action m_FadeInCallBack;

    void Awake()
    {
        // The first instance registers itself, and any later one destroys its own game object.
        if (s_Instance == null)
        {
            s_Instance = this;
            // Must be captured before the template is hidden and later shifted off screen, since
            // all row layout is relative to it.
            m_SourcePos = m_Source.transform.localPosition;
            m_Source.gameObject.SetActive(false);
        }
        else
        {
            Object.Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Only the registered instance destroys its game object here. s_Instance is not reset in
        // this method.
        if (s_Instance == this)
        {
            Object.Destroy(gameObject);
        }

        m_AssistList.Clear();
        m_AssistList = null;

        m_FadeOutCallBack = null;
        m_FadeInCallBack = null;
    }

    void Update()
    {
        if (m_IsReadyFadeIn)
        {
            // The stagger is half the slide time. For example, with a slide time of 0.4, row i
            // starts after 0.2 * i, so row 3 starts at 0.6.
            float tIntervalTime = TGlobal.s_UISliderTime * 0.5f;
            // With at most SHOW_NUM rows, the last row's slide carries FadeInFinish, and because
            // it has the largest delay it finishes last.
            if (m_AssistList.Count <= SHOW_NUM)
            {
                for (int i = 0; i < m_AssistList.Count; ++i)
                {
                    UIWidget tWidget = m_AssistList[i];
                    tWidget.alpha = 0;
                    if (i == m_AssistList.Count - 1)
                    {
                        TCoreTools.LocalPositionTo(tWidget.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i* tIntervalTime, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeInFinish));
                    }
                    else
                    {
                        TCoreTools.LocalPositionTo(tWidget.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i* tIntervalTime, 1, true);
                    }

                    TCoreTools.BlendingToOne(tWidget, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * tIntervalTime, 1, true);
                }
            }
            else
            {
                // With more than SHOW_NUM rows, for example 8, row 5 carries FadeInFinish and
                // finishes after 5 * interval plus the slide time. Rows 6 and 7 slide at once but
                // still fade with delays of 6 and 7 intervals.
                for (int i = 0; i < m_AssistList.Count; ++i)
                {
                    UIWidget tWidget = m_AssistList[i];
                    tWidget.alpha = 0;
                    if (i == SHOW_NUM)
                    {
                        TCoreTools.LocalPositionTo(tWidget.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * tIntervalTime, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeInFinish));
                    }
                    else if (i > SHOW_NUM)
                    {
                        TCoreTools.LocalPositionTo(tWidget.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true);
                    }
                    else
                    {
                        TCoreTools.LocalPositionTo(tWidget.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * tIntervalTime, 1, true);
                    }

                    TCoreTools.BlendingToOne(tWidget, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, i * tIntervalTime, 1, true);
                }
            }

            m_IsReadyFadeIn = false;
        }

        if (m_IsWaitServer)
        {
            // An assist result keeps the menu waiting: the flag is consumed, m_IsWaitServer stays
            // true, and the list and mail are requested again so the next check below can rebuild
            // the rows.
            if (TSynchronizeUI.s_IsCanFadeOut && Fenvelin.Network.T2048.TSSend_AssistResult.s_IsReceive)
            {
                m_IsWaitServer = false;
                Fenvelin.Network.T2048.TSSend_AssistResult.s_IsReceive = false;
                m_IsWaitServer = true;
                TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_AssistList());
                TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_RequestMail());
            }


            // The list reply ends the wait. It clears the flag, removes the sync mask and rebuilds
            // the rows from the player's assist list.
            if (TSynchronizeUI.s_IsCanFadeOut && Fenvelin.Network.T2048.TSSend_AssistList.s_IsReceive)
            {
                m_IsWaitServer = false;
                Fenvelin.Network.T2048.TSSend_AssistList.s_IsReceive = false;
                TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
                FadeInAssistInfo();
            }
        }

        // The four counters are refreshed every frame, whether or not a reply is pending.
        m_AssistCount.text = TLocalizationSystem.Instance.GetText("ASSIST_TODAY_COUNT") + "：" + TPlayer.Instance.PlayerData.m_AssistCount.ToString();
        m_AssistTotalCount.text = TLocalizationSystem.Instance.GetText("ASSIST_TOTAL_COUNT") + "：" + TPlayer.Instance.PlayerData.m_AssistTotalCount.ToString();
        m_BeAssistCount.text = TLocalizationSystem.Instance.GetText("ASSIST_BE_COUNT") + "：" + TPlayer.Instance.PlayerData.m_BeAssistCount.ToString();
        m_AssistRequestCount.text = TLocalizationSystem.Instance.GetText("ASSIST_REQUEST_COUNT") + "：" + TPlayer.Instance.PlayerData.m_AssistRequestCount.ToString();
    }

    /// <summary>
    /// Blocks main menu input and clears the row list, then asks the server for the list. The
    /// callback is only stored here and runs once rows finish appearing, or at once if the list is
    /// empty.
    /// </summary>
    public override void FadeIn(System.Action iCallback)
    {
        TMainMenuUI.Instance.EnableMask();
        m_AssistList.Clear();

        TMainMenuUI.Instance.HideTeadGroup();

        m_Source.gameObject.SetActive(false);
        m_IsWaitServer = true;
        TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_AssistList());
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);

        // The reward preview uses today's assist count, which picks the reward through its
        // remainder modulo 10.
        m_AssistReward.Initial(TPlayer.Instance.PlayerData.m_AssistCount);

        if (iCallback != null)
        {
            m_FadeInCallBack += iCallback;
        }
    }

    protected void FadeInAssistInfo()
    {
        // Clones from any earlier build are destroyed before rebuilding, and the reused template
        // is skipped.
        for (int i = 0; i < m_AssistList.Count; ++i)
        {
            if (m_AssistList[i] == m_Source) { continue; }
            Object.Destroy(m_AssistList[i].gameObject);
        }

        m_AssistList.Clear();
        m_Source.gameObject.SetActive(true);
        
        for (int i = 0; i < TPlayer.Instance.PlayerData.m_AssistList.Count; ++i)
        {
            if (i == 0)
            {
                m_Source.alpha = 1;
                // The template is pushed right by the larger of the target resolution width and
                // the screen width so it starts off screen. Update then slides it back to its
                // slot.
                m_Source.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0, 0);

                UIWidget tWidget = m_Source.GetComponent<UIWidget>();
                m_AssistList.Add(tWidget);
                TAssistPlayerItem tItem = tWidget.GetComponent<TAssistPlayerItem>();

                if (tItem != null)
                {
                    tItem.Initial(TPlayer.Instance.PlayerData.m_AssistList[i]);
                }
            }
            else
            {
                // Clones copy the template's shifted position plus i offsets, so they also start
                // off screen, and they are parented under the template's parent.
                GameObject tNewObject = Object.Instantiate(m_Source.gameObject) as GameObject;
                TCoreTools.AddChild(m_Source.transform.parent, tNewObject.transform);
                tNewObject.transform.localPosition = m_Source.transform.localPosition + i * m_Offset;

                UIWidget tWidget = tNewObject.GetComponent<UIWidget>();
                m_AssistList.Add(tWidget);
                TAssistPlayerItem tItem = tWidget.GetComponent<TAssistPlayerItem>();

                if (tItem != null)
                {
                    tItem.Initial(TPlayer.Instance.PlayerData.m_AssistList[i]);
                }
            }
        }

        // With no requests, no tween will ever call FadeInFinish, so the mask is released, the
        // callback runs and the template is hidden here instead.
        if (m_AssistList.Count == 0)
        {
            TMainMenuUI.Instance.DisableMask();
            if (m_FadeInCallBack != null)
            {
                m_FadeInCallBack();
                m_FadeInCallBack = null;
            }
            m_Source.gameObject.SetActive(false);
        }

        m_IsReadyFadeIn = true;
    }

    protected void FadeInFinish()
    {
        // Called by the tween that finishes last. It releases the main menu mask and runs the
        // fade-in callback once.
        TMainMenuUI.Instance.DisableMask();

        if (m_FadeInCallBack != null)
        {
            m_FadeInCallBack();
            m_FadeInCallBack = null;
        }
    }

    public override void FadeOut(System.Action iCallback)
    {
        TMainMenuUI.Instance.EnableMask();

        float tIntervalTime = TGlobal.s_UISliderTime * 0.5f;
        // With no rows there are no tweens to wait for, so the callback is added and FadeOutFinish
        // runs immediately.
        if (m_AssistList.Count == 0)
        {
            if (iCallback != null)
            {
                m_FadeOutCallBack += iCallback;
            }
            FadeOutFinish();
            return;
        }

        // showCount ends as the index of the last row visible in the panel, or -1 when none is
        // visible.
        int showCount = -1;
        for (int i = 0; i < m_AssistList.Count; ++i)
        {
            UIWidget tWidget = m_AssistList[i];
            if (m_Panel.IsVisible(tWidget))
            {
                showCount = i;
            }
        }

        if (m_Panel != null)
        {
            // t counts only visible rows, so the stagger follows visible order. For example, if
            // rows 2 to 4 are visible, their delays are 0, 1 and 2 intervals, and row 4 carries
            // FadeOutFinish.
            int t = 0;
            for (int i = 0; i < m_AssistList.Count; ++i)
            {
                UIWidget tWidget = m_AssistList[i];
                if (m_Panel.IsVisible(tWidget))
                {
                    if (i == showCount)
                    {
                        TCoreTools.BlendingToZero(tWidget, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, t * tIntervalTime, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeOutFinish));
                    }
                    else
                    {
                        TCoreTools.BlendingToZero(tWidget, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, t * tIntervalTime, 1, true);
                    }

                    TCoreTools.LocalPositionTo(tWidget.transform, tWidget.transform.localPosition + new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0, 0), TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, t * tIntervalTime, 1, true);
                    ++t;
                }
                else if (showCount < 0 && i == m_AssistList.Count - 1)
                {
                    // If no row is visible, the last row's fade carries FadeOutFinish.
                    TCoreTools.BlendingToZero(tWidget, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeOutFinish));
                }
                else
                {
                    // Rows outside the panel fade at once and are not moved.
                    TCoreTools.BlendingToZero(tWidget, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true);
                }
            }
        }


        // The callback is stored after the tweens start and runs when FadeOutFinish is called.
        if (iCallback != null)
        {
            m_FadeOutCallBack += iCallback;
        }
    }

    protected void FadeOutFinish()
    {
        // Destroys all clones but keeps the template, which is destroyed along with the menu
        // object below.
        for (int i = 0; i < m_AssistList.Count; ++i)
        {
            if (m_AssistList[i] == m_Source) { continue; }
            Object.Destroy(m_AssistList[i].gameObject);
        }
        m_AssistList.Clear();

        TMainMenuUI.Instance.DisableMask();

        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }

        // The whole menu object is destroyed after the callback runs, and unused assets are
        // unloaded afterwards.
        Object.Destroy(gameObject);

        Resources.UnloadUnusedAssets();
    }

    protected void Refresh()
    {
        // Resets the scroll panel to its origin and places each row back at its slot relative to
        // m_SourcePos.
        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.clipOffset = Vector2.zero;

        TMainMenuUI.Instance.HideTeadGroup();

        for (int i = 0; i < m_AssistList.Count; ++i)
        {
            m_AssistList[i].transform.localPosition = m_SourcePos + i * m_Offset;
        }
    }

    public void BackToAdvOrVillage()
    {
        // Does nothing when no menu instance exists.
        if (Instance == null) { return; }

        TMainMenuUI.Instance.DirectToAdvOrVillage();
    }

    public void Assist(string iID, string iMsg)
    {
        // Setting m_IsWaitServer makes Update watch for the assist result, which then triggers a
        // new request for the list.
        TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_Assist(iID, iMsg));
        m_IsWaitServer = true;
    }
}
