using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the boosters that are on and until when.
/// </summary>
public class BoosterManager : MonoBehaviour
{
    public static BoosterManager Instance;

    public static event Action<BoosterType> OnBoosterActive;

    private Dictionary<BoosterType, float> activeUntil = new Dictionary<BoosterType, float>();

    void Awake()
    {
        Instance = this;
    }

    public bool CheckIfBoostersAreActive(BoosterType _type)
    {
        float end;
        return activeUntil.TryGetValue(_type, out end) && Time.time < end;
    }

    /// <summary>
    /// Turns a booster on for _seconds from now; a booster already on starts again.
    /// </summary>
    public void ActivateBooster(BoosterType _type, float _seconds)
    {
        activeUntil[_type] = Time.time + _seconds;
        if (OnBoosterActive != null) OnBoosterActive(_type);
    }
}
