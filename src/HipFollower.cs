using UnityEngine;

/// <summary>
/// Keeps an effect on the hips of the fighter it is put under.
/// </summary>
public class HipFollower : MonoBehaviour
{
    public string hipBoneName = "Hips";

    private Transform hip;

    /// <summary>
    /// Finds the hip bone among the parent's children, at any depth. Call it once parented.
    /// </summary>
    public void Init()
    {
        foreach (Transform bone in transform.parent.GetComponentsInChildren<Transform>())
        {
            if (bone.name == hipBoneName)
            {
                hip = bone;
                return;
            }
        }
    }

    void LateUpdate()
    {
        if (hip != null)
        {
            transform.position = hip.position;
        }
    }
}
