/// <summary>
/// Kind of a consumable: a booster works on the whole city for a while, the others are used on a
/// fighter.
/// </summary>
public enum ConsumableType
{
    BOOSTER,
    HEALING
}
