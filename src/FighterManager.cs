using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Reborn.TaskManaging;

/// <summary>
/// The gladiators' rules and tables: experience, ranks, stats, training loss, prices, unlocks and
/// skills, and the building of their models. It applies what a gladiator's finished task does:
/// a training adds a training level, a heal restores the health, a level-up raises the level.
/// </summary>
public class FighterManager : MonoBehaviour
{
    /// <summary>
    /// Where an unlock comes: the zero-based level inside the fighter's first rank.
    /// </summary>
    [Serializable]
    public class UnlockLevel
    {
        public UnlockTypes type;
        public int index;
        public int level;
    }

    public const int LEVELS_PER_RANK = 5;
    public const int MAX_RANKS_PLAYER = 3;

    private const string CLASS_SPRITES_PATH = "Fighters/Classes/";
    private const string ACTIVE_SKILLS_PATH = "Skills/Active/";
    private const string PASSIVE_SKILLS_PATH = "Skills/Passive/";
    private const string RANK_AND_LEVEL_KEY = "RANK_AND_LEVEL";

    public static FighterManager Instance;
    public static ExperienceModuleGeneric ExpModule;
    /// <summary>
    /// The experience table before the current one.
    /// </summary>
    public static ExperienceModuleGeneric ExpModuleOld;

    public event Action<FighterData, int> OnAddExpHandler;
    public event Action<FighterData, float> OnHealthModified;

    public ExperienceModuleGeneric expModule;
    public ExperienceModuleGeneric expModuleOld;
    /// <summary>
    /// Training steps up to full training.
    /// </summary>
    public int maxTraining;
    public TrainingLossTimes trainingLossTimes;
    /// <summary>
    /// The stat table of each class, by FighterTypes.
    /// </summary>
    public FighterStats[] statsByClass;
    /// <summary>
    /// Factor on the level part of the stats, by rarity (R1..R5).
    /// </summary>
    public float[] statFactorByRarity;
    /// <summary>
    /// Hiring price per human meta level, by rarity (R1..R5), in gold and in hard coins.
    /// </summary>
    public int[] hirePriceByRarity;
    public int[] hireHardPriceByRarity;
    public UnlockLevel[] unlockLevels;

    private List<string> asyncRequests = new List<string>();

    void Awake()
    {
        Instance = this;
        ExpModule = expModule;
        ExpModuleOld = expModuleOld;
    }

    /// <summary>
    /// Subscribed before the gladiators are, so they see the task's effect when it completes.
    /// </summary>
    void OnEnable()
    {
        TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
    }

    void OnDisable()
    {
        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
        }
    }

    private void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        CityFighter fighter = _task.GetTarget() as CityFighter;
        if (fighter == null)
        {
            return;
        }
        FighterData data = fighter.Data;
        if (_task.type == TaskTypes.TRAINING)
        {
            data.training = Mathf.Min(data.training + 1, maxTraining);
        }
        else if (_task.type == TaskTypes.HEALING)
        {
            ModifyHealth(data, 1f);
        }
        else if (_task.type == TaskTypes.LEVELING_UP)
        {
            // A promotion starts the next rank at its first level.
            if (CanPromote(data))
            {
                data.lvlData.rank++;
                data.lvlData.lvl = 0;
            }
            else
            {
                data.lvlData.lvl++;
            }
            data.lvlData.metaLvl++;
        }
    }

    #region PROGRESSION
    /// <summary>
    /// At the last level of a rank, with the experience for the next level, and below the last
    /// rank.
    /// </summary>
    public bool CanPromote(FighterData _data)
    {
        return _data.lvlData.lvl == LEVELS_PER_RANK - 1
            && _data.GetNeededExpToNextLevel() >= _data.GetRelativeExpToNextLevel()
            && !IsLastLevel(_data);
    }

    public bool IsLastLevel(FighterData _data)
    {
        return _data.IsMaxLevelReached();
    }

    /// <summary>
    /// Example: meta level 7 with 5 levels a rank is rank 2, level 3.
    /// </summary>
    public string GetReadableRankAndMetaLevel(int _metaLevel)
    {
        return RebornLocalization.Get(RANK_AND_LEVEL_KEY, (_metaLevel / LEVELS_PER_RANK + 1).ToString(), (_metaLevel % LEVELS_PER_RANK + 1).ToString());
    }

    /// <summary>
    /// The meta level an unlock comes at for a fighter of that initial rank, or -1 when there is
    /// no such unlock.
    /// </summary>
    public int GetUnlockLevel(int _rank, UnlockTypes _type, int _index)
    {
        for (int i = 0; i < unlockLevels.Length; i++)
        {
            if (unlockLevels[i].type == _type && unlockLevels[i].index == _index)
            {
                return _rank * LEVELS_PER_RANK + unlockLevels[i].level;
            }
        }
        return -1;
    }

    /// <summary>
    /// One cost, by rarity and times the human meta level.
    /// </summary>
    public FENLAREXResourcesCollection[] GetFighterPrice(FighterData _data, bool _inHardCoins)
    {
        int[] prices = _inHardCoins ? hireHardPriceByRarity : hirePriceByRarity;
        ResourceTypes type = _inHardCoins ? ResourceTypes.HARD_COIN : ResourceTypes.GOLD;
        return new FENLAREXResourcesCollection[] { new FENLAREXResourcesCollection(type, prices[(int)_data.rarity] * _data.GetMetaLevel(true)) };
    }

    public SkillScriptableObject LoadSkill(string _id, bool _passive)
    {
        if (_passive)
        {
            return Resources.Load<PassiveSkillSO>(PASSIVE_SKILLS_PATH + _id);
        }
        return Resources.Load<SkillScriptableObject>(ACTIVE_SKILLS_PATH + _id);
    }
    #endregion

    #region CLASSES
    public Sprite GetClassSprite(FighterTypes _type)
    {
        return Resources.Load<Sprite>(CLASS_SPRITES_PATH + _type);
    }

    /// <summary>
    /// Spear and two-handed fighters hold their weapon in the right hand only.
    /// </summary>
    public WeaponCatchingTypes GetCatchingType(FighterTypes _type)
    {
        switch (_type)
        {
            case FighterTypes.SPEAR:
            case FighterTypes.TWO_HANDED:
                return WeaponCatchingTypes.RIGHT_ONLY;
            default:
                return WeaponCatchingTypes.BOTH;
        }
    }
    #endregion

    #region STATS
    /// <summary>
    /// The stats at the fighter's own training progress.
    /// </summary>
    public void InitializeFighterStats(FighterStats _stats, FighterData _data, int _metaLevel, Dictionary<StatType, float> _bonus)
    {
        InitializeFighterStats(_stats, _data, _metaLevel, _bonus, (float)_data.training / maxTraining);
    }

    /// <summary>
    /// Rebuilds the stats from the class table: (base + per level × meta level) × rarity factor,
    /// plus the training part at _progress, then the modifiers of the equipped items and the enemy
    /// modifiers. _bonus gives each stat's global bonus as a fraction of it (0.1 is +10%).
    /// </summary>
    public void InitializeFighterStats(FighterStats _stats, FighterData _data, int _metaLevel, Dictionary<StatType, float> _bonus, float _progress)
    {
        FighterStats table = statsByClass[(int)_data.type];
        float rarityFactor = statFactorByRarity[(int)_data.rarity];

        _stats.progress = _progress;
        _stats.stats.Clear();
        foreach (FighterStats.StatEntry row in table.stats)
        {
            FighterStats.StatEntry entry = row.Clone();
            entry.value = (entry.baseValue + entry.valuePerLevel * _metaLevel) * rarityFactor + entry.valueAtFullTraining * _progress;
            _stats.stats.Add(entry);
        }

        foreach (EquipableItemData item in _data.GetAllItems())
        {
            EquipableItemPrefab prefab = Resources.Load<EquipableItemPrefab>(item.objPath);
            foreach (FighterStatModifierSO.SerializableFighterStatModifier modifier in prefab.equipmentInfo.stats)
            {
                ApplyModifier(_stats, modifier, item.GetForgeLevel());
            }
        }

        if (_data.enemyCustomModifiers != null)
        {
            foreach (FighterStatModifierSO.SerializableFighterStatModifier modifier in _data.enemyCustomModifiers)
            {
                ApplyModifier(_stats, modifier, 0);
            }
        }

        foreach (FighterStats.StatEntry entry in _stats.stats)
        {
            _bonus.TryGetValue(entry.statType, out float fraction);
            entry.bonus = entry.value * fraction;
        }
    }

    private void ApplyModifier(FighterStats _stats, FighterStatModifierSO.SerializableFighterStatModifier _modifier, int _forgeLevel)
    {
        FighterStats.StatEntry entry = _stats.GetStat(_modifier.GetStatType());
        float value = _modifier.GetValue(_forgeLevel);
        entry.value += _modifier.isAdditive ? value : entry.value * value;
    }

    /// <summary>
    /// The power the fighter would gain (or lose, below 0) with _item in its definition's slot
    /// instead of what is there now, without global bonuses.
    /// </summary>
    public int IsFighterBetterEquipped(FighterData _data, FighterStats _stats, EquipableItemDefinition _definition, EquipableItemData _item)
    {
        FighterData equipped = _data.CreateCopy();
        EquipableItemData current = equipped.GetItem(_definition.slotType);
        if (current != null)
        {
            equipped.RemoveItem(current);
        }
        equipped.AddItem(_item, _definition.slotType);

        FighterStats stats = _stats.Clone();
        InitializeFighterStats(stats, equipped, _data.GetMetaLevel(), new Dictionary<StatType, float>(), _stats.GetProgress());
        return stats.GetPower(false) - _stats.GetPower(false);
    }
    #endregion

    #region HEALTH AND TRAINING
    /// <summary>
    /// Sets the health, kept within 0..1.
    /// </summary>
    public void ModifyHealth(FighterData _data, float _normalizedHealth)
    {
        _data.normalizedHealth = Mathf.Clamp01(_normalizedHealth);
        if (OnHealthModified != null) OnHealthModified(_data, _data.normalizedHealth);
    }

    public void SetTrainingLost(FighterData _data, DateTime _date)
    {
        _data.SetTrainingLostDate(_date);
    }

    /// <summary>
    /// The next training level is lost _seconds from now.
    /// </summary>
    public void SetTrainingLost(FighterData _data, float _seconds)
    {
        SetTrainingLost(_data, TimeManager.Instance.GetServerTime().AddSeconds(_seconds));
    }

    /// <summary>
    /// A full loss time from now for the fighter's training level.
    /// </summary>
    public void ResetTrainingLost(FighterData _data)
    {
        SetTrainingLost(_data, trainingLossTimes.GetLossTime(_data.GetMetaLevel(), _data.training));
    }
    #endregion

    #region MODELS
    /// <summary>
    /// Builds the fighter's model on a later frame and hands it to _onLoaded: the first of
    /// _prefabs is the root and the others go under it, and it wears the fighter's items.
    /// _initialize sets up its CityFighter (and FighterCityController) with _data; the Animator
    /// runs only with _enableAnimator. A request removed before then is dropped; a missing prefab
    /// calls _onError instead.
    /// </summary>
    public void InstantiateAsyncFighter(string _id, FighterData _data, bool _initialize, bool _enableAnimator, Action<GameObject, FighterData> _onLoaded, Action _onError, params FIGHTER_PREFABS[] _prefabs)
    {
        asyncRequests.Add(_id);
        StartCoroutine(InstantiateFighter(_id, _data, _initialize, _enableAnimator, _onLoaded, _onError, _prefabs));
    }

    public bool IsRequesting(string _id)
    {
        return asyncRequests.Contains(_id);
    }

    public void RemoveAsyncRequest(string _id)
    {
        asyncRequests.Remove(_id);
    }

    private IEnumerator InstantiateFighter(string _id, FighterData _data, bool _initialize, bool _enableAnimator, Action<GameObject, FighterData> _onLoaded, Action _onError, FIGHTER_PREFABS[] _prefabs)
    {
        yield return null;

        if (!asyncRequests.Remove(_id))
        {
            yield break;
        }

        GameObject[] parts = new GameObject[_prefabs.Length];
        for (int i = 0; i < _prefabs.Length; i++)
        {
            parts[i] = Resources.Load<GameObject>(_prefabs[i] == FIGHTER_PREFABS.VISUAL ? _data.visualPrefab : _data.cityPrefab);
            if (parts[i] == null)
            {
                if (_onError != null) _onError();
                yield break;
            }
        }

        GameObject fighter = Instantiate(parts[0]);
        for (int i = 1; i < parts.Length; i++)
        {
            Instantiate(parts[i], fighter.transform);
        }

        fighter.GetComponent<Animator>().enabled = _enableAnimator;
        EquipItems(fighter, _data);
        if (_initialize)
        {
            fighter.GetComponent<CityFighter>().Initialize(_data);
            fighter.GetComponent<FighterCityController>().Initialize();
        }
        // The prefab is kept inactive; the model wakes once it is set up.
        fighter.SetActive(true);
        _onLoaded(fighter, _data);
    }

    /// <summary>
    /// Dresses the model in the fighter's saved items, at its armor level.
    /// </summary>
    public void EquipItems(GameObject _fighter, FighterData _data)
    {
        List<EquipableItem> items = new List<EquipableItem>();
        foreach (EquipableItemData item in _data.GetAllItems())
        {
            items.Add(FENLAREXEquipableItemManager.Instance.CreateItem(item));
        }
        _fighter.GetComponent<FighterEquipment>().EquipItems(_data.ArmorLevel, false, false, items.ToArray());
    }
    #endregion
}
