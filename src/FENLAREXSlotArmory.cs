/*
 * One filled armory slot. It shows the item's sell price and wires its button either to sell the
 * item or, in the recover grid, to buy it back for that same price, and it leaves the grid update
 * to the window. Locked items and spectator mode hide the button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FENLAREXSlotArmory : FENLAREXItemSlotBase
{
    public Text price;
    public RebornButton sell;
    private FENLAREXArmoryWindow armoryWindow;
    public Image locked;

    public void Initialize(EquipableItemData _item, FENLAREXArmoryWindow _armoryWindow, bool isRecover)
    {
        base.Initialize(_item);

        // Leaves the slot bare when the base found no item prefab data.
        if (itemInfoPrefab == null)
            return;

        armoryWindow = _armoryWindow;
        
        if (_item.locked == false)
        {
            locked.gameObject.SetActive(false);
            if (isRecover)
            {
                // Sell and recover share one button; the shown price is what is earned or paid.
                sell.OnClickEvent += HandleOnClickRecover;
            }
            else
            {
                sell.OnClickEvent += HandleOnClickSell;
            }
            sell.gameObject.SetActive(true);
            price.text = EquipableItem.GetItemSellValue(_item, itemInfoPrefab).ToString();
        }
        else
        {
            locked.gameObject.SetActive(true);
            sell.gameObject.SetActive(false);
        }
        
        if (GameFSM.Instance.isSpectator)
        {
            sell.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        // Detaches the icon's show and hide callbacks so the icon no longer calls into this
        // destroyed slot.
        this.icon.onShow -= ShowIcon;
        this.icon.onHide -= RemoveCoroutine;
    }

    public void HandleOnClickSell(GameObject _source)
    {
        // The value is read before removal, and the window is updated after the data change so its
        // capacity count already leaves this item out; gold is added last.
        int itemRecoverValue = EquipableItem.GetItemSellValue(Item, itemInfoPrefab);

        GameFSM.gameData.RemoveArmoryItem(Item.id);

        armoryWindow.OnClickSell(this);

        FENLAREXResourcesManager.Instance.TryAdd(ResourceTypes.GOLD, itemRecoverValue, null, true);
        
        //Tracker
        EventTracker.Instance.AddResource(ResourceTypes.GOLD, itemRecoverValue, EventTracker.ResourcesEventsTypes.Sell ,"Weapon");
        EventTracker.Instance.ItemActioned("Item Sold", itemInfoPrefab.equipmentInfo.itemName, itemInfoPrefab.equipmentInfo.type.ToString());
    }
    
    public void HandleOnClickRecover(GameObject _source)
    {
        int itemRecoverValue = EquipableItem.GetItemSellValue(Item, itemInfoPrefab);
        // Without that gold the item stays sold.
        if (FENLAREXResourcesManager.Instance.GetResource(ResourceTypes.GOLD) < itemRecoverValue)
            return;

        GameFSM.gameData.RecoverArmoryItem(Item.id);

        armoryWindow.OnClickRecover(this);

        FENLAREXResourcesManager.Instance.TrySubstract(new FENLAREXResourcesCollection(ResourceTypes.GOLD, itemRecoverValue));
    }
}
