using UnityEngine;

public class CityResidence : Building
{
    public float[] buildTimeModLevels;

    /// <summary>
    /// Index is building level minus one; out of range gives 0.
    /// </summary>
    public float GetBuildTimeMod(int _level)
    {
        if (_level >= buildTimeModLevels.Length || _level < 0)
        {
            return 0f;
        }
        return buildTimeModLevels[_level];
    }
}
