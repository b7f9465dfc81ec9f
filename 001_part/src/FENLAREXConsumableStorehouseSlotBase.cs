using System;
using UnityEngine;

/// <summary>
/// A consumable in the storehouse grid. The storehouse window hears its slots through the static
/// events.
/// </summary>
public class FENLAREXConsumableStorehouseSlotBase : FENLAREXConsumableSlotBase
{
    public static event Action<ConsumableBoosterPrefab> OnBoosterConflictSelected;
    public static event Action<FENLAREXSlotUI> OnConsumableSold;
    public static event Action<FENLAREXSlotUI> OnConsumableRecovered;

    void OnEnable()
    {
        infoButton.OnClickEvent += HandleInfoButtonClicked;
    }

    void OnDisable()
    {
        infoButton.OnClickEvent -= HandleInfoButtonClicked;
    }

    /// <summary>
    /// Shows _item. _enableLongClick marks the recover view, which only lists consumables sold
    /// before; nothing sells or uses a consumable from a storehouse slot yet, so the events are not
    /// raised.
    /// </summary>
    public void Initialize(ConsumableItemData _item, bool _enableLongClick)
    {
        base.Initialize(_item);
    }
}
