/*
 * Tooltip button type for items, with no behaviour beyond FENLAREXTooltipButton.
 */
using UnityEngine;

public class ItemTooltipButton : FENLAREXTooltipButton
{

}
