using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A quantity of one reward. Applying it marks it claimed, and a claimed collection grants
/// nothing again.
/// </summary>
[Serializable]
public class RewardCollection
{
    /// <summary>
    /// Wraps an array so that an array of arrays can be serialized by Unity.
    /// </summary>
    [Serializable]
    public class FixedRewardArray
    {
        public RewardCollection[] array;
    }

    /// <summary>
    /// Not saved: LoadAndIni finds it again from its resources path.
    /// </summary>
    [JsonIgnore]
    public RewardSO rewardType;
    public int quantity;
    public Rarity rarity;

    private bool claimed;

    public RewardCollection()
    {
    }

    /// <summary>
    /// An empty collection (quantity 0) of that reward.
    /// </summary>
    public RewardCollection(RewardSO _rewardType)
    {
        rewardType = _rewardType;
    }

    /// <summary>
    /// Adds the other's quantity to this one.
    /// </summary>
    public void MergeReward(RewardCollection _other)
    {
        quantity += _other.quantity;
    }

    public string CanApplyReward(bool _force)
    {
        return rewardType.CanApplyReward(this, _force);
    }

    public void ApplyReward(string _context)
    {
        if (claimed)
        {
            return;
        }
        rewardType.ApplyReward(this, _context);
        claimed = true;
    }

    public bool IsAlreadyClaimed()
    {
        return claimed;
    }

    /// <summary>
    /// Finds the reward again from its type and GetResourcesPath: an item reward from the item's
    /// definition prefab, the others as the asset at that path. rewardType stays null when
    /// nothing is there. Returns this collection.
    /// </summary>
    public RewardCollection LoadAndIni(Type _rewardSoType, string _resourcesPath)
    {
        if (_rewardSoType == typeof(EquipableReward))
        {
            EquipableItemPrefab item = Resources.Load<EquipableItemPrefab>(_resourcesPath);
            if (item != null)
            {
                rewardType = new RandomReward().LoadEquipableReward(item);
            }
        }
        else if (_rewardSoType == typeof(ConsumableReward))
        {
            ConsumableItemPrefab item = Resources.Load<ConsumableItemPrefab>(_resourcesPath);
            if (item != null)
            {
                rewardType = new RandomReward().LoadConsumableReward(item);
            }
        }
        else
        {
            rewardType = Resources.Load(_resourcesPath, _rewardSoType) as RewardSO;
        }
        return this;
    }
}
