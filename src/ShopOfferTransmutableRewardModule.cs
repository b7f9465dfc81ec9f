/*
 * A reward row for transmutation stones that, after the base row setup, swaps the image for the
 * sprite matching the rarity.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopOfferTransmutableRewardModule : ShopOfferRewardsModule
{
	public List<Sprite> transmutationStoneImage = new List<Sprite>();

	public override void Initialize(int _itemQuantity, Rarity _rarity, string _description)
	{
		base.Initialize(_itemQuantity, _rarity, _description);
		// R2 to R5 map to sprites 0 to 3, so the list needs four entries; R1 keeps the current
		// sprite.
		switch (_rarity)
		{
		case Rarity.R2:
			this.rewardImage.sprite = this.transmutationStoneImage[0];
			break;
		case Rarity.R3:
			this.rewardImage.sprite = this.transmutationStoneImage[1];
			break;
		case Rarity.R4:
			this.rewardImage.sprite = this.transmutationStoneImage[2];
			break;
		case Rarity.R5:
			this.rewardImage.sprite = this.transmutationStoneImage[3];
			break;
		}
	}
}
