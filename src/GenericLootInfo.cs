using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something a loot table can give: an item, a pack, or another table.
/// </summary>
public class GenericLootInfo : MonoBehaviour
{
    /// <summary>
    /// This prefab's own Resources path; the tables list their loot by it.
    /// </summary>
    public string lootInfoPath;

    /// <summary>
    /// One of the loots, drawn by its weight (the weights add up to _total); null when there is none.
    /// </summary>
    public static T PickByWeight<T>(List<T> _items, List<float> _weights, float _total) where T : GenericLootInfo
    {
        float roll = UnityEngine.Random.Range(0f, _total);
        for (int i = 0; i < _items.Count; i++)
        {
            roll -= _weights[i];
            if (roll < 0f || i == _items.Count - 1)
            {
                return _items[i];
            }
        }
        return null;
    }
}
