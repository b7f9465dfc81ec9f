/*
 * Forge stone panel with only the base animated show and hide. Its Show override passes every
 * argument straight through.
 */
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

public class ForgeStoneTooltip : FENLAREXTooltip
{
    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, System.Action _doAnimation)
    {
        return base.Show(_target, _offset, _toolTipPosition, _doAnimation);
    }
}
