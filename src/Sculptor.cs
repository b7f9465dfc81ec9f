/*
 * Holds the sculptor's per-level statue limit and its statue slots, which are looked up by orb
 * colour and size. Levels map to array entries at level minus one, and out-of-range levels allow
 * none.
 */
using UnityEngine;

public class Sculptor : Building
{
    public OrbsDefinition orbsDefition;
    public int[] maxStatuesAllowed;
    public int GetMaxStatues(int _level)
    {
        if (_level >= maxStatuesAllowed.Length || _level < 0)
        {
            return 0;
        }

        return maxStatuesAllowed[_level];
    }

    public int GetMaxStatues()
    {
        return GetMaxStatues(GetLevel() - 1);
    }

    /* Statues slots */
    public SculptorStatue[] statues; // Contains a reference to all the available statues as an empty gameobject

    public SculptorStatue GetStatue(OrbManager.OrbColor _color, OrbManager.OrbSize _size)
    {
        SculptorStatue result = null;
        // Returns the first slot matching both colour and size, or null when none matches.
        foreach (SculptorStatue statue in statues)
        {
            if (statue.orbColor == _color && statue.orbSize == _size)
            {
                result = statue;
                break;
            }
        }

        return result;
    }
}
