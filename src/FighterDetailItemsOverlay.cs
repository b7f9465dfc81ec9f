/*
 * Shows a scrollable list of the items that can go into one equipment slot of a fighter, and
 * closes it again when the same slot is opened twice. Open stores the fighter type and slot, which
 * FilterItems later reads as the armory filter callback, so both must be set before AddItems runs.
 * AddItems clones defaultItem once per item, sorts the rows the fighter can equip by power
 * difference, appends the others, and attaches all rows to the scroll content. RemoveItems calls
 * Close on each row, destroys it and resets itemsList. The static onOpenClose callback is told
 * when a slot's list opens and when it closes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class FighterDetailItemsOverlay : MonoBehaviour {
	/// <summary>
	/// A plain static delegate field, so any assignment replaces earlier listeners; it is
	/// null-checked before each call.
	/// </summary>
	public static OnOpenCloseEvent onOpenClose;
	public delegate void OnOpenCloseEvent(bool _isOpened, SlotType _slot);
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
	public delegate void EquipableTypeHandler(EquipableType _type);
	/// <summary>
	/// Raised once per AddItems that finds at least one item, with the type of the first filtered
	/// item.
	/// </summary>
	public static event EquipableTypeHandler OnWeaponsViewed;

	public FighterDetailItemSelect defaultItem;
	public RebornButton closeBtn;
	public Text itemTypeTxt;
	public ScrollFitter scrollFitter;
	public List<FighterDetailItemSelect> itemsList = new List<FighterDetailItemSelect>();
	/// <summary>
	/// Caps how many rows call ShowIcon while being inserted; shownThumbnails is reset by Open, so
	/// with a cap of 4 and ten items only the first four inserted rows load icons.
	/// </summary>
	public int thumbnailsToShowOnOpen;
	public Transform scrollRect;
	private SlotType slot;
	private FighterTypes fighterType;
	private RectTransform tr;
	private int shownThumbnails;

	void OnEnable () {
		closeBtn.OnClickEvent += OnCloseTouch;
	}

	void OnDisable(){
		closeBtn.OnClickEvent -= OnCloseTouch;
	}

	public void Open(FighterTypes _fighterType, SlotType _slot, EquipableItemData _previousItem, FighterStats _fighterStats, FighterData _fighterData, float _currentPower) {
		Initialize();
		shownThumbnails = 0;
		scrollRect.localPosition = new Vector3 (0, 0, 0);
		
		// Open/Close Mechanism
		if (gameObject.activeSelf){
			// slot still holds the previously opened slot here, because it is only reassigned
			// below.
			if (slot == _slot){
				// We are opening the same slot, close the screen
				Close(true);
				return;
			} else {
				// When switching to a different slot, the old rows are cleared and the old slot is
				// reported closed before the new one is reported open.
				RemoveItems();

				if (onOpenClose != null){
					onOpenClose(false, slot);
				}
			}
		} else {
			gameObject.SetActive(true);
		}

		// These fields must be set before AddItems, because FilterItems reads them instead of
		// taking parameters.
		fighterType = _fighterType;
		slot = _slot;

		if (onOpenClose != null){
			onOpenClose(true, slot);
		}
		
		// Display slot type for feedback
		itemTypeTxt.text = RebornLocalization.Get("SELECT_ITEM");

		// Add items currently available
		AddItems(_slot, _previousItem, _fighterStats, _fighterData, _currentPower);
	}

	public void Close(bool _animate) {
		if (!gameObject.activeSelf) return;

		RemoveItems();
		Initialize();
		gameObject.SetActive(false);

		if (onOpenClose != null){
			onOpenClose(false, slot);
		}
	}
	
	private void Initialize(){
		// The RectTransform is cached on the first call; later calls return at once.
		if (tr != null) return;
		
		tr = transform as RectTransform;
	}

	private void AddItems(SlotType _slot, EquipableItemData _previousItem,  FighterStats _fighterStats, FighterData _fighterData, float _currentPower) {
        EquipableItemDefinition prevItemDefinition = null;
        int prevItemLvl = 0;
		string prevItemId = string.Empty;
        // FilterItems is passed as the predicate, so the fighterType and slot fields decide which
        // armory items come back.
        List<EquipableItemData> filteredItems = GameFSM.gameData.armory.FilterItems(FilterItems, true);

		// Handle previous item if available
        if (_previousItem != null) {
			prevItemDefinition = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(_previousItem.objPath).equipmentInfo;
            prevItemLvl = _previousItem.GetForgeLevel(false);
			prevItemId = _previousItem.id;

			// Add the item the fighter is currently equipping
			filteredItems.Add(_previousItem);
        }

		// Display confirm message if there's no items available
		if (filteredItems.Count == 0){
			// This happens after Open has activated the object, so Close(false) deactivates it
			// again and reports the slot closed.
			ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("NO_COMPATIBLE_ITEMS_ERROR"), true);
			Close(false);
			return;
		}

		// Invoke event that items are being viewed (for tutorial)
		EquipableItemPrefab defItem = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(filteredItems[0].objPath);
		if (OnWeaponsViewed != null){
			OnWeaponsViewed(defItem.equipmentInfo.type);
		}

		// Create equippable list
		List<EquipableItemData> sortedWeapons = new List<EquipableItemData>();
		List<EquipableItemData> unsortedWeapons = new List<EquipableItemData>();
		foreach (EquipableItemData item in filteredItems) {
			EquipableItemPrefab itemObjData = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(item.objPath);
			// The equipped item always goes into the first group, even when CanEquip rejects it.
			if (_fighterData.CanEquip(itemObjData) || prevItemId == item.id)
				sortedWeapons.Add(item);
			else
				unsortedWeapons.Add(item);
		}

		// defaultItem is the template; it is active while being cloned so the clones start active,
		// then hidden again.
		defaultItem.gameObject.SetActive(true);
		foreach(EquipableItemData itemData in sortedWeapons){
			InsertItem(itemData, _slot, prevItemDefinition, prevItemLvl, _fighterStats, true, prevItemId, _currentPower, _fighterData);
		}
		// Only the equipable rows are in itemsList at this point, so sorting by PowerDiff in
		// descending order (for example 3, -1, 7 becomes 7, 3, -1) leaves the rows that cannot be
		// equipped to be appended afterwards in filter order.
		itemsList.Sort(delegate(FighterDetailItemSelect x, FighterDetailItemSelect y) {
			return y.PowerDiff.CompareTo (x.PowerDiff);
		});

		foreach(EquipableItemData itemData in unsortedWeapons){
			InsertItem(itemData, _slot, prevItemDefinition, prevItemLvl, _fighterStats, false, prevItemId, _currentPower, _fighterData);
		}
		defaultItem.gameObject.SetActive(false);

		// Re-order items
		for (int i = 0; i < itemsList.Count; ++i){
			FighterDetailItemSelect item = itemsList[i];
			// Clones are created without a parent; attaching them in list order adds each one as
			// the last child, so the display order follows itemsList.
			item.transform.SetParent(scrollRect, false);
		}
		
		// Bounds are recomputed only after every row has been attached.
		scrollFitter.UpdateBounds();
	}

	private void RemoveItems(){
		foreach(FighterDetailItemSelect item in itemsList){
			item.Close();
			Destroy(item.gameObject);
		}

		// A new list replaces the old one, so any reference to the previous list still holds the
		// destroyed rows.
		itemsList = new List<FighterDetailItemSelect>();
	}

	private bool FilterItems(EquipableItemData _itemData){
		bool shouldIncludeItem = false;
		EquipableItemPrefab def = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(_itemData.objPath);
		EquipableType type = EquipableType.NONE;

		// Check if item is applicable to this fighter
		if (def.equipmentInfo.canBeUsedBy == fighterType || def.equipmentInfo.canBeUsedBy == FighterTypes.ALL){
			// Check if item is applicable to this slot
			switch (slot){
				case SlotType.Head:
					type = EquipableType.HELMET;
					break;

				case SlotType.LeftWeapon:
				case SlotType.RightWeapon:
					// Weapon slots depend on the fighter type: for SWORD_SHIELD the left slot
					// needs SHIELD and the right needs SWORD, and any other fighter type leaves
					// the type at NONE.
					switch (fighterType){
						case FighterTypes.DUAL_WEAPON:
							type = EquipableType.DUAL;
							break;

						case FighterTypes.SPEAR:
							type = EquipableType.SPEAR;
							break;

						case FighterTypes.SWORD_SHIELD:
							type = slot == SlotType.LeftWeapon ? EquipableType.SHIELD : EquipableType.SWORD;
							break;

						case FighterTypes.TWO_HANDED:
							type = EquipableType.TWOHANDS;
							break;
					}
					break;

				case SlotType.Utility1:
					type = EquipableType.UTIL1;
					break;

				case SlotType.Utility2:
					type = EquipableType.UTIL2;
					break;
			}
			// A slot not handled by the switch keeps NONE, so only items whose type is NONE would
			// match.
			shouldIncludeItem = (def.equipmentInfo.type == type);
		}

		return  shouldIncludeItem;
	}

	public void InsertItem(EquipableItemData _item, SlotType _slot, EquipableItemDefinition _prevItemDefinition, int _prevItemLvl, FighterStats _fighterStats, bool _canEquip, string _prevItemId, float _currentPower, FighterData _fighterData) {
		FighterDetailItemSelect item = Instantiate<FighterDetailItemSelect>(defaultItem);
		item.gameObject.name = _item.objPath;
		item.Initialize(_item, _slot, _prevItemDefinition, _prevItemLvl, _fighterStats, _canEquip, _currentPower, _prevItemId == _item.id, _fighterData);

		// Force icon update if max items is not reached
		item.icon.enabled = false;
		item.icon.enabled = true;
		// Counts the rows that have loaded an icon against thumbnailsToShowOnOpen.
		if (shownThumbnails < thumbnailsToShowOnOpen){
			shownThumbnails++;
			if (item.icon.enabled)
				item.ShowIcon();
		}

		// Add to list
		itemsList.Add(item);
	}

	private void OnCloseTouch(GameObject _source){
		Close(true);
	}
}
