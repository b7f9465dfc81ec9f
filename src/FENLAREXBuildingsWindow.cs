/*
 * Lists the buildings of one tab category in a grid. LoadGrid sorts the buildings CityManager
 * reports as available so buildable ones come first, clones the tab's entry prefab for each, and
 * shows the global build-time bonus. constructionsInfo holds those entries for SearchBuildingInfo,
 * and CleanGrid destroys them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FENLAREXBuildingsWindow : FENLAREXGridWindow
{
    /// <summary>
    /// Indexed by the category number LoadGrid receives, so that number must be within this array.
    /// </summary>
    public FENLAREXBuildingsWindow.BuildInfo[] tabsCategories;

    public Text bonusText;

    private Building[] availableBuildings;

    private List<FENLAREXConstructionInfo> constructionsInfo;

    protected override void Awake()
    {
        base.Awake();
        this.constructionsInfo = new List<FENLAREXConstructionInfo>();
    }

    public override void Open()
    {
        base.Open();
        EventTracker.Instance.UIInteraction("View", base.name, "Window");
    }

    public override void LoadGrid(int _category)
    {
        this.availableBuildings = CityManager.Instance.GetAvailableBuildings(this.tabsCategories[_category].buildCategory);
        this.SortBuildings(this.availableBuildings);
        FENLAREXConstructionInfo constructionInfoPrefab = this.tabsCategories[_category].predeterminateBuild;
        foreach (Building building in this.availableBuildings)
        {
            // Only Headquarters entries are dropped at their max count; other buildings at max
            // still appear, sorted after buildable ones.
            bool isAtMaxCount = CityManager.Instance.GetCountBuildingInCity(building) >= building.GetMaxBuildings();
            if (!(building.GetOriginalPrefabName().Contains("Headquarters") && isAtMaxCount))
            {
                FENLAREXConstructionInfo constructionInfo = UnityEngine.Object.Instantiate<FENLAREXConstructionInfo>(constructionInfoPrefab);
                constructionInfo.transform.SetParent(this.gridTransform, false);
                constructionInfo.Initialize(building);
                this.constructionsInfo.Add(constructionInfo);
            }
        }
        // The bonus fraction is shown as a rounded percent, so 0.155 shows 16; a zero bonus hides
        // the text.
        float globalAccumulatedBonus = GameFSM.gameData.GetGlobalAccumulatedBonus(BonusTypes.BUILD_TIME, true, null);
        if (globalAccumulatedBonus != 0f)
        {
            string text = RebornLocalization.Get("_BONUS", new string[]
            {
                Mathf.RoundToInt(globalAccumulatedBonus * 100f).ToString()
            });
            this.bonusText.gameObject.SetActive(true);
            this.bonusText.text = text;
            this.bonusText.color = CityHud.Instance.bonusTextColor;
        }
        else
        {
            this.bonusText.gameObject.SetActive(false);
        }
    }

    public override void CleanGrid()
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed during this loop
        // and every child is reached.
        for (int i = 0; i < this.gridTransform.childCount; i++)
        {
            UnityEngine.Object.Destroy(this.gridTransform.GetChild(i).gameObject);
        }
        while (this.constructionsInfo.Count > 0)
        {
            this.constructionsInfo.RemoveAt(0);
        }
    }

    /// <summary>
    /// Name matching ignores case by comparing upper-cased strings; the first match wins, and null
    /// means none.
    /// </summary>
    public FENLAREXConstructionInfo SearchBuildingInfo(string _buildingName)
    {
        foreach (FENLAREXConstructionInfo constructionInfo in this.constructionsInfo)
        {
            if (constructionInfo.GetUnlocalizedBuildingName().ToUpper() == _buildingName.ToUpper())
            {
                return constructionInfo;
            }
        }
        return null;
    }

    private void SortBuildings(Building[] _availableBuildings)
    {
        // Buildings that can still be built come first. Array.Sort is not stable, so the order
        // within each group may differ from the manager's order.
        Array.Sort<Building>(_availableBuildings, (Building x, Building y) => 
        {
            bool xCanBuild = x.buildTaskProperty.GetMaxAllowed(CityManager.GetHqLevel()) > 0 && CityManager.Instance.GetCountBuildingInCity(x) < x.GetMaxBuildings();
            bool yCanBuild = y.buildTaskProperty.GetMaxAllowed(CityManager.GetHqLevel()) > 0 && CityManager.Instance.GetCountBuildingInCity(y) < y.GetMaxBuildings();
            int result;
            if (xCanBuild == yCanBuild)
            {
                result = 0;
            }
            else if (xCanBuild && !yCanBuild)
            {
                result = -1;
            }
            else
            {
                result = 1;
            }
            return result;
        });
    }

    [Serializable]
    public class BuildInfo
    {
        public FENLAREXConstructionInfo predeterminateBuild;

        public BuildingCategories buildCategory;
    }
}
