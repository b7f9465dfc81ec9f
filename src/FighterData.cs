/*
 * Holds the saved state of one fighter: identity, equipment inventory, experience, level and rank,
 * normalized health, skills, unlocks and the training loss date. Fields are persisted by
 * Newtonsoft JSON; members marked JsonIgnore, such as the new-unlock markers and the enemy
 * modifiers, are not. Level, rank and skill values are stored zero-based, and the human-readable
 * flag on their getters adds 1. Experience queries read curves from FighterManager's experience
 * modules, while inventory calls pass straight through to the Inventory instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using SkinManager;

[Serializable]
public class FighterData
{
    public static readonly float ARMOR_LVL_INCREMENTS = 5f;

    [Serializable]
    public class LevelData
    {
        public int metaLvl;
        public int lvl;
        public int rank;
    }

    /// <summary>
    /// Sorts by power, highest first. With x at 100 and y at 150 the result is 50, so x comes after
    /// y.
    /// </summary>
    public class FighterDataPowerComparer : IComparer<FighterData>
    {
        public int Compare(FighterData x, FighterData y)
        {
            return y.power - x.power;
        }
    }

    public string name;
    /// <summary>
    /// Each constructed instance gets a new GUID. When deserializing, a stored id replaces it.
    /// </summary>
    public string id = Guid.NewGuid().ToString();
    public Inventory<EquipableItemData> inventory = new Inventory<EquipableItemData>();

    public int totalExperience = 0;
    public int power = 1;
    public int training = 0;

    public Rarity rarity;
    public FighterData.LevelData lvlData = new FighterData.LevelData();

    public float normalizedHealth = 1f;

    public string visualPrefab;
    public string combatPrefab;
    public string cityPrefab;
    public FighterTypes type;

    public int initialRank = 0;
    public SavableSkinConfig savableSkinConfig;

    public Dictionary<string, int> activeSkills = new Dictionary<string, int>();
    public Dictionary<string, int> passiveSkills = new Dictionary<string, int>();
    /// <summary>
    /// Maps each unlock type to its level. HasUnlock tests whether a key is present.
    /// </summary>
    public Dictionary<UnlockTypes, int> unlocks = new Dictionary<UnlockTypes, int>();

    /// <summary>
    /// Lists unlocks added since the list was last cleared. It is not saved, so these markers are
    /// lost on reload.
    /// </summary>
    [JsonIgnore]
    public List<UnlockTypes> newUnlocks = new List<UnlockTypes>();

    /// <summary>
    /// Reads the ArmorPart unlock level, or 0 when that unlock is missing. The setter discards any
    /// assigned value.
    /// </summary>
    [JsonIgnore]
    public int ArmorLevel
    {
        get
        {
            if(HasUnlock(UnlockTypes.ArmorPart))
                return GetUnlockLevel(UnlockTypes.ArmorPart);
            else
                return 0;
        }
        private set{ }
    }

    /// <summary>
    /// DateTime.MinValue means no loss date is set; HasTrainingLost tests against it.
    /// </summary>
    public DateTime trainingLostDate = DateTime.MinValue;

    // Attributes for AI fighters
    public bool isAI = false;
    public float AImetalevelTweak = 0f;

    [JsonIgnore]
    public int metalevelReference = 0;

    [JsonIgnore]
    public FighterStatModifierSO.SerializableFighterStatModifier[] enemyCustomModifiers = null;

    public FighterData()
    {
        
    }

    /// <summary>
    /// Makes a deep copy through a JSON round trip. Fields marked JsonIgnore come back at their
    /// defaults, so enemyCustomModifiers is reattached by reference, while newUnlocks and
    /// metalevelReference are not carried over.
    /// </summary>
    public FighterData CreateCopy()
    {
        string json = JsonConvert.SerializeObject(this);
        FighterData copy = JsonConvert.DeserializeObject<FighterData>(json);
        copy.enemyCustomModifiers = enemyCustomModifiers;

        return copy;
    }

    public FighterData(FighterData.LevelData _lvlData) : this()
    {
        lvlData = _lvlData;
    }

    #region UTILS
    public bool CanPromote()
    {
        return FighterManager.Instance.CanPromote(this);
    }

    public bool CanLevelUp()
    {
        // This is the experience gained inside the current meta level. levelSpanExp is the span
        // needed to finish that level.
        int gainedExp = GetNeededExpToNextLevel();
        int levelSpanExp = GetRelativeExpToNextLevel();

        // True when the experience gained covers the span and lvl is below the last level of a
        // rank. Example: a gained value of 200 against a span of 150 gives -50, so the result is
        // true when lvl < LEVELS_PER_RANK - 1.
        return (levelSpanExp - gainedExp) <= 0 && lvlData.lvl < FighterManager.LEVELS_PER_RANK - 1;
    }

    /// <summary>
    /// These are exact float comparisons: only exactly 1 counts as healed, and only exactly 0
    /// counts as dead.
    /// </summary>
    public bool IsHealed()
    {
        return normalizedHealth == 1f;
    }

    public bool IsDead()
    {
        return normalizedHealth == 0f;
    }
    #endregion

    #region INVENTORY
    /// <summary>
    /// Gives each of the five slot types one slot.
    /// </summary>
    public void InitializeInventory()
    {
        inventory.Init(new Dictionary<SlotType, int>()
        {
            { SlotType.Head, 1 },
            { SlotType.LeftWeapon, 1 },
            { SlotType.RightWeapon, 1 },
            { SlotType.Utility1, 1 },
            { SlotType.Utility2, 1 },
        });
    }

    public bool AddItem(EquipableItemData _item)
    {
        return inventory.AddItem(_item);
    }

    public bool AddItem(EquipableItemData _item, SlotType _slot)
    {
        return inventory.AddItem(_item, _slot);
    }

    public void RemoveItem(EquipableItemData _item)
    {
        inventory.RemoveItem(_item);
    }

    /// <summary>
    /// Returns the first item found for the slot, or null when there is none.
    /// </summary>
    public EquipableItemData GetItem(SlotType _type)
    {
        var items = inventory.FindItemsBySlotType(_type);
        if (items == null || items.Count == 0)
        {
            return null;
        }

        return items[0];
    }

    public List<EquipableItemData> GetAllItems()
    {
        return inventory.GetAllItems();
    }

    /// <summary>
    /// All four checks must pass: the item is not scrap, it is usable by this fighter's type or by
    /// ALL, the rank meets the item's minimum, and the slot is unlocked.
    /// </summary>
    public bool CanEquip(EquipableItemPrefab _item)
    {
        if(_item == null)
        {
            return false;
        }

        bool isScrap = _item.equipmentInfo.type == EquipableType.SCRAP;
        bool isFighterType = _item.equipmentInfo.canBeUsedBy == FighterTypes.ALL || _item.equipmentInfo.canBeUsedBy == type;

        bool isSlotType = false;
        bool isLevelRequirementMet = GetCurrentRank() >= _item.equipmentInfo.minimumRankForEquip;

        // Head needs any Helmet unlock and Utility1 needs any UtilSlot unlock. Utility2 needs a
        // UtilSlot unlock at exactly level 1. Other slots need no unlock.
        switch (_item.equipmentInfo.slotType)
        {
            case SlotType.Head:
                isSlotType = HasUnlock(UnlockTypes.Helmet);
                break;
            case SlotType.Utility1:
                isSlotType = HasUnlock(UnlockTypes.UtilSlot);
                break;
            case SlotType.Utility2:
                isSlotType = HasUnlock(UnlockTypes.UtilSlot, 1);
                break;
            default:
                isSlotType = true;
                break;
        }

        return !isScrap && isFighterType && isSlotType && isLevelRequirementMet;
    }
    #endregion

    /// <summary>
    /// Acts only when the consumable's id is found in the global consumable inventory: the item is
    /// removed from there and then applied to the fighter. Otherwise nothing happens.
    /// </summary>
    public void UseConsumable(CityFighter _fighter, ConsumableItemPrefab _consumablePrefab, ConsumableItemData _consumableData)
    {
        bool consumableFromEquipment = GameFSM.gameData.inventoryConsumable.FindItem(_consumableData.id) != null;

        if (consumableFromEquipment)
        {
            GameFSM.gameData.RemoveConsumableItem(_consumableData);
            _consumablePrefab.UseConsumable(_fighter);

        }
    }

    #region PROGRESSION
    public int GetMetaLevel(bool _humanReadable = false)
    {
        if (_humanReadable)
        {
            return lvlData.metaLvl + 1;
        }

        return lvlData.metaLvl;
    }

    public int GetExp()
    {
        return totalExperience;
    }

    /// <summary>
    /// Returns the experience gained inside the current meta level: total experience minus the
    /// curve's total at this meta level, floored. A total of 1200 with 1000 at the level start
    /// gives 200.
    /// </summary>
    public int GetNeededExpToNextLevel(bool _useOldData = false)
    {
        float totalExperienceAtCurrentLevel = 0;
        if (_useOldData) 
        {
            totalExperienceAtCurrentLevel = FighterManager.ExpModuleOld.GetLevelTotalExp(lvlData.metaLvl);
        }
        else
        {
            totalExperienceAtCurrentLevel = FighterManager.ExpModule.GetLevelTotalExp(lvlData.metaLvl);
        }
        return Mathf.FloorToInt(totalExperience - totalExperienceAtCurrentLevel);
    }

    /// <summary>
    /// Returns the span of experience from the current meta level to the next, floored. _useOldData
    /// picks the older curve, as it does in GetNeededExpToNextLevel.
    /// </summary>
    public int GetRelativeExpToNextLevel(bool _useOldData = false)
    {
        if (_useOldData)
        {
            return Mathf.FloorToInt(FighterManager.ExpModuleOld.GetNeededExpToLevelUp(lvlData.metaLvl + 1));
        }
        else
        {
            return Mathf.FloorToInt(FighterManager.ExpModule.GetNeededExpToLevelUp(lvlData.metaLvl + 1));    
        }
    }

    public int GetTotalExpToNextLevel()
    {
        return Mathf.FloorToInt(FighterManager.ExpModule.GetLevelTotalExp(lvlData.metaLvl + 1));
    }

    public int GetAccumulatedExpInSpecificLevel(int _level)
    {
        return Mathf.CeilToInt(FighterManager.ExpModule.GetLevelTotalExp(_level));
    }

    /// <summary>
    /// Divides the gained experience by the span, so 200 of 400 gives 0.5. A zero span or zero
    /// total experience gives 0, and the result is clamped to 0..1 unless _unclamped is set.
    /// </summary>
    public float GetExpProgress(bool _unclamped = false, bool _useOldData = false)
    {
        float progress = 0f;
        float totalNeededExpToNextLevel = GetRelativeExpToNextLevel(_useOldData);
        float exp = GetNeededExpToNextLevel(_useOldData);

        if(totalNeededExpToNextLevel == 0)
        {
            progress = 0;
        }
        else if(this.totalExperience != 0)
        {
            progress = exp / totalNeededExpToNextLevel;
        }

        if (!_unclamped)
        {
            progress = Mathf.Clamp(progress, 0f, 1f);
        }

        return progress;
    }

    public int GetRelativeLevel(bool _humanReadable = false)
    {
        if (_humanReadable)
        {
            return lvlData.lvl + 1;
        }

        return lvlData.lvl;
    }

    /// <summary>
    /// Sets total experience to a point between the start of the current meta level and the start
    /// of the next. Mathf.Lerp clamps the fraction to 0..1, so 1000 and 1500 at 0.3 give 1150.
    /// </summary>
    public void SetCurrentMetalevelXPToLevelPercentaje(float _levelPercentaje)
    {
        int accumulatedXp = GetAccumulatedExpInSpecificLevel(GetMetaLevel());
        int totalExpToNextMetalevel = GetTotalExpToNextLevel();
        float calculatedXP = Mathf.Lerp(accumulatedXp, totalExpToNextMetalevel, _levelPercentaje);

        ModifyXp(Mathf.CeilToInt(calculatedXP));
    }

    public int GetCurrentRank(bool _humanReadable = false)
    {
        if (_humanReadable)
        {
            return lvlData.rank + 1;
        }

        return lvlData.rank;
    }

    /// <summary>
    /// Divides the human-readable level by 5 and floors it. Level index 9 gives 10/5 = 2, and index
    /// 8 gives 1.8, floored to 1.
    /// </summary>
    public int CalculateArmorLvl()
    {
        return Mathf.FloorToInt(GetRelativeLevel(true) / ARMOR_LVL_INCREMENTS);
    }

    /// <summary>
    /// Meta levels run from 0 to MAX_RANKS_PLAYER * LEVELS_PER_RANK - 1. Max means the last index
    /// and final means the one before it. Both checks use exact equality.
    /// </summary>
    public bool IsMaxLevelReached()
    {
        return GetMetaLevel() == FighterManager.MAX_RANKS_PLAYER * FighterManager.LEVELS_PER_RANK - 1;
    }

    public bool IsFinalLevelReached()
    {
        return GetMetaLevel() == FighterManager.MAX_RANKS_PLAYER * FighterManager.LEVELS_PER_RANK -2;
    }

    /// <summary>
    /// Replaces total experience rather than adding to it; negative values become 0.
    /// </summary>
    public void ModifyXp(int _xp)
    {
        totalExperience = Mathf.Clamp(_xp, 0, Int32.MaxValue);
    }

    /// <summary>
    /// After the change, it also asks the global game data to update fighter names.
    /// </summary>
    public void SetFighterName(string _name)
    {
        name = _name;

        GameFSM.gameData.SetFightersName();
    }
    #endregion

    /***********************************
    * SKILLS
    **********************************/

    #region SKILLS
    /// <summary>
    /// Returns whether the skill with respective type and id exists
    /// </summary>
    /// <param name="_id">The skill's id</param>
    /// <param name="_passive">The skill's type</param>
    public bool SkillExist(string _id, bool _passive)
    {
        var dictionary = GetSkillList(_passive);
        return dictionary.ContainsKey(_id);
    }

    /// <summary>
    /// A missing skill returns 0. With _human, a present skill returns at least 1, so 0 means
    /// missing; without it, 0 can mean either missing or level 0.
    /// </summary>
    public int GetSkillLevel(string _id, bool _passive, bool _human = true)
    {
        if (!SkillExist(_id, _passive))
        {
            return 0;
        }

        var dictionary = GetSkillList(_passive);
        var lvl = dictionary[_id];

        if (_human)
        {
            return lvl + 1;
        }

        return lvl;
    }


    /// <summary>
    /// An existing skill goes up one level; a new one starts at level 0.
    /// </summary>
    public void AddOrLevelUpSkill(string _id, bool _passive)
    {
        if (SkillExist(_id, _passive) == true)
        {
            LevelUpSkill(_id, _passive);
        }
        else
        {
            AddNewSkill(_id, _passive);
        }
    }

    public void AddNewSkill(string _id, bool _passive, int _level = 0)
    {
        if (SkillExist(_id, _passive))
        {
            return;
        }

        var dictionary = GetSkillList(_passive);
        dictionary.Add(_id, _level);
    }

    /// <summary>
    /// Remove the respective skill from the fighter
    /// </summary>
    /// <param name="_id">The skill's id</param>
    /// <param name="_passive">The skill's type</param>
    public void RemoveSkill(string _id, bool _passive)
    {
        if (!SkillExist(_id, _passive))
        {
            return;
        }

        var dictionary = GetSkillList(_passive);
        dictionary.Remove(_id);
    }

    /// <summary>
    /// A level of -1 increments the stored level by one; any other value is stored as the new
    /// level. Missing skills are left untouched.
    /// </summary>
    public void LevelUpSkill(string _id, bool _passive, int _level = -1)
    {
        if (!SkillExist(_id, _passive))
        {
            return;
        }

        var dictionary = GetSkillList(_passive);

        if (_level == -1)
        {
            dictionary[_id]++;
        }
        else
        {
            dictionary[_id] = _level;
        }
    }

    /// <summary>
    /// Finds the skill at a position in the dictionary's enumeration order, then passes
    /// _levelsQuantity to LevelUpSkill as its level argument. So -1 increments the level and any
    /// other value sets it. Indexes at or beyond the count return early.
    /// </summary>
    public void LevelUpSkillByIndex(int _index, bool _passive, int _levelsQuantity = -1)
    {
        var dictionary = GetSkillList(_passive);
        if (_index >= dictionary.Count)
        {
            return;
        }

        int cnt = 0;
        string id = null;

        foreach (var pair in dictionary)
        {
            if (cnt == _index)
            {
                id = pair.Key;
                break;
            }

            ++cnt;
        }

        LevelUpSkill(id, _passive, _levelsQuantity);
    }

    /// <summary>
    /// Returns the live dictionary, so changes made by callers alter this fighter.
    /// </summary>
    public Dictionary<string, int> GetSkillList(bool _passive)
    {
        if (_passive == false)
        {
            return activeSkills;
        }
        else
        {
            return passiveSkills;
        }
    }

    /// <summary>
    /// Uses the same enumeration order as LevelUpSkillByIndex. An out-of-range index gives null.
    /// </summary>
    public string GetSkillAtIndex(int _index, bool _passive)
    {
        var dictionary = GetSkillList(_passive);

        int i = 0;
        foreach (var pair in dictionary)
        {
            if (_index == i)
            {
                return pair.Key;
            }

            ++i;
        }

        return null;
    }

    #endregion

    /***********************************
    * UNLOCKS
    **********************************/

    #region UNLOCKS
    public void AddOrUpgradeUnlock(UnlockTypes _unlock, int _level)
    {
        // A first-time unlock is added and marked as new. An existing one has its level
        // overwritten, even with a lower value, and is not marked again.
        if (!unlocks.ContainsKey(_unlock))
        {
            unlocks.Add(_unlock, _level);
            newUnlocks.Add(_unlock);
        }
        else
        {
            unlocks[_unlock] = _level;
        }
    }

    /// <summary>
    /// A level of -1 matches any level; any other value must equal the stored level exactly.
    /// </summary>
    public bool HasUnlock(UnlockTypes _unlock, int _level = -1)
    {
        if(_level == -1)
        {
            return unlocks.ContainsKey(_unlock);
        }
        else
        {
            return unlocks.ContainsKey(_unlock) && unlocks[_unlock] == _level;
        }
    }

    /// <summary>
    /// Returns -1 for a missing unlock, otherwise its stored level.
    /// </summary>
    public int GetUnlockLevel(UnlockTypes _unlock)
    {
        int result = 0;

        if (!HasUnlock(_unlock))
        {
            result = -1;
        }
        else
        {
            result = unlocks[_unlock];
        }

        return result;
    }

    public bool IsNewUnlock(UnlockTypes _unlockType)
    {
        return newUnlocks.Contains(_unlockType);
    }

    public void ClearNewUnlocksList()
    {
        newUnlocks.Clear();
    }

    #endregion


    /// <summary>
    /// True only when training is above 0 and a loss date is set. CityFighter.Update checks this
    /// before each loss step.
    /// </summary>
    public bool HasTrainingLost()
    {
        return training > 0&& trainingLostDate != DateTime.MinValue;
    }

    public void SetTrainingLostDate(DateTime _newDate)
    {
        trainingLostDate = _newDate;
    }

    /// <summary>
    /// ToUniversalTime treats a date of Local or Unspecified kind as local time and shifts it to
    /// UTC. A date of Utc kind is returned unchanged.
    /// </summary>
    public DateTime GetTrainingLostDate()
    {
        return trainingLostDate.ToUniversalTime();
    }

    public void RemoveTrainingLostDate()
    {
        trainingLostDate = DateTime.MinValue;
    }
}
