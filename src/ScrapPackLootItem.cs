using UnityEngine;

/// <summary>
/// A loot of several pieces of one scrap item: quantity, plus quantityPerMetaLevel for each loot
/// meta level, times the rarity (R1 x1 .. R5 x5) when the roll asks for one.
/// </summary>
public class ScrapPackLootItem : GenericLootInfo
{
    /// <summary>
    /// Resources path of the scrap's definition prefab.
    /// </summary>
    public string scrapItemPath;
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
        EquipableItemPrefab scrap = Resources.Load<EquipableItemPrefab>(scrapItemPath);
        reward.reward = new RewardCollection(new RandomReward().LoadEquipableReward(scrap));
        reward.reward.quantity = (quantity + quantityPerMetaLevel * _lootMetaLevel) * (_rarity == Rarity.NONE ? 1 : (int)_rarity + 1);
        reward.reward.rarity = scrap.equipmentInfo.rarity;
        return reward;
    }
}
