/*
 * Resource panel showing a resource's localized name in its icon color, its base production per
 * hour and its base capacity. These are read from CityManager for the type on the target's
 * ResourceTooltipButton. Bonus detail lines are built as rich text, with the bonus tinted by
 * bonusCol as a hex code worked out once in Setup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResourceTooltip : FENLAREXTooltip
{
    public string resourcesPerHourKey;
    public string maxCapacityKey;
    public Color bonusCol;
    public Text resourceTitleTxt;
    public Text resourcesPerHourTxt;
    public Text resourcesPerHourDetailTxt;
    public Text maxCapacityTxt;
    public Text maxCapacityDetailTxt;
    string bonusColHex;
    bool isSetUp;

    /// <summary>
    /// Converts bonusCol only on the first call; after that isSetUp makes it return at once.
    /// </summary>
    void Setup()
    {
        if(isSetUp)
            return;

        isSetUp = true;
        bonusColHex = ColorToHex(bonusCol);
    }

    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
    {
        Tooltip toolTip = base.Show(_target, _offset, _toolTipPosition, _doAnimation);
        Setup();

        ResourceTooltipButton tooltipButton = _target.GetComponent<ResourceTooltipButton>();
        ResourceTypes resType = tooltipButton.type;
        int perHour = 0;
        int perHourBonus = 0;
        int capacity = 0;

        perHour = CityManager.GetCityBaseProduction(resType);
        perHourBonus = 0;

        capacity = CityManager.GetCityBaseCapacity(resType);
        // The capacity label shows this value, which equals the base capacity.
        int capacityBonus = capacity;

        bool showBonus = perHourBonus > 0;
        bool showCapacity = false;

        
        resourceTitleTxt.text = RebornLocalization.Get("_" + resType.ToString());
        resourceTitleTxt.color = FENLAREXResourcesManager.Instance.GetResourceIcon(resType).color;

        // Each label is the localized caption, a colon and a line break, then the number on its
        // own line.
        resourcesPerHourTxt.text = RebornLocalization.Get(resourcesPerHourKey) + ":\n" + perHour.ToString();
        resourcesPerHourDetailTxt.gameObject.SetActive(showBonus);
        if(showBonus)
            resourcesPerHourDetailTxt.text = perHour.ToString() + " <color=#" + bonusColHex + ">+" + perHourBonus.ToString() + "</color>";
                
        maxCapacityTxt.text = RebornLocalization.Get(maxCapacityKey) + ":\n" + capacityBonus.ToString();
        maxCapacityDetailTxt.gameObject.SetActive(showCapacity);

        if(showCapacity)
            maxCapacityDetailTxt.text = capacity.ToString() + " <color=#" + bonusColHex + ">+" +
                                    0 + "</color>";

        return toolTip;
    }

    /// <summary>
    /// The parameter is a Color32, so each channel is a byte written as two uppercase hex digits
    /// and alpha is dropped. For example, red (255, 0, 0) gives FF0000.
    /// </summary>
    string ColorToHex(Color32 _col)
    {
        return _col.r.ToString("X2") + _col.g.ToString("X2") + _col.b.ToString("X2");
    }
}
