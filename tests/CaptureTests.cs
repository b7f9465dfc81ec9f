/*
 * Runs CaptureVideoScreenShots with a custom 16 by 8 camera capture for a short time, then checks
 * the PNG files it leaves under the save folder, the frame rate it sets on Time and that no
 * textures remain.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// U7: video frames are written as files (HostTests takes a screenshot).
/// </summary>
public class CaptureTests : GameTest
{
    [Fact]
    public void VideoCaptureWritesOneShotPerFrameUntilItsTimeIsUp()
    {
        GameObject go = new GameObject("Capture");
        // Kept inactive until its fields are set, so the component starts with this setup when the
        // object is activated.
        go.SetActive(false);
        CaptureVideoScreenShots capture = go.AddComponent<CaptureVideoScreenShots>();
        capture.doCapture = true;
        capture.captureTime = 0.1f;
        capture.videoFramerate = 20;
        capture.useCustomCapture = true;
        capture.horizontalResolution = 16;
        capture.verticalResolution = 8;
        capture.screenshotCamera = new GameObject("Shot Camera").AddComponent<Camera>();
        go.SetActive(true);

        for (int i = 0; i < 5; i++)
        {
            Engine.Frame(0.05f);
        }

        string[] shots = Directory.GetFiles(Path.Combine(SaveDir, "Screenshots"), "shot*.png", SearchOption.AllDirectories);
        Assert.Equal(3, shots.Length);
        Assert.Equal(20, Time.captureFramerate);
        Assert.Empty(Object.FindObjectsOfType<Texture>());
    }
}
