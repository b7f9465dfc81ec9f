/*
 * An equipment slot in the fighter detail item picker. Initialize sets the main stat text, the
 * multi-stat marker and a power-change arrow. It wires the button to toggle equipping, or to show
 * a rank error for items the fighter can neither equip nor already wears. A toggle broadcasts the
 * choice through the static onSelectItem event, which every subscribed slot hears, so only the
 * matching item stays marked as equipped and every subscribed arrow is recomputed.
 */
using RebornLocalizationPublished;
using UnityEngine;
using UnityEngine.UI;

public class FighterDetailItemSelect : FENLAREXItemSlotBase
{
    public delegate void OnItemInfo(EquipableItemData _item);
    public static event OnItemInfo onItemInfo;

    public delegate void OnSelectItem(EquipableItemData _item, SlotType _slot);
    public static event OnSelectItem onSelectItem;

    public Image arrowImg;
    public GameObject arrowParent;
    public RebornButton btn;
    public GameObject equippedText;
    public Image classImg;

    /// <summary>
    /// The equipped state is whether equippedText is active, and the setter touches it only on a
    /// real change.
    /// </summary>
    public bool isEquipped
    {
        get
        {
            return equippedText.activeSelf;
        }
        set
        {
            if (isEquipped != value)
            {
                equippedText.SetActive(value);
            }
        }
    }

    private bool isEquipable;
    private FighterData fighterData;
    private FighterStats fighterStats;
    private EquipableItemDefinition itemPrefab;

    private SlotType slot;

    public int PowerDiff { get; private set; }

    public void Initialize(EquipableItemData _item, SlotType _slot, EquipableItemDefinition _previousItem, int _previousItemLvl, FighterStats _fighterStats, bool _isEquipable, float _prevPower, bool _isEquipped, FighterData _fighterData)
    {
        base.Initialize(_item);

        this.isEquipped = _isEquipped;

        this.slot = _slot;
        this.isEquipable = _isEquipable;

        Item = _item;
        fighterData = _fighterData;
        fighterStats = _fighterStats;

        // Only selectable slots subscribe to onSelectItem. Close must run to unsubscribe, because
        // the static event keeps a reference to every subscribed slot.
        if (!isEquipable && !isEquipped)
        {
            btn.OnClickEvent += OnTouchDisabled;
        }
        else
        {
            btn.OnClickEvent += OnTouch;
            onSelectItem += OnEquippItemHandler;
        }

        FighterStatModifierSO.SerializableFighterStatModifier mainStat = itemInfoPrefab.equipmentInfo.GetMainStat();

        if (mainStat != null)
        {
            // The value is truncated to an int for display. A main stat of zero or less hides both
            // the value and its icon, and with no main stat neither is changed.
            float mainStatValue = mainStat.GetValue(Item.GetForgeLevel(false));
            if (mainStatValue > 0)
            {
                value.text = ((int)mainStatValue).ToString();
                statImg.sprite = mainStat.statModifier.fighterStat.sprite;
            }
            else
            {
                value.gameObject.SetActive(false);
                statImg.gameObject.SetActive(false);
            }
        }

        if (itemInfoPrefab.equipmentInfo.HasMoreThanOneStat())
        {
            isEspecial.gameObject.SetActive(true);
        }
        else
        {
            isEspecial.gameObject.SetActive(false);
        }

        RefreshArrow();

        if (!isEquipable && !isEquipped)
        {
            arrowParent.SetActive(false);
            DisableWeapon("FIGHTER_WEAPON_RANK_INFO", Color.red);
        }
    }

    public void Close()
    {
        icon.Remove(false);
        onSelectItem -= OnEquippItemHandler;
    }

    private void OnEquippItemHandler(EquipableItemData _otherItem, SlotType _slot)
    {
        // This handler hears every slot's selection, whatever its SlotType. A non-null item marks
        // this slot as equipped only on an id match, while a null (unequip) leaves the mark as it
        // is.
        if (_otherItem != null)
        {
            isEquipped = _otherItem.id == Item.id;
        }

        RefreshArrow();
    }

    private void RefreshArrow()
    {
        PowerDiff = FighterManager.Instance.IsFighterBetterEquipped(fighterData, fighterStats, itemInfoPrefab.equipmentInfo, Item);
        // A positive difference shows a green arrow upright, a negative one shows a red arrow
        // turned 180 degrees, and zero hides it.
        if (PowerDiff > 0)
        {
            arrowImg.gameObject.SetActive(true);
            arrowImg.color = Color.green;
            arrowImg.transform.localEulerAngles = Vector3.zero;
        }
        else if (PowerDiff < 0)
        {
            arrowImg.gameObject.SetActive(true);
            arrowImg.color = Color.red;
            arrowImg.transform.localEulerAngles = new Vector3(0, 0, 180);
        }
        else if (PowerDiff == 0)
        {
            arrowImg.gameObject.SetActive(false);
        }
    }

    private void OnTouch(GameObject _source)
    {
        isEquipped = !isEquipped;

        // The broadcast also reaches this slot's own OnEquippItemHandler, which resets isEquipped
        // from the id match. Unequipping sends null with the slot.
        if (onSelectItem != null)
        {
            if (isEquipped)
            {
                onSelectItem(Item, slot);
            }
            else
            {
                onSelectItem(null, slot);
            }
        }

        EquipableItemPrefab itemPrefab = null;
        itemPrefab = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(Item.objPath);
        // Equipability is re-checked after every tap. If it now fails, the slot is greyed out, its
        // button is switched to the error handler and it stops hearing selections.
        isEquipable = itemPrefab != null && fighterData.CanEquip(itemPrefab);

        if (!isEquipable)
        {
            arrowParent.SetActive(false);
            DisableWeapon("FIGHTER_WEAPON_RANK_INFO", Color.red);
            btn.OnClickEvent += OnTouchDisabled;
            btn.OnClickEvent -= OnTouch;

            onSelectItem -= OnEquippItemHandler;
        }
    }

    private void OnTouchDisabled(GameObject _source)
    {
        ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("FIGHTER_WEAPON_ERROR_RANK"), false);
    }

    public override void HandleInfoButtonClicked(GameObject _source)
    {
        if (onItemInfo != null) onItemInfo(Item);
    }
}
