using UnityEngine;

/// <summary>
/// The player's touch gestures on the placed AR scene (move, scale, rotate).
/// </summary>
public class ARController : MonoBehaviour
{
    public bool touchEnabled = true;

    public void ToggleTouch(bool _enabled)
    {
        touchEnabled = _enabled;
    }
}
