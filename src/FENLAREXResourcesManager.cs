using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's resources. The amounts live in the game data, so the save keeps them. GOLD, IRON,
/// STONE and WOOD are limited by the city's capacity: its base capacity plus that of every
/// warehouse.
/// </summary>
public class FENLAREXResourcesManager : MonoBehaviour
{
    public static FENLAREXResourcesManager Instance;

    /// <summary>
    /// A resource changed: type, old quantity, new quantity, and the object the change came from
    /// (null when none).
    /// </summary>
    public event Action<ResourceTypes, int, int, Transform> OnResourcesModified;

    public ResourcesDefinition resourcesDefinition;

    void Awake()
    {
        Instance = this;
    }

    public int GetResource(ResourceTypes _type)
    {
        FENLAREXResourcesCollection stored = GetStored(_type);
        return stored == null ? 0 : stored.quantity;
    }

    /// <summary>
    /// The most the city can hold of a resource; int.MaxValue for the ones without a limit.
    /// </summary>
    public int GetCapacity(ResourceTypes _type)
    {
        if (_type != ResourceTypes.GOLD && _type != ResourceTypes.IRON && _type != ResourceTypes.STONE && _type != ResourceTypes.WOOD)
        {
            return int.MaxValue;
        }
        int capacity = CityManager.GetCityBaseCapacity(_type);
        foreach (BaseBuilding building in CityManager.Instance.GetEntitiesOfType<Warehouse>())
        {
            capacity += ((Warehouse)building).GetCapacity(_type);
        }
        return capacity;
    }

    /// <summary>
    /// Capacity − (stored + _quantity): negative when _quantity does not fit.
    /// </summary>
    public float GetCapacityDiff(ResourceTypes _type, int _quantity)
    {
        return (float)GetCapacity(_type) - (GetResource(_type) + _quantity);
    }

    public FENLAREXResourcesIcons GetResourceIcon(ResourceTypes _type)
    {
        return resourcesDefinition.GetResource(_type);
    }

    public ResourcesOptions<ResourceTypes> GetResourceOption(ResourceTypes _type)
    {
        return resourcesDefinition.GetOption(_type);
    }

    /// <summary>
    /// Available − cost: a negative quantity is the shortfall.
    /// </summary>
    public ResourcesCollection<ResourceTypes> GetResourcesDiff(FENLAREXResourcesCollection _cost)
    {
        return new FENLAREXResourcesCollection(_cost.type, GetResource(_cost.type) - _cost.quantity);
    }

    public ResourcesCollection<ResourceTypes>[] GetResourcesDiff(FENLAREXResourcesCollection[] _cost)
    {
        ResourcesCollection<ResourceTypes>[] diff = new ResourcesCollection<ResourceTypes>[_cost.Length];
        for (int i = 0; i < _cost.Length; i++)
        {
            diff[i] = GetResourcesDiff(_cost[i]);
        }
        return diff;
    }

    /// <summary>
    /// Adds a resource and returns the amount added. With _limitToCapacity, only what fits in the
    /// city's capacity is added; without it (resources bought with hard coins) all of it is.
    /// </summary>
    public int TryAdd(ResourceTypes _type, int _quantity, Transform _source, bool _limitToCapacity)
    {
        int current = GetResource(_type);
        int added = _quantity;
        if (_limitToCapacity)
        {
            added = Mathf.Clamp(GetCapacity(_type) - current, 0, _quantity);
        }
        SetResource(_type, current + added, _source);
        return added;
    }

    public void TrySubstract(FENLAREXResourcesCollection _cost)
    {
        TrySubstract(_cost, null);
    }

    /// <summary>
    /// Takes the cost when there is enough of it; otherwise nothing is taken.
    /// </summary>
    public void TrySubstract(FENLAREXResourcesCollection _cost, Transform _source)
    {
        TrySubstract(new FENLAREXResourcesCollection[] { _cost }, _source);
    }

    /// <summary>
    /// Takes every cost when there is enough of all of them; otherwise nothing is taken.
    /// </summary>
    public void TrySubstract(FENLAREXResourcesCollection[] _cost, Transform _source)
    {
        ResourcesCollection<ResourceTypes>[] diff = GetResourcesDiff(_cost);
        for (int i = 0; i < diff.Length; i++)
        {
            if (!ResourcesCollection<ResourceTypes>.AllPositives(diff[i]))
            {
                Debug.LogWarning("Not enough " + diff[i].type + " to pay " + _cost[i].quantity + ".");
                return;
            }
        }
        for (int i = 0; i < _cost.Length; i++)
        {
            SetResource(_cost[i].type, GetResource(_cost[i].type) - _cost[i].quantity, _source);
        }
    }

    private FENLAREXResourcesCollection GetStored(ResourceTypes _type)
    {
        List<FENLAREXResourcesCollection> resources = GameFSM.gameData.resources;
        for (int i = 0; i < resources.Count; i++)
        {
            if (resources[i].type == _type)
                return resources[i];
        }
        return null;
    }

    private void SetResource(ResourceTypes _type, int _quantity, Transform _source)
    {
        FENLAREXResourcesCollection stored = GetStored(_type);
        if (stored == null)
        {
            stored = new FENLAREXResourcesCollection(_type, 0);
            GameFSM.gameData.resources.Add(stored);
        }
        int old = stored.quantity;
        stored.quantity = _quantity;
        if (OnResourcesModified != null)
            OnResourcesModified(_type, old, _quantity, _source);
    }
}
