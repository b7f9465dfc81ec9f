using UnityEngine;
using System;


public class TableExperienceModule : ExperienceModuleGeneric
{
    [Serializable]
    public class ExperienceRowKey
    {
        public float levelKey;
        public float experienceKey;

        public ExperienceRowKey(float _levelKey, float _experienceKey)
        {
            levelKey = _levelKey;
            experienceKey = _experienceKey;
        }
    }

    [Serializable]
    public class ExperienceTable
    {
        public float MaxLevel { get { return tableKeys[tableKeys.Length - 1].levelKey; } private set { } }
        public float MaxExperience { get { return tableKeys[tableKeys.Length - 1].experienceKey; } private set { } }

        /// <summary>
        /// Each row's index is its level. The table must be non-empty, and experienceKey must rise
        /// strictly from row to row. MaxLevel and MaxExperience read the last row.
        /// </summary>
        public ExperienceRowKey[] tableKeys;

        /// <summary>
        /// Get the last xp needed to support given level in the table
        /// </summary>
        public float GetLevelXP(int _level)
        {

            // Levels past the last row return the last row's XP. GetLevelTotalExp keeps negative
            // levels from reaching this method.
            if (_level >= tableKeys.Length)
            {
                _level = tableKeys.Length - 1;
            }

            return tableKeys[_level].experienceKey;
        }



        /// <summary>
        /// Get the level in the table of an index, since level is the key itself, we return the same value than the index parameter
        /// </summary>
        public float GetLevelKey(int idx)
        {
            return (float)idx;
        }

        /// <summary>
        /// Bynary search of the table to find the level of the given experience value
        /// </summary>
        public float EvaluateExp(float _exp)
        {
            int tablePos = 0;
            // Halving search over row indices. With experience keys [0,100,250,450,700] and _exp
            // 300, it goes 0 → 2 (offset 2) and stops, because 250 ≤ 300 < 450, giving level 2.
            // With 800 it goes 0 → 2 → 3 → 4 and stops at the last row.
            int moveOffset = (tableKeys.Length / 2); //First Offset
            bool exitCondition = false;

            while (!exitCondition)
            {
                if ((tablePos == (tableKeys.Length - 1)) || ((_exp >= tableKeys[tablePos].experienceKey) && (_exp < tableKeys[tablePos + 1].experienceKey)))
                {
                    exitCondition = true;
                }

                if (!exitCondition)
                {
                    if ((_exp > tableKeys[tablePos].experienceKey))
                    {
                        tablePos += moveOffset;
                        moveOffset = Mathf.Max(1, (int)(moveOffset * 0.5f));

                        if (tablePos >= tableKeys.Length)
                        {
                            tablePos -= moveOffset;
                        }
                    }
                    else if ((_exp < tableKeys[tablePos].experienceKey))
                    {
                        if (tablePos == 0)
                        {
                            // Experience below the first row's key yields level 0.
                            exitCondition = true;
                        }
                        else
                        {
                            moveOffset = Mathf.Max(1, (int)(moveOffset * 0.5f));
                            tablePos -= moveOffset;
                        }


                    }
                }
            }



            return GetLevelKey(tablePos);
        }


    }

    /// <summary>
    /// The 2 columns table that defines the levels and the xp needed, this limits the game to a maximum level given.
    /// </summary>
    public ExperienceTable experienceTable;

    /// <summary>
    /// Indicates if the experience should adquire the next level at the boundaries of said level. 
    /// That is to say if it's true if the XP exactly equals the xp needed to level up. If it is false, 
    /// the progress will be at the smallest upper value close to xp needed to lvl up
    /// </summary>
    public bool maxExpLevelsUp = false;

    public override int GetLevel(float _totalExp, bool _minLevelReturnsOne = false)
    {
        float level = experienceTable.EvaluateExp(_totalExp);
        // With _minLevelReturnsOne, levels below 1 are raised to 1.
        float minLevel = _minLevelReturnsOne ? 1f : 0f;
        return (int)Mathf.Max(minLevel, level);
    }

    public override float GetLevelTotalExp(int _level)
    {
        if (_level < 0)
        {
            return 0;
        }
        return experienceTable.GetLevelXP(_level);
    }

    public override float GetNeededExpToLevelUp(int _level)
    {
        // Level -1 counts as 0 XP, so level 0 needs the full XP of row 0.
        return GetLevelTotalExp(_level) - GetLevelTotalExp(_level - 1);
    }

    public override float GetLevelProgress(float _experience)
    {
        int lvl = GetLevel(_experience);
        float lvlExp = GetLevelTotalExp(lvl);
        float nextLvlExp = GetLevelTotalExp(lvl + 1);

        if (nextLvlExp == 0)
        {
            return 0f;
        }

        // With keys [0,100,250], 100 XP is level 1 with progress 0, or 1 when maxExpLevelsUp is
        // set. 175 XP gives 75/150 = 0.5. The last row has no next level, so its XP gives 1 like
        // any XP past it.
        if (_experience == lvlExp && (maxExpLevelsUp || nextLvlExp == lvlExp))
        {
            return 1f;
        }

        float relativeExp = _experience - lvlExp;
        float relativeNextLvlExp = nextLvlExp - lvlExp;

        return Mathf.Clamp01(relativeExp / relativeNextLvlExp);

    }

    public override int GetMaxLevel()
    {
        return experienceTable.tableKeys.Length - 1;
    }
}
