// Stand-in for the Everyplay SDK: recording starts and stops (raising its two events) but captures nothing; nothing is uploaded or shown.
public class Everyplay
{
    public delegate void RecordingStartedDelegate();
    public delegate void RecordingStoppedDelegate();
    public delegate void UploadDidStartDelegate(int videoId);
    public delegate void UploadDidProgressDelegate(int videoId, float progress);
    public delegate void UploadDidCompleteDelegate(int videoId);

    public static event RecordingStartedDelegate RecordingStarted;
    public static event RecordingStoppedDelegate RecordingStopped;
#pragma warning disable CS0067 // nothing is uploaded, so the upload events never fire
    public static event UploadDidStartDelegate UploadDidStart;
    public static event UploadDidProgressDelegate UploadDidProgress;
    public static event UploadDidCompleteDelegate UploadDidComplete;
#pragma warning restore CS0067

    private static bool s_IsRecording;

    public static void StartRecording()
    {
        if (s_IsRecording)
        {
            return;
        }
        s_IsRecording = true;
        if (RecordingStarted != null)
        {
            RecordingStarted();
        }
    }

    public static void StopRecording()
    {
        if (!s_IsRecording)
        {
            return;
        }
        s_IsRecording = false;
        if (RecordingStopped != null)
        {
            RecordingStopped();
        }
    }

    public static void PauseRecording()
    {
    }

    public static void ResumeRecording()
    {
    }

    public static void PlayLastRecording()
    {
    }

    public static void ShowSharingModal()
    {
    }
}
