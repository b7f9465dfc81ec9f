using System;
using UnityEngine;

/// <summary>
/// The saved state of one building in the city.
/// </summary>
[Serializable]
public class BuildingData
{
    /// <summary>
    /// Unique in the city: the prefab name, with "#n" for the n-th copy.
    /// </summary>
    public string id;
    public string prefabName;
    public Vector3 position;
    /// <summary>
    /// 1-based; 0 while the building is still being built.
    /// </summary>
    public int level;
    public bool upgrading;

    public BuildingData(Vector3 _position, int _level, string _prefabName)
    {
        position = _position;
        level = _level;
        prefabName = _prefabName;
    }
}
