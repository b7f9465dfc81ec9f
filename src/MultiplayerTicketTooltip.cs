/*
 * Ticket panel filled from a SpecialResourceTooltipButton on the target before the base show.
 * Without that button the labels keep their previous text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerTicketTooltip : FENLAREXTooltip
{
    public Text resouerceTitle;
    public Text descriptionLabel;
    
    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
    {
        SpecialResourceTooltipButton resource = _target.gameObject.GetComponent<SpecialResourceTooltipButton>();
        
        if(resource != null)
        {
            ResourceTypes type =  resource.resourceType;

            // The title key is the resource type name after an underscore; for example, a type
            // named Tickets gives the key _Tickets.
            string title = RebornLocalization.Get(string.Format("_{0}", type));
            resouerceTitle.text = title;
                

            // The resolved title goes in as an extra argument to the description lookup.
            descriptionLabel.text = RebornLocalization.Get(resource.descriptionKey, title);
        }

        return base.Show(_target, _offset, _toolTipPosition, _doAnimation);
    }
}
