/*
 * Converts between total experience and level through an AnimationCurve that maps a 0–1 experience
 * fraction to a fraction of topLevel, plus a second curve for the reverse direction.
 * CalculateInverseCurve must be run to build that second curve from the first, because
 * GetLevelTotalExp, GetNeededExpToLevelUp and GetLevelProgress all read it.
 */
using UnityEngine;

/**
 * Experience module that stores a simple curve to calculate the level
 */
public class CurveExperienceModule : ExperienceModuleGeneric
{
    /// <summary>
    /// Maps the fraction totalExp / maxExperienceToMaxLevel to a value that GetLevel scales by
    /// topLevel.
    /// </summary>
    public AnimationCurve experienceCurve;
    public AnimationCurve invertedExperienceCurve;

    public float topLevel = 100.0f;
    public float maxExperienceToMaxLevel = 100.0f;

    //Unity Inspector method
    public void CalculateInverseCurve()
    {
        //First clear the height values
        if (invertedExperienceCurve != null)
        {
            while (invertedExperienceCurve.keys.Length > 0)
            {
                invertedExperienceCurve.RemoveKey(0);
            }
        }

        // Each key swaps time and value and inverts its tangents, mirroring the curve across its
        // diagonal so a level fraction maps back to an experience fraction.
        foreach (Keyframe keyframe in experienceCurve.keys)
        {
            Keyframe newKey = new Keyframe(
                keyframe.value,
                keyframe.time,
                1 / keyframe.inTangent,
                1 / keyframe.outTangent
            );

            invertedExperienceCurve.AddKey(newKey);
        }
    }

    public override int GetLevel(float _totalExp, bool _minLevelReturnsOne = false)
    {
        // With maxExperienceToMaxLevel 100 and topLevel 100, 50 experience gives time 0.5; if the
        // curve yields 0.3 there, the level is 30. The cast truncates, so 30.9 still returns 30.
        float time = _totalExp / maxExperienceToMaxLevel;
        float level = experienceCurve.Evaluate(time) * topLevel;
        float min = _minLevelReturnsOne ? 1.0f : 0.0f;
        return (int)Mathf.Clamp(level, min, topLevel);
    }

    public override float GetLevelTotalExp(int _level)
    {
        float exp = invertedExperienceCurve.Evaluate(_level / topLevel);
        return Mathf.Clamp(exp * maxExperienceToMaxLevel, 0.0f, maxExperienceToMaxLevel);
    }

    public override float GetNeededExpToLevelUp(int _level)
    {
        return GetLevelTotalExp(_level) - GetLevelTotalExp(_level - 1);
    }

    public override float GetLevelProgress(float _experience)
    {
        int currentLevel = GetLevel(_experience);
        // At the top level there is no next threshold, so -1 signals full progress instead of a
        // ratio.
        if (currentLevel == topLevel)
        {
            return -1.0f;
        }
        float currentMinimumExp = GetLevelTotalExp(currentLevel);
        float nextLevelMinimumExp = GetLevelTotalExp(currentLevel + 1);
        float result = (_experience - currentMinimumExp) / (nextLevelMinimumExp - currentMinimumExp);
        return Mathf.Clamp01(result);
    }

    public override int GetMaxLevel()
    {
        return (int)topLevel;
    }
}
