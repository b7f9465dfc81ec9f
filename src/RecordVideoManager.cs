using UnityEngine;

/// <summary>
/// Records the screen on video through the device's recorder.
/// </summary>
public class RecordVideoManager : MonoBehaviour
{
    public static RecordVideoManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public bool IsRecordVideoAvilable()
    {
        return VideoRecorder.IsAvailable;
    }

    public bool IsRecording()
    {
        return VideoRecorder.IsRecording;
    }

    public void StartRecord()
    {
        VideoRecorder.StartRecording();
    }

    /// <summary>
    /// Stops and throws the recording away.
    /// </summary>
    public void Discard()
    {
        VideoRecorder.Discard();
    }
}
