/*
 * Fills one entry of a build list for a building type: its name, icon, build time, per-resource
 * costs, and how many are owned out of the cap. Initialize picks one of three states from the HQ
 * level and the owned count: buildable, capped at the current HQ level, or not yet unlocked. The
 * last two states grey out the images and show a reason label. Clicking the build button on a
 * buildable entry places a temporary building and closes every window.
 */
using UnityEngine;
using UnityEngine.UI;

public class FENLAREXConstructionInfo : MonoBehaviour
{
    public Text buildName;
    public Text infoTime;
    public Text infoHowManyHave;
    public Text labelHqRequired;
    public Image iconBuild;
    public Image clock;
    public Image background;
    public RebornButton buildButton;

    public FENLAREXResourceIconPair gold;
    public FENLAREXResourceIconPair wood;
    public FENLAREXResourceIconPair stone;
    public FENLAREXResourceIconPair iron;

    public BuildingTooltipButton tooltip;

    public string keyOF;
    public string keyMaxReached;
    public string keyHqRequired;

    public Material disabledMaterial;

    public GameObject enable;
    public GameObject disable;

    private ResourcesCollection<ResourceTypes>[] resourceCollection;
    private Building building;

    /// <summary>
    /// All four cost slots start hidden, and Initialize reveals only the ones with a positive cost.
    /// </summary>
    void Awake()
    {
        gold.gameObject.SetActive(false);
        wood.gameObject.SetActive(false);
        iron.gameObject.SetActive(false);
        stone.gameObject.SetActive(false);
    }

    public void Initialize(Building _building)
    {
        building = _building;
        tooltip.building = _building;

        buildName.text = RebornLocalization.Get(_building.nameKey);

        // The cap at the current HQ level; zero means this level allows none of this building,
        // which the final else handles.
        bool canConstruct = _building.buildTaskProperty.GetMaxAllowed(CityManager.GetHqLevel()) > 0;

        iconBuild.sprite = _building.GetIconBuilding();

        if (canConstruct)
        {
            int buildingsInCity = CityManager.Instance.GetCountBuildingInCity(_building);
            // An owned count at or above the cap moves the entry to the disabled state.
            bool maximumBuildings = buildingsInCity >= _building.GetMaxBuildings();

            if (!maximumBuildings)
            {
                // The time and costs shown are those for level 0.
                infoTime.text = Reborn.TaskManaging.Task<ResourceTypes>.GetFormatedDate(_building.GetTimeCostInSeconds(0));

                resourceCollection = _building.GetLevelCosts(0);

                foreach (ResourcesCollection<ResourceTypes> cost in resourceCollection)
                {
                    // A non-positive cost is skipped, so its slot stays hidden.
                    if (cost.quantity > 0)
                    {
                        if (cost.type == ResourceTypes.GOLD)
                        {
                            gold.gameObject.SetActive(true);
                            gold.SetWithQuantityCheck(cost, FENLAREXResourcesManager.Instance.GetResourceIcon(ResourceTypes.GOLD).sprite);
                        }

                        if (cost.type == ResourceTypes.IRON)
                        {
                            iron.gameObject.SetActive(true);
                            iron.SetWithQuantityCheck(cost, FENLAREXResourcesManager.Instance.GetResourceIcon(ResourceTypes.IRON).sprite);
                        }

                        if (cost.type == ResourceTypes.STONE)
                        {
                            stone.gameObject.SetActive(true);
                            stone.SetWithQuantityCheck(cost, FENLAREXResourcesManager.Instance.GetResourceIcon(ResourceTypes.STONE).sprite);
                        }

                        if (cost.type == ResourceTypes.WOOD)
                        {
                            wood.gameObject.SetActive(true);
                            wood.SetWithQuantityCheck(cost, FENLAREXResourcesManager.Instance.GetResourceIcon(ResourceTypes.WOOD).sprite);
                        }
                    }
                }

                enable.SetActive(true);
                disable.SetActive(false);
                // Subscribed only in the buildable state, so disabled entries do not react to the
                // build button.
                buildButton.OnClickEvent += OnClickHandler;

                // Check bonus
                float bonus = GameFSM.gameData.GetGlobalAccumulatedBonus(BonusTypes.BUILD_TIME, true, null);
                // Any nonzero accumulated BUILD_TIME bonus tints the time text and the clock; only
                // their color changes here.
                if (bonus != 0)
                {
                    infoTime.color = CityHud.Instance.bonusTextColor;
                    clock.color = CityHud.Instance.bonusTextColor;
                }
            }
            else
            {
                int maxHqLevel = CityManager.Instance.GetMaxHqLevel();
                // Compares the count against the cap at the highest HQ level. If even that cap is
                // reached, the label says the maximum is reached; otherwise a higher HQ level
                // would allow more, and the label names that level.
                bool maxedOut = CityManager.Instance.GetCountBuildingInCity(_building) >= _building.GetMaxBuildings(maxHqLevel);

                if (maxedOut)
                {
                    labelHqRequired.text = RebornLocalization.Get(keyMaxReached);
                }
                else
                {
                    labelHqRequired.text = GetNeededHQLevelLabel();
                }

                DisableImage(iconBuild);
                DisableImage(background);

                enable.SetActive(false);
                disable.SetActive(true);
            }

            infoHowManyHave.gameObject.SetActive(true);
            string builds = CityManager.Instance.GetCountBuildingInCity(_building).ToString();
            // Uses the cap at the last index of maxAllowedForHQLevel. The text reads, e.g., 2,
            // then the localized keyOF text, then 5.
            string maxBuilds = _building.GetMaxBuildings(_building.buildTaskProperty.maxAllowedForHQLevel.Length - 1).ToString();

            infoHowManyHave.text = string.Format("{0} {1} {2}", builds, RebornLocalization.Get(keyOF), maxBuilds);
        }
        else
        {
            // Not unlocked at the current HQ level, so the count line is hidden.
            labelHqRequired.text = GetNeededHQLevelLabel();

            DisableImage(iconBuild);
            DisableImage(background);

            enable.SetActive(false);
            disable.SetActive(true);
            infoHowManyHave.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tracking runs after the building is placed and the windows are closed.
    /// </summary>
    void OnClickHandler(GameObject _obj)
    {
        Build(building);
        EventTracker.Instance.UIInteraction("StartAction", building.GetOriginalPrefabName(), "Building");
    }

    public string GetUnlocalizedBuildingName()
    {
        return building.GetOriginalPrefabName();
    }

    void Build(Building _newBuilding)
    {
        CityManager.Instance.PlaceTempBuilding(_newBuilding);
        FENLAREXWindow.CloseAll(null);
    }

    /// <summary>
    /// Only the material is swapped; nothing in this class sets it back.
    /// </summary>
    void DisableImage(Image _image)
    {
        _image.material = disabledMaterial;
    }

    /// <summary>
    /// Scans from the current HQ level up to and including maxHqLevel for the first level
    /// whose cap exceeds the owned count. Example: owned 2, current level 3, caps 2, 2, 3 at levels
    /// 3 to 5 gives 5. If no level qualifies, the label shows 0.
    /// </summary>
    private string GetNeededHQLevelLabel()
    {
        int countBuildingInCity = CityManager.Instance.GetCountBuildingInCity(building);

        int maxHqLevel = CityManager.Instance.GetMaxHqLevel();
        int hqNeededLevel = 0;

        for (int i = CityManager.GetHqLevel(); i <= maxHqLevel; ++i)
        {
            int currentMax = building.GetMaxBuildings(i);
            if (currentMax > countBuildingInCity)
            {
                hqNeededLevel = i;
                break;
            }
        }
        return string.Format("{0} {1}", RebornLocalization.Get(keyHqRequired), hqNeededLevel);
    }
}
