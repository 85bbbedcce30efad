/*
 * Animates a compete page in and out. On fade-in, the widgets in the right, left and down lists
 * are pushed off their resting positions, then slid back with staggered tweens once the panel's
 * alpha tween finishes. FadeIn records each widget's local position into parallel lists that
 * FadeInFinish reads by index. FadeIn must therefore run before FadeInFinish, and the side lists
 * must not change between the two calls. Fade-out only tweens alpha and deactivates the object;
 * callbacks passed to either fade are queued and fired once at the matching finish.
 */
using UnityEngine;
using System.Collections.Generic;

public class TCompetePage : MonoBehaviour
{
    public enum PAGE_TYPE
    {
        COMPETE_GROUP,
        COMPETE_PATTEM,
        MEDAL_EXCHANGE,
        RANK,
        ADD_BUFF,
        RAIDERS,
        CURRENT_RANK,
        MAX,
    }

    public UIWidget m_Panel;

    /// <summary>
    /// This value is added to X for right-side widgets. m_LeftSideFloat is subtracted from X and
    /// m_DownSideFloat from Y. For example, a right widget at x=50 with 200 here starts at x=250
    /// and slides back to 50.
    /// </summary>
    public float m_RightSideFloat;

    public float m_LeftSideFloat;

    public float m_DownSideFloat;

    public List<UIWidget> m_RightSide;

    public List<UIWidget> m_LeftSide;

    public List<UIWidget> m_DownSide;

    /// <summary>
    /// Resting positions captured in FadeIn, index-aligned with m_RightSide; the left and down
    /// lists match their side lists the same way.
    /// </summary>
    protected List<Vector3> m_RightPos;

    protected List<Vector3> m_LeftPos;

    protected List<Vector3> m_DownPos;

    protected event System.Action m_FadeInCallBack;

    protected event System.Action m_FadeOutCallBack;

    void Awake()
    {

    }

    void OnDestroy()
    {
        // The side lists are used without null checks, so they must be assigned or destroy throws.
        m_RightSide.Clear();
        m_RightSide = null;

        m_LeftSide.Clear();
        m_LeftSide = null;

        m_DownSide.Clear();
        m_DownSide = null;

        if (m_RightPos != null)
        {
            m_RightPos.Clear();
        }
        m_RightPos = null;

        if (m_LeftPos != null)
        {
            m_LeftPos.Clear();
        }
        m_LeftPos = null;

        if (m_DownPos != null)
        {
            m_DownPos.Clear();
        }
        m_DownPos = null;
    }

    public void FadeIn(System.Action iCallback)
    {
        // New lists on each call keep a repeated fade-in from appending to positions left over
        // from an earlier one.
        m_RightPos = new List<Vector3>();
        m_LeftPos = new List<Vector3>();
        m_DownPos = new List<Vector3>();

        for (int i = 0; i < m_RightSide.Count; i++)
        {
            // The position is stored before the offset is applied, so the slide target is the
            // original layout position.
            m_RightPos.Add(m_RightSide[i].transform.localPosition);
            m_RightSide[i].transform.localPosition += new Vector3(m_RightSideFloat, 0f, 0f);
        }

        for(int i = 0; i < m_LeftSide.Count;i++)
        {
            m_LeftPos.Add(m_LeftSide[i].transform.localPosition);
            m_LeftSide[i].transform.localPosition -= new Vector3(m_LeftSideFloat, 0f, 0f);
        }

        for (int i = 0; i < m_DownSide.Count; i++)
        {
            m_DownPos.Add(m_DownSide[i].transform.localPosition);
            m_DownSide[i].transform.localPosition -= new Vector3(0f, m_DownSideFloat, 0f);
        }

        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.3f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeInFinish);
        if (iCallback != null)
        {
            m_FadeInCallBack += iCallback;
        }
    }

    public void FadeInFinish()
    {
        gameObject.SetActive(true);

        for (int i = 0; i < m_RightSide.Count; i++)
        {
            // Each right widget starts 0.1 s after the previous one and moves for 0.25 s: index 0
            // at 0 s, index 2 at 0.2 s. The left side uses the same timing.
            TCoreTools.LocalPositionTo(m_RightSide[i].transform, m_RightPos[i], 0.25f, Holoville.HOTween.EaseType.EaseOutSine, i * 0.1f);
        }

        for (int i = 0; i < m_LeftSide.Count; i++)
        {
            TCoreTools.LocalPositionTo(m_LeftSide[i].transform, m_LeftPos[i], 0.25f, Holoville.HOTween.EaseType.EaseOutSine, i * 0.1f);
        }

        for (int i = 0; i < m_DownSide.Count; i++)
        {
            // Bottom widgets all move together in 0.2 s, with no stagger.
            TCoreTools.LocalPositionTo(m_DownSide[i].transform, m_DownPos[i], 0.2f, Holoville.HOTween.EaseType.EaseOutSine, 0f);
        }

        // Callbacks fire as the slides begin, not when they end.
        if (m_FadeInCallBack != null)
        {
            m_FadeInCallBack();
            m_FadeInCallBack = null;
        }
    }

    public void FadeOut(System.Action iCallback)
    {
        TCoreTools.BlendingToZero(m_Panel, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
        if (iCallback != null)
        {
            m_FadeOutCallBack += iCallback;
        }
    }

    public void FadeOutFinish()
    {
        gameObject.SetActive(false);
        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }
    }

}
