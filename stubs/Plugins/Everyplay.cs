// Stand-in for the Everyplay screen-recording plug-in: recording is not supported here, so nothing
// is ever recorded, the recording events never fire and there is no last recording to play.
using UnityEngine;

public static class Everyplay
{
    public delegate void RecordingStartedDelegate();

    public delegate void RecordingStoppedDelegate();

    // Recording never starts here, so these are never raised.
#pragma warning disable 67
    public static event RecordingStartedDelegate RecordingStarted;
    public static event RecordingStoppedDelegate RecordingStopped;
#pragma warning restore 67

    public static bool IsRecordingSupported()
    {
        return false;
    }

    public static bool IsRecording()
    {
        return false;
    }

    public static void StartRecording()
    {
        Debug.Log("Everyplay | recording is not supported here");
    }

    public static void StopRecording()
    {
    }

    public static void PlayLastRecording()
    {
        Debug.Log("Everyplay | no recording to play");
    }
}
