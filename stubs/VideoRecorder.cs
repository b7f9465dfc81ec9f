// Stand-in for the device's screen video recorder, which is not rebuilt. It is always available
// and keeps whether it is recording; nothing is recorded and nothing is saved.

using UnityEngine;

/// <summary>
/// The device's screen recorder.
/// </summary>
public static class VideoRecorder
{
    static VideoRecorder()
    {
        Engine.Resetting += Discard;
    }

    public static bool IsAvailable
    {
        get { return true; }
    }

    public static bool IsRecording { get; private set; }

    public static void StartRecording()
    {
        IsRecording = true;
    }

    /// <summary>
    /// Stops and throws the recording away.
    /// </summary>
    public static void Discard()
    {
        IsRecording = false;
    }
}
