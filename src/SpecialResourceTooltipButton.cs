/*
 * Tooltip button giving a special resource type and a description key to the panels that read it.
 */
using UnityEngine;

public class SpecialResourceTooltipButton : FENLAREXTooltipButton
{
    public ResourceTypes resourceType;
    public string descriptionKey;
}
