using UnityEngine;

/// <summary>
/// The definition prefab of an equipable item, found at infoPrefabPath under Resources.
/// </summary>
public class EquipableItemPrefab : MonoBehaviour
{
    public EquipableItemDefinition equipmentInfo;
    /// <summary>
    /// This prefab's own Resources path, which the items made from it keep as objPath.
    /// </summary>
    public string infoPrefabPath;
}
