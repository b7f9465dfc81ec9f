using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The user's game state that the managers keep and the save holds.
/// </summary>
[Serializable]
public class GameData
{
    /// <summary>
    /// The VIP subscription started (true) or is off (false).
    /// </summary>
    public static event Action<bool> OnVIPSuscriptionChange;

    public const int MAX_RECOVER_ITEMS = 12;
    /// <summary>
    /// What a reserved slot holds while rewards are checked.
    /// </summary>
    private static readonly EquipableItemData RESERVED_ARMORY_SLOT = new EquipableItemData(null);
    private static readonly ConsumableItemData RESERVED_CONSUMABLE_SLOT = new ConsumableItemData(null);

    /// <summary>
    /// Resource amounts, kept by FENLAREXResourcesManager.
    /// </summary>
    public List<FENLAREXResourcesCollection> resources = new List<FENLAREXResourcesCollection>();

    /// <summary>
    /// Orb amounts, kept by OrbManager.
    /// </summary>
    public List<OrbCollection> orbs = new List<OrbCollection>();

    /// <summary>
    /// Running tasks, kept by TaskManager.
    /// </summary>
    public List<Reborn.TaskManaging.Task<TaskTypes>> tasks = new List<Reborn.TaskManaging.Task<TaskTypes>>();

    /// <summary>
    /// The city's buildings as CityManager.Save last wrote them.
    /// </summary>
    public List<BuildingData> buildings = new List<BuildingData>();

    /// <summary>
    /// The user's live-ops campaign records, kept by CampaignManager.
    /// </summary>
    public List<CampaignData> campaigns = new List<CampaignData>();

    public Inventory<EquipableItemData> armory = new Inventory<EquipableItemData>();
    public Inventory<ConsumableItemData> inventoryConsumable = new Inventory<ConsumableItemData>();

    /// <summary>
    /// The gladiators as a JSON array of FighterData in its own (Newtonsoft) form, which keeps the
    /// dictionaries and dates JsonUtility skips. CityManager writes it; empty for a new user.
    /// </summary>
    public string fighters;

    /// <summary>
    /// The bonus of every statue in the city; its buildingId is the statue's id.
    /// </summary>
    public List<BonusData> statueBonuses = new List<BonusData>();

    /// <summary>
    /// Ids of the statues whose bonus reaches the whole city.
    /// </summary>
    public List<string> globalStatueIds = new List<string>();

    /// <summary>
    /// Bonuses that come from the player's status (a VIP subscription), not from statues.
    /// </summary>
    [NonSerialized]
    public List<GeneralBonusData> generalBonuses = new List<GeneralBonusData>();

    /// <summary>
    /// Rewards waiting to be claimed, oldest first, and apart those that are gifts: each a
    /// RewardsRegistry.SaveableRegistry in Newtonsoft JSON, which keeps its Type keys.
    /// </summary>
    public List<string> pendingRewards = new List<string>();
    public List<string> pendingRewardsFromGifts = new List<string>();

    /// <summary>
    /// A pending reward was stored (false) or claimed (true).
    /// </summary>
    public event Action<bool> OnPendingRewardsModified;

    /// <summary>
    /// The special offer on show (an index of ShopOffersManager.offers, -1 before the first),
    /// whether it was bought, and when it ends (server time, in ticks).
    /// </summary>
    public int actualOffer = -1;
    public bool actualOfferDisabled;
    public long offerExpireTicks;

    public DateTime offerExpireDate
    {
        get { return new DateTime(offerExpireTicks, DateTimeKind.Utc); }
    }

    /// <summary>
    /// The merchant chests bought, with the server time of each.
    /// </summary>
    public List<OpenChest> openChests = new List<OpenChest>();

    [Serializable]
    public class OpenChest
    {
        public string chestNameKey;
        public long date;
    }


    /// <summary>
    /// The store's answer on the VIP subscription, told to the listeners.
    /// </summary>
    public static void SetVIPSuscription(bool _active)
    {
        if (OnVIPSuscriptionChange != null)
        {
            OnVIPSuscriptionChange(_active);
        }
    }

    /// <summary>
    /// Items kept over the capacity take the new slots.
    /// </summary>
    public void AddArmorySlots(int _count)
    {
        armory.AddSlots(_count);
        foreach (EquipableItemData item in armory.GetAllOverflowItems())
        {
            armory.RemoveItem(item);
            armory.AddItem(item);
        }
    }

    public void AddConsumableSlots(int _count)
    {
        inventoryConsumable.AddSlots(_count);
        foreach (ConsumableItemData item in inventoryConsumable.GetAllOverflowItems())
        {
            inventoryConsumable.RemoveItem(item);
            inventoryConsumable.AddItem(item);
        }
    }

    /// <summary>
    /// Puts an item the user got in the armory (over the capacity when it is full) as one not seen
    /// yet; _save saves the game at once.
    /// </summary>
    public void AddArmoryItem(EquipableItemData _item, SlotType _slotType, bool _save)
    {
        armory.AddItem(_item, _slotType);
        FENLAREXEquipableItemManager.volatileItems.Add(_item);
        if (_save)
        {
            SaveGameManager.Instance.SaveGame();
        }
    }

    /// <summary>
    /// Sells the item: it leaves the armory and waits among the last 12 sold to be bought back.
    /// </summary>
    public void RemoveArmoryItem(string _id)
    {
        SellItem(armory, _id);
    }

    /// <summary>
    /// Buys back a sold item; an id that was not sold does nothing.
    /// </summary>
    public void RecoverArmoryItem(string _id)
    {
        RecoverItem(armory, _id);
    }

    /// <summary>
    /// Sold items can only be bought back until the armory closes.
    /// </summary>
    public void ClearArmoryRecoverItems()
    {
        armory.recoverItems.Clear();
    }

    /// <summary>
    /// Puts a consumable the user got in the storehouse (over the capacity when it is full);
    /// _save saves the game at once.
    /// </summary>
    public void AddConsumableItem(ConsumableItemData _item, bool _save)
    {
        inventoryConsumable.AddItem(_item, SlotType.Generic);
        if (_save)
        {
            SaveGameManager.Instance.SaveGame();
        }
    }

    public void ClearConsumableRecoverItems()
    {
        inventoryConsumable.recoverItems.Clear();
    }

    /// <summary>
    /// Sells the consumable: it leaves the storehouse and waits among the last 12 sold to be
    /// bought back.
    /// </summary>
    public void SellConsumableItem(string _id)
    {
        SellItem(inventoryConsumable, _id);
    }

    /// <summary>
    /// Buys back a sold consumable; an id that was not sold does nothing.
    /// </summary>
    public void RecoverConsumableItem(string _id)
    {
        RecoverItem(inventoryConsumable, _id);
    }

    private static void SellItem<T>(Inventory<T> _inventory, string _id) where T : GenericItemData
    {
        T item = _inventory.FindItem(_id);
        _inventory.RemoveItem(item);
        if (_inventory.recoverItems.Count == MAX_RECOVER_ITEMS)
        {
            _inventory.recoverItems.RemoveAt(0);
        }
        _inventory.recoverItems.Add(item);
    }

    private static void RecoverItem<T>(Inventory<T> _inventory, string _id) where T : GenericItemData
    {
        T item = _inventory.recoverItems.Find(i => i.id == _id);
        if (item != null)
        {
            _inventory.recoverItems.Remove(item);
            _inventory.AddItem(item);
        }
    }

    /// <summary>
    /// That status bonus of that type, or null when the player has none.
    /// </summary>
    public GeneralBonusData GetGeneralBonus(GeneralBonusReason _reason, BonusTypes _type)
    {
        return generalBonuses.Find(b => b.bonusReason == _reason && b.bonusType == _type);
    }

    public void RemoveConsumableItem(ConsumableItemData _item)
    {
        inventoryConsumable.RemoveItem(_item);
    }

    /// <summary>
    /// A gladiator was renamed: the save keeps the new name.
    /// </summary>
    public void SetFightersName()
    {
        CityManager.Instance.Save();
    }

    /// <summary>
    /// Each stat's global bonus as a fraction of it (0.1 is +10 %): the global FIGHTER_STATS
    /// statues raise every stat.
    /// </summary>
    public Dictionary<StatType, float> GetGlobalAccumulatedStatsBonus(FighterStats _stats)
    {
        Dictionary<StatType, float> bonus = new Dictionary<StatType, float>();
        foreach (FighterStats.StatEntry entry in _stats.stats)
        {
            bonus[entry.statType] = GetGlobalAccumulatedBonus(BonusTypes.FIGHTER_STATS, true, null);
        }
        return bonus;
    }

    /// <summary>
    /// Keeps the bonus of a statue being built; a global one reaches every building.
    /// </summary>
    public void AddSculptorStatueBonus(BonusData _bonus, bool _global)
    {
        statueBonuses.Add(_bonus);
        if (_global)
        {
            globalStatueIds.Add(_bonus.buildingId);
        }
    }

    /// <summary>
    /// The bonus of that statue, or null when it has none.
    /// </summary>
    public BonusData GetStatueBonusData(string _statueId)
    {
        return statueBonuses.Find(b => b.buildingId == _statueId);
    }

    public void RemoveSculptorStatueBonus(BonusData _bonus)
    {
        statueBonuses.RemoveAll(b => b.bonusId == _bonus.bonusId);
    }

    public void RemoveGlobalStatueBonus(BonusData _bonus)
    {
        globalStatueIds.Remove(_bonus.buildingId);
    }

    /// <summary>
    /// The summed value of the global statue bonuses of that type: as an increment when _additive
    /// (0.15 for +15 %), else as a factor (0.85). They reach every building alike.
    /// </summary>
    public float GetGlobalAccumulatedBonus(BonusTypes _type, bool _additive, Building _building)
    {
        float total = 0f;
        foreach (string id in globalStatueIds)
        {
            BonusData bonus = GetStatueBonusData(id);
            if (bonus != null && bonus.bonusType == _type)
            {
                total += bonus.cachedValue;
            }
        }
        return _additive ? total : 1f - total;
    }

    /// <summary>
    /// Keeps a reward to be claimed later (among the gifts when it is one).
    /// </summary>
    public void StorePendingReward(RewardsRegistry _reward)
    {
        (_reward.isAGift ? pendingRewardsFromGifts : pendingRewards).Add(JsonConvert.SerializeObject(new RewardsRegistry.SaveableRegistry(_reward)));
        if (OnPendingRewardsModified != null) OnPendingRewardsModified(false);
    }

    /// <summary>
    /// The oldest pending reward (or gift), or null when there is none.
    /// </summary>
    public RewardsRegistry GetFirstPendingReward(bool _fromGifts)
    {
        List<string> rewards = _fromGifts ? pendingRewardsFromGifts : pendingRewards;
        return rewards.Count > 0 ? JsonConvert.DeserializeObject<RewardsRegistry.SaveableRegistry>(rewards[0]).LoadRegistry() : null;
    }

    /// <summary>
    /// The pending reward with that registry's id was claimed.
    /// </summary>
    public void RemovePendingReward(RewardsRegistry _reward)
    {
        Predicate<string> sameId = (_saved) => JsonConvert.DeserializeObject<RewardsRegistry.SaveableRegistry>(_saved).id == _reward.Id;
        pendingRewards.RemoveAll(sameId);
        pendingRewardsFromGifts.RemoveAll(sameId);
        if (OnPendingRewardsModified != null) OnPendingRewardsModified(true);
    }

    /// <summary>
    /// Once the offer on show has ended, shows the next one from _now for its duration.
    /// </summary>
    public void CheckOffers(DateTime _now)
    {
        if (_now < offerExpireDate)
        {
            return;
        }
        ShopOffer[] offers = ShopOffersManager.Instance.offers;
        actualOffer = (actualOffer + 1) % offers.Length;
        actualOfferDisabled = false;
        offerExpireTicks = _now.AddHours(offers[actualOffer].durationHours).Ticks;
    }

    /// <summary>
    /// An offer is on show, not bought and not ended.
    /// </summary>
    public bool OfferAvailable()
    {
        return actualOffer >= 0 && !actualOfferDisabled && TimeManager.Instance.GetServerTime() < offerExpireDate;
    }

    public ShopOffer GetActualOffer()
    {
        return ShopOffersManager.Instance.offers[actualOffer];
    }

    /// <summary>
    /// The offer on show was bought: none shows until it would have ended.
    /// </summary>
    public void DisableActualOffer()
    {
        actualOfferDisabled = true;
    }

    public void AddOpenChest(string _chestNameKey, DateTime _date)
    {
        OpenChest chest = new OpenChest();
        chest.chestNameKey = _chestNameKey;
        chest.date = _date.Ticks;
        openChests.Add(chest);
    }

    /// <summary>
    /// The gladiators' average meta level (0 without any): the loot level of the merchant's
    /// chests.
    /// </summary>
    public int GetFightersTweakedMetalevel()
    {
        List<CityFighter> fighters = CityManager.Instance.GetAllFighters();
        if (fighters.Count == 0)
        {
            return 0;
        }
        int total = 0;
        foreach (CityFighter fighter in fighters)
        {
            total += fighter.Data.GetMetaLevel();
        }
        return total / fighters.Count;
    }

    /// <summary>
    /// Holds a free armory slot while rewards are checked (EquipableReward), so that rewards
    /// competing for the same room report the lack of it; cleared when the check ends.
    /// </summary>
    public void ReserveSpaceForArmoryItem()
    {
        Reserve(armory, RESERVED_ARMORY_SLOT);
    }

    public void ClearArmoryReservedSlots()
    {
        ClearReserved(armory, RESERVED_ARMORY_SLOT);
    }

    public void ReserveSpaceForConsumableItem()
    {
        Reserve(inventoryConsumable, RESERVED_CONSUMABLE_SLOT);
    }

    public void ClearConsumableReservedSlots()
    {
        ClearReserved(inventoryConsumable, RESERVED_CONSUMABLE_SLOT);
    }

    private static void Reserve<T>(Inventory<T> _inventory, T _reserved) where T : GenericItemData
    {
        ItemSlot<T> slot = _inventory.standardInventory.Find(s => s.itemData == null);
        if (slot != null)
        {
            slot.itemData = _reserved;
        }
    }

    private static void ClearReserved<T>(Inventory<T> _inventory, T _reserved) where T : GenericItemData
    {
        foreach (ItemSlot<T> slot in _inventory.standardInventory)
        {
            if (slot.itemData == _reserved)
            {
                slot.itemData = null;
            }
        }
    }
}
