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
}
