/*
 * Controls the AR photo screen where a fighter is posed and captured. InitState caches the scene's
 * fighter operations and hides the capture, pose and tutorial controls; RunningState attaches the
 * click handlers and RunningStateExit removes them. Each tutorial method shows one step panel,
 * TutorialEnd reveals capture and pose controls starting at the first pose, and the pose buttons
 * cycle through the poses with wraparound.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// AR UI for AR Cinematic 
/// </summary>
public class FighterArUi : ArUi
{
    #region PUBLIC_VARIABLES

    public RebornButton captureButton;

    public RebornButton nextPose;

    public RebornButton prevoiusPose;

    public GameObject tutorialFirstStep;

    public GameObject tutorialSecondStep;

    public GameObject tutorialThirdStep;

    public Text poseIndexText;

    public Text totalPoses;

    public GameObject poses;

    public GameObject tutorial;

    /// <summary>
    /// Zero-based index into the poses; the label shows it plus one.
    /// </summary>
    public int poseIndex;

    private ARFighterCustomSceneOperations arFighterCustomOperations;
    #endregion PUBLIC_VARIABLES

    #region PUBLIC_METHODS
    public override void InitState()
    {
        base.InitState();
        // Cached here because the pose handlers and TutorialEnd read it, so InitState must run
        // before them.
        arFighterCustomOperations = arFsm.customSceneOperations as ARFighterCustomSceneOperations;
        captureButton.gameObject.SetActive(false);
        poses.SetActive(false);
        tutorial.SetActive(false);
    }

    public override void RunningState()
    {
        base.RunningState();
        captureButton.OnClickEvent += OnCaptureButtonClik;
        nextPose.OnClickEvent += OnNextPoseButtonClick;
        prevoiusPose.OnClickEvent += OnPreviousPoseButtonClick;
    }

    public override void RunningStateExit()
    {
        base.RunningStateExit();
        captureButton.OnClickEvent -= OnCaptureButtonClik;
        nextPose.OnClickEvent -= OnNextPoseButtonClick;
        prevoiusPose.OnClickEvent -= OnPreviousPoseButtonClick;
    }

    public void TutorialEnd()
    {
        poseIndex = 0;
        poseIndexText.text = "1";
        captureButton.gameObject.SetActive(true);
        poses.SetActive(true);
        tutorial.SetActive(false);
        totalPoses.text = arFighterCustomOperations.posesNames.Length + "";
    }

    public void ShowScaleTutorial()
    {
        tutorial.gameObject.SetActive(true);
        tutorialFirstStep.SetActive(true);
        tutorialSecondStep.SetActive(false);
        tutorialThirdStep.SetActive(false);
    }

    public void ShowRotationTutorial()
    {
        tutorial.gameObject.SetActive(true);
        tutorialSecondStep.SetActive(true);
        tutorialFirstStep.SetActive(false);
        tutorialThirdStep.SetActive(false);
    }

    public void ShowPositionTutorial()
    {
        tutorial.gameObject.SetActive(true);
        tutorialThirdStep.SetActive(true);
        tutorialFirstStep.SetActive(false);
        tutorialSecondStep.SetActive(false);
    }
    private void OnPreviousPoseButtonClick(GameObject _source)
    {
        // Wraps from the first pose to the last: with 5 poses, index 0 becomes 4 and the label
        // shows 5.
        poseIndex--;

        if (poseIndex < 0)
        {
            poseIndex = arFighterCustomOperations.posesNames.Length - 1;
        }

        poseIndexText.text = (poseIndex +1)+ "";
        arFighterCustomOperations.SetPose(poseIndex);

    }

    private void OnNextPoseButtonClick(GameObject _source)
    {
        // At the last index it is set to -1 so the increment lands on 0, wrapping to the first
        // pose.
        if (poseIndex == arFighterCustomOperations.posesNames.Length - 1)
        {
            poseIndex = -1;
        }

        poseIndex++;
        poseIndexText.text = (poseIndex + 1) + "";
        arFighterCustomOperations.SetPose(poseIndex);
    }

    private void OnCaptureButtonClik(GameObject _source)
    {
        // Before sharing, asks GameFSM to skip initialization when the app returns from
        // background, passing 60, and turns off AR touch input.
        GameFSM.Instance.SkipInitializationWhenReturningFromBackground(60);
        arFighterCustomOperations.ArFsm.arController.ToggleTouch(false);
        arFighterCustomOperations.ShareImage();
    }
    #endregion PUBLIC_METHODS
}
