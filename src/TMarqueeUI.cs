/*
 * Shows the marquee strip, feeding strings one at a time to three TMarqueeSource rows in turn. It
 * receives the prepared rotation and ad-hoc insert strings from TMarqueeManage through its static
 * callbacks. Update reacts to GET_DATA by closing the strip and to STOP by reinitializing and
 * playing. Each row that finishes calls Play again, which serves pending inserts before the normal
 * rotation. After a full pass the strip closes, and a 30-second timer restarts it from the first
 * string.
 */
using UnityEngine;
using System.Collections.Generic;

public class TMarqueeUI : MonoBehaviour {

    protected static TMarqueeUI s_Instance;

    public static TMarqueeUI Instance { get { return s_Instance; } }

    public enum STATUS_TYPE
    {
        NOMAL,
        INSERT,
        MAX,
    }

    public enum MARQUEE_TYPE
    {
        NONE,

        STOP,
        GET_DATA,
        INITIAL,
        PLAY,

        MAX,
    }

    public UIWidget m_BG;

    public STATUS_TYPE e_Type;

    public TMarqueeManage.INSERT_TYPE e_InsertType;

    protected MARQUEE_TYPE e_MarqueeType;

    protected bool m_IsClose;

    public TMarqueeSource[] m_PlayAry;

    protected List<string> m_NomalDataList = new List<string>();
    protected List<string> m_InsertDataList = new List<string>();

    protected int m_NomalIndex;
    protected int m_InsertIndex;

    /// <summary>
    /// Keeps StopMarquee from running more than once per request; GetData and Insert release it,
    /// and CloseMarquee sets it.
    /// </summary>
    protected bool m_Lock;

    protected float m_Time;
    protected bool m_IsStop;
    protected float m_StopTime = 30f;

    void Awake() {
        if(s_Instance == null) {
            s_Instance = this;
            TMarqueeManage.m_OnInsertString += Insert;
            TMarqueeManage.m_OnNomalMarqueeData += GetData;
            e_InsertType = TMarqueeManage.INSERT_TYPE.NONE;
            m_BG.alpha = 0f;
            m_IsClose = true;
            m_IsStop = false;
            m_Time = 0f;
        } else {
            Destroy(this);
        }
    }

    void Update() {
        if(e_MarqueeType == MARQUEE_TYPE.STOP) {
            // GET_DATA closes the strip and switches to STOP, so playback restarts on the next
            // frame.
            Initial(Play);
        } else if(e_MarqueeType == MARQUEE_TYPE.GET_DATA) {
            StopMarquee();
        }

        // Counts the pause armed by Wait; after m_StopTime seconds, ReStart replays the rotation
        // from index 0.
        if(m_IsStop) {
            m_Time += Time.deltaTime;
            if(m_Time > m_StopTime) {
                m_IsStop = false;
                ReStart();
            }
        }
    }

    protected void ReStart() {
        m_Time = 0f;
        m_NomalIndex = 0;
        e_MarqueeType = MARQUEE_TYPE.STOP;
    }

    protected void Wait() {
        m_IsStop = true;
        m_Time = 0f;
    }

    /// <summary>
    /// Copies the strings in this order: server-supplied text, draws, stages, tips, then messages.
    /// It returns to normal mode and releases the lock so the next Update can stop and restart the
    /// strip.
    /// </summary>
    public void GetData(TMarqueeManage.TMarqueeStringData iStrinData) {
        e_MarqueeType = MARQUEE_TYPE.GET_DATA;
        m_NomalDataList.Clear();
        for(int i = 0; i < iStrinData.m_BOList.Count; i++) {
            m_NomalDataList.Add(iStrinData.m_BOList[i]);
        }

        for(int i = 0; i < iStrinData.m_GachaList.Count; i++) {
            m_NomalDataList.Add(iStrinData.m_GachaList[i]);
        }

        for(int i = 0; i < iStrinData.m_StageList.Count; i++) {
            m_NomalDataList.Add(iStrinData.m_StageList[i]);
        }

        for(int i = 0; i < iStrinData.m_TipsList.Count; i++) {
            m_NomalDataList.Add(iStrinData.m_TipsList[i]);
        }

        for(int i = 0; i < iStrinData.m_MsgList.Count; i++) {
            m_NomalDataList.Add(iStrinData.m_MsgList[i]);
        }
        e_Type = STATUS_TYPE.NOMAL;
        m_Lock = false;
    }

    public void Play() { // 執行
        e_MarqueeType = MARQUEE_TYPE.PLAY;

        if(e_Type == STATUS_TYPE.INSERT) {
            if(m_InsertDataList.Count != 0) {
                if(m_InsertIndex < m_InsertDataList.Count) {
                    // A draw insert closes the strip and leaves its strings queued; PlayInsertText
                    // clears the type so they can play.
                    if(e_InsertType == TMarqueeManage.INSERT_TYPE.GACHA) { // 轉蛋插撥中斷
                        CloseMarquee();
                        return;
                    } else {
                        SetData(m_InsertDataList[m_InsertIndex]);
                        m_InsertIndex++;
                    }
                } else {
                    m_InsertIndex = 0;
                    m_InsertDataList.Clear();
                    // Resumes the normal rotation at once only if it was mid-pass; when it had not
                    // started or had finished, the strip waits the full pause instead.
                    if(m_NomalDataList.Count != 0 && m_NomalIndex < m_NomalDataList.Count && m_NomalIndex != 0) {
                        e_Type = STATUS_TYPE.NOMAL;
                        Play();
                    } else {
                        e_Type = STATUS_TYPE.NOMAL;
                        Wait();
                        CloseMarquee();
                    }
                }
            } else {
                CloseMarquee();
            }
        } else if(e_Type == STATUS_TYPE.NOMAL) {
            if(m_NomalDataList.Count != 0) {
                if(m_NomalIndex < m_NomalDataList.Count) {
                    SetData(m_NomalDataList[m_NomalIndex]);
                    m_NomalIndex++;
                } else {
                    Wait();
                    m_NomalIndex = 0; // 播完重置
                    CloseMarquee();
                }
            } else {
                CloseMarquee();
            }
        }
    }

    public void CloseMarquee() {
        m_BG.alpha = 0f;
        m_IsClose = true;
        m_Lock = true;
        for(int i = 0; i < m_PlayAry.Length; i++) {
            m_PlayAry[i].Stop();
        }
    }

    /// <summary>
    /// Update calls this every frame while in GET_DATA; the lock makes only the first call act.
    /// </summary>
    public void StopMarquee() {
        if(m_Lock) {
            return;
        }

        m_Lock = true;
        CloseMarquee();
        e_MarqueeType = MARQUEE_TYPE.STOP;
    }

    /// <summary>
    /// Marks row 0 as the first to receive text and the others as waiting. The strip is shown and
    /// iAction runs only when an action is given.
    /// </summary>
    public void Initial(System.Action iAction) { // 初始化
        e_MarqueeType = MARQUEE_TYPE.INITIAL;
        for(int i = 0; i < m_PlayAry.Length; i++) {
            if(i == 0) {
                m_PlayAry[i].Initial(TMarqueeSource.STATUS_TYPE.START);
            } else {
                m_PlayAry[i].Initial(TMarqueeSource.STATUS_TYPE.NEXT);
            }
        }

        if(iAction != null) {
            m_IsClose = false;
            m_BG.alpha = 0.75f;
            iAction();
        }
    }

    /// <summary>
    /// Gives the string to whichever row is marked START and marks the following row (0→1→2→0) as
    /// START. At least three rows are needed, and the string is dropped when no row is marked.
    /// </summary>
    protected void SetData(string iString) { // 套入字串
        if(string.IsNullOrEmpty(iString)) {
            return;
        }

        m_BG.alpha = 0.75f;
        m_IsClose = false;
        if(m_PlayAry[0].e_Type == TMarqueeSource.STATUS_TYPE.START) {
            m_PlayAry[0].SetData(iString);
            m_PlayAry[0].Play();
            m_PlayAry[1].e_Type = TMarqueeSource.STATUS_TYPE.START;
        } else if(m_PlayAry[1].e_Type == TMarqueeSource.STATUS_TYPE.START) {
            m_PlayAry[1].SetData(iString);
            m_PlayAry[1].Play();
            m_PlayAry[2].e_Type = TMarqueeSource.STATUS_TYPE.START;
        } else if(m_PlayAry[2].e_Type == TMarqueeSource.STATUS_TYPE.START) {
            m_PlayAry[2].SetData(iString);
            m_PlayAry[2].Play();
            m_PlayAry[0].e_Type = TMarqueeSource.STATUS_TYPE.START;
        }
    }

    /// <summary>
    /// The mode is set to GET_DATA even for an empty list. The strings are always queued.
    /// </summary>
    public void Insert(List<string> iStringList, int ieType) { // 插入
        e_MarqueeType = MARQUEE_TYPE.GET_DATA;
        if(iStringList == null || iStringList.Count == 0) {
            return;
        }

        for(int i = 0; i < iStringList.Count; i++) {
            m_InsertDataList.Add(iStringList[i]);
        }

        // While a TGachaEffect2 instance exists, the strings stay queued without switching to
        // insert mode; PlayInsertText can start them later.
        if(TGachaEffect2.Instance != null) {
            return;
        }

        m_Lock = false;

        e_InsertType = (TMarqueeManage.INSERT_TYPE)ieType;
        e_Type = STATUS_TYPE.INSERT;
    }

    /// <summary>
    /// Plays queued inserts with no insert type set, so the draw interruption does not apply. It
    /// starts the strip only if it is closed.
    /// </summary>
    public void PlayInsertText() {
        if(m_InsertDataList.Count == 0) {
            return;
        }
        e_Type = STATUS_TYPE.INSERT;
        e_InsertType = TMarqueeManage.INSERT_TYPE.NONE;
        if(m_IsClose) {
            Initial(Play);
        }
    }
}
