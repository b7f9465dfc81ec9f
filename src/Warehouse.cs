/*
 * Building whose storage capacity per resource is set for each level in storageLevels. GetCapacity
 * uses the current level's entry at level minus one and returns 0 when the level is out of range
 * or the resource is not listed.
 */
using UnityEngine;
using System;

public class Warehouse : Building
{
    public WarehouseLevels[] storageLevels;

    [Serializable]
    public class WarehouseLevels
    {
        public FENLAREXResourcesCollection[] resources;
        public int GetCapacity(ResourceTypes _resource)
        {
            // Only the first entry for a resource counts, and later duplicates are ignored.
            int value = 0;
            for (int res = 0; res < resources.Length; ++res)
            {
                if (_resource == resources[res].type)
                {
                    value = resources[res].quantity;
                    break;
                }
            }

            return value;
        }
    }

    public int GetCapacity(ResourceTypes _resource, int _level)
    {
        // Negative or too-high levels give 0 rather than throwing.
        if(_level >= this.storageLevels.Length || _level < 0)
        {
            return 0;
        }
        return this.storageLevels[_level].GetCapacity(_resource);
    }

    public int GetCapacity(ResourceTypes _resource)
    {
        // An unbuilt building at level 0 stores nothing, and level 1 reads storageLevels[0].
        if (this.GetLevel() > 0)
        {
            return this.GetCapacity(_resource, this.GetLevel() - 1);
        }
        return 0;
    }
}
