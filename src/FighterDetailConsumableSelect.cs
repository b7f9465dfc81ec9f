/*
 * A consumable slot in the fighter detail overlay. Initialize fills the value text, type icon and
 * sort keys from the item's definition and hooks the button. A tap uses the item on the fighter if
 * CanBeUsed reports no error, and otherwise shows the returned error. While enabled, the slot
 * listens for any consumable being used and greys itself out when an item of the same type can no
 * longer be used.
 */
using System;
using RebornLocalizationPublished;
using UnityEngine;
using UnityEngine.UI;

public class FighterDetailConsumableSelect : FENLAREXConsumableSlotBase
{
    public delegate void OnItemInfo(ConsumableItemData _item);
    public static event OnItemInfo onItemInfo;

    public RebornButton btn;
    public Image consumableTypeSprite;
    
    private ConsumableItemPrefab itemPrefab;
    private SlotType slot;
    private bool isEquipable;
    private CityFighter fighter;

    /// <summary>
    /// Type, LootMetaLevel and Rarity are exposed as ints so the overlay can sort slots by them.
    /// </summary>
    public int Type { get; private set; }

    public int LootMetaLevel { get; private set; }

    public int Rarity { get; private set; }

    private void OnEnable()
    {
        infoButton.OnClickEvent += HandleInfoButtonClicked;
        ConsumableItemPrefab.OnConsumableUsed += ConsumableItemPrefab_OnConsumableUsed;
    }

    private void OnDisable()
    {
        infoButton.OnClickEvent -= HandleInfoButtonClicked;
        ConsumableItemPrefab.OnConsumableUsed -= ConsumableItemPrefab_OnConsumableUsed;
    }

    public void Initialize(ConsumableItemData _item, CityFighter _fighter, FighterStats _fighterStats, FighterData _fighterData, bool _isEquipable)
    {
        base.Initialize(_item);

        Item = _item;
        fighter = _fighter;
        this.isEquipable = _isEquipable;

        itemPrefab = FENLAREXConsumableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);

        ConsumableItemDefinition itemDefinition = this.itemPrefab.GetConsumableItemDefinition();
        
        Color valueColor = itemDefinition.valueColor;
        value.text = itemDefinition.GetFormattedValue();
        value.color = valueColor;

        consumableTypeSprite.overrideSprite = GetConsumableTypeSprite();

        Type = (int)itemDefinition.type;
        LootMetaLevel = itemDefinition.lootMetalevel;
        Rarity = (int)itemDefinition.rarity;
        
        btn.OnClickEvent += OnTouch;

        // Items the fighter can't use still get a slot, but it is greyed out.
        if (!isEquipable)
        {
            DisableConsumable(String.Empty, Color.gray);
        }
    }

    public void Close()
    {
        icon.Remove(false);
    }

    private void OnTouch(GameObject _source)
    {
        // CanBeUsed returns an error key, and null or empty means the item may be used. On success
        // the slot hides itself before the use is applied.
        string errors = this.itemPrefab.CanBeUsed(fighter);
        if (String.IsNullOrEmpty(errors))
        {
            gameObject.SetActive(false);
            fighter.Data.UseConsumable(fighter, itemPrefab, Item);
        }
        else
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(errors), true);
        }
    }

    public override void HandleInfoButtonClicked(GameObject _source)
    {
        if (onItemInfo != null) onItemInfo(Item);
    }

    private void ConsumableItemPrefab_OnConsumableUsed(ConsumableType _consumableType, CityFighter _fighter)
    {
        // The event's fighter argument is not checked; usability is re-tested against this slot's
        // own fighter. This handler only greys slots out and never re-enables them.
        if (_consumableType == itemPrefab.GetConsumableItemDefinition().type)
        {
            isEquipable = String.IsNullOrEmpty(itemPrefab.CanBeUsed(fighter));

            if (!isEquipable)
            {
                DisableConsumable(String.Empty, Color.gray);
            }
        }
    }

    protected Sprite GetConsumableTypeSprite()
    {
        return itemInfoPrefab.consumableIcon;
    }
}
