using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A rolled reward as RandomReward hands it on, with what each loot table picked to give it.
/// </summary>
public class RewardCollectionMonobehavior : MonoBehaviour
{
    public RewardCollection reward;
    /// <summary>
    /// Table name, then loot path: how many times the roll picked (or passed over) it.
    /// </summary>
    public Dictionary<string, Dictionary<string, int>> reductionRegistry = new Dictionary<string, Dictionary<string, int>>();
}
