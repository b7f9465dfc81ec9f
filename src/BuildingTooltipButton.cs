using UnityEngine;

/// <summary>
/// Tells the building tooltip which building to describe.
/// </summary>
public class BuildingTooltipButton : FENLAREXTooltipButton
{
    public Building building;
}
