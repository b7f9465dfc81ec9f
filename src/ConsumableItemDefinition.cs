using System;
using UnityEngine;

/// <summary>
/// What a consumable is and does: a healing consumable gives back a fraction of the health, a
/// booster raises its booster type by value for duration seconds.
/// </summary>
[Serializable]
public class ConsumableItemDefinition
{
    public string itemKey;
    /// <summary>
    /// Its {0} is the formatted value.
    /// </summary>
    public string itemDescriptionKey;
    public ConsumableType type;
    public Rarity rarity;
    public int lootMetalevel;
    public bool is2D;
    public ModelReference model;
    public Color valueColor = Color.white;
    public float value;
    public float duration;
    /// <summary>
    /// The gold selling it gives, which is also what recovering it costs.
    /// </summary>
    public int sellValue;

    /// <summary>
    /// The value as a percentage: 0.25 gives "+25%".
    /// </summary>
    public string GetFormattedValue()
    {
        return "+" + Mathf.RoundToInt(value * 100f) + "%";
    }

    public string GetLocalizedDescription()
    {
        return RebornLocalization.Get(itemDescriptionKey, GetFormattedValue());
    }
}
