using UnityEngine;

/// <summary>
/// A loot of some of a resource: quantity, plus quantityPerMetaLevel for each loot meta level,
/// times the rarity (R1 x1 .. R5 x5) when the roll asks for one.
/// </summary>
public class ResourcesPackLootItem : GenericLootInfo
{
    public ResourceTypes resourceType;
    public int quantity;
    public int quantityPerMetaLevel;

    /// <summary>
    /// The pack's reward, kept on this object.
    /// </summary>
    public RewardCollectionMonobehavior InitRandomReward(int _lootMetaLevel, Rarity _rarity)
    {
        RewardCollectionMonobehavior reward = GetComponent<RewardCollectionMonobehavior>();
        if (reward == null)
        {
            reward = gameObject.AddComponent<RewardCollectionMonobehavior>();
        }
        reward.reward = new RewardCollection(Resources.Load<ResourceReward>(resourceType.ToString()));
        reward.reward.quantity = (quantity + quantityPerMetaLevel * _lootMetaLevel) * (_rarity == Rarity.NONE ? 1 : (int)_rarity + 1);
        reward.reward.rarity = _rarity;
        return reward;
    }
}
