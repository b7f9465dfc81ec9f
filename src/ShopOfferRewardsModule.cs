/*
 * Fills one reward row: the count as "x N", an optional rarity tint on the image, and a
 * localization key built from a prefix plus the key set for the rarity.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopOfferRewardsModule : MonoBehaviour
{
	public Text numberOfItems;

	public CustomLocalization description;

	public Image rewardImage;

	public string r5Key;

	public string r4Key;

	public string r3Key;

	public string r2Key;

	public string r1Key;

	public bool tintByRarirty = true;

	public virtual void Initialize(int _itemQuantity, Rarity _rarity, string _description)
	{
		this.numberOfItems.text = string.Format("x {0}", _itemQuantity);
		if (this.tintByRarirty)
		{
			this.rewardImage.color = FENLAREXEquipableItemManager.Instance.GetColorForRarity(_rarity);
		}
		// Example: prefix "_ITEMS" with rarity R3 gives "_ITEMS" followed by r3Key; a rarity
		// outside R1–R5 leaves the prefix unchanged.
		switch (_rarity)
		{
		case Rarity.R1:
			_description = string.Format("{0}{1}", _description, this.r1Key);
			break;
		case Rarity.R2:
			_description = string.Format("{0}{1}", _description, this.r2Key);
			break;
		case Rarity.R3:
			_description = string.Format("{0}{1}", _description, this.r3Key);
			break;
		case Rarity.R4:
			_description = string.Format("{0}{1}", _description, this.r4Key);
			break;
		case Rarity.R5:
			_description = string.Format("{0}{1}", _description, this.r5Key);
			break;
		}
		// Rows without a description label skip setting the key.
		if (this.description != null)
		{
			this.description.SetKey(_description);
		}
	}
}
