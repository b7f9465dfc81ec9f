using System;
using UnityEngine;
using UnityEngine.UI;

public class GeneralDescriptionTooltip : FENLAREXTooltip
{
    public Text resouerceTitle;
    public Text descriptionLabel;
    public Image shield;
    
    /// <summary>
    /// Labels are set before base.Show, so the panel is already filled when it opens.
    /// </summary>
    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
    {
        // The target must carry a GeneralTitleAndDescriptionTooltipButton.
        GeneralTitleAndDescriptionTooltipButton resource = _target.GetComponent<GeneralTitleAndDescriptionTooltipButton>();

        // An empty key hides its label instead of showing a blank line.
        if(!string.IsNullOrEmpty(resource.titleKey))
        {
            resouerceTitle.gameObject.SetActive(true);
            string title = RebornLocalization.Get(resource.titleKey);
            resouerceTitle.text = title;
        }
        else
        {
            resouerceTitle.gameObject.SetActive(false);
        }

        if(!string.IsNullOrEmpty(resource.descriptionKey))
        {
            descriptionLabel.gameObject.SetActive(true);
            string description = RebornLocalization.Get(resource.descriptionKey);
            descriptionLabel.text = description;
        }
        else
        {
            descriptionLabel.gameObject.SetActive(false);
        }

        Tooltip toolTip = base.Show(_target, _offset, _toolTipPosition, _doAnimation);
        return toolTip;
    }
}
