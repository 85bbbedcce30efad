/*
 * Runs the credits screen. FadeIn builds one entry per credit record by reusing and cloning a
 * source widget, stacks the entries downward with TCreditList, fades the panel in and scrolls it
 * upward to the end. Update runs the scroll as a small state machine: MOVE advances the panel,
 * SLIDE waits while the panel's SpringPanel is active, and NONE is idle. FadeOut fades the panel
 * away, removes the clones, runs queued callbacks and destroys the object.
 */
using System.Collections.Generic;

using Holoville.HOTween;

using UnityEngine;

public class TCreditListGroup : MonoBehaviour {
    // ----- Define -----
    public enum STATU_TYPE {
        NONE			= 0,
        SLIDE,
        MOVE,

        MAX,
    }

    /// <summary>
    /// END_POS pushes the second-to-last entry further down and also extends the scroll end.
    /// THANKS_POS adds more gap before the last entry.
    /// </summary>
    protected const float END_POS		                        = 500f;
    protected const float THANKS_POS	                        = 500f;
    protected const float MOVE_SPEED	                        = 60f;

    protected static TCreditListGroup			s_Instance		= null;

	// ----- Variables -----
    public UIPanel								m_Panel;
    public UIWidget								m_Source;

    protected STATU_TYPE						e_Type;
    protected float								m_Time;
    /// <summary>
    /// Seconds MOVE waits after m_Time resets before scrolling starts.
    /// </summary>
    protected float								m_StartMoveTime	                    = 0.5f;
    protected float								m_ScrollHeight;

    protected SpringPanel						m_SpringPanel;
    protected Vector3							m_StartPos						    = new Vector3(0, -400f, 0);

    protected List<UIWidget>					m_SourceList		                = new List<UIWidget>();
    protected event System.Action				m_CreditListFadeOut;

    // ----- Interface -----
    public static TCreditListGroup Instance {
        get {
            return s_Instance;
        }
    }

    // ----- Function -----
    private void Awake() {
        if (s_Instance == null) {
            s_Instance = this;
            m_Panel.gameObject.SetActive(false);
            e_Type = STATU_TYPE.NONE;
        }
        else {
            Destroy(gameObject);
        }
    }

    private void OnDestroy() {
        if (s_Instance == this) {
            s_Instance = null;
        }
        m_SourceList.Clear();
        m_SourceList = null;
    }

    // ----- Update -----
    private void Update() {
        switch (e_Type) {
            case STATU_TYPE.MOVE:
                m_Time += Time.deltaTime;
                if (m_Time > m_StartMoveTime) {
                    m_Panel.transform.localPosition += Vector3.up * Time.deltaTime * MOVE_SPEED;
                    // The clip offset mirrors the position, so the visible area stays put while
                    // the content moves. At 60 units per second, a scroll height of 3000 takes 50
                    // seconds.
                    m_Panel.clipOffset = -m_Panel.transform.localPosition;

                    if (m_Panel.transform.localPosition.y >= m_ScrollHeight) {
                        StopMove();
                    }
                }
                break;

            case STATU_TYPE.SLIDE:
                // When the spring settles, MOVE resumes. m_Time is not reset, so scrolling
                // continues without the start delay.
                if (m_SpringPanel.enabled == false) {
                    e_Type = STATU_TYPE.MOVE;
                }
                break;

            default:
                break;
        }

        // Runs after the switch. The SpringPanel is looked up lazily, and while it is enabled the
        // state is forced to SLIDE, which takes effect on the next frame.
        if (m_SpringPanel == null) {
            m_SpringPanel = m_Panel.GetComponent<SpringPanel>();
        }
        else {
            if (m_SpringPanel.enabled == true) {
                e_Type = STATU_TYPE.SLIDE;
            }
        }
    }

    protected void StopMove() {
        m_Time = 0f;
        e_Type = STATU_TYPE.NONE;
        m_Panel.transform.localPosition = new Vector3(0f, m_ScrollHeight, 0f);
        m_Panel.clipOffset = -m_Panel.transform.localPosition;
    }

    public void FadeIn() {
		TMainMenuUI.Instance.EnableMask();
        m_Panel.gameObject.SetActive(true);
        m_Source.gameObject.SetActive(true);

        transform.localPosition = Vector3.zero;
        m_Panel.clipOffset = Vector2.zero;

        m_Panel.alpha = 0f;
        m_ScrollHeight = 0f;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0f, 1, true, FadeInFinish);

        List<TCreditListDataCenter.TCreditList> lData = TCreditListDataCenter.Instance.DataList;

        TCreditList lList = m_Source.GetComponent<TCreditList>();

        // The source is first filled with empty text at m_StartPos. The first real entry therefore
        // starts below it by the empty labels' heights plus the interval.
        Vector3 lPos = m_StartPos;

        if (m_Source != null) {
            lPos = lList.Initial(string.Empty, string.Empty, lPos);
        }

        for (int i = 0; i < lData.Count; i++) {
            if (i == 0) {
                lList = m_Source.GetComponent<TCreditList>();
                m_SourceList.Add(m_Source);
                if (lList != null) {
                    lPos = lList.Initial(lData[i].Title, lData[i].Name, lPos);
                }
            }
            else {
                GameObject lNewClone = Instantiate(m_Source.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
                if (lNewClone == null) {
                    return;
                }

                UIWidget lNewWidget = lNewClone.GetComponent<UIWidget>();
                m_SourceList.Add(lNewWidget);

                lList = lNewClone.GetComponent<TCreditList>();
                if (lList != null) {
                    TCoreTools.AddChild(m_Source.transform.parent, lNewClone.transform);
                    lPos = lList.Initial(lData[i].Title, lData[i].Name, lPos);
                    // Only clones update the scroll height, to the depth below the latest entry.
                    m_ScrollHeight = Mathf.Abs(lPos.y);
                }
            }
        }
        // Needs at least two entries. The last two are moved down to leave gaps, and the end point
        // adds half the panel's clip height plus END_POS.
        m_SourceList[m_SourceList.Count - 2].transform.localPosition = m_SourceList[m_SourceList.Count - 2].transform.localPosition - new Vector3(0, END_POS, 0);
        m_SourceList[m_SourceList.Count - 1].transform.localPosition = m_SourceList[m_SourceList.Count - 1].transform.localPosition - new Vector3(0, END_POS + THANKS_POS, 0);
        m_ScrollHeight += m_Panel.finalClipRegion.w / 2f + END_POS;

        // FadeInFinish is also the alpha tween's callback, so it runs now and again when the fade
        // ends. Each run restarts the scroll delay.
        FadeInFinish();
    }

    protected void FadeInFinish() {
        m_Time = 0f;
        e_Type = STATU_TYPE.MOVE;
        TMainMenuUI.Instance.DisableMask();
    }

    public void FadeOut(System.Action iCallBack) {
		TMainMenuUI.Instance.EnableMask();
        e_Type = STATU_TYPE.NONE;

        HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0f, 1, true, FadeOutFinish);

        if (iCallBack != null) {
            m_CreditListFadeOut += iCallBack;
        }
    }

    public void FadeOutFinish() {
        if (m_SourceList.Count != 0) {
            for (int i = 0; i < m_SourceList.Count; i++) {
                if (i == 0) {
                    // The source entry, added first, is hidden and kept, while clones are
                    // destroyed.
                    m_SourceList[i].gameObject.SetActive(false);
				}
				else {
					Destroy(m_SourceList[i].gameObject);
				}
			}
			m_SourceList.Clear();
		}
        TMainMenuUI.Instance.DisableMask();

		if (m_CreditListFadeOut != null) {
            m_CreditListFadeOut();
            m_CreditListFadeOut = null;
        }

		Destroy(gameObject);

		Resources.UnloadUnusedAssets();
    }
}
