/*
 * Shows, after the base show, the localized text for the tooltipKey of the nearest
 * BuildingPropertyRow on the target or above it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PropertyTooltip : FENLAREXTooltip
{
    public Text infoDesc;

    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
    {

        Tooltip toolTip = base.Show(_target, _offset, _toolTipPosition, _doAnimation);
        // Expects a BuildingPropertyRow on the target itself or on one of its parents.
        infoDesc.text = RebornLocalization.Get(_target.GetComponentInParent<BuildingPropertyRow>().tooltipKey);

        return toolTip;
    }
}
