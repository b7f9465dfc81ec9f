/*
 * Armory window that lists equipment in a grid with two categories. Category 0 holds the stored
 * items plus overflow, padded with empty slots up to the top-level capacity, and slots beyond the
 * building's current level are locked; category 1 holds items waiting to be recovered, padded up
 * to MAX_RECOVER_ITEMS. The slots list follows the grid's children in order. A sell or recover
 * click from a slot removes it, may put an empty slot at the first empty position, refreshes the
 * capacity text, saves, and refreshes thumbnails a frame later. The first two buttons are shown
 * only while recover items exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FENLAREXArmoryWindow : FENLAREXGridWindow
{
    public delegate void VoidDelegate();

    public event VoidDelegate OnArmoryOpen;


    public FENLAREXEmptySlot emptyPrefab;
    public FENLAREXSlotArmory filledTemplate;

    public Text capacity;
    public Text armoryLevel;
    public int itemsToShowThumbnailInOpen;


    /// <summary>
    /// Filled and empty slots in grid order; CleanGrid and the click handlers keep it matched with
    /// gridTransform's children.
    /// </summary>
    public List<FENLAREXSlotUI> slots;

    Building myBuilding;
    Armory armory;
    GenericItemData myItem;
    int topLevelCapacity;
    public Transform scrollRect;

    /// <summary>
    /// Also caches the Armory component and the top-level capacity that LoadGrid pads to.
    /// </summary>
    public virtual void Open(Building _building)
    {
        CleanGrid();

        //Tracker
        EventTracker.Instance.UIInteraction("View", name, "Window");

        scrollRect.localPosition = new Vector3(0, 0, 0);

        myBuilding = _building;
        armory = myBuilding.GetComponent<Armory>();
        slots = new List<FENLAREXSlotUI>();

        // Capacity of the last level, e.g. 20 when the levels allow 10, 15 and 20 items.
        topLevelCapacity = armory.GetItemCapacity(armory.maxItemsAllowed.Length - 1);
        buttons[0].gameObject.SetActive(false);
        buttons[1].gameObject.SetActive(false);
        if (GameFSM.gameData.armory.recoverItems.Count > 0)
        {
            buttons[0].gameObject.SetActive(true);
            buttons[1].gameObject.SetActive(true);
        }

        if (armoryLevel != null)
        {
            armoryLevel.text = RebornLocalization.Get("_LEVEL") + " " + myBuilding.GetLevel();
        }

        base.Open();

        // Cleared after base.Open, and OnArmoryOpen listeners are told last.
        FENLAREXEquipableItemManager.volatileItems.Clear();
        if (OnArmoryOpen != null)
            OnArmoryOpen();
    }

    public override void Open()
    {
        // Needs an earlier Open(Building) call to have set myBuilding.
        Open(myBuilding);
    }

    public override void Close(bool _withAnimation = true)
    {
        // Closes with animation whatever is passed, then clears the recover items held in game
        // data.
        base.Close(true);
        GameFSM.gameData.ClearArmoryRecoverItems();
    }

    public override void LoadGrid(int _category)
    {
        List<EquipableItemData> items = null;
        int total = 0;
        int lastIndex = 0;
        switch (_category)
        {
            case 0:
                // lastIndex is the regular item count, taken before overflow items are appended;
                // empty slots are added from that index up to total.
                items = GameFSM.gameData.armory.GetAllItems(false);
                lastIndex = items.Count;
                items.AddRange(GameFSM.gameData.armory.GetAllOverflowItems());
                total = topLevelCapacity;
                break;
            case 1:
                items = GameFSM.gameData.armory.GetAllRecoverItems();
                lastIndex = items.Count;
                total = GameData.MAX_RECOVER_ITEMS;
                break;
        }

        RefreshCapacityText();
        // Sorted highest weapon quality first before slots are built.
        items = GetListSort(items);
        filledTemplate.gameObject.SetActive(true);
        int thumbShown = 0;
        foreach (EquipableItemData item in items)
        {
            FENLAREXSlotArmory slot = Instantiate(filledTemplate);
            slot.transform.SetParent(gridTransform, false);
            slot.Initialize(item, this, _category != 0);

            // Only the first itemsToShowThumbnailInOpen filled slots load their icon now; the
            // count still advances when a slot's icon is disabled.
            if (thumbShown < itemsToShowThumbnailInOpen)
            {
                thumbShown++;
                {
                    if (slot.icon.enabled)
                    {
                        slot.ShowIcon();
                    }
                }
            }

            slots.Add(slot);
        }

        filledTemplate.gameObject.SetActive(false);

        int levelIndex = myBuilding.GetLevel() - 1;

        for (int i = lastIndex; i < total; i++)
        {
            FENLAREXEmptySlot slot = Instantiate(emptyPrefab);
            slot.transform.SetParent(gridTransform, false);

            if (_category == 0)
            {
                // Moves levelIndex up to the first level whose capacity exceeds slot i. With
                // capacities 10, 15, 20 at level 1, slots 10–14 read "unlocked at 2" and slots
                // 15–19 read "unlocked at 3". It stops because total is the top-level capacity.
                while (i >= armory.GetItemCapacity(levelIndex))
                    levelIndex++;
            }

            // Only category 0 slots above the current level are locked; at level 1 with capacities
            // 10, 15 and 20, slot 12 gets levelIndex 1, is locked and reads "unlocked at 2".
            slot.Initialize(_category == 0 && levelIndex > myBuilding.GetLevel() - 1,
                RebornLocalization.Get("UNLOCKED_AT") + " " + (levelIndex + 1));
            slots.Add(slot);
        }
    }

    public override void CleanGrid()
    {
        // Filled armory slots release their icon before the GameObject is destroyed; the exact
        // type test doesn't match subclasses.
        while (slots.Count > 0)
        {
            if (slots[0].GetType() == typeof(FENLAREXSlotArmory))
                ((FENLAREXSlotArmory) slots[0]).icon.Remove(false);

            Destroy(slots[0].gameObject);
            slots.RemoveAt(0);
        }
    }

    void RefreshCapacityText()
    {
        // Overflow counts too, against the current level's capacity: 22 items at capacity 20 read
        // 22/20 in red.
        int itemCount = GameFSM.gameData.armory.GetAllItems(false).Count +
                    GameFSM.gameData.armory.GetAllOverflowItems().Count;
        capacity.text = RebornLocalization.Get(capacity.GetComponent<CustomLocalization>().key) + itemCount + "/" +
                        armory.GetItemCapacity(myBuilding.GetLevel() - 1);
        if (itemCount > armory.GetItemCapacity(myBuilding.GetLevel() - 1))
            capacity.color = Color.red;
        else
            capacity.color = Color.white;
    }

    public void OnClickSell(FENLAREXSlotUI _sold)
    {
        // Started by name, so the string must match the coroutine method's name.
        StartCoroutine("OnClickSellCourutine", _sold);
    }

    public System.Collections.IEnumerator OnClickSellCourutine(FENLAREXSlotUI _sold)
    {
        //Tracker
        EventTracker.Instance.UIInteraction("Button", "Sell", "Item");

        // The slot has already removed the sold item from game data, so this count leaves it out;
        // an empty slot is added only while the count is below the current capacity.
        int inventoryCount = GameFSM.gameData.armory.GetAllItems(false).Count +
                             GameFSM.gameData.armory.GetAllOverflowItems().Count;
        if (inventoryCount < armory.GetItemCapacity(myBuilding.GetLevel() - 1))
        {
            FENLAREXEmptySlot slot = Instantiate(emptyPrefab);
            slot.transform.SetParent(gridTransform, false);

            foreach (FENLAREXSlotUI _oldSlot in slots)
            {
                if (_oldSlot.GetType() == typeof(FENLAREXEmptySlot))
                {
                    // The first empty slot's sibling index puts the new slot just before it, and
                    // the list insert at that slot's index keeps list and grid order matched.
                    slot.transform.SetSiblingIndex(_oldSlot.transform.GetSiblingIndex());

                    slot.Initialize(false, string.Empty);

                    slots.Insert(slots.IndexOf(_oldSlot), slot);
                    break;
                }
            }

            // A full grid at the top level holds no empty slot: the new one stays last.
            if (!slots.Contains(slot))
            {
                slot.Initialize(false, string.Empty);
                slots.Add(slot);
            }
        }

        slots.Remove(_sold);
        Destroy(_sold.gameObject);

        RefreshCapacityText();
        // The two buttons are shown again whenever recover items exist after the sale.
        if (GameFSM.gameData.armory.recoverItems.Count != 0)
        {
            buttons[0].gameObject.SetActive(true);
            buttons[1].gameObject.SetActive(true);
        }

        SaveGameManager.Instance.SaveGame();

        //RebootItemThumbnails trick
        yield return new WaitForEndOfFrame();
        // Runs after the frame ends, by which time the sold slot's Destroy has completed.
        RefreshItemsThumbnails();
    }

    public void OnClickRecover(FENLAREXSlotUI _sold)
    {
        StartCoroutine("OnClickRecoverCourutine", _sold);
    }

    public System.Collections.IEnumerator OnClickRecoverCourutine(FENLAREXSlotUI _sold)
    {
        //Tracker
        EventTracker.Instance.UIInteraction("Button", "Recover", "Item");

        int availableItems = GameFSM.gameData.armory.GetAllRecoverItems().Count;
        // The recover list is counted after the slot took the item out of it; below
        // MAX_RECOVER_ITEMS, an empty slot takes the first empty position, or goes last if there
        // is none.
        if (availableItems < GameData.MAX_RECOVER_ITEMS)
        {
            FENLAREXEmptySlot slot = Instantiate(emptyPrefab);
            slot.transform.SetParent(gridTransform, false);
            bool foundEmptySlot = false;
            int index = -1;
            int siblingIndex = -1;
            foreach (FENLAREXSlotUI _oldSlot in slots)
            {
                if (_oldSlot.GetType() == typeof(FENLAREXEmptySlot))
                {
                    siblingIndex = _oldSlot.transform.GetSiblingIndex();
                    index = slots.IndexOf(_oldSlot);
                    foundEmptySlot = true;
                    break;
                }
            }

            if (!foundEmptySlot)
            {
                slot.transform.SetAsLastSibling();
                slots.Add(slot);
            }
            else
            {
                slot.transform.SetSiblingIndex(siblingIndex);
                slots.Insert(index, slot);
            }

            slot.Initialize(false, string.Empty);
        }

        slots.Remove(_sold);
        Destroy(_sold.gameObject);

        RefreshCapacityText();
        // With nothing left to recover, the window switches to button 0's view and hides both
        // buttons.
        if (GameFSM.gameData.armory.recoverItems.Count == 0)
        {
            ButtonClickedHandler(GetButton(0).gameObject);
            buttons[0].gameObject.SetActive(false);
            buttons[1].gameObject.SetActive(false);
        }
        SaveGameManager.Instance.SaveGame();

        //RebootItemThumbnails trick
        yield return new WaitForEndOfFrame();
        RefreshItemsThumbnails();
    }

    /// <summary>
    /// Sorts the given list in place and returns that same list: each position i takes in turn any
    /// later item of higher quality, so quality falls from the front. Pairs where either prefab
    /// lookup returns null are not compared.
    /// </summary>
    public List<EquipableItemData> GetListSort(List<EquipableItemData> _list)
    {
        List<EquipableItemData> items = new List<EquipableItemData>();
        items = _list;

        for (int i = 0; i < items.Count; i++)
            for (int j = i + 1; j < items.Count; j++)
            {
                EquipableItemData t1 = items[i];
                EquipableItemData t2 = items[j];
                EquipableItemPrefab t1Prefab = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(t1.objPath);
                EquipableItemPrefab t2Prefab = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(t2.objPath);

                if (t1Prefab == null || t2Prefab == null)
                    continue;

                if (t2Prefab.equipmentInfo.GetWeaponQuality(t2.GetForgeLevel()) >
                    t1Prefab.equipmentInfo.GetWeaponQuality(t1.GetForgeLevel()))
                {
                    EquipableItemData aux = t1;
                    items[i] = items[j];
                    items[j] = aux;
                }
            }

        return items;
    }

    public void RefreshItemsThumbnails()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            // Empty slots have no FENLAREXSlotArmory and are skipped.
            if (slots[i].gameObject.GetComponent<FENLAREXSlotArmory>() != null)
            {
                slots[i].GetComponent<FENLAREXSlotArmory>().icon.GetComponent<ScrollAutoHideElement>().ForceRefresh();
            }
        }
    }
}
