/*
 * Builds, applies and removes a statue's bonus on nearby or all buildings. UpgradeBuilding spends
 * the orb cost, starts an UPGRADE task and calls RefreshBonus. RefreshBonus looks up this statue's
 * stored bonus data and refreshes its value. For local bonuses, it registers the statue with
 * compatible buildings in an area two tiles wider and longer than its footprint, and clears
 * buildings that have left. The adjacentBuildings list carries this state between refreshes.
 * Animation and particle effects are off at level 0 and turned on only when RefreshBonus finds the
 * bonus applies. ClaimStatue removes the bonus, grants an orb one size larger, deletes the statue
 * and saves.
 */
using System.Collections.Generic;
using UnityEngine;

public class SculptorStatue : Building
{
    /// <summary>
    /// The stored random index is divided by this: index 3 gives 0.5, halfway between minEffect and
    /// maxEffect.
    /// </summary>
    public static readonly int POSSIBLE_VALUES_COUNT = 6;
    private static readonly string STATUES_ICONS_PATH = "Statues Icons";

    // VALUES
    public SculptorStatueTaskProperty statueTaskProperty;
    public OrbManager.OrbColor orbColor;
    public OrbManager.OrbSize orbSize;
    public float minEffect;
    public float maxEffect;
    public float minChance;
    public float maxChance;
    public BonusTypes bonusType;
    public AnimationCurve weightsCurve;
    public bool bonusIsGlobal;
    public bool additiveBonus = true;
    public Building[] compatibleBuildings;
    /// <summary>
    /// Buildings this statue has registered with, kept between refreshes so ones that leave the
    /// area can be cleared.
    /// </summary>
    private List<Building> adjacentBuildings = new List<Building>();
    private Animator modelAnimator;
    private Animation modelAnimation;
    private ParticleSystem modelParticles;

    public Sprite GetStatueIcon() 
    {
        // Path under a Resources folder, built from the colour and size enum names.
        string fileName = string.Format("{0}/{1}_{2}_Statue_Icon", STATUES_ICONS_PATH, orbColor, orbSize);
        return Resources.Load<Sprite>(fileName);
    }

    // Actions
    public void UpgradeBuilding()
    {
        // Deduce orbs
        OrbCollection[] cost = new OrbCollection[1] { statueTaskProperty.orbCost };
        OrbManager.Instance.Substract(cost);
        EventTracker.Instance.RemoveResources(cost, EventTracker.ResourcesEventsTypes.Build, GetOriginalPrefabName());

        InstantiateUpgradingScaffolds();
        // Fresh data at level 0 at the current position, flagged as upgrading once the task
        // exists.
        this.BuildingData = new BuildingData(transform.position, 0, this.GetOriginalPrefabName());
        TaskManager<TaskTypes>.Instance.CreateTask(
            this,
            statueTaskProperty.timeInSeconds,
            TaskTypes.UPGRADE,
            false,
            statueTaskProperty,
            false,
            this);
        this.BuildingData.upgrading = true;

        // If the level still reads 0, RefreshBonus only switches effects off.
        RefreshBonus();

        // EVENT TRACKING BUILD SCULPTOR STATUE
        EventTracker.Instance.BuildingActionDDNA(this.BuildingData, "SculptorStatueBuilt", EventTracker.ProcessStatus.START, statueTaskProperty.timeInSeconds);

        CityManager.Instance.Save();
    }

    // STATUES (BUFFS)
    public BonusData GetStatueBonusData()
    {
        return GameFSM.gameData.GetStatueBonusData(this.GetId());
    }

    public string GetStatueRandomProperty()
    {
        BonusData statueBonus = this.GetStatueBonusData();
        if (statueBonus != null)
        {
            return statueBonus.randomProperty;
        }
        return null;
    }

    public float GetBonusValue()
    {
        BonusData statueBonus = this.GetStatueBonusData();
        // The index is cast before dividing, so index 2 gives about 0.333 rather than 0.
        float randomValue = (float)statueBonus.randomIndex / POSSIBLE_VALUES_COUNT;
        return Mathf.Lerp(minEffect, maxEffect, randomValue);
    }

    /* This function recalculates the intersecting
     * objects for each of the hex tiles below the 
     * statue's surface, and if it detects that any of 
     * them are building (between the compatible ones)
     * it calls for them to register the statue building. */
    public void RefreshBonus()
    {
        // An unbuilt statue applies no bonus.
        if (this.GetLevel() == 0)
        {
            ToggleStatueGraphicsFX(false);
            return;
        }

        BonusData statueBonus = this.GetStatueBonusData();
        // A statue with no stored bonus data is removed from the city.
        if (statueBonus == null)
        {
            CityManager.Instance.DeleteBuilding(this);
            return;
        }

        statueBonus.RefreshValue(this);

        // Global bonuses skip the area scan and always show effects.
        if(this.bonusIsGlobal == false)
        {
            List<Transform> objectsIntersectingStatue
                = CityManager.Instance.GridManager.GetIntersectionObjects(transform, this.GetIntersectionSize());

            List<Building> listOfCompatibleAdjacents = new List<Building>();
            foreach (Transform hex in objectsIntersectingStatue)
            {
                // Intersected objects without a Building component are skipped.
                Building hexBuilding = hex.GetComponent<Building>();
                if (hexBuilding == null)
                {
                    continue;
                }
                
                foreach (Building compBuilding in compatibleBuildings)
                {

                    string hexBuildingName = hexBuilding.GetOriginalPrefabName();
                    string compatibleBuildingName = compBuilding.GetOriginalPrefabName();

                    // Compatibility is matched by original prefab name; RegisterBonus is called on
                    // every refresh, even for buildings already in the list.
                    if (hexBuildingName == compatibleBuildingName)
                    {
                        hexBuilding.RegisterBonus(this);
                        if (!listOfCompatibleAdjacents.Contains(hexBuilding))
                        {
                            listOfCompatibleAdjacents.Add(hexBuilding);
                        }
                        if (!adjacentBuildings.Contains(hexBuilding))
                        {
                            adjacentBuildings.Add(hexBuilding);
                        }
                    }
                }
            }
            // Buildings remembered from earlier refreshes but not found now are cleared and
            // removed; i is decremented so the element shifted into slot i is not skipped.
            for (int i = 0; i < adjacentBuildings.Count; i++)
            {
                Building building = adjacentBuildings[i];
                if (!listOfCompatibleAdjacents.Contains(building))
                {
                    building.Highlight(Color.black);
                    building.ClearBonus(this);
                    adjacentBuildings.RemoveAt(i);
                    i--;
                }
            }

            // Effects show only when at least one compatible building is in range.
            if (listOfCompatibleAdjacents.Count == 0)
            {
                ToggleStatueGraphicsFX(false);
            }
            else
            {
                ToggleStatueGraphicsFX(true);
            }

        }
        else
        {
            ToggleStatueGraphicsFX(true);
        }
    }

    private void ToggleStatueGraphicsFX(bool _isOn)
    {
        if (modelAnimator != null)
        {
            modelAnimator.enabled = _isOn;
        }

        if (modelAnimation != null)
        {
            modelAnimation.enabled = _isOn;
        }

        if (modelParticles != null)
        {
            modelParticles.gameObject.SetActive(_isOn);
        }
    }

    public Vector2 GetIntersectionSize()
    {
        // Two more than the footprint on each axis: a 2 by 3 statue scans 4 by 5.
        return new Vector2(xSize + 2, ySize + 2);
    }
    public List<Building> GetAdjacentBuildings()
    {
        return adjacentBuildings;
    }

    // Used to ensure that animations and particles are disabled
    // when the bonus is not valid
    protected override void InstantiateModel(int _level)
    {
        base.InstantiateModel(_level);
        modelAnimator = GetComponentInChildren<Animator>(true);
        modelAnimation = GetComponentInChildren<Animation>(true);
        modelParticles = GetComponentInChildren<ParticleSystem>(true);
        // Effects start off whenever a model is built, and RefreshBonus turns them on when the
        // bonus applies.
        ToggleStatueGraphicsFX(false);
    }

    public OrbCollection GetClaimOrbs()
    {
        // The size of the orb you get when you claim is one bigger
        // than the orb used in it's creation... 
        OrbManager.OrbSize newOrbSize = orbSize;
        // A BIG statue returns a BIG orb; other sizes step to the next enum value.
        if (orbSize != OrbManager.OrbSize.BIG)
            newOrbSize = (OrbManager.OrbSize)((int)orbSize + 1);
        return new OrbCollection(orbColor, newOrbSize, 1);
    }

    public void ClaimStatue()
    {
        BonusData statueBonus = GetStatueBonusData();

        // Local bonuses are cleared on each remembered building; global ones are removed from game
        // data, and a FIGHTER_STATS bonus makes every city fighter recompute its stats.
        if (this.bonusIsGlobal == false)
        {
            foreach (Building building in adjacentBuildings)
            {
                building.ClearBonus(this);
            }
        }
        else
        {
            GameFSM.gameData.RemoveGlobalStatueBonus(statueBonus);
            if (bonusType == BonusTypes.FIGHTER_STATS)
            {
                foreach (CityFighter cityFighter in CityManager.Instance.fighterEntities)
                {
                    cityFighter.RefreshStats();
                }
            }
        }
        {
            // Runs for both kinds: grants the claim orb, removes the bonus data, deletes the
            // statue and saves.
            OrbCollection orbCollection = GetClaimOrbs();
            OrbManager.Instance.Add(orbCollection);
            EventTracker.Instance.AddOrbs(orbCollection, EventTracker.ResourcesEventsTypes.Sell, GetOriginalPrefabName());
            GameFSM.gameData.RemoveSculptorStatueBonus(statueBonus);
            CityManager.Instance.DeleteBuilding(this);
            SaveGameManager.Instance.SaveGame();
        }
    }

    public Color GetStatueRGBColor()
    {
        return OrbManager.Instance.GetColor(this.orbColor);
    }
}
