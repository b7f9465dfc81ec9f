using System;
using UnityEngine;

/// <summary>
/// The cost and time of one gladiator task at one meta level.
/// </summary>
[Serializable]
public class TaskRequirement
{
    public FENLAREXResourcesCollection[] cost;
    public float time;

    /// <summary>
    /// The full time scaled by the missing share and the building's factor. Example: 600 s at
    /// health 0.25 and factor 0.8 gives 360 s.
    /// </summary>
    public float GetTaskTime(float _normalizedValue, float _factor)
    {
        return time * (1f - _normalizedValue) * _factor;
    }

    /// <summary>
    /// The first cost scaled by the missing share, rounded up. Example: 100 gold at health 0.25
    /// gives 75.
    /// </summary>
    public FENLAREXResourcesCollection GetTaskCost(float _normalizedValue)
    {
        return new FENLAREXResourcesCollection(cost[0].type, Mathf.CeilToInt(cost[0].quantity * (1f - _normalizedValue)));
    }
}
