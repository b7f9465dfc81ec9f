/*
 * Tooltip button carrying preset fighter data, power, stat bonus and stats, which FighterTooltip
 * reads when shown from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FighterTooltipButton : FENLAREXTooltipButton
{
    public FighterData fighterData;
    public int power;
    public Dictionary<StatType, float> fighterStatBonus;
    public FighterStats fighterStats;
}
