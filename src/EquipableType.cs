/// <summary>
/// Kind of an equipable item. SCRAP is forge material that no fighter can equip.
/// </summary>
public enum EquipableType
{
    NONE,
    HELMET,
    UTIL1,
    UTIL2,
    DUAL,
    ONEHAND,
    SWORD,
    SHIELD,
    SPEAR,
    TWOHANDS,
    SCRAP
}
