using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The city's ground grid: a building covers xSize by ySize tiles of one unit, centred on its
/// position.
/// </summary>
public class GridManager
{
    /// <summary>
    /// The transforms of the buildings whose footprint overlaps an area of _size tiles centred on
    /// _center, that object itself left out.
    /// </summary>
    public List<Transform> GetIntersectionObjects(Transform _center, Vector2 _size)
    {
        List<Transform> result = new List<Transform>();
        foreach (BaseBuilding entity in CityManager.Instance.GetEntitiesOfType<Building>())
        {
            Building building = (Building)entity;
            Vector3 offset = building.transform.position - _center.position;
            if (building.transform != _center
                && Mathf.Abs(offset.x) * 2f < _size.x + building.xSize
                && Mathf.Abs(offset.z) * 2f < _size.y + building.ySize)
            {
                result.Add(building.transform);
            }
        }
        return result;
    }
}
