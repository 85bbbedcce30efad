using UnityEngine;

/// <summary>
/// Time counter
/// </summary>
public class TTimeCount : MonoBehaviour
{
    /// <summary>
    /// Count down check time
    /// </summary>
    private const float COUNT_DOWN_CHECK_TIME = 1.0f;
   
    /// <summary>
    /// Time label
    /// </summary>
    public UILabel m_Time;

    /// <summary>
    /// End date
    /// </summary>
    protected System.DateTime m_DateTo;

    /// <summary>
    /// End time tick
    /// </summary>
    protected long m_TimeLong;

    /// <summary>
    /// Is starting count down
    /// </summary>
    protected bool m_IsStartCount;

    /// <summary>
    /// Count down check time
    /// </summary>
    protected float m_CountTime;

    /// <summary>
    /// Time label's title
    /// </summary>
    protected string m_Title;

    private void Awake()
    {
        m_Time.cachedGameObject.SetActive(false);
        m_IsStartCount = false;
        m_CountTime = 0.0f;
    }

    // Use this for initialization
	void Start ()
    {
	}

    private void OnDisable()
    {
        m_Time.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// Initial with iTime
    /// </summary>
    public void Initial(long iTime, string iTitle)
    {
        // Calling this again resets any countdown already running before it starts the new one.
        m_Time.gameObject.SetActive(false);
        m_IsStartCount = false;
        m_TimeLong = iTime;

        // No more count down
        if (m_TimeLong == 0)
        {
            return;
        }

        string tTime = string.Empty;
        // iTime is a PHP-style timestamp that is converted using the system time zone.
        m_DateTo = TCoreTools.PHPTimeToCSharpTime(m_TimeLong, TSystem.Instance.m_TimeZone);
        tTime = TTools.CountDown(m_DateTo);
        m_Title = iTitle;
        m_Time.text = m_Title + "\n" + TLocalizationSystem.Instance.GetText("COUNTDOWN") + " " + tTime;

        m_Time.gameObject.SetActive(true);
        m_Time.alpha = 0.0f;
        // Counting starts only after the 0.5 second blend finishes.
        TCoreTools.BlendingToOne(m_Time, "alpha", 0.5f, Holoville.HOTween.EaseType.Linear, 0.0f, 1, true, InitailFinish);
    }

    private void InitailFinish()
    {
        m_IsStartCount = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_IsStartCount == false)
            return;

        m_CountTime += Time.deltaTime;
        // The label refreshes about once a second rather than on every frame.
        if (m_CountTime <= COUNT_DOWN_CHECK_TIME)
            return;

        m_CountTime = 0.0f;

        // No time to count
        if (m_TimeLong == 0)
        {
            // This check never passes in the shown code, since Initial returns before counting
            // starts when the time is zero.
            m_Time.text = TLocalizationSystem.Instance.GetText("RANK_NOT_YET_STARTED");
            return;
        }

        long tClientTime = TTools.GetNowTimeTick();

        // Had count timeout
        if ( tClientTime > m_DateTo.Ticks )
        {
            // When the deadline passes, the label is hidden and the countdown stops for good until
            // Initial is called again.
            m_Time.cachedGameObject.SetActive(false);
            m_IsStartCount = false;
            return;
        }

        m_Time.text = m_Title + "\n" + TLocalizationSystem.Instance.GetText("COUNTDOWN") + " ";
        m_Time.text += TTools.CountDown(m_DateTo);
	}

    /// <summary>
    /// Stop count down time
    /// </summary>
    public void Stop()
    {
        m_IsStartCount = false;
        m_Time.gameObject.SetActive(false);
    }
}
