// Stand-in for the Everyplay SDK: recording starts and stops but captures nothing; nothing is uploaded or shown. As the
// service answers from its native side on a later frame, its two events are raised by an object of its own in its next Update.
using System.Collections.Generic;
using UnityEngine;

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
    private static EveryplayEvents s_Events;

    public static void StartRecording()
    {
        if (s_IsRecording)
        {
            return;
        }
        s_IsRecording = true;
        Later(() => RecordingStarted?.Invoke());
    }

    public static void StopRecording()
    {
        if (!s_IsRecording)
        {
            return;
        }
        s_IsRecording = false;
        Later(() => RecordingStopped?.Invoke());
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

    private static void Later(System.Action raise)
    {
        if (s_Events == null)
        {
            GameObject obj = new GameObject("Everyplay");
            Object.DontDestroyOnLoad(obj);
            s_Events = obj.AddComponent<EveryplayEvents>();
        }
        s_Events.m_Pending.Add(raise);
    }
}

// The Everyplay object: raises the events asked for before this frame.
public class EveryplayEvents : MonoBehaviour
{
    public readonly List<System.Action> m_Pending = new List<System.Action>();

    private void Update()
    {
        System.Action[] pending = m_Pending.ToArray();
        m_Pending.Clear();
        foreach (System.Action raise in pending)
        {
            raise();
        }
    }
}
