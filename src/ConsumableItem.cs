using UnityEngine;

/// <summary>
/// The model of a consumable in the scene.
/// </summary>
public class ConsumableItem : MonoBehaviour
{
}
