/*
 * Shows one selected building's stats and upgrade options in a window. Open fills the title and
 * builds one property row per stat by cloning a template row. When an upgrade task may be created,
 * it also adds the two purchase buttons, and it renders the building's model into a texture for
 * the image. The buttons call back into TryToUpgrade or UpgradeBuildingInmediately, which upgrade
 * through the building and then close the window. Close undoes Open: it restores tone mapping,
 * closes the renderer and destroys the rows and buttons Open created, so each Open needs a Close
 * before the next Open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

public class FENLAREXBuildingSelectedWindow : FENLAREXWindow
{
    /// <summary>
    /// Receives the render texture of the building model; the image's on-screen pixel size sets the
    /// render resolution.
    /// </summary>
    public UnityEngine.UI.RawImage buildingImg;

    /// <summary>
    /// Template row that GetNewRow clones once per stat; it is active only while CreateRows runs.
    /// </summary>
    public BuildingPropertyRow referenceSlate;

    /// <summary>
    /// Shown only when no upgrade task can be created, together with canUpgradeError's message;
    /// spectators get it hidden again.
    /// </summary>
    public UnityEngine.GameObject errorGrp;

    public UnityEngine.UI.Text title;

    public UnityEngine.UI.Text canUpgradeError;

    public FENLAREXMultiResourceButton multiResourcesButtonPrefab;

    /// <summary>
    /// Parent of the multi-resource button clone; hidden for spectators, as is hardButtonAnchor.
    /// </summary>
    public UnityEngine.Transform multiResourceButtonAnchor;

    public UnityEngine.Transform hardButtonAnchor;

    public FENLAREXBuyHardButton hardButtonPrefab;

    /// <summary>
    /// Row icons for the building kinds CreateRows handles; expSprite goes on the experience row
    /// every building gets.
    /// </summary>
    public UnityEngine.Sprite weaponsSp;

    public UnityEngine.Sprite caravanSp;

    public UnityEngine.Sprite forgeSp;

    public UnityEngine.Sprite gladiatorSp;

    public UnityEngine.Sprite infirmarySp;

    public UnityEngine.Sprite residenceSp;

    public UnityEngine.Sprite sculptorSp;

    public UnityEngine.Sprite expSprite;

    public UnityEngine.Sprite storehouseSp;

    public UnityEngine.Sprite clanBuildingSp;

    public BuildingTooltipButton tooltip;

    /// <summary>
    /// Building shown by the latest Open; the upgrade callbacks act on it.
    /// </summary>
    protected Building myBuilding;

    /// <summary>
    /// Result of the building's task check in Open; it decides whether the purchase buttons or the
    /// error group appear.
    /// </summary>
    protected bool canCreateTask;

    /// <summary>
    /// Shared render-to-texture component found in Awake; Open renders through it and Close
    /// releases it.
    /// </summary>
    private ObjectRenderer objectRenderer;

    /// <summary>
    /// Created only when canCreateTask is true, so it may be null; Close checks it before
    /// destroying it.
    /// </summary>
    private FENLAREXMultiResourceButton multiResourcesButtonInstance;

    private FENLAREXBuyHardButton hardButtonInstance;

    private bool isMaxLevel;

    /// <summary>
    /// Upgrade duration in seconds for the current level, cached in Open and reused by both buttons
    /// and by the tracking call after a paid upgrade.
    /// </summary>
    private float time;

    private FENLAREXResourcesCollection[] buildCosts;

    /// <summary>
    /// Every row cloned by GetNewRow, kept so Close can destroy them.
    /// </summary>
    private List<BuildingPropertyRow> rowsList = new List<BuildingPropertyRow>();

    protected override void Awake()
    {
        base.Awake();
        // Needs an object tagged RenderToTextureCamera carrying an ObjectRenderer; Open and Close
        // use this reference without a null check.
        this.objectRenderer = GameObject.FindWithTag("RenderToTextureCamera").GetComponent<ObjectRenderer>();
    }

    /// <summary>
    /// _selectedBuilding is dereferenced at once, so it must not be null. Rows are built before the
    /// buttons, and the spectator block runs last so it can override the title, error group and
    /// buttons set earlier.
    /// </summary>
    public virtual void Open(Building _selectedBuilding)
    {
        base.Open();
        EventTracker.Instance.UIInteraction("View", _selectedBuilding.GetOriginalPrefabName(), "Window");
        this.errorGrp.SetActive(false);
        this.myBuilding = _selectedBuilding;
        // This value goes to CreateRows, which treats it as the next level's index, and also
        // selects the costs, the time, the prefab and the render pose.
        int level = this.myBuilding.GetLevel();
        this.tooltip.building = this.myBuilding;
        this.isMaxLevel = this.myBuilding.IsAtMaxLevel();
        // At max level the title is just the name; otherwise it uses the upgrade template with
        // GetLevel() + 1, so level 3 shows the name with 4.
        if (this.isMaxLevel)
        {
            this.title.text = RebornLocalization.Get(this.myBuilding.nameKey).ToUpper();
        }
        else
        {
            this.title.text = RebornLocalization.Get("UPGRADE_BUILDING_TO_LEVEL", new string[]
            {
                RebornLocalization.Get(this.myBuilding.nameKey),
                (this.myBuilding.GetLevel() + 1).ToString()
            }).ToUpper();
        }
        this.CreateRows(level);
        // The check runs on BuildingData.level rather than the local level; when it fails,
        // errorMessage is the text shown in canUpgradeError.
        this.canCreateTask = this.myBuilding.buildTaskProperty.CanCreateTask(this.myBuilding, this.myBuilding.BuildingData.level, out string errorMessage);
        if (this.canCreateTask)
        {
            this.buildCosts = this.myBuilding.GetLevelCosts(level);
            this.time = this.myBuilding.GetTimeCostInSeconds(level);
            // Buttons are created fresh on each Open, parented with worldPositionStays false and
            // then zeroed, so each sits exactly on its anchor.
            this.multiResourcesButtonInstance = UnityEngine.Object.Instantiate<FENLAREXMultiResourceButton>(this.multiResourcesButtonPrefab);
            this.multiResourcesButtonInstance.transform.SetParent(this.multiResourceButtonAnchor, false);
            this.multiResourcesButtonInstance.transform.localPosition = Vector3.zero;
            // The active UPGRADE tasks and the costs handed to this button are read back from it
            // later by TryToUpgrade and UpgradeBuilding.
            this.multiResourcesButtonInstance.Initialize(this.buildCosts, this.time, new Action<bool>(this.TryToUpgrade), "_UPGRADE", TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE));
            this.hardButtonInstance = UnityEngine.Object.Instantiate<FENLAREXBuyHardButton>(this.hardButtonPrefab);
            this.hardButtonInstance.transform.SetParent(this.hardButtonAnchor, false);
            this.hardButtonInstance.transform.localPosition = Vector3.zero;
            this.hardButtonInstance.Initialize(this.time, this.myBuilding.nameKey, "Building Window Quick Complete", new Action<bool>(this.UpgradeBuildingInmediately), TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE), this.buildCosts);
            EventTracker.Instance.UIInteraction("BuildingInfoWindow", "User can upgrade", "Window");
        }
        else
        {
            EventTracker.Instance.UIInteraction("BuildingInfoWindow", "HQ Needs to be upgraded", "Window");
            this.errorGrp.SetActive(true);
            this.canUpgradeError.text = errorMessage;
        }
        // The model for this level is cloned here and handed to objectRenderer below, which
        // renders it into buildingImg.
        GameObject buildingInstance = UnityEngine.Object.Instantiate<GameObject>(this.myBuilding.LoadOriginalPrefab(level));
        Animation buildingAnimation = buildingInstance.GetComponent<Animation>();
        if (buildingAnimation != null && buildingAnimation.clip != null)
        {
            string clipName = buildingAnimation.clip.name;
            // The clamp keeps the index inside levels even when level reaches levels.Length; with
            // 5 entries, level 5 reads entry 4.
            int index = Mathf.Clamp(level, 0, this.myBuilding.levels.Length - 1);
            // Without an idle clip name for this level the default clip is kept, and the speed
            // change applies only if the Animation has a state with the chosen name.
            if (!string.IsNullOrEmpty(this.myBuilding.levels[index].idleClipName))
            {
                clipName = this.myBuilding.levels[index].idleClipName;
            }
            if (buildingAnimation[clipName] != null)
            {
                buildingAnimation[clipName].speed = 0.25f;
            }
        }
        this.myBuilding.InstantiateVisualizerPlane(buildingInstance);
        this.objectRenderer.ShowPlane = false;
        RectTransform imageRect = this.buildingImg.GetComponent<RectTransform>();
        // The image rect is measured in screen pixels through the HUD camera so the rendered
        // texture matches its displayed size.
        Vector2 rectTransformSizeInPixels = ObjectRenderer.GetRectTransformSizeInPixels(CityHud.Instance.hudCamera, imageRect);
        this.buildingImg.texture = this.objectRenderer.OpenInstantiated(buildingInstance, this.myBuilding.GetIconRenderPosition(level), this.myBuilding.GetIconRenderRotation(level), (int)rectTransformSizeInPixels.x, (int)rectTransformSizeInPixels.y, 30f, 0.3f, 1000f, default(Vector3));
        // Tone mapping stays off while the window is open; Close turns it back on.
        this.objectRenderer.ToggleToneMapoping(false);
        // Spectators get a read-only view: buttons and error are hidden and the title reverts to
        // the plain name even when an upgrade was possible. Buttons created above stay under the
        // hidden anchors until Close destroys them.
        if (GameFSM.Instance.isSpectator)
        {
            this.multiResourceButtonAnchor.gameObject.SetActive(false);
            this.hardButtonAnchor.gameObject.SetActive(false);
            this.errorGrp.SetActive(false);
            this.title.text = RebornLocalization.Get(this.myBuilding.nameKey).ToUpper();
        }
    }

    public override void Close(bool _withAnimation = true)
    {
        // Releases everything Open built; Unity treats destroyed objects as null, so a later Close
        // skips the already destroyed buttons.
        base.Close(_withAnimation);
        this.objectRenderer.ToggleToneMapoping(true);
        this.objectRenderer.Close(true);
        for (int i = 0; i < this.rowsList.Count; i++)
        {
            UnityEngine.Object.Destroy(this.rowsList[i].gameObject);
        }
        // A fresh list replaces the old one so the next Open starts with no tracked rows.
        this.rowsList = new List<BuildingPropertyRow>();
        if (this.hardButtonInstance != null)
        {
            UnityEngine.Object.Destroy(this.hardButtonInstance.gameObject);
        }
        if (this.multiResourcesButtonInstance != null)
        {
            UnityEngine.Object.Destroy(this.multiResourcesButtonInstance.gameObject);
        }
    }

    /// <summary>
    /// _nextLevel is the index shown as next, and the current index is one less; at max level both
    /// use the current index, so next equals current. Each component adds rows of current, next and
    /// the value at the last index of its own per-level array. Components are checked
    /// independently, so a building carrying several gets rows for each, in this order, with the
    /// experience row always last. Example: GetLevel() of 3 compares index 2 with index 3.
    /// </summary>
    protected virtual void CreateRows(int _nextLevel)
    {
        int level = _nextLevel - 1;
        if (this.myBuilding.IsAtMaxLevel())
        {
            _nextLevel = level;
        }
        Armory armory = this.myBuilding.GetComponent<Armory>();
        Caravan caravan = this.myBuilding.GetComponent<Caravan>();
        Forge forge = this.myBuilding.GetComponent<Forge>();
        GladiatorResidence gladiatorResidence = this.myBuilding.GetComponent<GladiatorResidence>();
        Warehouse warehouse = this.myBuilding.GetComponent<Warehouse>();
        Infirmary infirmary = this.myBuilding.GetComponent<Infirmary>();
        ProductionBuilding productionBuilding = this.myBuilding.GetComponent<ProductionBuilding>();
        CityResidence cityResidence = this.myBuilding.GetComponent<CityResidence>();
        Sculptor sculptor = this.myBuilding.GetComponent<Sculptor>();
        TrainingBuilding trainingBuilding = this.myBuilding.GetComponent<TrainingBuilding>();
        Storehouse storehouse = this.myBuilding.GetComponent<Storehouse>();
        ClanBuilding clanBuilding = this.myBuilding.GetComponent<ClanBuilding>();
        // The template is activated so its clones come out active, then deactivated at the end so
        // the template itself never shows as a row.
        this.referenceSlate.gameObject.SetActive(true);
        if (armory != null)
        {
            int currentCapacity = armory.GetItemCapacity(level);
            int nextCapacity = armory.GetItemCapacity(_nextLevel);
            int maxCapacity = armory.GetItemCapacity(armory.levels.Length - 1);
            BuildingPropertyRow weaponsRow = this.GetNewRow();
            weaponsRow.InitializeIntRow(this.myBuilding, "WEAPONS_CAPACITY", this.weaponsSp, currentCapacity, nextCapacity, maxCapacity, "TOOLTIP_WEAPONS_CAPACITY", false, false, false);
        }
        if (storehouse != null)
        {
            int currentCapacity = storehouse.GetItemCapacity(level);
            int nextCapacity = storehouse.GetItemCapacity(_nextLevel);
            int maxCapacity = storehouse.GetItemCapacity(storehouse.levels.Length - 1);
            BuildingPropertyRow storehouseRow = this.GetNewRow();
            storehouseRow.InitializeIntRow(this.myBuilding, "STOREHOUSE_CAPACITY", this.storehouseSp, currentCapacity, nextCapacity, maxCapacity, "TOOLTIP_CONSUMABLE_CAPACITY", false, false, false);
        }
        if (caravan != null)
        {
            int travelDistance = caravan.GetTravelDistance(level);
            int nextTravelDistance = caravan.GetTravelDistance(_nextLevel);
            int maxTravelDistance = caravan.GetTravelDistance(caravan.travelDistanceLevels.Length - 1);
            BuildingPropertyRow caravanRow = this.GetNewRow();
            caravanRow.InitializeIntRow(this.myBuilding, "TRAVEL_DISTANCE", this.caravanSp, travelDistance, nextTravelDistance, maxTravelDistance, "TOOLTIP_TRAVEL_DISTANCE", false, false, false);
        }
        if (forge != null)
        {
            int maxWeaponLevel = forge.GetMaxWeaponLevel(level);
            int nextMaxWeaponLevel = forge.GetMaxWeaponLevel(_nextLevel);
            int topMaxWeaponLevel = forge.GetMaxWeaponLevel(forge.maxWeaponForgeMetalevel.Length - 1);
            BuildingPropertyRow forgeRow = this.GetNewRow();
            forgeRow.InitializeLvlRow(this.myBuilding, "WEAPON_MAX_LEVEL", this.forgeSp, maxWeaponLevel, nextMaxWeaponLevel, topMaxWeaponLevel, "TOOLTIP_WEAPON_MAX_LEVEL");
        }
        if (clanBuilding != null)
        {
            int maxCapacity = clanBuilding.GetMaxCapacity(level);
            int nextMaxCapacity = clanBuilding.GetMaxCapacity(_nextLevel);
            int topMaxCapacity = clanBuilding.GetMaxCapacity(clanBuilding.maxCapacityForLevel.Length - 1);
            BuildingPropertyRow clanRow = this.GetNewRow();
            clanRow.InitializeIntRow(this.myBuilding, "MAX_CLANBUILDING_CAPACITY", this.clanBuildingSp, maxCapacity, nextMaxCapacity, topMaxCapacity, "TOOLTIP_MAX_CLANBUILDING_CAPACITY", false, false, false);
        }
        if (gladiatorResidence != null)
        {
            int maxGladiatorsAllowed = gladiatorResidence.GetMaxGladiatorsAllowed(level);
            int nextMaxGladiatorsAllowed = gladiatorResidence.GetMaxGladiatorsAllowed(_nextLevel);
            int topMaxGladiatorsAllowed = gladiatorResidence.GetMaxGladiatorsAllowed(gladiatorResidence.maxGladiatorsAllowed.Length - 1);
            BuildingPropertyRow gladiatorsRow = this.GetNewRow();
            gladiatorsRow.InitializeIntRow(this.myBuilding, "MAX_GLADIATORS", this.gladiatorSp, maxGladiatorsAllowed, nextMaxGladiatorsAllowed, topMaxGladiatorsAllowed, "TOOLTIP_MAX_GLADIATORS", false, false, false);
        }
        if (warehouse != null)
        {
            // Loops over every ResourceTypes value; only types with capacity above zero at the
            // current level get a row, each with that resource's icon.
            IEnumerator enumerator = Enum.GetValues(typeof(ResourceTypes)).GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ResourceTypes resourceType = (ResourceTypes)enumerator.Current;
                    int capacity = warehouse.GetCapacity(resourceType, level);
                    if (capacity > 0)
                    {
                        int nextCapacity = warehouse.GetCapacity(resourceType, _nextLevel);
                        int maxCapacity = warehouse.GetCapacity(resourceType, warehouse.storageLevels.Length - 1);
                        BuildingPropertyRow warehouseRow = this.GetNewRow();
                        warehouseRow.InitializeIntRow(this.myBuilding, "WAREHOUSE_CAPACITY", FENLAREXResourcesManager.Instance.GetResourceIcon(resourceType).sprite, capacity, nextCapacity, maxCapacity, "TOOLTIP_CAPACITY", false, false, false);
                    }
                }
            }
            finally
            {
                IDisposable disposable;
                if ((disposable = (enumerator as IDisposable)) != null)
                {
                    disposable.Dispose();
                }
            }
        }
        if (infirmary != null)
        {
            int maxGladiatorsHealing = infirmary.GetMaxGladiatorsHealing(level);
            int nextMaxGladiatorsHealing = infirmary.GetMaxGladiatorsHealing(_nextLevel);
            int topMaxGladiatorsHealing = infirmary.GetMaxGladiatorsHealing(infirmary.maxGladiatorsHealing.Length - 1);
            BuildingPropertyRow healingRow = this.GetNewRow();
            healingRow.InitializeIntRow(this.myBuilding, "MAX_GLADIATORS_HEALING", this.infirmarySp, maxGladiatorsHealing, nextMaxGladiatorsHealing, topMaxGladiatorsHealing, "TOOLTIP_MAX_GLADIATORS_HEALING", false, false, false);
            // The time-factor row gets 1 minus the healing/training bonus, so a bonus of 0.2 is
            // passed as 0.8.
            float currentTimeFactor = infirmary.GetTimeFactor(level);
            float nextTimeFactor = infirmary.GetTimeFactor(_nextLevel);
            float maxTimeFactor = infirmary.GetTimeFactor(infirmary.timeFactor.Length - 1);
            BuildingPropertyRow timeFactorRow = this.GetNewRow();
            timeFactorRow.InitializeFloatRow(this.myBuilding, "INFIRMARY_TIME_FACTOR", this.infirmarySp, currentTimeFactor, nextTimeFactor, maxTimeFactor, "TOOLTIP_INFIRMARY_TIME_FACTOR", true, true, true);
            this.myBuilding.GetBonus(BonusTypes.HEALING_TRAINING_TIME, true, false, out float bonusValue);
            timeFactorRow.SetBonus(1f - bonusValue);
        }
        if (productionBuilding != null)
        {
            Sprite resourceIcon = FENLAREXResourcesManager.Instance.GetResourceIcon(productionBuilding.resource).sprite;
            int currentCapacity = productionBuilding.GetCapacity(level);
            int nextCapacity = productionBuilding.GetCapacity(_nextLevel);
            int maxCapacity = productionBuilding.GetCapacity(productionBuilding.productionLevels.Length - 1);
            BuildingPropertyRow capacityRow = this.GetNewRow();
            capacityRow.InitializeIntRow(this.myBuilding, "MAX_CAPACITY", resourceIcon, currentCapacity, nextCapacity, maxCapacity, "TOOLTIP_CAPACITY", false, false, false);
            // The same production bonus is applied to both the capacity row and the per-hour row.
            this.myBuilding.GetBonus(BonusTypes.PRODUCTION, true, true, out float productionBonus);
            capacityRow.SetBonus(productionBonus);
            int productionRatioInHours = productionBuilding.GetProductionRatioInHours(level);
            int nextProductionRatioInHours = productionBuilding.GetProductionRatioInHours(_nextLevel);
            int maxProductionRatioInHours = productionBuilding.GetProductionRatioInHours(productionBuilding.productionLevels.Length - 1);
            BuildingPropertyRow productionRow = this.GetNewRow();
            productionRow.InitializeIntRow(this.myBuilding, "RESOURCES_PER_HOUR", resourceIcon, productionRatioInHours, nextProductionRatioInHours, maxProductionRatioInHours, "TOOLTIP_PRODUCTION", true, false, false);
            productionRow.SetBonus(productionBonus);
        }
        if (cityResidence != null)
        {
            float buildTimeMod = cityResidence.GetBuildTimeMod(level);
            float nextBuildTimeMod = cityResidence.GetBuildTimeMod(_nextLevel);
            float maxBuildTimeMod = cityResidence.GetBuildTimeMod(cityResidence.buildTimeModLevels.Length - 1);
            BuildingPropertyRow residenceRow = this.GetNewRow();
            residenceRow.InitializeFloatRow(this.myBuilding, "RESIDENCE_TIME_MODIFIER", this.residenceSp, buildTimeMod, nextBuildTimeMod, maxBuildTimeMod, "TOOLTIP_RESIDENCE_TIME_MODIFIER", false, true, true);
        }
        if (sculptor != null)
        {
            int maxStatues = sculptor.GetMaxStatues(level);
            int nextMaxStatues = sculptor.GetMaxStatues(_nextLevel);
            int topMaxStatues = sculptor.GetMaxStatues(sculptor.maxStatuesAllowed.Length - 1);
            BuildingPropertyRow sculptorRow = this.GetNewRow();
            sculptorRow.InitializeIntRow(this.myBuilding, "MAX_ORNAMENTS", this.sculptorSp, maxStatues, nextMaxStatues, topMaxStatues, "TOOLTIP_MAX_ORNAMENTS", false, false, false);
        }
        if (trainingBuilding != null)
        {
            int maxGladiatorLevel = trainingBuilding.GetMaxGladiatorLevel(level);
            int nextMaxGladiatorLevel = trainingBuilding.GetMaxGladiatorLevel(_nextLevel);
            int topMaxGladiatorLevel = trainingBuilding.GetMaxGladiatorLevel(trainingBuilding.maxGladiatorLevelLevels.Length - 1);
            BuildingPropertyRow trainingRow = this.GetNewRow();
            trainingRow.InitializeLvlRow(this.myBuilding, "MAX_GLADIATOR_LEVEL", this.gladiatorSp, maxGladiatorLevel, nextMaxGladiatorLevel, topMaxGladiatorLevel, "TOOLTIP_MAX_GLADIATOR_LEVEL");
        }
        // currentExp sums the experience of indices 0 through the current level, totalExp sums all
        // levels, and nextExp is the next level's own value or -1 at max. Example: exp values 10,
        // 20, 30 with GetLevel() 2 give level 1, currentExp 30, nextExp 30, totalExp 60.
        BuildingTaskProperty.BuildingTaskPropertyLevels[] levels = this.myBuilding.buildTaskProperty.levels;
        int currentExp = 0;
        int nextExp = 0;
        if (this.myBuilding.IsAtMaxLevel())
        {
            nextExp = -1;
        }
        else
        {
            // Outside max level, _nextLevel must be a valid index into the task levels.
            nextExp = levels[_nextLevel].GetLevelExp();
        }
        int totalExp = 0;
        for (int j = 0; j < levels.Length; j++)
        {
            int levelExp = levels[j].GetLevelExp();
            if (j <= level)
            {
                currentExp += levelExp;
            }
            totalExp += levelExp;
        }
        BuildingPropertyRow expRow = this.GetNewRow();
        expRow.InitializeXpRow(this.myBuilding, "XP_POINTS", this.expSprite, currentExp, nextExp, totalExp, "TOOLTIP_EXPERIENCE");
        this.referenceSlate.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each clone joins the template's parent so it falls into the same layout; worldPositionStays
    /// false keeps its local layout values. It is recorded in rowsList for Close.
    /// </summary>
    private BuildingPropertyRow GetNewRow()
    {
        BuildingPropertyRow buildingPropertyRow = UnityEngine.Object.Instantiate<BuildingPropertyRow>(this.referenceSlate);
        buildingPropertyRow.transform.SetParent(this.referenceSlate.transform.parent, false);
        this.rowsList.Add(buildingPropertyRow);
        return buildingPropertyRow;
    }

    /// <summary>
    /// _paid is not used. Costs and active tasks come back from the multi-resource button, so this
    /// works only after Open created it. CityManager reports the outcome through UpgradeBuilding.
    /// </summary>
    public void TryToUpgrade(bool _paid)
    {
        CityManager.Instance.TryToUpgradeBuilding(this.myBuilding, this.multiResourcesButtonInstance.Costs, this.multiResourcesButtonInstance.ActiveTasks, new Action<bool, int>(this.UpgradeBuilding));
        EventTracker.Instance.UIInteraction("StartAction", this.myBuilding.GetOriginalPrefabName(), "Building");
    }

    /// <summary>
    /// CityManager's callback: when paid, it upgrades from the current level with false and logs a
    /// start event with the cached time, the hard coins spent and the button's costs. The window
    /// closes whether or not payment happened.
    /// </summary>
    public void UpgradeBuilding(bool _paid, int _hardCoins)
    {
        if (_paid)
        {
            this.myBuilding.UpgradeBuilding(this.myBuilding.GetLevel(), false);
            EventTracker.Instance.BuildingActionDDNA(this.myBuilding.BuildingData, "buildingLevelUp", EventTracker.ProcessStatus.START, this.time, _hardCoins, this.multiResourcesButtonInstance.Costs);
        }
        this.Close(true);
    }

    /// <summary>
    /// Hard-currency button callback: the press is logged before the outcome is known. When paid,
    /// it upgrades with true, where UpgradeBuilding passes false, and records the button's hard
    /// coin total as spent. The window always closes.
    /// </summary>
    public void UpgradeBuildingInmediately(bool _paid)
    {
        EventTracker.Instance.UIInteraction("FinishNow", this.myBuilding.GetOriginalPrefabName(), "Building");
        if (_paid)
        {
            this.myBuilding.UpgradeBuilding(this.myBuilding.GetLevel(), true);
            EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, this.hardButtonInstance.TotalHardCost, EventTracker.ResourcesEventsTypes.SkipBuild, this.myBuilding.GetOriginalPrefabName());
        }
        this.Close(true);
    }
}
