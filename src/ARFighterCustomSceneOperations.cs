using UnityEngine;

/// <summary>
/// AR photo mode: a gladiator placed on a surface strikes poses, and the player shares a picture.
/// </summary>
public class ARFighterCustomSceneOperations : ARCustomSceneOperations
{
    private const string PHOTO_FILE = "ARPhoto.png";

    public string[] posesNames;

    public Animator fighterAnimator;

    /// <summary>
    /// Once the gladiator stands on the surface the poses can be browsed.
    /// </summary>
    public override void SceneRunning()
    {
        (ArFsm.arUi as FighterArUi).TutorialEnd();
    }

    public void SetPose(int _index)
    {
        fighterAnimator.SetTrigger(posesNames[_index]);
    }

    /// <summary>
    /// Captures the screen and opens the share sheet with it.
    /// </summary>
    public void ShareImage()
    {
        ScreenCapture.CaptureScreenshot(PHOTO_FILE);
        NativeShare.Share(System.IO.Path.Combine(Application.persistentDataPath, PHOTO_FILE));
    }
}
