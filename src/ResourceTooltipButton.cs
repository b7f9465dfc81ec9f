/*
 * Tooltip button naming the resource type that ResourceTooltip reports.
 */
using UnityEngine;

public class ResourceTooltipButton : FENLAREXTooltipButton
{
    public ResourceTypes type;

    
}
