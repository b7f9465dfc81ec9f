/*
 * Item panel that, after the base show, sets its bonus label to the localized keySpecial text when
 * that key is set.
 */
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

public class ItemTooltip : FENLAREXTooltip
{
    public Text bonusLbl;
    public string keySpecial;

    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, System.Action _doAnimation)
    {
        Tooltip toolTip = base.Show(_target, _offset, _toolTipPosition, _doAnimation);
        // An empty key leaves whatever text bonusLbl already holds.
        if(!string.IsNullOrEmpty(keySpecial))
            bonusLbl.text = RebornLocalization.Get(keySpecial);

        return toolTip;
    }
}
