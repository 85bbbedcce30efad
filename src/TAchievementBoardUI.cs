/*
 * Shows a queue of reached-achievement notices one at a time. FadeIn turns the pending hidden and
 * regular achievement IDs into localized names, clears those source lists, and starts the first
 * notice. Each notice runs through a cycle: Ready sets the text and board width and advances
 * m_Index. Play fades and scales the board in, then calls Wait. Update counts m_DestroyTime
 * seconds and, in PLAY, calls Stop, which fades out and calls Wait again. After that second wait,
 * in STOP, Update either readies the next name or calls FadeOut, whose finish deletes the
 * ACHIEVEMENT_BOARD mask.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TAchievementBoardUI : MonoBehaviour 
{
    /// <summary>
    /// Phase of the notice cycle; Update only acts on PLAY and STOP.
    /// </summary>
    public enum STATUS_TYPE
    { 
        NONE = 0,
        READY,
        PLAY,
        STOP,
        MAX
    }

    /// <summary>
    /// Padding added to the label width; a label 200 wide gives a board 260 wide.
    /// </summary>
    protected const int BOARD_WIDTH = 60;

    protected static TAchievementBoardUI s_Instance;
    public static TAchievementBoardUI Instance
    {
        get
        {
            return s_Instance;
        }
    }

    //成就訊息版
    public UIPanel m_Panel;
    public UISprite m_Board;
    public UILabel m_AchName;
    public STATUS_TYPE e_Type;
    protected int m_Index;
    protected bool m_IsTiming;
    protected float m_Time;
    protected List<string> m_AchNameList = new List<string>();
    /// <summary>
    /// Seconds held in each phase, used both while a notice is shown and after it is hidden.
    /// </summary>
    protected float m_DestroyTime = 2.0f;
    /// <summary>
    /// The panel is moved back here on every FadeIn.
    /// </summary>
    protected Vector3 m_StartPos = new Vector3(-325, -300, 0);
    //成就訊息版

    private void Awake()
    {
        // The first instance becomes the singleton. A later one removes only its own component,
        // not its GameObject.
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    private void OnDstroy()
    {
        s_Instance = null;

        if (m_AchNameList != null)
        {
            m_AchNameList.Clear();
            m_AchNameList = null;
        }
    }

    public void FadeIn()
    {
        e_Type = STATUS_TYPE.READY;

        m_Panel.transform.localPosition = m_StartPos;
        m_Panel.alpha = 0;
        m_Index = 0;

        //把隱藏成就加入通知訊息文字中
        if (TPlayer.Instance.AchievementManager.m_HideAchievementData.m_ReachHideAchievementIDList.Count != 0)
        {
            // Each ID is used as a localization key; names that come back null or empty are
            // skipped, so the list can be shorter than the ID count.
            for (int i = 0; i < TPlayer.Instance.AchievementManager.m_HideAchievementData.m_ReachHideAchievementIDList.Count; i++)
            {
                string _Name = TLocalizationSystem.Instance.GetText(TPlayer.Instance.AchievementManager.m_HideAchievementData.m_ReachHideAchievementIDList[i]);

                if (!string.IsNullOrEmpty(_Name))
                {
                    m_AchNameList.Add(_Name);
                }
            }

            // Cleared so these achievements are not announced again on the next FadeIn.
            TPlayer.Instance.AchievementManager.m_HideAchievementData.m_ReachHideAchievementIDList.Clear();
        }
                                                      
        //把一般成就加入通知訊息文字中
        if (TPlayer.Instance.AchievementManager.m_ReachAchievementIDList.Count != 0)
        {
            for (int i = 0; i < TPlayer.Instance.AchievementManager.m_ReachAchievementIDList.Count; i++)
            {
                string _Name = TLocalizationSystem.Instance.GetText(TPlayer.Instance.AchievementManager.m_ReachAchievementIDList[i]);

                if (!string.IsNullOrEmpty(_Name))
                {
                    m_AchNameList.Add(_Name);
                }
            }

            TPlayer.Instance.AchievementManager.m_ReachAchievementIDList.Clear();
        }

        // With nothing to show, the animation is skipped and the mask is deleted at once.
        if (m_AchNameList == null || m_AchNameList.Count == 0)
        {
            FadeOutFinish();
            return;
        }

        Ready(m_AchNameList[m_Index]);
    }

    /// <summary>
    /// Used as the tween completion callback; it restarts the timer from zero.
    /// </summary>
    protected void Wait()
    {
        m_Time = 0;
        m_IsTiming = true;
    }

    private void Update()
    {
        if(m_IsTiming == true)
        {
            m_Time += Time.deltaTime;

            //等待畫面修改為元件時間到後
            if (m_Time > m_DestroyTime)
            {
                //如果是從畫面收合時間到後要觸發此函式
                if (e_Type == STATUS_TYPE.STOP)
                {
                    m_IsTiming = false;

                    //此時index到了最後則淡出，否則將名字傳進去重新產生畫面
                    if (m_Index > m_AchNameList.Count - 1)
                    {
                        m_Index = 0;
                        FadeOut();
                    }
                    else
                    {
                        Ready(m_AchNameList[m_Index]);
                    }
                }
                else if (e_Type == STATUS_TYPE.PLAY)
                {
                    m_IsTiming = false;
                    Stop();
                }
            }
        }
    }

    protected void Ready(string iAchName)
    {
        e_Type = STATUS_TYPE.READY;

        m_AchName.text = iAchName;
        m_Board.width = (int)(m_AchName.width + BOARD_WIDTH);

        // Advanced before Play, so by the time Update checks, it already points at the next name.
        m_Index++;
        Play();
    }

    public void Stop()
    {
        e_Type = STATUS_TYPE.STOP;

        //淡出畫面
        HOTween.Kill(m_Panel);
        // Wait on completion starts the second hold, now in the STOP state.
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.25f, EaseType.Linear, 0, 1, true, Wait);

        //畫面縮小
        HOTween.Kill(m_Board);
        TCoreTools.LocalScaleTo(m_Board.transform, Vector3.zero, 0.25f, EaseType.Linear);
    }

    //當一次放出兩個以上的成就訊息
    public void Play()
    {
        e_Type = STATUS_TYPE.PLAY;

        // Starting from zero scale and alpha makes every notice animate in from nothing, even
        // after Stop.
        m_Board.transform.localScale = Vector3.zero;

        m_Panel.alpha = 0;

        //訊息板淡入
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.25f, EaseType.Linear, 0, 1, true, Wait);

        //訊息板放大
        TCoreTools.LocalScaleTo(m_Board.transform, Vector3.one, 0.25f, EaseType.EaseInOutBack);
    }

    public void FadeOut()
    {
        //淡出畫面
        HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.25f, EaseType.Linear, 0, 1, true, FadeOutFinish);

        //畫面縮小
        HOTween.Kill(m_Board);
        TCoreTools.LocalScaleTo(m_Board.transform, Vector3.zero, 0.25f, EaseType.Linear);
    }

    public void FadeOutFinish()
    {
        // Only removes the mask entry; this method does not deactivate anything itself.
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.ACHIEVEMENT_BOARD);
    }
}
