/*
 * Turns taps on a record button into TRecordSystem calls chosen by e_Type. A hold of more than
 * half a second instead opens a stop prompt that first pauses the recording. Update times the hold
 * that OnPress sets up and calls StopCheck, which acts only while recording and while
 * TRecordSystem.m_IsCanClick is set.
 */
using UnityEngine;

public class TRecordButton : MonoBehaviour
{
    public enum STATUS_TYPE
    {
        NONE = 0,
        STOP = 1,
        RECORD = 2,
        PAUSE = 3,
        SHARING = 4,
        REVIEW = 5,
        MAX = 6
    }

    public STATUS_TYPE      e_Type = STATUS_TYPE.NONE;
    protected bool          m_IsPress = false;
    protected float          m_Time = 0.0f;

    private void Start()
    {
        m_Time = 0.0f;
    }

	private void OnClick()
	{
        // Every click plays the same sound, even for NONE and MAX, which call nothing.
        if (e_Type == STATUS_TYPE.RECORD)
            TRecordSystem.Instance.StartRecord();
        else if (e_Type == STATUS_TYPE.PAUSE)
            TRecordSystem.Instance.PauseAndResumeRecording();
        else if (e_Type == STATUS_TYPE.SHARING)        
            TRecordSystem.Instance.ShowSharingModal();        
        else if (e_Type == STATUS_TYPE.REVIEW)        
            TRecordSystem.Instance.PlayLastRecording();        
        else if (e_Type == STATUS_TYPE.STOP)        
            TRecordSystem.Instance.StopRecording();
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
    }

    /// <summary>
    /// A hold longer than half a second opens the stop prompt. m_IsPress is only reset on release, so
    /// StopCheck keeps running each frame of a long hold; m_IsCanClick keeps it to one prompt.
    /// </summary>
    private void Update()
    {
        if (m_IsPress)
        {
            m_Time += Time.deltaTime;
            if (m_Time > 0.5f)
            {
                StopCheck();
            }
        }
    }

    /// <summary>
    /// True starts a hold and false ends it; both restart the timer at zero.
    /// </summary>
    private void OnPress(bool iIsPress)
    {
        if (iIsPress)
        {
            m_IsPress = true;
            m_Time = 0.0f;
        }
        else
        {
            m_IsPress = false;
            m_Time = 0.0f;
        }
    }

    public void StopCheck()
    {
        // m_IsCanClick starts false in TRecordSystem and is set true only by its FadeOut and
        // CencelShareAndReviwe, so the prompt stays blocked until one of them runs.
        if (!TRecordSystem.Instance.m_IsRecording)
            return;

        if (!TRecordSystem.Instance.m_IsCanClick)
            return;

        TRecordSystem.Instance.m_IsCanClick = false;

        m_Time = 0.0f;
        // Guarded because PauseAndResumeRecording toggles, and calling it while already paused
        // would resume.
        if (!TRecordSystem.Instance.m_IsPaused)
            TRecordSystem.Instance.PauseAndResumeRecording();        
        TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("RECORD"), TLocalizationSystem.Instance.GetText("RECORD_STOP"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.RECORD_STOP, TLocalizationSystem.Instance.GetText("RECORD_RSUME"), TWarningUIButton.BUTTON_TYPE.RECORD_RESUME);        
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
    }
}
