/*
 * Pop-up listing leaderboard rank rewards, one row per reward entry. m_Source serves as the first
 * row, and each further row is a clone under the same parent. Every clone is shifted by m_Offset
 * from the source position recorded in Awake. The root panel fades in and out, and FadeOutFinish
 * hides the object and removes the LEADERBOARD_REWARD mask entry. A single instance is kept in
 * s_Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class TLeaderboardRewardUI : MonoBehaviour {
    protected static TLeaderboardRewardUI s_Instance;

    public static TLeaderboardRewardUI Instance
    {
        get
        {
            return s_Instance;
        }
    }
    public Vector3 m_Offset;
    public UIWidget m_Source;
    protected List<UIWidget> m_SourceList;

    public Transform m_Board ;
    public UIPanel m_Panel;
    public UIPanel m_RootPanel;

    protected Vector3 m_SourcePos;
    protected bool m_IsReadyFadeIn;

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            m_SourceList = new List<UIWidget>();
            // The source position is taken once here, so clones are always placed relative to
            // where m_Source first stood.
            m_SourcePos = m_Source.transform.localPosition;
        }
        else
            Destroy(this);
    }

    void OnDestroy()
    {
        for (int i = 0; i < m_SourceList.Count; i++)
        {
            Destroy(m_SourceList[i].cachedGameObject);
        }
        m_SourceList.Clear();
        m_SourceList = null;
    }
    public void FadeIn(List<TRankRewardDataCenter.TRankRewardData> iRankRewardList)
    {
        TMaskUI.s_IsCanInput = false;

        transform.localPosition = Vector3.zero;
        // Returns the object to the origin and clears the clip offset, so the list opens scrolled
        // to its start.
        m_Panel.clipOffset = Vector2.zero;

        // A null or empty list closes the pop-up at once through FadeOutFinish, which also turns
        // input back on.
        if (iRankRewardList == null || iRankRewardList.Count == 0)
        {
            FadeOutFinish();
            return;
        }

        for (int i = 0; i < iRankRewardList.Count; i++)
        {
            if (i == 0)
            {
                TLeaderboardRewardUISource aSource = m_Source.GetComponent<TLeaderboardRewardUISource>();
                // Row 0 uses m_Source itself rather than a clone.
                m_SourceList.Add(m_Source);

                if (aSource != null)            aSource.Initial(iRankRewardList[i]);
            }
            else
            {
                GameObject anObj = GameObject.Instantiate(m_Source.gameObject) as GameObject;
                TCoreTools.AddChild(m_Source.parent.transform, anObj.transform);
                
                // Row i sits at the source position plus i offsets. For example, an offset of (0,
                // -80, 0) puts row 2 at 160 below the source.
                anObj.transform.localPosition = m_SourcePos + (i * m_Offset);
                UIWidget aWidget = anObj.GetComponent<UIWidget>();
                m_SourceList.Add(aWidget);
                TLeaderboardRewardUISource aSource = anObj.GetComponent<TLeaderboardRewardUISource>();
                if(aSource != null)         aSource.Initial(iRankRewardList[i]);

            }
        }

        m_RootPanel.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_RootPanel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeInFinish);
    }
    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;

        // Once the root fade ends, any tween on the inner panel is stopped and that panel is
        // forced fully visible.
        Holoville.HOTween.HOTween.Kill(m_Panel);
        m_Panel.alpha = 1.0f;
    }

    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;
        Holoville.HOTween.HOTween.Kill(m_RootPanel);
        TCoreTools.BlendingToZero(m_RootPanel, "alpha", 0.5f, Holoville.HOTween.EaseType.Linear, 0, 1, true, FadeOutFinish);
    }
    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        this.gameObject.SetActive(false);
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.LEADERBOARD_REWARD);
    }

    public void ConfirmClick()
    {
        if (TMaskUI.s_IsCanInput == false)
            return;

        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.LEADERBOARD_REWARD);
    }
	
	/// <summary>
	/// Hide and Show only toggle the object, with no fade, input change or mask update.
	/// </summary>
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
    public void Show()
    {
        this.gameObject.SetActive(true);
    }
}
