using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A window's backdrop showing the city behind the windows as a captured image. Windows opened on
/// top of another keep the capture of the first one.
/// </summary>
public class RenderTextureBackground : MonoBehaviour
{
    public RawImage imageRT;

    private RenderTexture capture;

    /// <summary>
    /// Shows _oldTexture, the backdrop of the window beneath, or else a new capture of the screen.
    /// </summary>
    public void WindowOpened(Texture _oldTexture)
    {
        if (_oldTexture == null)
        {
            if (capture == null)
            {
                capture = new RenderTexture(Screen.width, Screen.height, 24);
            }
            _oldTexture = capture;
        }
        imageRT.texture = _oldTexture;
    }

    /// <summary>
    /// Frees the capture once the last window has closed.
    /// </summary>
    public void DisableRenderTexture()
    {
        imageRT.texture = null;
        if (capture != null)
        {
            capture.Release();
            capture = null;
        }
    }
}
