using System;
using System.Collections.Generic;

/// <summary>
/// The user's items in slots. The count of standardInventory is the number of slots the buildings
/// allow.
/// </summary>
[Serializable]
public class Inventory<T>
{
    public List<ItemSlot<T>> standardInventory = new List<ItemSlot<T>>();

    /// <summary>
    /// Adds empty slots.
    /// </summary>
    public void AddSlots(int _count)
    {
        for (int i = 0; i < _count; i++)
        {
            standardInventory.Add(new ItemSlot<T>());
        }
    }
}
