/*
 * Reports how many gladiators the residence allows, read from a per-level array indexed by level
 * minus one; out-of-range levels yield zero.
 */
using UnityEngine;

public class GladiatorResidence : Building
{
	public static int AVAILABLE_GLADIATORS_TO_HIRE = 3;

    public int[] maxGladiatorsAllowed;

    protected override void Start()
    {
        base.Start();
    }

    public int GetMaxGladiatorsAllowed(int _level)
    {
        if (_level >= maxGladiatorsAllowed.Length || _level < 0)
        {
            return 0;
        }

        return maxGladiatorsAllowed[_level];
    }

    public int GetMaxGladiatorsAllowed()
    {
        return GetMaxGladiatorsAllowed(GetLevel() - 1);
    }

    public int GetMaxCapacity()
    {
        // Reads the last array entry, so this is the limit at the highest configured level.
        return GetMaxGladiatorsAllowed(maxGladiatorsAllowed.Length - 1);
    }
}
