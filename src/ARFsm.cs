using Reborn;
using UnityEngine;

/// <summary>
/// The AR scene's states: init, creating planes while the camera looks for a surface, and running
/// once the scene stands on one. Each state is passed on to the AR UI.
/// </summary>
public class ARFsm : MonoBehaviour
{
    public ArUi arUi;
    public ARCustomSceneOperations customSceneOperations;
    public ARController arController;

    private readonly FSM fsm = new FSM();
    private readonly FSM.FSMState initState = new FSM.FSMState("Init");
    private readonly FSM.FSMState creatingPlanesState = new FSM.FSMState("CreatingPlanes");
    private readonly FSM.FSMState runningState = new FSM.FSMState("Running");

    private void OnEnable()
    {
        ARCamera.StartSession();
        arController.ToggleTouch(true);
        fsm.ChangeState(initState);
        arUi.InitState();
    }

    private void Update()
    {
        if (fsm.GetCurrentState() == initState && ARCamera.IsTracking)
        {
            fsm.ChangeState(creatingPlanesState);
            arUi.CreatingPlanesState();
        }
        else if (fsm.GetCurrentState() == creatingPlanesState && ARCamera.PlaneFound)
        {
            fsm.ChangeState(runningState);
            arUi.RunningState();
            customSceneOperations.SceneRunning();
        }
    }

    /// <summary>
    /// Leaves the AR scene: the session stops and the scene closes.
    /// </summary>
    public void Exit()
    {
        if (fsm.GetCurrentState() == runningState)
        {
            arUi.RunningStateExit();
        }
        ARCamera.StopSession();
        gameObject.SetActive(false);
        customSceneOperations.Exit();
    }
}
