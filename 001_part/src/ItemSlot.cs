using System;

/// <summary>
/// One slot of an inventory; itemData is null while it is empty.
/// </summary>
[Serializable]
public class ItemSlot<T>
{
    public T itemData;
}
