using UnityEngine;

/// <summary>
/// Base of the AR scenes' UI. The AR state machine calls the state hooks; back leaves the AR scene.
/// </summary>
public class ArUi : MonoBehaviour
{
    public RebornButton backButton;

    public ARFsm arFsm;

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
        backButton.OnClickEvent += BackButton_OnClickEvent;
    }

    protected virtual void OnDisable()
    {
        backButton.OnClickEvent -= BackButton_OnClickEvent;
    }

    protected virtual void BackButton_OnClickEvent(GameObject _source)
    {
        arFsm.Exit();
    }

    /// <summary>
    /// The AR session is starting.
    /// </summary>
    public virtual void InitState()
    {
    }

    /// <summary>
    /// The camera is looking for a surface to place the scene on.
    /// </summary>
    public virtual void CreatingPlanesState()
    {
    }

    /// <summary>
    /// The scene stands on a surface.
    /// </summary>
    public virtual void RunningState()
    {
    }

    public virtual void RunningStateExit()
    {
    }
}
