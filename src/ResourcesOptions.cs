using System;
using UnityEngine;

/// <summary>
/// How a resource behaves: whether a shortfall can be bought with hard coins, and the sound of
/// receiving it.
/// </summary>
[Serializable]
public class ResourcesOptions<T>
{
    public T type;
    public bool isConvertible;
    public AudioClip sound;
}
