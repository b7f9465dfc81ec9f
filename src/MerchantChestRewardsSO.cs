using System;
using UnityEngine;

/// <summary>
/// The merchant's chests: for each chest level, the cost and contents of each chest size.
/// </summary>
public class MerchantChestRewardsSO : ScriptableObject
{
    /// <summary>
    /// The chest sizes; the value indexes infoByChestKind.
    /// </summary>
    public enum ChestSize
    {
        LOW,
        MID,
        HIGH
    }

    /// <summary>
    /// One chest: what it costs (in the currency of its kind) and what it holds.
    /// </summary>
    [Serializable]
    public class MerchantInfoByLevel
    {
        public float cost;
        public ChestReward.ChestRewardInfo chestContent;
    }

    /// <summary>
    /// The chests of one chest level, by ChestSize; wraps the array so that Unity serializes an
    /// array of arrays.
    /// </summary>
    [Serializable]
    public class MerchantLevelPlaceholder
    {
        public MerchantInfoByLevel[] infoByChestKind;
    }

    public MerchantLevelPlaceholder[] merchantInfoByLevel;
}
