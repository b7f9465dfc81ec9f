/*
 * Special resource panel filled from a SpecialResourceTooltipButton on the target before the base
 * show. The title is the localized resource name in the resource icon's color, and the description
 * is the button's localized key. Without the button, both labels keep their previous content.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpecialResouerceTooltip : FENLAREXTooltip
{
    public Text resouerceTitle;
    public Text descriptionLabel;
    
    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
    {
        SpecialResourceTooltipButton resourceButton = _target.gameObject.GetComponent<SpecialResourceTooltipButton>();
    
        if(resourceButton != null)
        {
            ResourceTypes type = resourceButton.resourceType;
     
            FENLAREXResourcesIcons icon = FENLAREXResourcesManager.Instance.GetResourceIcon(type);

            resouerceTitle.color = icon.color;         
            // The key is the type name after an underscore, the same form MultiplayerTicketTooltip
            // and ResourceTooltip use.
            string titleKey = string.Format("_{0}", type);
            resouerceTitle.text = RebornLocalization.Get(titleKey);
                
            descriptionLabel.text = RebornLocalization.Get(resourceButton.descriptionKey);
        }

        return base.Show(_target, _offset, _toolTipPosition, _doAnimation);
    }
}
