using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// U7: screenshots and video frames are written as PNG files.
/// </summary>
public class CaptureTests : GameTest
{
    private static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

    private static void AssertPng(string _path)
    {
        byte[] head = new byte[8];
        System.Array.Copy(File.ReadAllBytes(_path), head, 8);
        Assert.Equal(PngSignature, head);
    }

    [Fact]
    public void VideoCaptureWritesOneShotPerFrameUntilItsTimeIsUp()
    {
        GameObject go = new GameObject("Capture");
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
        AssertPng(shots[0]);
        Assert.Equal(20, Time.captureFramerate);
    }

    [Fact]
    public void TakeScreenshotWritesAPng()
    {
        new GameObject("Tools").AddComponent<ScreenShotTaker>().TakeScreenshot();

        string[] shots = Directory.GetFiles(SaveDir, "Screenshot*.png");
        Assert.Single(shots);
        AssertPng(shots[0]);
    }
}
