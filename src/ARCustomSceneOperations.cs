using UnityEngine;

/// <summary>
/// What one AR scene does of its own, beside the AR state machine on the same object.
/// </summary>
public class ARCustomSceneOperations : MonoBehaviour
{
    public ARFsm ArFsm
    {
        get { return GetComponent<ARFsm>(); }
    }

    /// <summary>
    /// The scene has been placed on a surface.
    /// </summary>
    public virtual void SceneRunning()
    {
    }

    /// <summary>
    /// The player left the AR scene.
    /// </summary>
    public virtual void Exit()
    {
    }
}
