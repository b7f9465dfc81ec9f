/*
 * Tooltip button holding the localization keys that GeneralDescriptionTooltip shows as title and
 * description.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralTitleAndDescriptionTooltipButton : FENLAREXTooltipButton
{
    public string titleKey;
    public string descriptionKey;
}
