/*
 * Fills a title and description panel from the GeneralTitleAndDescriptionTooltipButton on the
 * target, then runs the base animated show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GeneralDescriptionTooltip : FENLAREXTooltip
{
    public Text resouerceTitle;
    public Text descriptionLabel;
    /// <summary>
    /// Set from outside by MissionTitleAndDescriptionTooltupButton for the season panel; Show does
    /// not touch it.
    /// </summary>
    public Image shield;
    
    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
    {
        // Expects the target to carry that button. Each label is hidden when its key is null or
        // empty, and otherwise shows the localized text.
        GeneralTitleAndDescriptionTooltipButton tooltipButton = _target.GetComponent<GeneralTitleAndDescriptionTooltipButton>();

        if(!string.IsNullOrEmpty(tooltipButton.titleKey))
        {
            resouerceTitle.gameObject.SetActive(true);
            resouerceTitle.text = RebornLocalization.Get(tooltipButton.titleKey);
        }
        else
        {
            resouerceTitle.gameObject.SetActive(false);
        }

        if(!string.IsNullOrEmpty(tooltipButton.descriptionKey))
        {
            descriptionLabel.gameObject.SetActive(true);
            descriptionLabel.text = RebornLocalization.Get(tooltipButton.descriptionKey);
        }
        else
        {
            descriptionLabel.gameObject.SetActive(false);
        }

        return base.Show(_target, _offset, _toolTipPosition, _doAnimation);
    }
}
