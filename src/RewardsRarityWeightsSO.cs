using System;
using UnityEngine;

/// <summary>
/// Tuple of used indexes in random reward resolver per applied rarity. 
/// This is done in order to avoid running into a same unique reward twice when rolling for multiple rewards.
/// </summary>
[CreateAssetMenu(menuName = "Reborn/Rewards/New rarities weights", fileName = "RarityUsedKeys")]
public class RewardsRarityWeightsSO : ScriptableObject
{
	[Serializable]
	public class RarityAndKeys
	{
		public Rarity rarity;
		public float[] usedKeys;
	}

	public RarityAndKeys[] rarityAndKeys;

	/// <summary>
	/// Returns the first entry with the matching rarity, or null when none matches.
	/// </summary>
	public RarityAndKeys GetRarityAndKeys(Rarity _rarity)
	{
		foreach (RarityAndKeys entry in this.rarityAndKeys)
		{
			if (entry.rarity == _rarity)
			{
				return entry;
			}
		}

		return null;
	}
}
