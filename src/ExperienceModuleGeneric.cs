/*
 * Base component for level curves: subclasses define the experience and level conversions, and the
 * helpers here combine them, for example into the experience earned within the current level or
 * the play time needed at a given experience rate.
 */
using UnityEngine;

public abstract class ExperienceModuleGeneric : MonoBehaviour
{
    public int levelToCheck; //used on inspector
    public float xpToCheck; //used on inspector

    public abstract float GetNeededExpToLevelUp(int _level);
    public abstract float GetLevelTotalExp(int _level);
    public abstract int GetLevel(float _totalExp, bool _minLevelReturnsOne = false);
    public abstract float GetLevelProgress(float _experience);
    public abstract int GetMaxLevel();

    public float GetCurrentLevelExp(int _totalExp)
    {
        return _totalExp - GetLevelTotalExp(GetLevel(_totalExp));
    }

    private float CheckGlobalGameplayTimeForLevel(int _level, float _xpPerMinute)
    {
        float xpAmount = GetLevelTotalExp(_level);
        // The result is in hours: 1200 experience at 10 per minute is 120 minutes, so 2.
        return xpAmount / _xpPerMinute / 60.0f;
    }

    private float CheckGameplayTimeSiceTheLastLevel(int _level, float _xpPerMinute)
    {
        int lastLevel = Mathf.Clamp(_level - 1, 0, int.MaxValue);
        float nextLevelNeedXP = GetLevelTotalExp(_level);
        float lastLevelNeedXP = GetLevelTotalExp(lastLevel);
        float xpAmount = nextLevelNeedXP - lastLevelNeedXP;
        return xpAmount / _xpPerMinute / 60.0f;
    }
}
