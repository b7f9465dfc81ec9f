using System;
using UnityEngine;

/// <summary>
/// The definition prefab of a consumable, found at infoPrefabPath under Resources. This one heals
/// the fighter it is used on.
/// </summary>
public class ConsumableItemPrefab : MonoBehaviour
{
    private const string FIGHTER_HEALED_ERROR_KEY = "FIGHTER_ALREADY_HEALED";

    public static event Action<ConsumableType, CityFighter> OnConsumableUsed;

    /// <summary>
    /// This prefab's own Resources path, which the items made from it keep as objPath.
    /// </summary>
    public string infoPrefabPath;
    public Sprite consumableIcon;
    public ConsumableItemDefinition consumableDef;

    public ConsumableItemDefinition GetConsumableItemDefinition()
    {
        return consumableDef;
    }

    /// <summary>
    /// Null when the fighter can use it, otherwise the localization key of the reason.
    /// </summary>
    public virtual string CanBeUsed(CityFighter _fighter)
    {
        return _fighter.IsHealed() ? FIGHTER_HEALED_ERROR_KEY : null;
    }

    /// <summary>
    /// Gives back value of the fighter's health, up to full.
    /// </summary>
    public virtual void UseConsumable(CityFighter _fighter)
    {
        FighterManager.Instance.ModifyHealth(_fighter.Data, _fighter.GetHealthProgress() + consumableDef.value);
        if (OnConsumableUsed != null) OnConsumableUsed(consumableDef.type, _fighter);
    }
}
