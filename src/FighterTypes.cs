/// <summary>
/// A fighter's class, by the weapons it fights with. ALL marks items any class can use.
/// </summary>
public enum FighterTypes
{
    DUAL_WEAPON,
    SWORD_SHIELD,
    SPEAR,
    TWO_HANDED,
    ALL
}
