using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A consumable in the storehouse grid, with its price and a button that sells it, or buys a sold
/// one back; a booster can also be used from here. The storehouse window hears its slots through
/// the static events.
/// </summary>
public class FENLAREXConsumableStorehouseSlotBase : FENLAREXConsumableSlotBase
{
    public static event Action<ConsumableBoosterPrefab> OnBoosterConflictSelected;
    public static event Action<FENLAREXSlotUI> OnConsumableSold;
    public static event Action<FENLAREXSlotUI> OnConsumableRecovered;

    public Text price;
    public RebornButton sell;
    /// <summary>
    /// Shown on a booster that is stored, not sold.
    /// </summary>
    public RebornButton use;

    void OnEnable()
    {
        infoButton.OnClickEvent += HandleInfoButtonClicked;
    }

    void OnDisable()
    {
        infoButton.OnClickEvent -= HandleInfoButtonClicked;
    }

    /// <summary>
    /// Shows _item. _enableLongClick marks the recover view, which lists the consumables sold
    /// before: there the button buys one back, elsewhere it sells it.
    /// </summary>
    public void Initialize(ConsumableItemData _item, bool _enableLongClick)
    {
        base.Initialize(_item);
        price.text = itemInfoPrefab.GetConsumableItemDefinition().sellValue.ToString();
        if (_enableLongClick)
        {
            sell.OnClickEvent += HandleOnClickRecover;
        }
        else
        {
            sell.OnClickEvent += HandleOnClickSell;
        }
        use.OnClickEvent += HandleOnClickUse;
        use.gameObject.SetActive(!_enableLongClick && itemInfoPrefab.GetConsumableItemDefinition().type == ConsumableType.BOOSTER);
    }

    public void HandleOnClickSell(GameObject _source)
    {
        GameFSM.gameData.SellConsumableItem(Item.id);
        FENLAREXResourcesManager.Instance.TryAdd(ResourceTypes.GOLD, itemInfoPrefab.GetConsumableItemDefinition().sellValue, null, true);
        LeaveGrid();
    }

    /// <summary>
    /// Recovering costs the gold that selling paid. The window keeps the slot in its list, so the
    /// slot hides until the grid is cleaned.
    /// </summary>
    public void HandleOnClickRecover(GameObject _source)
    {
        // Without that gold the item stays sold.
        if (FENLAREXResourcesManager.Instance.GetResource(ResourceTypes.GOLD) < itemInfoPrefab.GetConsumableItemDefinition().sellValue)
            return;
        GameFSM.gameData.RecoverConsumableItem(Item.id);
        FENLAREXResourcesManager.Instance.TrySubstract(new FENLAREXResourcesCollection(ResourceTypes.GOLD, itemInfoPrefab.GetConsumableItemDefinition().sellValue));
        gameObject.SetActive(false);
        if (OnConsumableRecovered != null)
        {
            OnConsumableRecovered(this);
        }
    }

    /// <summary>
    /// Turns the booster on and spends it, unless one of its kind is already on: then the conflict
    /// is told instead.
    /// </summary>
    public void HandleOnClickUse(GameObject _source)
    {
        ConsumableBoosterPrefab booster = FENLAREXConsumableItemManager.Instance.GetConsumablePrefab<ConsumableBoosterPrefab>(Item.objPath);
        if (BoosterManager.Instance.CheckIfBoostersAreActive(booster.boosterType))
        {
            if (OnBoosterConflictSelected != null)
            {
                OnBoosterConflictSelected(booster);
            }
            return;
        }
        GameFSM.gameData.RemoveConsumableItem(Item);
        LeaveGrid();
        booster.UseConsumable(null);
    }

    /// <summary>
    /// The window drops the slot from its list and saves, as it does for a sold one.
    /// </summary>
    private void LeaveGrid()
    {
        Destroy(gameObject);
        if (OnConsumableSold != null)
        {
            OnConsumableSold(this);
        }
    }
}
