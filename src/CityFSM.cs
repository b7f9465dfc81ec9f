using UnityEngine;

/// <summary>
/// The city's input state: while it is enabled the player's taps reach the buildings. The intro
/// fly-through turns it off until it ends.
/// </summary>
public class CityFSM : MonoBehaviour
{
}
