/*
 * Wraps Everyplay video recording behind a single scene instance. Buttons call StartRecord,
 * PauseAndResumeRecording, StopRecording, PlayLastRecording and ShowSharingModal, while Everyplay
 * events update m_IsRecording and m_IsRecordingFinished, which gate those calls. FadeIn starts a
 * recording, stopping it shows m_RecordFinishUI, and CencelShareAndReviwe hides that panel again.
 * Upload events are only logged.
 */
using UnityEngine;
using System.Collections;

public class TRecordSystem : MonoBehaviour
{
    protected static TRecordSystem  s_Instance = null;
    public bool m_IsRecording = false;
    public bool m_IsPaused = false;
    private bool m_IsRecordingFinished = false;
    public GameObject m_RecordFinishUI = null;
    public UISprite m_PauseAndResume = null;
    public bool m_IsCanClick = false;

    public static TRecordSystem Instance { get { return s_Instance; } }

    /// <summary>
    /// The first instance becomes Instance; any later one destroys its own game object.
    /// </summary>
    private void Awake()
    {
        if (s_Instance == null)
            s_Instance = this;
        else
            Destroy(gameObject);
    }

    private void Start()
    {
        // Subscribe to Everyplay events
		Everyplay.UploadDidStart += UploadDidStart;
		Everyplay.UploadDidProgress += UploadDidProgress;
		Everyplay.UploadDidComplete += UploadDidComplete;
        Everyplay.RecordingStarted += RecordingStarted;
        Everyplay.RecordingStopped += RecordingStopped;
    }

    private void OnDestroy()
    {
        // Unsubscribe from Everyplay events
		Everyplay.UploadDidStart -= UploadDidStart;
		Everyplay.UploadDidProgress -= UploadDidProgress;
		Everyplay.UploadDidComplete -= UploadDidComplete;
        Everyplay.RecordingStarted -= RecordingStarted;
        Everyplay.RecordingStopped -= RecordingStopped;
    }

    public void FadeIn()
    {
        m_RecordFinishUI.SetActive(false);
        StartRecord();
    }

    public void FadeInFinish()
    {

    }

    /// <summary>
    /// Resets every flag and sets m_IsCanClick, which lets the hold-to-stop prompt in TRecordButton
    /// open again.
    /// </summary>
    public void FadeOut()
    {
        m_IsRecording = false;
        m_IsPaused = false;
        m_IsRecordingFinished = false;
        m_IsCanClick = true;
    }

    protected void FadeOutFinish()
    {
        
    }

    /// <summary>
    /// Event handler. m_IsRecording turns true here, not when StartRecord calls Everyplay, so
    /// StartRecord's check depends on this callback having arrived.
    /// </summary>
    private void RecordingStarted()
    {
        m_IsRecording = true;
        m_IsPaused = false;
        m_IsRecordingFinished = false;
    }

    /// <summary>
    /// Marks the recording finished, which enables review and sharing. m_IsPaused is left as it was
    /// until FadeOut or the next RecordingStarted.
    /// </summary>
    private void RecordingStopped()
    {
        m_IsRecording = false;
        m_IsRecordingFinished = true;        
    }

    private void UploadDidStart(int videoId)
    {
		TDebug.Log("Upload " + videoId + " started.");
	}

	private void UploadDidProgress(int videoId, float progress)
    {
		// Shown as a rounded percent, so a progress of 0.456 logs 46%.
		TDebug.Log("Upload " + videoId + " is " + Mathf.RoundToInt(progress * 100) + "% completed.");
	}
	
    private void UploadDidComplete(int videoId)
    {
		TDebug.Log("Upload " + videoId + " completed.");
		StartCoroutine(ResetUploadStatusAfterDelay(2f));
	}

	/// <summary>
	/// Waits the given seconds and then only logs.
	/// </summary>
	IEnumerator ResetUploadStatusAfterDelay(float time)
    {
		yield return new WaitForSeconds(time);
        TDebug.Log("Not uploading");
	}

	public void StartRecord() 
    {
        if (!m_IsRecording)
        {
            Everyplay.StartRecording();
        }
    }

    /// <summary>
    /// Swaps the button sprite to match the state and toggles m_IsPaused between pause and
    /// resume.
    /// </summary>
    public void PauseAndResumeRecording() 
    {
        if (m_IsRecording)
        {
            if (!m_IsPaused)
            {
                Everyplay.PauseRecording();
                m_IsPaused = true;
                m_PauseAndResume.spriteName = "button-record";
            }
            else
            {
                Everyplay.ResumeRecording();
                m_IsPaused = false;
                m_PauseAndResume.spriteName = "button-stop";
            }
        }
    }

    /// <summary>
    /// The finish UI is shown right away, while m_IsRecordingFinished turns true only once
    /// Everyplay raises RecordingStopped.
    /// </summary>
    public void StopRecording()
    {
        if (m_IsRecording)
        {
            Everyplay.StopRecording();
            m_RecordFinishUI.SetActive(true);
        }
    }

    public void PlayLastRecording()
    {
        if (m_IsRecordingFinished)
            Everyplay.PlayLastRecording();
    }

	public void ShowSharingModal() 
    {
        if (m_IsRecordingFinished)
    		Everyplay.ShowSharingModal();
	}

    /// <summary>
    /// Closes the finish panel, lets a hold prompt show again and removes the RECORD mask.
    /// </summary>
    public void CencelShareAndReviwe()
    {
        m_RecordFinishUI.SetActive(false);
        m_IsCanClick = true;
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.RECORD);
    }
}
