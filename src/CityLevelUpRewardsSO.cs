/*
 * Asset that holds one entry per city level in levels, each with a loot meta level plus fixed and
 * random reward arrays.
 */
using UnityEngine;
using System;
using Reborn.Utils;

public class CityLevelUpRewardsSO : ScriptableObject
{
    [Serializable]
    public class Level
    {
        public int lootMetaLevel = 1;
        public RewardCollection.FixedRewardArray fixedRewards;
        public RandomReward.RandomRewardArray randomRewards;
    }

    public Level[] levels;
}
