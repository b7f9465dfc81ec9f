using UnityEngine;

/// <summary>
/// Base of the slots that fill the windows' grids.
/// </summary>
public class FENLAREXSlotUI : MonoBehaviour
{
}
