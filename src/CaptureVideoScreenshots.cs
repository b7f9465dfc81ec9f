/*
 * Writes a numbered PNG each frame while capture is on, at a fixed capture framerate, until the
 * frame count passes a limit set from framerate and duration. OnEnable sets Time.captureFramerate
 * and that limit. Update then takes each shot either through ScreenCapture or through
 * TakeHiResShot, which renders screenshotCamera into a temporary RenderTexture and reads it back.
 * Once the limit is passed, StopRecording clears enableRecording and no further shots are taken.
 */
using System.IO;
using UnityEngine;
/// <summary>Captures Screenshots every frame until condition is met.</summary>

public class CaptureVideoScreenShots : MonoBehaviour {

    public bool doCapture = false;
    public float captureTime = 10f;
    public int videoFramerate = 30;
    public int resolutionMultiplier = 1;
    public Camera screenshotCamera;
    public int horizontalResolution = 1920;
    public int verticalResolution = 1080;
    
    [Tooltip("Just the name of the folder. not path")]
    [SerializeField] private string captureFolder = "MainCamera";
    
    public bool isTransparent = false;
    public bool useCustomCapture = false;
    private bool enableRecording = true;
    private int shotCount = 0;
    private int maxFrames;

    private void OnEnable()
    {
        if (!doCapture)
            return;
        // Fixing the capture framerate makes game time advance 1/videoFramerate per frame
        // regardless of real time, so each shot is one video frame.
        Time.captureFramerate = videoFramerate;
        // For 30 fps and 10 seconds this gives 300; since Update shoots while shotCount <=
        // maxFrames, shots 0 through 300 are written, 301 in all.
        maxFrames = Mathf.CeilToInt(videoFramerate * captureTime);
        if (!Directory.Exists("Screenshots/" + captureFolder))
            System.IO.Directory.CreateDirectory(Application.dataPath + "/../Screenshots/" + captureFolder);
    }
    void Update()
    {
        if (!enableRecording || !doCapture) return;
        if (shotCount <= maxFrames)
        {
            string shotPath = Application.dataPath + "/../Screenshots/" + captureFolder + "/shot" + shotCount + ".png";
            if (useCustomCapture)
                TakeHiResShot(shotPath);
            else
                ScreenCapture.CaptureScreenshot(shotPath, resolutionMultiplier);            
            shotCount++;   
        }
        else
            StopRecording();
    }
    
    public void StopRecording()
    {
        enableRecording = false;
    }
    
    public void TakeHiResShot(string _path = null)
    {
        // With 1920x1080 and a multiplier of 2, the render texture is 3840x2160.
        int resWidth = horizontalResolution * resolutionMultiplier;
        int resHeight = verticalResolution * resolutionMultiplier;
        RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
        rt.anisoLevel = 16;
        rt.antiAliasing = 8;
        screenshotCamera.targetTexture = rt;
        TextureFormat tFormat;
        if (isTransparent)
            tFormat = TextureFormat.ARGB32;
        else
            tFormat = TextureFormat.RGB24;
        Texture2D screenShot = new Texture2D(resWidth, resHeight, tFormat, false);
        screenShot.name = "Screenshot <CaptureVideo>";
        screenshotCamera.Render();
        // ReadPixels copies from the active render texture, so rt must be active before the read;
        // both bindings are cleared afterward so the camera renders to the screen again.
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        screenshotCamera.targetTexture = null;
        RenderTexture.active = null;
        byte[] bytes = screenShot.EncodeToPNG();
        File.WriteAllBytes(_path, bytes);
        // Each shot makes its own textures, so they are freed here rather than kept every frame.
        Destroy(rt);
        Destroy(screenShot);
    }
}
