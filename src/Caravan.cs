using UnityEngine;

public class Caravan : Building
{
    public int[] travelDistanceLevels;

    /// <summary>
    /// Index is building level minus one; out of range gives 0.
    /// </summary>
    public int GetTravelDistance(int _level)
    {
        if (_level >= travelDistanceLevels.Length || _level < 0)
        {
            return 0;
        }
        return travelDistanceLevels[_level];
    }
}
