/*
 * Describes one bonus a building grants and groups building ids by bonus type. A BonusData holds
 * its building id, type, random index and property, a cached value and an optional expiration
 * date, with an id built from the first four. Group maps each bonus type to the building ids
 * providing it, creating a type's entry on first registration and dropping it when its last id is
 * removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Reborn;

/// <summary>
/// Each building has a list of BonusData
/// </summary>
[Serializable]
public class BonusData
{
    #region PUBLIC_VARIABLES
    public string buildingId;
    public ResourceTypes associatedResource = ResourceTypes.XP;
    public string bonusId;
    public BonusTypes bonusType;
    public int randomIndex;
    public string randomProperty;
    public float cachedValue;
    public bool hasExpirationDate;
    public DateTime expirationDate = DateTime.MinValue;
    #endregion PUBLIC_VARIABLES

    #region CONSTRUCTORS
    public BonusData() { }
    public BonusData(string _buildingId, BonusTypes _bonusType, int _randomIndex, string _randomProperty = null)
    {
        buildingId = _buildingId;
        bonusType = _bonusType;
        randomIndex = _randomIndex;
        randomProperty = _randomProperty;
        bonusId = GenerateBonusId(_buildingId, _bonusType, _randomIndex, _randomProperty);
    }
    #endregion CONSTRUCTORS

    #region PUBLIC_METHODS
    /// <summary>
    /// Joins the four parts with underscores; string.Format writes a null property as empty, so
    /// building b1, index 2 and no property yield b1_, the type name, then _2_ with a trailing
    /// underscore.
    /// </summary>
    public static string GenerateBonusId(string _buildingId, BonusTypes _bonusType, int _randomIndex, string _randomProperty = null)
    {
        return string.Format("{0}_{1}_{2}_{3}", _buildingId, _bonusType, _randomIndex, _randomProperty);
    }

    /// <summary>
    /// Copies the statue's current value; the cached copy is not updated until this is called
    /// again.
    /// </summary>
    public void RefreshValue(SculptorStatue _statue)
    {
        cachedValue = _statue.GetBonusValue();
    }

    public void SetExpirationDate(DateTime _expirationDate)
    {
        hasExpirationDate = true;
        expirationDate = _expirationDate;
    }

    public override string ToString()
    {
        return string.Format("Bonus {0} Index:{1} RandomProperty:{2} Building:{3} ExpirationDate:{4}", bonusType, randomIndex, randomProperty, buildingId, expirationDate);
    }
    #endregion PUBLIC_METHODS
    [Serializable]
    public class Group
    {
        #region PUBLIC_VARIABLES
        public Dictionary<BonusTypes, List<string>> bonuses = new Dictionary<BonusTypes, List<string>>();
        #endregion PUBLIC_VARIABLES

        #region PUBLIC_METHODS
        /// <summary>
        /// Returns true only when the building id is new for this type; registering the same
        /// building and type again changes nothing and returns false.
        /// </summary>
        public bool RegisterBonus(BonusData _bonusData)
        {
            bool registered = false;
            if (!bonuses.ContainsKey(_bonusData.bonusType))
            {
                bonuses.Add(_bonusData.bonusType, new List<string>());
            }

            if (!bonuses[_bonusData.bonusType].Contains(_bonusData.buildingId))
            {
                bonuses[_bonusData.bonusType].Add(_bonusData.buildingId);
                registered = true;
            }

            return registered;
        }

        /// <summary>
        /// Removes every occurrence of the id under that type and drops an emptied type, so
        /// HasBonus and HasSomeBonus only see types with at least one building.
        /// </summary>
        public void RemoveBonus(BonusData _bonus)
        {
            if (_bonus == null)
            {
                return;
            }
            if (HasBonus(_bonus.bonusType))
            {
                bonuses[_bonus.bonusType].RemoveAll(x => x == _bonus.buildingId);
                if (bonuses[_bonus.bonusType].Count == 0)
                {
                    bonuses.Remove(_bonus.bonusType);
                }
            }
        }

        /// <summary>
        /// Returns the stored list itself, so changes made by the caller alter the group, or null
        /// when the type has no entry.
        /// </summary>
        public List<string> GetBuildingsIds(BonusTypes _bonusType)
        {
            List<string> buildingIds = null;
            if (HasBonus(_bonusType))
            {
                buildingIds = bonuses[_bonusType];
            }

            return buildingIds;
        }

        public bool HasBonus(BonusTypes _bonusType)
        {
            return bonuses.ContainsKey(_bonusType);
        }

        public bool HasSomeBonus()
        {
            return bonuses.Count > 0;
        }
        #endregion PUBLIC_METHODS
    }
}
