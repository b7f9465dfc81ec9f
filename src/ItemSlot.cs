using System;

/// <summary>
/// One slot of an inventory; itemData is null while it is empty. A Generic slot takes an item of
/// any slot type, the others only their own.
/// </summary>
[Serializable]
public class ItemSlot<T>
{
    public T itemData;
    public SlotType slotType;
}
