/*
 * Fills a grid with one slot per consumable item from the game inventory, with boosters first and
 * then ranked by rarity. The normal category is padded with empty slots up to the storehouse's
 * top-level capacity, and slots beyond the building's current level are marked locked.
 * Open(Building) stores the building, its Storehouse and the top-level capacity before calling the
 * base Open, and every later capacity lookup reads those fields. While enabled, the window listens
 * to static slot events for sales, recoveries and booster conflicts. It keeps the slot list,
 * capacity label and thumbnails in step and saves the game after each sale or recovery.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class FENLAREXStorehouseWindow : FENLAREXGridWindow {
	public FENLAREXEmptySlot emptyPrefab;
	public FENLAREXConsumableStorehouseSlotBase filledTemplate;
	public Text capacity;
	public Text storehouseLevel;
	public int itemsToShowThumbnailInOpen;
	/// <summary>
	/// Every slot now in the grid, filled and empty, in display order; Open replaces it with a new
	/// list, and CleanGrid destroys and removes each entry.
	/// </summary>
	public List<FENLAREXSlotUI> slots;
	public Transform scrollRect;
	public FENLAREXStorehouseConflictWindow boosterConflictWindow;

	private Building myBuilding;
	private Storehouse storeHouse;
	private GenericItemData myItem;
	/// <summary>
	/// Item capacity at the last index of maxItemsAllowed, set by Open; LoadGrid pads the grid up
	/// to this many slots.
	/// </summary>
	private int topLevelCapacity;

	public delegate void VoidDelegate();
	public event VoidDelegate OnStorehouseWindowOpen;


	public void Init() {
		
	}

	void OnDestroy() {

	}

	/// <summary>
	/// Static slot events are bound only while enabled, so a disabled window ignores sales and
	/// recoveries; OnDisable undoes each subscription.
	/// </summary>
	protected override void OnEnable() {
		BindEvents();
		base.OnEnable();
	}

	protected override void OnDisable() {
		UnBindEvents();
		base.OnDisable();
	}

	protected void BindEvents(){
		FENLAREXConsumableStorehouseSlotBase.OnBoosterConflictSelected += OpenConflictWindow;
		FENLAREXConsumableStorehouseSlotBase.OnConsumableSold += FENLAREXConsumableStorehouseSlotBase_OnConsumableSold;
		FENLAREXConsumableStorehouseSlotBase.OnConsumableRecovered += FENLAREXConsumableStorehouseSlotBase_OnConsumableRecovered;
		BoosterManager.OnBoosterActive += BoosterManager_OnBoosterActive;
	}

	protected void UnBindEvents(){
		FENLAREXConsumableStorehouseSlotBase.OnBoosterConflictSelected -= OpenConflictWindow;
		FENLAREXConsumableStorehouseSlotBase.OnConsumableSold -= FENLAREXConsumableStorehouseSlotBase_OnConsumableSold;
		FENLAREXConsumableStorehouseSlotBase.OnConsumableRecovered -= FENLAREXConsumableStorehouseSlotBase_OnConsumableRecovered;
		BoosterManager.OnBoosterActive -= BoosterManager_OnBoosterActive;
	}

	/// <summary>
	/// Reopening without a building, as when the window stack reopens this window, reuses the
	/// building from the last Open(Building).
	/// </summary>
	public override void Open() {
		Open (myBuilding);
	}

	/// <summary>
	/// Category 0 lists stored plus overflow items; category 1 lists recoverable items and enables
	/// long click on their slots.
	/// </summary>
	public override void LoadGrid(int _category)
	{
		List<ConsumableItemData> items = null;
		int maxSlotsToFill = 0;
		int itemAmount = 0;
		bool enableLongClickInSlot = false;

		switch (_category) {
		case 0:
			items = GameFSM.gameData.inventoryConsumable.GetAllItems(false);
			itemAmount = items.Count;
			items.AddRange (GameFSM.gameData.inventoryConsumable.GetAllOverflowItems());
			maxSlotsToFill = topLevelCapacity;
			enableLongClickInSlot = false;
			break;
		case 1:
			items = GameFSM.gameData.inventoryConsumable.GetAllRecoverItems();
			itemAmount = items.Count;
			maxSlotsToFill = GameData.MAX_RECOVER_ITEMS;
			enableLongClickInSlot = true;
			break;
		}
		// itemAmount counts every listed item, overflow included, so empty slots start after the
		// last filled one.
		itemAmount = items.Count;

		maxSlotsToFill = topLevelCapacity;

		RefreshCapacityText ();
		items =	GetListTypeSort(items);
		// The template is switched on so its clones start active, and it is switched off again
		// after the loop.
		filledTemplate.gameObject.SetActive(true);
		int itemsWithEnabledThumbnail = 0;

		foreach (ConsumableItemData item in items)
		{
			FENLAREXConsumableStorehouseSlotBase slot = Instantiate(filledTemplate);
			slot.transform.SetParent(gridTransform, false);
			slot.Initialize(item, enableLongClickInSlot);

			// Only the first itemsToShowThumbnailInOpen slots in sorted order call ShowIcon; with
			// 0, none do.
			if(itemsWithEnabledThumbnail < itemsToShowThumbnailInOpen)
			{
				slot.ShowIcon();
				itemsWithEnabledThumbnail++;
			}

			slots.Add(slot);
		}
		// Buttons 0 and 1 are shown only while there are items to recover.
		buttons[0].gameObject.SetActive (GameFSM.gameData.inventoryConsumable.recoverItems.Count > 0);
		buttons[1].gameObject.SetActive (GameFSM.gameData.inventoryConsumable.recoverItems.Count > 0);
		RefreshItemsThumbnails();
		ResetScrollRect();
		filledTemplate.gameObject.SetActive(false);
		int currentBuildingLvl = myBuilding.GetLevel()-1;

		// currentBuildingLvl is a zero-based level index that only rises as i grows. With
		// capacities 10, 20 and 30 by index, building level 1 and 4 items, slots 4 to 9 stay at
		// index 0 and are unlocked. Slot 10 moves to index 1 and is locked with "unlocked at 2",
		// and slot 20 reaches index 2 with "unlocked at 3". No empty slot is made once the item
		// count reaches the limit.
		if(_category == 0) {
			for (int i = itemAmount; i < maxSlotsToFill; i++){
				FENLAREXEmptySlot slot = Instantiate(emptyPrefab);
				slot.transform.SetParent(gridTransform,false);
				while( i >= storeHouse.GetItemCapacity( currentBuildingLvl ) ){
					currentBuildingLvl++;
				}

				slot.Initialize(currentBuildingLvl > myBuilding.GetLevel()-1, RebornLocalization.Get("UNLOCKED_AT") + " " + (currentBuildingLvl + 1));
				slots.Add(slot);
			}
		}
	}

	public override void CleanGrid()
	{
		while(slots.Count > 0)
		{
			// The type test is exact, so only slots whose runtime type is
			// FENLAREXConsumableStorehouseSlotBase itself remove their icon before being
			// destroyed.
			if(slots[0].GetType() == typeof(FENLAREXConsumableStorehouseSlotBase)) {
				((FENLAREXConsumableStorehouseSlotBase) slots[0]).icon.Remove(false);
			}
			Destroy(slots[0].gameObject);
			slots.RemoveAt(0);
		}
	}

	/// <summary>
	/// If no recover items remain, the view goes through the same handler a click on button 0 uses;
	/// otherwise thumbnails refresh and the scroll returns to the top. The game is saved in both
	/// cases.
	/// </summary>
	protected void FENLAREXConsumableStorehouseSlotBase_OnConsumableRecovered(FENLAREXSlotUI _recovered)
	{
		RefreshCapacityText();

		if (GameFSM.gameData.inventoryConsumable.recoverItems.Count <= 0) {
			ButtonClickedHandler (GetButton (0).gameObject);
		} else {
			RefreshItemsThumbnails ();
			ResetScrollRect ();
		}


		SaveGameManager.Instance.SaveGame ();
	}

	/// <summary>
	/// Counts stored and overflow items after the sale and adds one unlocked empty slot while that
	/// count is below the current level's capacity. For example, capacity 10 with 9 items left adds
	/// a slot, but 12 left adds none.
	/// </summary>
	protected void FENLAREXConsumableStorehouseSlotBase_OnConsumableSold(FENLAREXSlotUI _sold)
	{
		int allItemsCounter = (GameFSM.gameData.inventoryConsumable.GetAllItems(false).Count + GameFSM.gameData.inventoryConsumable.GetAllOverflowItems().Count);

		if (allItemsCounter < storeHouse.GetItemCapacity(myBuilding.GetLevel()-1))
		{
			FENLAREXEmptySlot slot = Instantiate(emptyPrefab);
			slot.transform.SetParent(gridTransform, false);

			// The new slot takes the sibling index and list position of the first empty slot, so
			// it sits after the filled slots and before the older empties.
			foreach (FENLAREXSlotUI s in slots) {
				if (s.GetType() == typeof(FENLAREXEmptySlot)) {
					slot.transform.SetSiblingIndex(s.transform.GetSiblingIndex());
					slot.Initialize(false, string.Empty);
					slots.Insert(slots.IndexOf(s), slot);
					break;
				}
			}

			// A full grid at the top level holds no empty slot: the new one stays last.
			if (!slots.Contains(slot)) {
				slot.Initialize(false, string.Empty);
				slots.Add(slot);
			}
		}

		// Dropping the sold slot from the list keeps later thumbnail refreshes and CleanGrid from
		// touching it.
		slots.Remove(_sold);
		RefreshItemsThumbnails();
		RefreshCapacityText();

		scrollRect.GetComponent<ScrollRect>().verticalNormalizedPosition = scrollRect.GetComponent<ScrollRect>().verticalNormalizedPosition;


		// A sale can only turn the recover buttons on; nothing here hides them.
		if (GameFSM.gameData.inventoryConsumable.recoverItems.Count != 0) {
			this.buttons [0].gameObject.SetActive (true);
			this.buttons [1].gameObject.SetActive (true);
		}

		SaveGameManager.Instance.SaveGame ();
	}

	protected void BoosterManager_OnBoosterActive (BoosterType obj)
	{
		RefreshCapacityText();
	}

	/// <summary>
	/// After the base close, the recover items are cleared from game data, so the next opening
	/// starts without them.
	/// </summary>
	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);
		GameFSM.gameData.ClearConsumableRecoverItems();
	}

	/// <summary>
	/// CleanGrid runs on the old list before it is replaced. myBuilding, storeHouse and
	/// topLevelCapacity are set before base.Open, since RefreshCapacityText and LoadGrid read them.
	/// OnStorehouseWindowOpen is raised last.
	/// </summary>
	public virtual void Open(Building _building)
	{
		CleanGrid();
		EventTracker.Instance.UIInteraction("View", name, "Window");
		scrollRect.localPosition = new Vector3(0f,0f,0f);
		myBuilding = _building;
		storeHouse = myBuilding.GetComponent<Storehouse>();
		topLevelCapacity = 0;
		slots = new List<FENLAREXSlotUI>();
		topLevelCapacity = storeHouse.GetItemCapacity( (storeHouse.maxItemsAllowed.Length-1) );
		if(storehouseLevel != null)
		{
			storehouseLevel.text = RebornLocalization.Get("_LEVEL") + " " + myBuilding.GetLevel().ToString();
		}

		base.Open();

		if(OnStorehouseWindowOpen != null)
			OnStorehouseWindowOpen();
	}

	/// <summary>
	/// Splits items into boosters and non-boosters, ranks each part with GetListRaritySort and
	/// returns boosters first. Items without prefab data are dropped, and a null or empty list
	/// yields an empty list.
	/// </summary>
	protected List<ConsumableItemData> GetListTypeSort(List<ConsumableItemData> _list)
	{
		List<ConsumableItemData> res = new List<ConsumableItemData>();

		List<ConsumableItemData> boosterConsumableList = new List<ConsumableItemData>();
		List<ConsumableItemData> nonBoosterConsumableList = new List<ConsumableItemData>();

		if (_list != null && _list.Count > 0)
		{
			foreach(ConsumableItemData c in _list)
			{
				ConsumableItemPrefab p = FENLAREXConsumableItemManager.Instance.GetItemPrefabObjectData(c.objPath);
				if(p != null)
				{
					if(p.GetConsumableItemDefinition().type == ConsumableType.BOOSTER) {
						boosterConsumableList.Add(c);
					} else {
						nonBoosterConsumableList.Add(c);
					}
				}
			}
			boosterConsumableList = GetListRaritySort(boosterConsumableList);
			nonBoosterConsumableList = GetListRaritySort(nonBoosterConsumableList);
			res = boosterConsumableList.Concat(nonBoosterConsumableList).ToList();

		}
		return res;
	}

	/// <summary>
	/// Sorts the given list in place and returns that same list. Each position is compared with
	/// every later one and swapped when the later item ranks higher, with higher rarity first. On
	/// equal rarity, when the earlier item is a booster, the longer duration wins, then the higher
	/// value; otherwise the lower value wins. Pairs with a missing prefab are left as they are.
	/// </summary>
	protected List<ConsumableItemData> GetListRaritySort(List<ConsumableItemData> _list){
		List<ConsumableItemData> res = new List<ConsumableItemData>();
		res = _list;

		for (int pass = 0; pass < res.Count; pass++) 
		{
			for (int i = pass + 1; i < res.Count; i++) 
			{
				ConsumableItemData ani = res[pass];
				ConsumableItemData anj = res[i];
				ConsumableItemPrefab prefi = FENLAREXConsumableItemManager.Instance.GetItemPrefabObjectData(ani.objPath);
				ConsumableItemPrefab prefj = FENLAREXConsumableItemManager.Instance.GetItemPrefabObjectData(anj.objPath);

				if(prefi == null || prefj == null)
				{
					continue;
				}

				if ( prefj.GetConsumableItemDefinition().rarity > prefi.GetConsumableItemDefinition().rarity )
				{
					ConsumableItemData temp = ani;
					res[pass] = res[i];
					res[i] = temp;

				}

				else

				if ( prefj.GetConsumableItemDefinition().rarity == prefi.GetConsumableItemDefinition().rarity )
				{
					if(prefi.GetConsumableItemDefinition().type == ConsumableType.BOOSTER)
					{
						ConsumableBoosterPrefab iBP = FENLAREXConsumableItemManager.Instance.GetConsumablePrefab<ConsumableBoosterPrefab>(prefi.infoPrefabPath);
						ConsumableBoosterPrefab jBP = FENLAREXConsumableItemManager.Instance.GetConsumablePrefab<ConsumableBoosterPrefab>(prefj.infoPrefabPath);

						if( jBP.consumableDef.duration > iBP.consumableDef.duration )
						{
							ConsumableItemData temp = ani;
							res[pass] = res[i];
							res[i] = temp;
						}
						else 
						if(jBP.consumableDef.duration == iBP.consumableDef.duration && jBP.consumableDef.value > iBP.consumableDef.value)
						{
							ConsumableItemData temp = ani;
							res[pass] = res[i];
							res[i] = temp;
						}
					} else {
						if (prefj.GetConsumableItemDefinition().value < prefi.GetConsumableItemDefinition().value)
						{
							ConsumableItemData temp = ani;
							res[pass] = res[i];
							res[i] = temp;
						}
					}
				}
			} 
		}
		return res;
	}

	/// <summary>
	/// Forces each filled slot's icon ScrollAutoHideElement to refresh; empty slots lack the
	/// filled-slot component and are skipped.
	/// </summary>
	protected void RefreshItemsThumbnails() {
		for (var i = 0; i < slots.Count; i++) {
			if (slots [i].gameObject.GetComponent<FENLAREXConsumableStorehouseSlotBase> () != null ) {
				slots [i].GetComponent<FENLAREXConsumableStorehouseSlotBase> ().icon.GetComponent<ScrollAutoHideElement> ().ForceRefresh ();
			}
		}
	}

	protected void ResetScrollRect() {
		scrollRect.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
	}

	/// <summary>
	/// Shows stored plus overflow items over the current level's capacity: 12 items at capacity 10
	/// reads 12/10 in red, while 10/10 stays white.
	/// </summary>
	protected void RefreshCapacityText() {
		int allItemsCounter = GameFSM.gameData.inventoryConsumable.GetAllItems(false).Count + GameFSM.gameData.inventoryConsumable.GetAllOverflowItems().Count;
		capacity.text = RebornLocalization.Get(capacity.GetComponent<CustomLocalization>().key) + " " + allItemsCounter + "/" + storeHouse.GetItemCapacity(myBuilding.GetLevel()-1);
		if (allItemsCounter > storeHouse.GetItemCapacity(myBuilding.GetLevel()-1))	{
			capacity.color = Color.red;
		} else {
			capacity.color = Color.white;
		}
	}

	/// <summary>
	/// Shows the conflict window and opens it with the booster whose conflict was selected.
	/// </summary>
	protected void OpenConflictWindow(ConsumableBoosterPrefab booster) {
		boosterConflictWindow.gameObject.SetActive(true);
		boosterConflictWindow.Open(booster);
	}
}
