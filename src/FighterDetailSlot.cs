/*
 * Represents one equipment slot on the fighter details screen. Locked slots show their unlock
 * rank; unlocked ones show a thumbnail of the equipped item, loaded asynchronously. The
 * thumbnail's onShow and onHide hooks start and cancel that load, and they are unsubscribed when
 * the slot is emptied, in Close and in OnDestroy. Touching the slot marks it selected and raises
 * the static onSlotTouch with its slot type; deselecting is done through Select.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class FighterDetailSlot : MonoBehaviour{
	public delegate void OnSlotTouch(SlotType _slot);
	public static event OnSlotTouch onSlotTouch;
    
	public SlotType slotType;
	public Image selectedImg;
	public Image defaultItemImg;
	public Text unlockAtLevelTxt;
    public Thumbnail itemThumbnail;
    
	public GameObject unlockedGrp;
	public GameObject lockedGrp;
    public RebornButton btn;
	
	public bool IsLocked { get; private set; }

    private EquipableItemData item;
    private bool isSelected;
    private SmartCoroutine itemCoroutine;
	
	public void Initialize(EquipableItemData _item, int _unlockAtLvl, bool _unlocked = true){
		IsLocked = !_unlocked;

		bool hasItem = _item != null;

		unlockedGrp.SetActive(!IsLocked);
		lockedGrp.SetActive(IsLocked);
        defaultItemImg.gameObject.SetActive(!hasItem);

		if (!hasItem){
			// An empty slot drops the thumbnail hooks, so the thumbnail no longer triggers loads.
			itemThumbnail.onShow -= ShowThumbnail;
			itemThumbnail.onHide -= RemoveCoroutine;
			itemThumbnail.gameObject.SetActive(false);
		}

		btn.interactable = !IsLocked;

		if (IsLocked){
			// Set level unlock
			unlockAtLevelTxt.text = FighterManager.Instance.GetReadableRankAndMetaLevel(_unlockAtLvl);
			// Returns before item is assigned, so a locked slot keeps whatever item it held
			// before.
			return;
		}

		item = _item;

		
		// Load item
		if (hasItem){
			itemThumbnail.gameObject.SetActive(true);
			ShowThumbnail();

			// Removing before adding keeps a single subscription when Initialize runs again.
			itemThumbnail.onShow -= ShowThumbnail;
			itemThumbnail.onHide -= RemoveCoroutine;
			itemThumbnail.onShow += ShowThumbnail;
			itemThumbnail.onHide += RemoveCoroutine;
		}
	}

	public void Close(){
		Select(false, true);
		itemThumbnail.Remove(false);
		if (item != null){
			itemThumbnail.onShow -= ShowThumbnail;
			itemThumbnail.onHide -= RemoveCoroutine;
		}
		
	}

	void OnEnable () {
		btn.OnClickEvent += OnTouch;
	}

	void OnDisable(){
		btn.OnClickEvent -= OnTouch;
	}

    void OnDestroy(){

        if (item != null) {
			itemThumbnail.onShow -= ShowThumbnail;
			itemThumbnail.onHide -= RemoveCoroutine;
        }
    }

	public void Select(bool _select, bool _force = false) {

		// _force applies the visual state even when isSelected already matches, as Close does.
		if (!_force && _select == isSelected)
			return;

		isSelected = _select;
		selectedImg.gameObject.SetActive(_select);
	}
    
    private void ShowThumbnail() {

        // No load starts while the object is inactive.
        if (!gameObject.activeSelf)
            return;

        // Any pending load and the existing thumbnail are cleared before a new load starts.
        RemoveCoroutine();
        itemCoroutine = FENLAREXEquipableItemManager.Instance.CreateItemAsync(
            item, delegate(EquipableItem loadedItem) {

				// Results that arrive after item was cleared, or from a failed load, are ignored.
				if (item == null || loadedItem == null)
					return;

				// Check if is 2D item, so we don't need to enable mesh sizes
				if (loadedItem.itemPrefab.equipmentInfo.is2D){
					// 2D items are captured from their sprite texture, at 0.6 scale for UTIL2 and
					// 1 otherwise, and the spawned object is destroyed afterwards; 3D objects are
					// passed to TakeSnapshot instead.
					float scale = 1;
					if (loadedItem.itemPrefab.equipmentInfo.type == EquipableType.UTIL2)
						scale = 0.6f;

					itemThumbnail.TakeSnapshot(loadedItem.GetComponent<SpriteRenderer>().sprite.texture, scale);
					Destroy(loadedItem.gameObject);
				} else {
					itemThumbnail.TakeSnapshot(item.objPath, loadedItem.gameObject, "DEFAULT_SLOT", false, default(Vector2), false);
				}
            }, true, string.Empty
        );
    }

	private void RemoveCoroutine() {
		if (itemCoroutine != null)
			itemCoroutine.Kill ();
		// The thumbnail is destroyed even when no load was pending.
		itemThumbnail.DestroyThumbnail();
        itemCoroutine = null;
    }

    private void OnTouch(GameObject _source){
		Select (true);
		if (onSlotTouch != null)
			onSlotTouch.Invoke(slotType);
	}
}
