using System;
using System.Collections.Generic;

/// <summary>
/// Items in slots. The count of standardInventory is the number of slots the buildings allow (or,
/// for a fighter, one slot of each equipment type). An item added with no free slot that fits goes
/// to the overflow; sold items wait in recoverItems to be bought back.
/// </summary>
[Serializable]
public class Inventory<T> where T : GenericItemData
{
    public List<ItemSlot<T>> standardInventory = new List<ItemSlot<T>>();
    public List<T> overflowInventory = new List<T>();
    public List<T> recoverItems = new List<T>();

    public event Action<ItemSlot<T>> OnItemAdded;
    public event Action<ItemSlot<T>> OnItemRemoved;

    /// <summary>
    /// Replaces the slots with empty ones: _slotsPerType[type] slots of each type.
    /// </summary>
    public void Init(Dictionary<SlotType, int> _slotsPerType)
    {
        standardInventory.Clear();
        foreach (KeyValuePair<SlotType, int> pair in _slotsPerType)
        {
            for (int i = 0; i < pair.Value; i++)
            {
                ItemSlot<T> slot = new ItemSlot<T>();
                slot.slotType = pair.Key;
                standardInventory.Add(slot);
            }
        }
    }

    /// <summary>
    /// Adds empty Generic slots.
    /// </summary>
    public void AddSlots(int _count)
    {
        for (int i = 0; i < _count; i++)
        {
            standardInventory.Add(new ItemSlot<T>());
        }
    }

    /// <summary>
    /// Puts the item in the first empty slot of any type. False when it went to the overflow.
    /// </summary>
    public bool AddItem(T _item)
    {
        return AddItem(_item, SlotType.Generic, true);
    }

    /// <summary>
    /// Puts the item in the first empty slot of that type or Generic. False when it went to the
    /// overflow.
    /// </summary>
    public bool AddItem(T _item, SlotType _slotType)
    {
        return AddItem(_item, _slotType, false);
    }

    private bool AddItem(T _item, SlotType _slotType, bool _anySlot)
    {
        foreach (ItemSlot<T> slot in standardInventory)
        {
            if (slot.itemData == null && (_anySlot || Fits(slot, _slotType)))
            {
                slot.itemData = _item;
                if (OnItemAdded != null) OnItemAdded(slot);
                return true;
            }
        }
        overflowInventory.Add(_item);
        return false;
    }

    /// <summary>
    /// Empties the item's slot, or takes it out of the overflow.
    /// </summary>
    public void RemoveItem(T _item)
    {
        foreach (ItemSlot<T> slot in standardInventory)
        {
            if (slot.itemData == _item)
            {
                slot.itemData = null;
                ItemSlot<T> removed = new ItemSlot<T>();
                removed.itemData = _item;
                removed.slotType = slot.slotType;
                if (OnItemRemoved != null) OnItemRemoved(removed);
                return;
            }
        }
        overflowInventory.Remove(_item);
    }

    /// <summary>
    /// The items in the slots of that type.
    /// </summary>
    public List<T> FindItemsBySlotType(SlotType _slotType)
    {
        List<T> items = new List<T>();
        foreach (ItemSlot<T> slot in standardInventory)
        {
            if (slot.itemData != null && slot.slotType == _slotType)
            {
                items.Add(slot.itemData);
            }
        }
        return items;
    }

    public List<ItemSlot<T>> GetSlotsByType(SlotType _slotType)
    {
        return standardInventory.FindAll(s => s.slotType == _slotType);
    }

    /// <summary>
    /// A new list of the items in the slots, then those in the overflow with _includeOverflow.
    /// </summary>
    public List<T> GetAllItems(bool _includeOverflow = true)
    {
        return FilterItems(i => true, _includeOverflow);
    }

    public List<T> FilterItems(Predicate<T> _filter, bool _includeOverflow)
    {
        List<T> items = new List<T>();
        foreach (ItemSlot<T> slot in standardInventory)
        {
            if (slot.itemData != null && _filter(slot.itemData))
            {
                items.Add(slot.itemData);
            }
        }
        if (_includeOverflow)
        {
            items.AddRange(overflowInventory.FindAll(_filter));
        }
        return items;
    }

    public List<T> GetAllOverflowItems()
    {
        return new List<T>(overflowInventory);
    }

    public List<T> GetAllRecoverItems()
    {
        return new List<T>(recoverItems);
    }

    /// <summary>
    /// The item with that id, in a slot or in the overflow, or null.
    /// </summary>
    public T FindItem(string _id)
    {
        List<T> items = FilterItems(i => i.id == _id, true);
        return items.Count > 0 ? items[0] : null;
    }

    /// <summary>
    /// Empty slots that take an item of that type.
    /// </summary>
    public int GetFreeSlotsCount(SlotType _slotType)
    {
        int count = 0;
        foreach (ItemSlot<T> slot in standardInventory)
        {
            if (slot.itemData == null && Fits(slot, _slotType))
            {
                count++;
            }
        }
        return count;
    }

    public bool HasEnoughSpace(SlotType _slotType, int _count)
    {
        return GetFreeSlotsCount(_slotType) >= _count;
    }

    private static bool Fits(ItemSlot<T> _slot, SlotType _slotType)
    {
        return _slot.slotType == SlotType.Generic || _slot.slotType == _slotType;
    }
}
