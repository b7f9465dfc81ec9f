using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Reborn.TaskManaging;

/// <summary>
/// The city: its buildings (entities), built from the saved BuildingData or, for a new city, from
/// the starting layout. Building prefabs load from Resources "Buildings/&lt;prefab name&gt;".
/// </summary>
public class CityManager : MonoBehaviour
{
    private static readonly string BUILDINGS_PATH = "Buildings/";
    private static readonly string NEW_USER_FIGHTERS_PATH = "Fighters/NewUserFighters";
    private static readonly string FIGHTERS_TO_HIRE_PATH = "Fighters/FightersToHire";

    public static CityManager Instance;

    public GridManager GridManager = new GridManager();

    /// <summary>
    /// The buildings the player can construct.
    /// </summary>
    public Building[] buildingPrefabs;

    /// <summary>
    /// What a new city starts with, already built.
    /// </summary>
    public SpecialsBuildingToBuildAutomactlyAtTheBeginning[] specialsBuildings;

    /// <summary>
    /// What the city stores without warehouses.
    /// </summary>
    public FENLAREXResourcesCollection[] baseCapacity;

    public List<AbstractEntity> entities = new List<AbstractEntity>();
    /// <summary>
    /// The city's input: taps on buildings count only while it is enabled.
    /// </summary>
    public CityFSM Fsm;
    /// <summary>
    /// The user's gladiators.
    /// </summary>
    public List<CityFighter> fighterEntities = new List<CityFighter>();
    /// <summary>
    /// The gladiators the residence offers for hire, less those the user has hired.
    /// </summary>
    public List<CityFighter> fightersToHire = new List<CityFighter>();
    /// <summary>
    /// Gladiator models shown in the city (the training buildings count theirs).
    /// </summary>
    public int gladiatorsAlive;

    public event Action<FighterData> OnGladiatorSold;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Builds the saved city and gladiators, or the starting layout at level 1 and the first
    /// gladiators for a new user.
    /// </summary>
    public void LoadCity()
    {
        if (GameFSM.gameData.buildings.Count == 0)
        {
            foreach (SpecialsBuildingToBuildAutomactlyAtTheBeginning special in specialsBuildings)
            {
                GameFSM.gameData.buildings.Add(new BuildingData(special.positioToBuild.position, 1, special.building.name));
            }
        }
        if (string.IsNullOrEmpty(GameFSM.gameData.fighters))
        {
            GameFSM.gameData.fighters = Resources.Load<TextAsset>(NEW_USER_FIGHTERS_PATH).text;
        }
        foreach (FighterData data in JsonConvert.DeserializeObject<List<FighterData>>(GameFSM.gameData.fighters))
        {
            fighterEntities.Add(CreateFighter(data));
        }
        foreach (FighterData data in JsonConvert.DeserializeObject<List<FighterData>>(Resources.Load<TextAsset>(FIGHTERS_TO_HIRE_PATH).text))
        {
            if (GetEntity(data.id) == null)
            {
                fightersToHire.Add(CreateFighter(data));
            }
        }
        foreach (BuildingData data in GameFSM.gameData.buildings)
        {
            CreateBuilding(Resources.Load<Building>(BUILDINGS_PATH + data.prefabName), data);
        }
        RefreshStatues();
        Save();
    }

    /// <summary>
    /// Adds a building of that prefab; with no data it is a temporary one the player still places.
    /// Its object is named by its id: the prefab name, or "name#n" for the n-th copy.
    /// </summary>
    private Building CreateBuilding(Building _prefab, BuildingData _data)
    {
        Building building = Instantiate(_prefab, _data != null ? _data.position : Vector3.zero, Quaternion.identity);
        building.name = _data != null && !string.IsNullOrEmpty(_data.id) ? _data.id : GetNewId(_prefab.name);
        building.BuildingData = _data;
        entities.Add(building);
        building.gameObject.SetActive(true);
        return building;
    }

    /// <summary>
    /// A gladiator's model, named after it and dressed in its items, with its stats worked out.
    /// </summary>
    private CityFighter CreateFighter(FighterData _data)
    {
        CityFighter fighter = Instantiate(Resources.Load<CityFighter>(_data.visualPrefab));
        fighter.name = _data.name;
        fighter.Initialize(_data);
        FighterManager.Instance.EquipItems(fighter.gameObject, _data);
        fighter.GetComponent<FighterCityController>().Initialize();
        fighter.RefreshStats();
        fighter.gameObject.SetActive(true);
        return fighter;
    }

    public List<CityFighter> GetAllFighters()
    {
        return fighterEntities;
    }

    /// <summary>
    /// Empty when the residence has room for one more gladiator, else the localized reason.
    /// </summary>
    public string CanHireFighter()
    {
        GladiatorResidence residence = (GladiatorResidence)FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
        if (residence == null || fighterEntities.Count >= residence.GetMaxGladiatorsAllowed())
        {
            return RebornLocalization.Get("UPGRADE_RESIDENCE_TO_HIRE_MORE_GLADIATORS");
        }
        return string.Empty;
    }

    /// <summary>
    /// A gladiator for hire joins the user's gladiators, and the city is saved.
    /// </summary>
    public void HireFighter(CityFighter _fighter)
    {
        fightersToHire.Remove(_fighter);
        fighterEntities.Add(_fighter);
        Save();
    }

    private string GetNewId(string _prefabName)
    {
        string id = _prefabName;
        for (int i = 2; GetEntity(id) != null; i++)
        {
            id = _prefabName + "#" + i;
        }
        return id;
    }

    /// <summary>
    /// The building or gladiator with that id, or null.
    /// </summary>
    public AbstractEntity GetEntity(string _id)
    {
        AbstractEntity entity = entities.Find(e => e.GetId() == _id);
        return entity != null ? entity : fighterEntities.Find(f => f.GetId() == _id);
    }

    public List<BaseBuilding> GetEntitiesOfType<T>() where T : BaseBuilding
    {
        List<BaseBuilding> result = new List<BaseBuilding>();
        foreach (AbstractEntity entity in entities)
        {
            if (entity is T)
            {
                result.Add((BaseBuilding)entity);
            }
        }
        return result;
    }

    public Building FindBuilding(UniqueBuildingTypes _type)
    {
        foreach (BaseBuilding building in GetEntitiesOfType<Building>())
        {
            if (((Building)building).uniqueType == _type)
            {
                return (Building)building;
            }
        }
        return null;
    }

    /// <summary>
    /// How many placed buildings of that prefab the city holds.
    /// </summary>
    public int GetCountBuildingInCity(Building _building)
    {
        int count = 0;
        foreach (BaseBuilding entity in GetEntitiesOfType<Building>())
        {
            Building building = (Building)entity;
            if (building.IsPlaced() && building.GetOriginalPrefabName() == _building.GetOriginalPrefabName())
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Puts a new building of that prefab in the city for the player to place.
    /// </summary>
    public void PlaceTempBuilding(Building _building)
    {
        Building building = CreateBuilding(_building, null);
        // It starts on the first free spot east of the city's centre; a statue east of the first
        // building its bonus reaches.
        SculptorStatue statue = building as SculptorStatue;
        AbstractEntity near = statue != null && !statue.bonusIsGlobal ? GetEntity(statue.compatibleBuildings[0].name) : null;
        if (near != null)
        {
            building.transform.position = near.transform.position;
        }
        while (GridManager.GetIntersectionObjects(building.transform, new Vector2(building.xSize, building.ySize)).Count > 0)
        {
            building.transform.position += Vector3.right;
        }
    }

    /// <summary>
    /// Pays the upgrade costs and answers true. When any is short, the hard-coin window offers the
    /// shortfall: bought, the costs are paid and the answer is true with the hard coins spent;
    /// turned down, nothing is taken and the answer is false.
    /// </summary>
    public void TryToUpgradeBuilding(Building _building, FENLAREXResourcesCollection[] _costs, List<Task<TaskTypes>> _tasks, Action<bool, int> _callback)
    {
        ResourcesCollection<ResourceTypes>[] diff = FENLAREXResourcesManager.Instance.GetResourcesDiff(_costs);
        for (int i = 0; i < diff.Length; i++)
        {
            if (!ResourcesCollection<ResourceTypes>.AllPositives(diff[i]))
            {
                // The shortfall is offered for hard coins; once bought, the costs are paid.
                FENLAREXBuyHardWindow.Instance.Open("BUY_RESOURCES_MESSAGE_BUILDING", (_paid) =>
                {
                    if (_paid)
                    {
                        PayUpgrade(_building, _costs);
                    }
                    _callback(_paid, _paid ? FENLAREXBuyHardWindow.Instance.hardButton.TotalHardCost : 0);
                }, _tasks, diff);
                return;
            }
        }
        PayUpgrade(_building, _costs);
        _callback(true, 0);
    }

    private void PayUpgrade(Building _building, FENLAREXResourcesCollection[] _costs)
    {
        FENLAREXResourcesManager.Instance.TrySubstract(_costs, _building.transform);
        EventTracker.Instance.RemoveResources(_costs, EventTracker.ResourcesEventsTypes.Build, _building.GetOriginalPrefabName());
    }

    public void DeleteBuilding(Building _building)
    {
        entities.Remove(_building);
        GameFSM.gameData.buildings.Remove(_building.BuildingData);
        Destroy(_building.gameObject);
    }

    public Building[] GetAvailableBuildings(BuildingCategories _category)
    {
        return Array.FindAll(buildingPrefabs, b => b.category == _category);
    }

    /// <summary>
    /// The buildings of which that headquarters level allows more than the level below.
    /// </summary>
    public List<Building> GetUnlockedBuildings(int _hqLevel)
    {
        return new List<Building>(Array.FindAll(buildingPrefabs, b => b.buildTaskProperty.GetMaxAllowed(_hqLevel) > b.buildTaskProperty.GetMaxAllowed(_hqLevel - 1)));
    }

    public static int GetCityBaseCapacity(ResourceTypes _type)
    {
        foreach (FENLAREXResourcesCollection capacity in Instance.baseCapacity)
        {
            if (capacity.type == _type)
            {
                return capacity.quantity;
            }
        }
        return 0;
    }

    /// <summary>
    /// What the city's production buildings of that resource make in an hour.
    /// </summary>
    public static int GetCityBaseProduction(ResourceTypes _type)
    {
        int total = 0;
        foreach (BaseBuilding building in Instance.GetEntitiesOfType<ProductionBuilding>())
        {
            ProductionBuilding production = (ProductionBuilding)building;
            if (production.resource == _type)
            {
                total += production.GetProductionRatioInHours();
            }
        }
        return total;
    }

    public static int GetHqLevel()
    {
        Building headquarters = Instance.FindBuilding(UniqueBuildingTypes.HEADQUARTERS);
        return headquarters != null ? headquarters.GetLevel() : 0;
    }

    public int GetMaxHqLevel()
    {
        return Array.Find(buildingPrefabs, b => b.uniqueType == UniqueBuildingTypes.HEADQUARTERS).buildTaskProperty.levels.Length;
    }

    /// <summary>
    /// The statues work out again which buildings their bonus reaches.
    /// </summary>
    public void RefreshStatues()
    {
        foreach (BaseBuilding statue in GetEntitiesOfType<SculptorStatue>())
        {
            ((SculptorStatue)statue).RefreshBonus();
        }
    }

    /// <summary>
    /// A tap on a building, taken only while the city's input is on. A building being placed is
    /// built there; a production building with stock collects it; the infirmary, a training
    /// building or the residence opens their gladiators window; the armory and the storehouse their
    /// items; the merchant its chests; the sculptor its statues; any other opens its own window (a
    /// press held on a building opens that too, see Building.OnPointerDown).
    /// </summary>
    public void OnBuildingTapped(Building _building)
    {
        if (!Fsm.enabled)
        {
            return;
        }
        if (!_building.IsPlaced())
        {
            BuildTempBuilding(_building);
            return;
        }
        ProductionBuilding production = _building as ProductionBuilding;
        if (production != null && production.GetStoredResources() > 0)
        {
            production.CollectResources("City");
            Save();
        }
        else if (_building is Infirmary)
        {
            CityHud.Instance.infirmaryWindow.Open(_building, null, "City");
        }
        else if (_building is TrainingBuilding)
        {
            CityHud.Instance.trainingWindow.Open(_building, null, "City");
        }
        else if (_building is GladiatorResidence)
        {
            CityHud.Instance.userFightersWindow.Open(_building, null, "City");
        }
        else if (_building is Armory)
        {
            CityHud.Instance.armoryWindow.Open(_building);
        }
        else if (_building is Storehouse)
        {
            CityHud.Instance.storehouseWindow.Open(_building);
        }
        else if (_building is Merchant)
        {
            CityHud.Instance.merchantWindow.Open();
        }
        else if (_building is Sculptor)
        {
            CityHud.Instance.sculptorWindow.Open((Sculptor)_building);
        }
        else
        {
            CityHud.Instance.OpenBuildingWindow(_building);
        }
    }

    /// <summary>
    /// Builds a placed building where it stands: its level-0 costs are paid (a shortfall through
    /// the hard-coin window) and the UPGRADE to level 1 starts. A statue is paid with its orb (too few
    /// is refused), its bonus drawn and kept first.
    /// </summary>
    private void BuildTempBuilding(Building _building)
    {
        SculptorStatue statue = _building as SculptorStatue;
        if (statue != null)
        {
            if (!OrbManager.Instance.HasEnoughOrbs(statue.statueTaskProperty.orbCost))
            {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("NOT_ENOUGH_ORBS"), true);
                return;
            }
            GameFSM.gameData.AddSculptorStatueBonus(new BonusData(statue.GetId(), statue.bonusType, UnityEngine.Random.Range(0, SculptorStatue.POSSIBLE_VALUES_COUNT + 1)), statue.bonusIsGlobal);
            statue.UpgradeBuilding();
            return;
        }
        TryToUpgradeBuilding(_building, _building.GetLevelCosts(0), TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE), (_paid, _hardCoins) =>
        {
            if (_paid)
            {
                _building.BuildingData = new BuildingData(_building.transform.position, 0, _building.GetOriginalPrefabName());
                _building.UpgradeBuilding(0, false);
            }
        });
    }

    void OnApplicationQuit()
    {
        Save();
    }

    /// <summary>
    /// Writes the placed buildings and the gladiators into the game data and saves the game.
    /// </summary>
    public void Save()
    {
        GameFSM.gameData.fighters = JsonConvert.SerializeObject(fighterEntities.ConvertAll(f => f.Data));
        GameFSM.gameData.buildings.Clear();
        foreach (BaseBuilding entity in GetEntitiesOfType<Building>())
        {
            Building building = (Building)entity;
            if (building.IsPlaced())
            {
                building.BuildingData.id = building.name;
                building.BuildingData.position = building.transform.position;
                GameFSM.gameData.buildings.Add(building.BuildingData);
            }
        }
        SaveGameManager.Instance.SaveGame();
    }
}
