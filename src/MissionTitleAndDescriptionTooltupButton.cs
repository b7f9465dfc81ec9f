/*
 * Tooltip button for match modes that, before it is pressed, picks which description panel opens
 * and which title and description keys that panel shows. One Initialize maps a MatchMode to a
 * panel and this button's own preset keys. The other maps a ChainedType to a panel and takes its
 * keys from the caller. The chosen panel reads the keys through the inherited titleKey and
 * descriptionKey fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionTitleAndDescriptionTooltupButton : GeneralTitleAndDescriptionTooltipButton
{
    public GeneralDescriptionTooltip chainedTooltip;
    public GeneralDescriptionTooltip randomTooltip;
    public GeneralDescriptionTooltip roundTooltip;
    public GeneralDescriptionTooltip hordeTooltip;
    public GeneralDescriptionTooltip survivalTooltip;
    /// <summary>
    /// Used only by the ChainedType overload.
    /// </summary>
    public GeneralDescriptionTooltip seasonTooltip;

    public string randomTitle;
    public string randomDesc;

    public string roundsTitle;
    public string roundsDesc;

    public string survivalTitle;
    public string survivalDesc;

    public string hordeTitle;
    public string hordeDesc;

    public string chainedTitle;
    public string chainedDesc;

    public void Initialize(MatchMode _mode)
    {
        // DEFAULT and RANDOM share the random panel and keys. A mode not listed keeps the previous
        // panel and keys.
        switch(_mode)
        {
            case MatchMode.DEFAULT:
                tooltip = randomTooltip;
                titleKey = randomTitle;
                descriptionKey = randomDesc;
            break;
            
            case MatchMode.RANDOM:
                tooltip = randomTooltip;
                titleKey = randomTitle;
                descriptionKey = randomDesc;
            break;

            case MatchMode.ROUNDS:
                tooltip = roundTooltip;
                titleKey = roundsTitle;
                descriptionKey = roundsDesc;
            break;

            case MatchMode.ROUNDS_HORDE:
                tooltip = hordeTooltip;
                titleKey = hordeTitle;
                descriptionKey = hordeDesc;
            break;

            case MatchMode.ROUNDS_SURVIVAL:
                tooltip = survivalTooltip;
                titleKey = survivalTitle;
                descriptionKey = survivalDesc;
            break;

            case MatchMode.CHAINED:
                tooltip = chainedTooltip;
                titleKey = chainedTitle;
                descriptionKey = chainedDesc;
                break;
        }
    }

    public void Initialize(ChainedType _mode, string _titleKey, string _infoKey)
    {
        // A type not listed keeps the previous panel, but the keys are always replaced.
        switch(_mode)
        {
            case ChainedType.HORDE:
                tooltip = hordeTooltip;
                break;
            case ChainedType.SURVIVAL:
                tooltip = survivalTooltip;
                break;
            case ChainedType.CHAINED:
                tooltip = chainedTooltip;
                break;
            case ChainedType.SEASON:
                // Loads the active season event's shield icon from Resources into the season panel
                // each time that type is chosen.
                seasonTooltip.shield.sprite = Resources.Load<Sprite>(SeasonEventsManager.Instance.GetActiveSeasonEvent().shielIconWindowPath);
                tooltip = seasonTooltip;
                break;
        }
        titleKey = _titleKey;
        descriptionKey = _infoKey;
    }
}
