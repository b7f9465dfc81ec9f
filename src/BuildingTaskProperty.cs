using System;
using UnityEngine;

/// <summary>
/// A building's level table: what each level costs, how long it takes and the experience it gives,
/// and how many of the building the city may hold at each headquarters level.
/// </summary>
public class BuildingTaskProperty : FENLAREXTaskProperty
{
    /// <summary>
    /// One entry for each level: entry 0 builds the building (level 0 to 1), entry 1 upgrades it
    /// to level 2, and so on. The number of entries is the top level.
    /// </summary>
    [Serializable]
    public class BuildingTaskPropertyLevels
    {
        public FENLAREXResourcesCollection[] costs;
        public float timeInSeconds;
        public int exp;

        /// <summary>
        /// Experience granted by this level.
        /// </summary>
        public int GetLevelExp()
        {
            return exp;
        }
    }

    public BuildingTaskPropertyLevels[] levels;

    /// <summary>
    /// Indexed by headquarters level: how many of this building the city may hold.
    /// </summary>
    public int[] maxAllowedForHQLevel;

    /// <summary>
    /// How many of this building the city may hold at that headquarters level. Levels above the
    /// table use its last entry.
    /// </summary>
    public int GetMaxAllowed(int _hqLevel)
    {
        if (maxAllowedForHQLevel.Length == 0 || _hqLevel < 0)
        {
            return 0;
        }
        return maxAllowedForHQLevel[Mathf.Min(_hqLevel, maxAllowedForHQLevel.Length - 1)];
    }

    /// <summary>
    /// Whether the building can go from _level to the next one. The top level cannot, a building
    /// being upgraded cannot start another, and a building other than the headquarters cannot rise
    /// above the headquarters' level.
    /// </summary>
    public virtual bool CanCreateTask(Building _building, int _level, out string _error)
    {
        _error = string.Empty;
        if (_building.IsUpgradeActive())
        {
            _error = RebornLocalization.Get("BUILDING_UPGRADING");
            return false;
        }
        if (_level >= levels.Length)
        {
            _error = RebornLocalization.Get("BUILDING_MAX_LEVEL");
            return false;
        }
        if (_building.uniqueType != UniqueBuildingTypes.HEADQUARTERS && _level >= CityManager.GetHqLevel())
        {
            _error = RebornLocalization.Get("UPGRADE_HQ_TO_LEVEL", (_level + 1).ToString());
            return false;
        }
        return true;
    }
}
