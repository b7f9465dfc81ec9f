/*
 * Shows one CityFighter in the window and lets the user change its equipment. OpenWithOwnedFighter
 * or OpenWithHiringFighter must run first: it stores the gladiator, and for hiring the costs, in
 * fields that Refresh and every handler read later. Refresh copies the fighter's data and stats
 * into the labels, stat rows, skills and, only while the equipment group is shown, the slots.
 * Touching a slot opens the item picker, and a pick moves items between the fighter and the
 * armory, then recomputes stats, saves and refreshes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One gladiator's window: power, rank, stats, skills and, for the user's own gladiators, the
/// equipment slots with their item picker and the consumables to use on it. A gladiator for hire
/// shows its price instead, on the button that hires it.
/// </summary>
public class FighterWindow : FENLAREXWindow
{
    public Text nameTxt;
    public Text powerTxt;
    public Text rankTxt;
    public Text priceTxt;
    public RebornButton hireButton;
    public Image classImg;
    /// <summary>
    /// One row per stat, in StatType order, and the rarity row.
    /// </summary>
    public FighterDetailRow[] statRows;
    public FighterDetailRow rarityRow;
    public FighterDetailSkill[] skills;
    public GameObject equipmentGrp;
    public FighterDetailSlot leftSlot;
    public FighterDetailSlot rightSlot;
    public FighterDetailSlot helmetSlot;
    public FighterDetailSlot util1Slot;
    public FighterDetailSlot util2Slot;
    public FighterDetailItemsOverlay itemsOverlay;
    public FighterDetailConsumablesOverlay consumablesOverlay;
    public RebornButton consumablesButton;

    private CityFighter fighter;
    private FENLAREXResourcesCollection[] hiringCosts;

    protected override void OnEnable()
    {
        base.OnEnable();
        // These are static events, so each enable adds another handler; OnDisable removes every
        // one of them, or a reopened window would handle each event twice.
        FighterDetailSlot.onSlotTouch += HandleOnSlotTouch;
        FighterDetailItemSelect.onSelectItem += HandleOnSelectItem;
        FighterDetailItemSelect.onItemInfo += HandleOnItemInfo;
        FighterDetailConsumableSelect.onItemInfo += HandleOnConsumableInfo;
        ConsumableItemPrefab.OnConsumableUsed += HandleOnConsumableUsed;
        consumablesButton.OnClickEvent += HandleOnConsumablesTouch;
        hireButton.OnClickEvent += HandleOnHireTouch;
    }

    protected override void OnDisable()
    {
        FighterDetailSlot.onSlotTouch -= HandleOnSlotTouch;
        FighterDetailItemSelect.onSelectItem -= HandleOnSelectItem;
        FighterDetailItemSelect.onItemInfo -= HandleOnItemInfo;
        FighterDetailConsumableSelect.onItemInfo -= HandleOnConsumableInfo;
        ConsumableItemPrefab.OnConsumableUsed -= HandleOnConsumableUsed;
        consumablesButton.OnClickEvent -= HandleOnConsumablesTouch;
        hireButton.OnClickEvent -= HandleOnHireTouch;
        base.OnDisable();
    }

    public void OpenWithOwnedFighter(CityFighter _fighter)
    {
        fighter = _fighter;
        // Calls base.Open rather than the override, so Refresh runs once, after the equipment
        // group has been shown or hidden.
        base.Open();
        equipmentGrp.SetActive(true);
        hireButton.gameObject.SetActive(false);
        Refresh();
    }

    /// <summary>
    /// A gladiator for hire: what it is and what it costs, without its equipment.
    /// </summary>
    public void OpenWithHiringFighter(CityFighter _fighter, FENLAREXResourcesCollection[] _costs)
    {
        fighter = _fighter;
        hiringCosts = _costs;
        base.Open();
        equipmentGrp.SetActive(false);
        hireButton.gameObject.SetActive(true);
        // The price label shows only the first cost, localized by "_" plus its type;
        // HandleOnHireTouch charges that same entry.
        priceTxt.text = _costs[0].quantity + " " + RebornLocalization.Get("_" + _costs[0].type);
        Refresh();
    }

    /// <summary>
    /// Reopened from the window stack with its gladiator.
    /// </summary>
    public override void Open()
    {
        // Relies on the gladiator stored by an earlier OpenWith call; fighter is null if neither
        // has run.
        base.Open();
        Refresh();
    }

    public override void Close(bool _withAnimation = true)
    {
        // Overlays and slot selections are reset here, so the next opening starts with no picker
        // open and no slot selected.
        itemsOverlay.Close(false);
        consumablesOverlay.Close();
        foreach (FighterDetailSlot slot in GetSlots())
        {
            slot.Close();
        }
        base.Close(_withAnimation);
    }

    private FighterDetailSlot[] GetSlots()
    {
        return new FighterDetailSlot[] { leftSlot, rightSlot, helmetSlot, util1Slot, util2Slot };
    }

    private void Refresh()
    {
        FighterData data = fighter.Data;
        FighterStats stats = fighter.GladiatorStats;
        nameTxt.text = data.name;
        powerTxt.text = RebornLocalization.Get("FIGHTER_POWER", stats.GetPower().ToString());
        rankTxt.text = FighterManager.Instance.GetReadableRankAndMetaLevel(data.GetMetaLevel());
        classImg.sprite = FighterManager.Instance.GetClassSprite(data.type);

        for (int i = 0; i < statRows.Length; i++)
        {
            // Row index is cast to StatType, so statRows must follow the enum's order; a stat the
            // fighter lacks makes GetStat return null.
            StatType type = (StatType)i;
            // Health shows current over max. Critical chances keep their fraction, while other
            // stats are rounded, so 12.6 damage shows as 13.
            string value = type == StatType.HEALTH
                ? fighter.GetCurrentHealth() + "/" + fighter.GetMaxHealth()
                : type == StatType.CRITICAL_CHANCES ? stats.GetStat(type).GetTotalValue().ToString() : stats.GetStat(type).GetTotalIntValue().ToString();
            // The last argument alternates with the row index; the rarity row continues that
            // pattern, so after 5 stat rows it gets false, like index 5 would.
            statRows[i].Initialize(type.ToString(), value, i % 2 == 0);
        }
        rarityRow.Initialize(data.rarity, statRows.Length % 2 == 0);

        // Active skills come first, then passive ones, each paired with its value from the data's
        // dictionaries.
        List<KeyValuePair<SkillScriptableObject, int>> learnt = new List<KeyValuePair<SkillScriptableObject, int>>();
        foreach (KeyValuePair<string, int> skill in data.activeSkills)
        {
            learnt.Add(new KeyValuePair<SkillScriptableObject, int>(FighterManager.Instance.LoadSkill(skill.Key, false), skill.Value));
        }
        foreach (KeyValuePair<string, int> skill in data.passiveSkills)
        {
            learnt.Add(new KeyValuePair<SkillScriptableObject, int>(FighterManager.Instance.LoadSkill(skill.Key, true), skill.Value));
        }
        for (int i = 0; i < skills.Length; i++)
        {
            // A skill whose asset fails to load empties its widget but does not shift later
            // skills; widgets past the learnt count are emptied too.
            if (i < learnt.Count && learnt[i].Key != null)
            {
                skills[i].Initialize(learnt[i].Key, learnt[i].Value);
            }
            else
            {
                skills[i].EmptySkill();
            }
        }

        // Only owned gladiators show equipment, since OpenWithHiringFighter hides the group.
        if (equipmentGrp.activeSelf)
        {
            RefreshSlots(data);
        }
    }

    /// <summary>
    /// The hands the class uses, and the helmet and utility slots once unlocked.
    /// </summary>
    private void RefreshSlots(FighterData _data)
    {
        WeaponCatchingTypes catching = FighterManager.Instance.GetCatchingType(_data.type);
        // A class that holds only one hand hides the other hand's slot, but both slots are still
        // initialized from the data.
        leftSlot.gameObject.SetActive(catching != WeaponCatchingTypes.RIGHT_ONLY);
        rightSlot.gameObject.SetActive(catching != WeaponCatchingTypes.LEFT_ONLY);
        leftSlot.Initialize(_data.GetItem(SlotType.LeftWeapon), 0);
        rightSlot.Initialize(_data.GetItem(SlotType.RightWeapon), 0);

        int rank = _data.initialRank;
        helmetSlot.Initialize(_data.GetItem(SlotType.Head), FighterManager.Instance.GetUnlockLevel(rank, UnlockTypes.Helmet, 0), _data.HasUnlock(UnlockTypes.Helmet));
        // Util1 opens once the UtilSlot unlock level is 0 or higher and util2 at 1 or higher: a
        // level of 0 opens one slot, 1 opens both.
        util1Slot.Initialize(_data.GetItem(SlotType.Utility1), FighterManager.Instance.GetUnlockLevel(rank, UnlockTypes.UtilSlot, 0), _data.GetUnlockLevel(UnlockTypes.UtilSlot) >= 0);
        util2Slot.Initialize(_data.GetItem(SlotType.Utility2), FighterManager.Instance.GetUnlockLevel(rank, UnlockTypes.UtilSlot, 1), _data.GetUnlockLevel(UnlockTypes.UtilSlot) >= 1);
    }

    private void HandleOnSlotTouch(SlotType _slot)
    {
        foreach (FighterDetailSlot slot in GetSlots())
        {
            // Exactly the touched slot is marked selected.
            slot.Select(slot.slotType == _slot);
        }
        // The consumables overlay is closed first, so the two overlays are never open at once;
        // HandleOnConsumablesTouch does the reverse.
        consumablesOverlay.Close();
        itemsOverlay.Open(fighter.Data.type, _slot, fighter.Data.GetItem(_slot), fighter.GladiatorStats, fighter.Data, fighter.Data.power);
    }

    /// <summary>
    /// Equips _item in _slot (null takes the slot's item off): the item it replaces goes back to
    /// the armory, the model wears the new one, and the power is worked out again.
    /// </summary>
    private void HandleOnSelectItem(EquipableItemData _item, SlotType _slot)
    {
        FighterData data = fighter.Data;
        // May be null when the fighter has no equipment model; the data and armory still change.
        FighterEquipment equipment = fighter.GetComponent<FighterEquipment>();
        EquipableItemData current = data.GetItem(_slot);
        if (current != null)
        {
            data.RemoveItem(current);
            GameFSM.gameData.armory.AddItem(current);
            if (equipment != null)
            {
                equipment.RemoveItem(_slot);
            }
        }
        if (_item != null)
        {
            GameFSM.gameData.armory.RemoveItem(_item);
            data.AddItem(_item, _slot);
            if (equipment != null)
            {
                equipment.EquipItem(FENLAREXEquipableItemManager.Instance.CreateItem(_item), _slot);
            }
            fighter.EquipAnimation();
        }
        // Stats are recomputed before Refresh so the power label and stat rows include the new
        // item.
        fighter.RefreshStats();
        CityManager.Instance.Save();
        Refresh();
    }

    /// <summary>
    /// Refused while the residence is full; else the price is confirmed (a shortfall offered for
    /// hard coins) and the gladiator joins the city.
    /// </summary>
    private void HandleOnHireTouch(GameObject _source)
    {
        string reason = CityManager.Instance.CanHireFighter();
        if (!string.IsNullOrEmpty(reason))
        {
            ErrorMessageManager.Instance.ShowError(reason, true);
            return;
        }
        FENLAREXBuySellWindow.Instance.Open(RebornLocalization.Get("HIRE_GLADIATOR"), RebornLocalization.Get("HIRE_GLADIATOR_MESSAGE", fighter.Data.name), "Hire Fighter", hiringCosts[0], HandleOnHired, true);
    }

    private void HandleOnHired(bool _paid, int _hardCoins)
    {
        // A cancelled or failed payment leaves the window open with the gladiator still for hire.
        if (_paid)
        {
            CityManager.Instance.HireFighter(fighter);
            Close();
        }
    }

    private void HandleOnItemInfo(EquipableItemData _item)
    {
        CityHud.Instance.itemWindow.Open(_item);
    }

    private void HandleOnConsumableInfo(ConsumableItemData _item)
    {
        CityHud.Instance.itemWindow.Open(_item);
    }

    private void HandleOnConsumablesTouch(GameObject _source)
    {
        itemsOverlay.Close(false);
        consumablesOverlay.Open(fighter);
    }

    /// <summary>
    /// A consumable used on this gladiator changes what the window shows; the save keeps it.
    /// </summary>
    private void HandleOnConsumableUsed(ConsumableType _type, CityFighter _fighter)
    {
        // The event fires for any gladiator, so only one matching the shown fighter by reference
        // triggers a save and refresh.
        if (_fighter == fighter)
        {
            CityManager.Instance.Save();
            Refresh();
        }
    }
}
