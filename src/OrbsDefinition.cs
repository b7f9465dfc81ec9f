using UnityEngine;

/// <summary>
/// Designer data of the orbs: the colour that shows each OrbManager.OrbColor, in its order.
/// </summary>
public class OrbsDefinition : ScriptableObject
{
    public Color[] colors;
}
