/*
 * Attaches equipped item objects to anchor transforms on a fighter model, records them per slot,
 * and switches armor pieces and an aura particle effect. EquipItems applies an armor level first
 * and then equips each item. Each EquipItem clears the slot's anchor before parenting the new item
 * there. Only Head, LeftWeapon and RightWeapon have anchors, so items for any other slot are
 * destroyed instead of equipped.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FighterEquipment : MonoBehaviour
{
    [Serializable]
    public class ArmorConfigLvl
    {
        [HideInInspector]
        public string index;

        public List<GameObject> objectsToActivate;
        public List<GameObject> objectsToDeactivate;

        /// <summary>
        /// true shows objectsToActivate and hides objectsToDeactivate; false reverses both.
        /// </summary>
        public void Set(bool _active)
        {
            foreach (GameObject obj in objectsToActivate)
            {
                obj.SetActive(_active);
            }

            foreach (GameObject obj in objectsToDeactivate)
            {
                obj.SetActive(!_active);
            }
        }
    }

    public Transform helmetAnchor;
    public Transform leftArmAnchor;
    public Transform rightArmAnchor;
    public float weaponSizeScaler = 1f;

    public EquipableItemPrefab debugWepon;
    public ArmorConfigLvl[] armorLevels;

    public ParticleSystem auraParticles;

    /// <summary>
    /// Maps each slot to its equipped item. An emptied slot keeps its key with a null value.
    /// </summary>
    protected Dictionary<SlotType, EquipableItem> slots = new Dictionary<SlotType, EquipableItem>();

    private ParticleSystem particlesInstance;

    private void Awake()
    {
        // When a debug item is assigned, one instance is created and equipped as the component
        // wakes.
        if (debugWepon != null)
        {
            EquipableItemData itemData = new EquipableItemData(debugWepon.infoPrefabPath);
            EquipableItem item = FENLAREXEquipableItemManager.Instance.CreateItem(itemData);
            EquipItem(item);
        }
    }

    #region MESH COMBINE
    public void EquipItems(  int _armorLevel, bool _combineMesh, bool _isEditor, params EquipableItem[] _items)
    {
        SetArmor( _armorLevel);
        foreach (EquipableItem item in _items)
        {
            EquipItem(item, _isEditor);
        }
    }
    #endregion

    public void EquipItem(EquipableItem _item, bool _isEditor = false)
    {
        if (_item == null) { return; }

        EquipItem(_item, _item.itemPrefab.equipmentInfo.slotType, _isEditor);
    }

    public void EquipItem(EquipableItem _item, SlotType _slotType, bool _isEditor = false)
    {
        Transform parent = GetItemAnchor(_slotType);
        // With no anchor or no item, a given item is destroyed so it is not left unparented.
        if (parent == null || _item == null)
        {
            if (_item != null)
            {
                Destroy(_item.gameObject);
            }
            return;
        }

        // Destroys every child of the anchor, not only the recorded item.
        RemoveItem(_slotType);

        if (!slots.ContainsKey(_slotType))
        {
            slots.Add(_slotType, null);
        }

        // In editor mode, a new instance is created from the same info path and equipped in place
        // of the passed one.
        if(_isEditor)
        {
            EquipableItemData itemData = new EquipableItemData(_item.itemPrefab.infoPrefabPath);
            _item = FENLAREXEquipableItemManager.Instance.CreateItem(itemData);
        }

        slots[_slotType] = _item;

        // The item takes the anchor's layer, and its local transform is reset so it sits exactly
        // on the anchor.
        _item.gameObject.transform.MoveToLayer(parent.gameObject.layer);
        _item.transform.SetParent(parent, false);
        _item.transform.localPosition = Vector3.zero;
        _item.transform.localRotation = Quaternion.identity;
        _item.transform.localScale = Vector3.one;
        
        if(_slotType == SlotType.LeftWeapon || _slotType == SlotType.RightWeapon)
        {
            // Weapons are scaled uniformly, so a scaler of 1.5 gives a local scale of 1.5 on each
            // axis.
            _item.transform.localScale *= weaponSizeScaler;
        }
    }

    /// <summary>
    /// Each call creates another aura instance, and only the latest is kept for StopParticles. The
    /// aura prefab needs a HipFollower component.
    /// </summary>
    public void InitParticles()
    {
        particlesInstance = Instantiate(auraParticles);
        particlesInstance.transform.SetParent(transform);
        particlesInstance.GetComponent<HipFollower>().Init();
    }
    public void StopParticles()
    {
        if (particlesInstance != null)
        {
            // Stops emission without destroying the instance.
            particlesInstance.Stop();
        }
    }


    /// <summary>
    /// Returns null for a slot that was never used or has been emptied.
    /// </summary>
    public EquipableItem GetItem(SlotType _slotType)
    {
        if (slots.ContainsKey(_slotType))
        {
            return slots[_slotType];
        }

        return null;
    }

    public void RemoveItem(SlotType _slot)
    {
        Transform current = GetItemAnchor(_slot);
        if (current != null)
        {
            for (int i = current.childCount - 1; i >= 0; i--)
            {
                // DestroyImmediate removes each child at once, so the anchor is empty before a new
                // item is parented. Going backwards keeps the indexes valid as children disappear.
                DestroyImmediate(current.GetChild(i).gameObject);
            }
        }

        if (slots.ContainsKey(_slot))
        {
            slots[_slot] = null;
        }
    }

    public void RemoveAll()
    {
        // Iterates over a copy of the keys because RemoveItem writes into slots, which would
        // invalidate an enumerator over the dictionary itself.
        foreach (SlotType slot in new List<SlotType>(slots.Keys))
        {
            RemoveItem(slot);
        }
    }

    public Transform GetItemAnchor(SlotType _slot)
    {
        switch (_slot)
        {
            case SlotType.Head:
                return helmetAnchor;
            case SlotType.LeftWeapon:
                return leftArmAnchor;
            case SlotType.RightWeapon:
                return rightArmAnchor;
            default:
                return null;
        }
    }

    public void SetArmor(int _armorLevel)
    {
        // Only turns the given level on; other levels are not reset. The index must lie within
        // armorLevels.
        armorLevels[_armorLevel].Set(true);
    }

    public void ToggleEquipableItems(bool _option)
    {
        foreach (KeyValuePair<SlotType, EquipableItem> pair in slots)
        {
            // Empty slots are skipped; only equipped items are shown or hidden.
            if (pair.Value != null)
                pair.Value.gameObject.SetActive(_option);
        }
    }
}
