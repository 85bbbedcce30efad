/*
 * Runs the marquee data cycle and hands finished strings to the display through two static
 * callbacks. Update steps a small state machine: on REQUEST_DATA it clears the staging data, keeps
 * the server-supplied entries that are in date, collects activities due soon and sends a marquee
 * request. It then waits for the network receive flag, and PrepareMarquee converts the staged
 * records plus five random tips into a TMarqueeStringData for m_OnNomalMarqueeData. Separately,
 * GetMarqueeData either stages records for that cycle or pushes strings straight to
 * m_OnInsertString as interrupting inserts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TMarqueeManage : MonoBehaviour {

    /// <summary>
    /// Only the first instance to run Awake is kept; later ones remove their own component.
    /// </summary>
    protected static TMarqueeManage s_Instance = null;
    public static TMarqueeManage Instance { get { return s_Instance; } }

    public enum STATUS_TYPE
    {
        NONE,

        REQUEST_DATA,
        /// <summary>
        /// GET_DATA holds until the network handler sets TSSend_Marquee.s_IsReceive; PrepareMarquee
        /// moves the machine from SYNCHRONIZE to PLAY.
        /// </summary>
        GET_DATA,
        DATA_OK,
        SYNCHRONIZE,
        PLAY,

        MAX,
    }

    public STATUS_TYPE e_Type;

    /// <summary>
    /// Passed to subscribers as an int by SetInsertData, and cast back by the receiver.
    /// </summary>
    public enum INSERT_TYPE
    {
        NONE,

        GACHA,
        STAGE,
        BO_DATA,
        ACTIVITY_DATA,
        MSG,

        MAX,
    }

    #region checkActivityTimer
    protected System.Timers.Timer m_CheckActivityTimer;

    [SerializeField]
    protected long m_NextTime;

    /// <summary>
    /// Upper bound for the activity search; UpcomingActivities filters with the current value and
    /// then moves it on to the next check time.
    /// </summary>
    protected long m_NextInsertTime;

    protected long m_PlayActivityMarqueeTime; // 活動時間馬跑燈 從開始時間向後推10分鐘作為顯示時間

    protected System.TimeSpan m_5Minute = new System.TimeSpan(0, 5, 0); // 作獲得的時間充裕時間, 伺服器延遲時間，避免過時

    protected List<TMarqueeActivity> m_ThisHourActivity;

    #endregion

    protected TMarqueeData m_PrepareMarqueeData;
    protected TMarqueeStringData m_AlreadyMarqueeData;

    protected string m_PrepareInsert;

    /// <summary>
    /// Receives insert strings and the INSERT_TYPE value as an int.
    /// </summary>
    public static System.Action<List<string>, int> m_OnInsertString; // insert用的
    /// <summary>
    /// Receives the whole prepared rotation from PrepareMarquee, as the same object each time.
    /// </summary>
    public static System.Action<TMarqueeStringData> m_OnNomalMarqueeData; // 一般用的

    protected bool m_IsCheckActivity;//檢查是否活動時間已啟動

    public static bool s_IsInserPlay;


    public class TMarqueeStringData {
        public List<string> m_GachaList;
        public List<string> m_StageList;
        public List<string> m_BOList;
        public List<string> m_TipsList;
        public List<string> m_MsgList;

        public TMarqueeStringData() {
            m_GachaList = new List<string>();
            m_StageList = new List<string>();
            m_BOList = new List<string>();
            m_TipsList = new List<string>();
            m_MsgList = new List<string>();
        }

        ~TMarqueeStringData() {
            Clear();
            m_GachaList = null;
            m_StageList = null;
            m_BOList = null;
            m_TipsList = null;
            m_MsgList = null;
        }

        public void Clear() {
            m_GachaList.Clear();
            m_StageList.Clear();
            m_BOList.Clear();
            m_TipsList.Clear();
            m_MsgList.Clear();
        }
    }


    void OnDestroy() {
        
        if(m_ThisHourActivity != null) {
            m_ThisHourActivity.Clear();
            m_ThisHourActivity = null;
        }
        if(m_PrepareMarqueeData != null) {
            m_PrepareMarqueeData.Clear();
            m_PrepareMarqueeData = null;
        }

        StopAllCoroutines();
    }

    void Awake() {
        if(s_Instance == null) {
            s_Instance = this;
        } else {
            Destroy(this);
        }
    }

	// Use this for initialization
	void Start () {
        m_PrepareMarqueeData = new TMarqueeData();
        m_AlreadyMarqueeData = new TMarqueeStringData();
        m_ThisHourActivity = new List<TMarqueeActivity>();

        // Uses += so any serialized value of m_NextTime is added to the next hour plus five
        // minutes.
        m_NextTime += TTools.GetNextHour() + m_5Minute.Ticks;
        m_NextInsertTime = TTools.NextCheckTime(0, 60, 0);

        e_Type = STATUS_TYPE.NONE;

        
        Initial();
        StartCoroutine(UpdateData());
    }

    public void Initial() {
        e_Type = STATUS_TYPE.REQUEST_DATA;
    }

    /// <summary>
    /// StartCoroutine runs this body up to its yield at once, inside Start, and it ends there, so
    /// the check happens once per launch. A data request is raised only if the clock has already
    /// passed m_NextTime; otherwise the one-shot activity check is armed.
    /// </summary>
    protected IEnumerator UpdateData() { // App啟動第一次更新資料
        long _NowTime = TTools.GetNowTimeTick();
        if(_NowTime > m_NextTime) {
            TDebug.Warning("Update Marquee");
            m_NextTime = TTools.GetNextHour() + m_5Minute.Ticks;
            e_Type = STATUS_TYPE.REQUEST_DATA;
        } else {
            m_IsCheckActivity = true;
        }
        yield return null;
    }
	
	// Update is called once per frame
	void Update () {
        // Each branch advances one state per frame. This means a request, the reply wait and the
        // preparation never happen in the same frame.
        if(e_Type == STATUS_TYPE.REQUEST_DATA) {
            e_Type = STATUS_TYPE.GET_DATA;
            m_PrepareMarqueeData.Clear();
            SetBOMarquee();
        } else if(e_Type == STATUS_TYPE.GET_DATA) {
            // The flag is reset here so that the next cycle waits for a fresh reply.
            if(Fenvelin.Network.T2048.TSSend_Marquee.s_IsReceive) {
                Fenvelin.Network.T2048.TSSend_Marquee.s_IsReceive = false;
                e_Type = STATUS_TYPE.DATA_OK;
            }
        } else if(e_Type == STATUS_TYPE.DATA_OK) {
            e_Type = STATUS_TYPE.SYNCHRONIZE;
            PrepareMarquee();
        }

        //check activity
        if(e_Type == STATUS_TYPE.PLAY && m_IsCheckActivity) {
            // Cleared first so that the activity insert is pushed only once per arming.
            m_IsCheckActivity = false;
            GetBOInsertData();
        }
	}

    protected void GetBOInsertData() {
        // Works from the list built in UpcomingActivities; nothing happens when no activity was
        // found.
        if(m_ThisHourActivity.Count == 0) {
            return;
        }

        long _NowTime = TTools.GetNowTimeTick();
        List<TMarqueeActivity> _PlayList = new List<TMarqueeActivity>();

        for(int i = 0; i < m_ThisHourActivity.Count; i++) {
            // The comparisons are strict, so an activity plays only while now lies strictly inside
            // its ten-minute window before the start.
            if(_NowTime < m_ThisHourActivity[i].m_EndTimes && _NowTime > m_ThisHourActivity[i].m_StartTime) {
                _PlayList.Add(m_ThisHourActivity[i]);
            }
        }

        if(_PlayList.Count != 0) {
            // Activity strings always go out as inserts, whatever the insert flag says.
            GetMarqueeData(_PlayList, INSERT_TYPE.ACTIVITY_DATA, true);
        }
    }

    protected void SetBOMarquee() {
        List<TMarqueeDataInfo> _BaseData = TBOManager.Instance.GetMarqueeData();

        if(_BaseData != null && m_PrepareMarqueeData.m_MarqueeBOList != null) {
            m_PrepareMarqueeData.m_MarqueeBOList.Clear();
            for(int i = 0; i < _BaseData.Count; i++) {
                // An entry with to_date 0 is treated as open-ended and always kept; other entries
                // must pass the from/to date check in the system time zone.
                if(_BaseData[i].to_date == 0 || TTools.IsTimeOK(_BaseData[i].from_date, _BaseData[i].to_date, TSystem.Instance.m_TimeZone)) {
                    TMarqueeBO _MarqueeBO = new TMarqueeBO();
                    _MarqueeBO.m_Conten = _BaseData[i].content;
                    m_PrepareMarqueeData.m_MarqueeBOList.Add(_MarqueeBO);
                }
            }
        }

        // Must come last, because it sends the marquee request whose reply moves GET_DATA on.
        UpcomingActivities();
    }

    /// <summary>
    /// Rebuilds m_ThisHourActivity from the activity data. Entries with to_date 0 are skipped. Each
    /// remaining activity gets a window from ten minutes before its start up to the start itself,
    /// and it is kept only if that window opens between now and m_NextInsertTime.
    /// </summary>
    public void UpcomingActivities() { // 取得活動以及檢查時間
        List<TActivityInfo> _BaseData = TBOManager.Instance.GetActivity();
        m_ThisHourActivity.Clear();
        long _NowTime = TTools.GetNowTimeTick();

        if(_BaseData != null) {
            for(int i = 0; i < _BaseData.Count; i++) {
                if(_BaseData[i].to_date == 0) {
                    continue;
                }
                System.DateTime _StartTime = TCoreTools.PHPTimeToCSharpTime(_BaseData[i].from_date, TSystem.Instance.m_TimeZone);
                // The window opens 10 minutes before the start.
                long _StartTimeTick = _StartTime.Ticks - new System.TimeSpan(0, 10, 0).Ticks;

                // Example: an activity starting at 14:00 opens at 13:50. It is kept only if 13:50
                // is not earlier than now and not later than the stored bound.
                if(_StartTimeTick <= m_NextInsertTime && _StartTimeTick >= _NowTime) {
                    TMarqueeActivity _temp = new TMarqueeActivity();
                    _temp.m_StartTime = _StartTimeTick;
                    _temp.m_EndTimes = _StartTime.Ticks;
                    _temp.m_ID = _BaseData[i].title;

                    m_ThisHourActivity.Add(_temp);
                }
            }
        }
        m_NextInsertTime = TTools.NextCheckTime(0, 60, 0); // 下整點
        // Reset before sending, so a flag left over from an earlier reply cannot end the GET_DATA
        // wait early.
        Fenvelin.Network.T2048.TSSend_Marquee.s_IsReceive = false;
        TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_Marquee());
    }

    protected void PrepareMarquee() {
        // Takes the monitor of the shared output object while it is emptied and refilled.
        lock(m_AlreadyMarqueeData) {
            m_AlreadyMarqueeData.Clear();

            for(int i = 0; i < m_PrepareMarqueeData.m_MarqueeGachaList.Count; i++) {
                m_AlreadyMarqueeData.m_GachaList.Add(m_PrepareMarqueeData.m_MarqueeGachaList[i].GetString());
            }

            for(int i = 0; i < m_PrepareMarqueeData.m_MarqueeStageList.Count; i++) {
                m_AlreadyMarqueeData.m_StageList.Add(m_PrepareMarqueeData.m_MarqueeStageList[i].GetString());
            }

            // Replaces the tips list with a new one instead of adding to it, so each cycle shows a
            // fresh set of five tips.
            m_AlreadyMarqueeData.m_TipsList = GetTipsData();

            for(int i = 0; i < m_PrepareMarqueeData.m_MarqueeBOList.Count; i++) {
                m_AlreadyMarqueeData.m_BOList.Add(m_PrepareMarqueeData.m_MarqueeBOList[i].m_Conten);
            }

            // PLAY is set here, which also lets Update run an armed activity check on a later
            // frame.
            e_Type = STATUS_TYPE.PLAY;

            for(int i = 0; i < m_PrepareMarqueeData.m_MsgList.Count; i++) {
                m_AlreadyMarqueeData.m_MsgList.Add(m_PrepareMarqueeData.m_MsgList[i]);
            }

            if(m_OnNomalMarqueeData != null) {
                // Hands over the same object every cycle. TMarqueeUI copies the strings into its
                // own list, so the next Clear here does not empty what it shows.
                m_OnNomalMarqueeData(m_AlreadyMarqueeData);
            }
        }
    }

    /// <summary>
    /// iData must be a List of the record type that matches ie_Type, or the explicit cast throws; a
    /// null list does nothing. With iIsInsert, strings are built and pushed to subscribers at once.
    /// Without it, the records join the staging data that PrepareMarquee converts. A REQUEST_DATA
    /// step clears that staging first, so records added before it are lost.
    /// </summary>
    public void GetMarqueeData(object iData, INSERT_TYPE ie_Type, bool iIsInsert) {
        
        if(ie_Type == INSERT_TYPE.GACHA) {
            List<TMarqueeGacha> _DataList = (List<TMarqueeGacha>)iData;
            List<string> _DataStringList = new List<string>();

            if(_DataList != null && _DataList.Count != 0) {
                for(int i = 0; i < _DataList.Count; i++) {
                    if(iIsInsert) {
                        _DataStringList.Add(_DataList[i].GetString());
                    } else {
                        m_PrepareMarqueeData.m_MarqueeGachaList.Add(_DataList[i]);
                    }
                }
                if(_DataStringList.Count != 0) {
                    SetInsertData(_DataStringList, (int)ie_Type);
                }
            }
        }
        else if(ie_Type == INSERT_TYPE.STAGE) {
            List<TMarqueeStage> _DataList = (List<TMarqueeStage>)iData;
            List<string> _DataStringList = new List<string>();

            if(_DataList != null && _DataList.Count != 0) {
                for(int i = 0; i < _DataList.Count; i++) {
                    if(iIsInsert) {
                        _DataStringList.Add(_DataList[i].GetString());
                    } else {
                        m_PrepareMarqueeData.m_MarqueeStageList.Add(_DataList[i]);
                    }
                }
                if(_DataStringList.Count != 0) {
                    SetInsertData(_DataStringList, (int)ie_Type);
                }
            }
        }
        else if(ie_Type == INSERT_TYPE.ACTIVITY_DATA) {
            List<TMarqueeActivity> _DataList = (List<TMarqueeActivity>)iData;
            List<string> _DataStringList = new List<string>();

            if(_DataList != null && _DataList.Count != 0) {
                for(int i = 0; i < _DataList.Count; i++) {
                    _DataStringList.Add(_DataList[i].GetString());
                }
                SetInsertData(_DataStringList, (int)ie_Type);
            }
        }
        else if(ie_Type == INSERT_TYPE.BO_DATA) {
            List<TMarqueeBO> BOList = (List<TMarqueeBO>)iData;
            List<string> _DataStringList = new List<string>();

            if(BOList != null && BOList.Count != 0) {
                for(int i = 0; i < BOList.Count; i++) {
                    if(iIsInsert) {
                        _DataStringList.Add(BOList[i].GetString());
                    } else {
                        m_PrepareMarqueeData.m_MarqueeBOList.Add(BOList[i]); // BO資料
                    }
                }
                if(_DataStringList.Count != 0) {
                    SetInsertData(_DataStringList, (int)ie_Type);
                }
            }
        }
        else if(ie_Type == INSERT_TYPE.MSG) {
            List<string> BOList = (List<string>)iData;

            if(BOList != null && BOList.Count != 0) {
                if(iIsInsert) {
                    // For messages in insert mode, the caller's own list is passed through
                    // uncopied.
                    SetInsertData(BOList, (int)ie_Type);
                } else {
                    for(int i = 0; i < BOList.Count; i++) {
                        m_PrepareMarqueeData.m_MsgList.Add(BOList[i]);
                    }
                }
            }
        }
    }

    protected void SetInsertData(List<string> iStringList, int ieType) {
        if(iStringList == null || iStringList.Count == 0) {
            return;
        }
        // With no subscriber, the strings are dropped.
        if(m_OnInsertString == null) {
            return;
        }
        m_OnInsertString(iStringList, ieType);
    }

    /// <summary>
    /// Picks five distinct numbers in 1..57, since the upper bound of Random.Range for ints is
    /// excluded. Each becomes a zero-padded key, for example 7 gives TIP007 and 23 gives TIP023.
    /// The localized texts come back in the random order they were drawn.
    /// </summary>
    public List<string> GetTipsData() {
        string _Key = string.Empty;
        List<int> _NumList = new List<int>();
        List<string> _TipsList = new List<string>();
        int _Num = 0;

        for(int se = 0; se < 5; se++) {
            do {
                _Num = Random.Range(1, 58);
            } while(_NumList.Contains(_Num));
            _NumList.Add(_Num);
        }

        for(int i = 0; i < _NumList.Count; i++) {
            if(_NumList[i] < 10) {
                _Key = "TIP00" + _NumList[i].ToString();
            } else {
                _Key = "TIP0" + _NumList[i].ToString();
            }
            string _String = TLocalizationSystem.Instance.GetText(_Key);
            _TipsList.Add(_String);
        }

        return _TipsList;
    }


}
