using UnityEngine;

/// <summary>
/// A touch area that the player drags on, e.g. to turn a model shown in a window.
/// </summary>
public class DragButton : MonoBehaviour
{
}
