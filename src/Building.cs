using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Reborn.TaskManaging;

/// <summary>
/// A building of the city. Its level (1-based, 0 while it is being built) lives in BuildingData,
/// which the save keeps. An upgrade is an UPGRADE task on the building, and the level rises when
/// the task completes. Statue bonuses registered on it change what GetBonus reports. The model of
/// the current level is a child of meshTransform.
/// </summary>
public class Building : BaseBuilding, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// The look of one level.
    /// </summary>
    [Serializable]
    public class BuildingLevel
    {
        public GameObject model;
        /// <summary>
        /// The model's idle clip; empty plays the model's own clip.
        /// </summary>
        public string idleClipName;
        /// <summary>
        /// Where the camera stands to render the building's picture.
        /// </summary>
        public Vector3 iconRenderPosition;
        public Vector3 iconRenderRotation;
    }

    private static readonly string ICONS_PATH = "Buildings Icons/";
    private static readonly string CITY_LEVEL_UP_REWARDS_PATH = "City/CityLevelUpRewards";
    private static readonly string CITY_LEVEL_UP_MESSAGE_KEY = "CITY_LEVEL_UP_GIFT";
    private static readonly float HOLD_SECONDS = 0.15f;

    public BuildingTaskProperty buildTaskProperty;
    public string nameKey;
    public string descriptionKey;
    public BuildingCategories category;
    public UniqueBuildingTypes uniqueType;
    public BuildingLevel[] levels;
    public Transform meshTransform;
    public AudioClip unlockBuildingSound;
    /// <summary>
    /// Footprint in grid tiles.
    /// </summary>
    public int xSize = 1;
    public int ySize = 1;

    /// <summary>
    /// The saved state; null while the building is still being placed.
    /// </summary>
    public BuildingData BuildingData { get; set; }

    private BonusData.Group bonuses = new BonusData.Group();
    private GameObject model;
    private GameObject scaffolds;

    protected virtual void Awake()
    {
        TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnUpgradeComplete;
    }

    protected virtual void Start()
    {
        InstantiateModel(GetLevel());
        if (IsUpgradeActive())
        {
            InstantiateUpgradingScaffolds();
        }
    }

    protected virtual void Update()
    {
    }

    void OnDestroy()
    {
        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnUpgradeComplete;
        }
    }

    /// <summary>
    /// A building runs its own task (production) and the upgrade that replaces it.
    /// </summary>
    public override int GetMaxActivesTasks()
    {
        return 2;
    }

    /// <summary>
    /// 1-based; 0 while the building is being built or placed.
    /// </summary>
    public int GetLevel()
    {
        return BuildingData != null ? BuildingData.level : 0;
    }

    public bool IsAtMaxLevel()
    {
        return GetLevel() >= buildTaskProperty.levels.Length;
    }

    /// <summary>
    /// False for a building the player is still placing.
    /// </summary>
    public bool IsPlaced()
    {
        return BuildingData != null;
    }

    public bool IsUpgradeActive()
    {
        return TaskManager<TaskTypes>.Instance.HasTaskType(this, TaskTypes.UPGRADE);
    }

    /// <summary>
    /// The prefab's name: the object's name without the "#n" of later copies.
    /// </summary>
    public string GetOriginalPrefabName()
    {
        return name.Split('#')[0];
    }

    /// <summary>
    /// The cost of going from _level to the next one; 0 is the cost of building it.
    /// </summary>
    public FENLAREXResourcesCollection[] GetLevelCosts(int _level)
    {
        return buildTaskProperty.levels[_level].costs;
    }

    /// <summary>
    /// Seconds to go from _level to the next one, shortened by the BUILD_TIME bonus.
    /// </summary>
    public float GetTimeCostInSeconds(int _level)
    {
        float factor;
        GetBonus(BonusTypes.BUILD_TIME, true, false, out factor);
        return buildTaskProperty.levels[_level].timeInSeconds * factor;
    }

    /// <summary>
    /// How many of this building the city may hold at the current headquarters level.
    /// </summary>
    public int GetMaxBuildings()
    {
        return GetMaxBuildings(CityManager.GetHqLevel());
    }

    public int GetMaxBuildings(int _hqLevel)
    {
        return buildTaskProperty.GetMaxAllowed(_hqLevel);
    }

    /// <summary>
    /// Upgrades from _level with an UPGRADE task of that level's time; the level rises when it
    /// completes. With _instant (paid with hard coins) the task, or the one already running,
    /// completes at once.
    /// </summary>
    public void UpgradeBuilding(int _level, bool _instant)
    {
        List<Task<TaskTypes>> upgrades = TaskManager<TaskTypes>.Instance.GetActiveTasks(this, TaskTypes.UPGRADE);
        Task<TaskTypes> task = upgrades.Count > 0 ? upgrades[0] : TaskManager<TaskTypes>.Instance.CreateTask(this, GetTimeCostInSeconds(_level), TaskTypes.UPGRADE, false, buildTaskProperty, false, this);
        BuildingData.upgrading = true;
        InstantiateUpgradingScaffolds();
        if (_instant)
        {
            task.ChangeStatus(Status.QUICK_COMPLETED, true);
        }
        else
        {
            CityManager.Instance.Save();
        }
    }

    /// <summary>
    /// An UPGRADE task of this building that completes raises its level by one.
    /// </summary>
    private void HandleOnUpgradeComplete(Task<TaskTypes> _task)
    {
        if (_task.type != TaskTypes.UPGRADE || _task.GetTarget() != this)
        {
            return;
        }
        BuildingData.level++;
        BuildingData.upgrading = false;
        if (scaffolds != null)
        {
            Destroy(scaffolds);
            scaffolds = null;
        }
        if (this is Armory || this is Storehouse)
        {
            // Their Start shows the new level's model and adds the slots that level holds.
            Start();
        }
        else
        {
            InstantiateModel(GetLevel());
        }
        CityManager.Instance.RefreshStatues();
        if (uniqueType == UniqueBuildingTypes.HEADQUARTERS)
        {
            // The city levels up with its headquarters: that level's rewards wait as a gift.
            CityLevelUpRewardsSO.Level rewards = Resources.Load<CityLevelUpRewardsSO>(CITY_LEVEL_UP_REWARDS_PATH).levels[GetLevel() - 1];
            RewardsRegistry gift = new RewardsRegistry();
            gift.isAGift = true;
            gift.msg = CITY_LEVEL_UP_MESSAGE_KEY;
            gift.RegisterFixedRewardsHelper(rewards.fixedRewards.array);
            gift.RegisterRandomRewardsHelper(rewards.randomRewards.array, rewards.lootMetaLevel);
            gift.StoreInPendingRewards();
        }
        CityManager.Instance.Save();
    }

    /// <summary>
    /// Replaces the model with that level's; level 0 has none.
    /// </summary>
    protected virtual void InstantiateModel(int _level)
    {
        if (model != null)
        {
            Destroy(model);
            model = null;
        }
        if (_level > 0)
        {
            model = Instantiate(LoadOriginalPrefab(_level - 1), meshTransform, false);
        }
    }

    /// <summary>
    /// Shows scaffolds while the building is built or upgraded.
    /// </summary>
    public void InstantiateUpgradingScaffolds()
    {
        if (scaffolds == null)
        {
            scaffolds = new GameObject("Scaffolds");
            scaffolds.transform.SetParent(meshTransform, false);
        }
    }

    /// <summary>
    /// The building's reaction to a hit: its model plays its animation.
    /// </summary>
    public void DoAnimationAction()
    {
        Animation animation = model != null ? model.GetComponent<Animation>() : null;
        if (animation != null)
        {
            animation.Play();
        }
    }

    /// <summary>
    /// Tints the building; Color.black removes the tint.
    /// </summary>
    public void Highlight(Color _color)
    {
        foreach (Renderer renderer in meshTransform.GetComponentsInChildren<Renderer>())
        {
            renderer.material.color = _color == Color.black ? Color.white : _color;
        }
    }

    /// <summary>
    /// The model of level _index + 1, for a preview; indexes past the top give the top level's.
    /// </summary>
    public GameObject LoadOriginalPrefab(int _index)
    {
        return levels[Mathf.Clamp(_index, 0, levels.Length - 1)].model;
    }

    /// <summary>
    /// Adds a ground plane of the building's footprint under a preview instance.
    /// </summary>
    public void InstantiateVisualizerPlane(GameObject _instance)
    {
        GameObject plane = new GameObject("VisualizerPlane");
        plane.transform.SetParent(_instance.transform, false);
        plane.transform.localScale = new Vector3(xSize, 1f, ySize);
    }

    public Vector3 GetIconRenderPosition(int _index)
    {
        return levels[Mathf.Clamp(_index, 0, levels.Length - 1)].iconRenderPosition;
    }

    public Vector3 GetIconRenderRotation(int _index)
    {
        return levels[Mathf.Clamp(_index, 0, levels.Length - 1)].iconRenderRotation;
    }

    public Sprite GetIconBuilding()
    {
        return Resources.Load<Sprite>(ICONS_PATH + GetOriginalPrefabName());
    }

    /// <summary>
    /// Adds the statue's bonus to this building. True only when it was not registered yet.
    /// </summary>
    public virtual bool RegisterBonus(SculptorStatue _statue)
    {
        BonusData bonus = _statue.GetStatueBonusData();
        return bonus != null && bonuses.RegisterBonus(bonus);
    }

    public virtual void ClearBonus(SculptorStatue _statue)
    {
        bonuses.RemoveBonus(_statue.GetStatueBonusData());
    }

    /// <summary>
    /// Recomputes the running tasks after a bonus change; the buildings that run tasks override it.
    /// </summary>
    public virtual void RefreshActions()
    {
    }

    /// <summary>
    /// Whether a bonus of that type applies, and its value: the sum of the registered statues'
    /// values, plus the global ones with _withGlobal. An additive bonus is that sum (0.2 for +20 %);
    /// the others are a factor (0.2 gives 0.8, e.g. of a time). With no bonus the value is 0 or 1.
    /// </summary>
    public bool GetBonus(BonusTypes _type, bool _withGlobal, bool _additive, out float _value)
    {
        float total = 0f;
        List<string> statueIds = bonuses.GetBuildingsIds(_type);
        if (statueIds != null)
        {
            foreach (string id in statueIds)
            {
                BonusData bonus = GameFSM.gameData.GetStatueBonusData(id);
                if (bonus != null)
                {
                    total += bonus.cachedValue;
                }
            }
        }
        if (_withGlobal)
        {
            total += GameFSM.gameData.GetGlobalAccumulatedBonus(_type, true, this);
        }
        _value = _additive ? total : 1f - total;
        return total != 0f;
    }

    /// <summary>
    /// A tap on the building goes to the city.
    /// </summary>
    public void OnPointerClick(PointerEventData _eventData)
    {
        CityManager.Instance.OnBuildingTapped(this);
    }

    /// <summary>
    /// A press held on a placed building opens its own window (stats and upgrade), also for the
    /// buildings whose tap opens their gladiators, items or statues.
    /// </summary>
    public void OnPointerDown(PointerEventData _eventData)
    {
        Invoke("OpenOwnWindow", HOLD_SECONDS);
    }

    public void OnPointerUp(PointerEventData _eventData)
    {
        CancelInvoke("OpenOwnWindow");
    }

    private void OpenOwnWindow()
    {
        if (CityManager.Instance.Fsm.enabled && IsPlaced())
        {
            CityHud.Instance.OpenBuildingWindow(this);
        }
    }
}
