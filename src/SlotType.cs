/// <summary>
/// Inventory slots: a fighter's equipment slots, and Generic for the storage buildings.
/// </summary>
public enum SlotType
{
    Generic,
    Head,
    LeftWeapon,
    RightWeapon,
    Utility1,
    Utility2
}
