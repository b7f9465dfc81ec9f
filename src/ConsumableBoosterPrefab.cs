/// <summary>
/// A consumable that turns a booster on for the whole city.
/// </summary>
public class ConsumableBoosterPrefab : ConsumableItemPrefab
{
    public BoosterType boosterType;

    /// <summary>
    /// No fighter is needed.
    /// </summary>
    public override void UseConsumable(CityFighter _fighter)
    {
        BoosterManager.Instance.ActivateBooster(boosterType, consumableDef.duration);
    }
}
