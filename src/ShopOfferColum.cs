/*
 * Displays the current shop offer as a column: a chest thumbnail, the hard-coin amount, one row
 * per guaranteed reward, a countdown and an in-app buy button. Initialize builds all of this and
 * subscribes to the shop's purchase-success event. Close unsubscribes and destroys the thumbnail
 * and rows, so the two calls must be paired. The reward is created once in Initialize and opened
 * in the rewards window when a valid purchase of this offer arrives. SetTimer runs every second
 * and, at expiry, disables the column and rechecks offers.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using Reborn.TaskManaging;
using com.ootii.Messages;

public class ShopOfferColum : MonoBehaviour
{
	public delegate void PurchaseOffer();

	public string chestModelPath;

	public Thumbnail chestThumbnail;

	public List<BravoShopItem> shopItems = new List<BravoShopItem>();

	public ShopOfferRewardsModule statueReward;

	public ShopOfferRewardsModule itemReward;

	public ShopOfferRewardsModule forgeStoneReward;

	public ShopOfferTransmutableRewardModule transmutableReward;

	public Text hardCoinsQuantity;

	public GameObject scrollcontent;

	public List<GameObject> objectsToDisabledColumn = new List<GameObject>();

	public Text timer;

	public BravoShopItemButton buyButton;

	public Text price;

	/// <summary>
	/// Rows created by the Instantiate methods, destroyed in Close.
	/// </summary>
	private List<GameObject> instantiateRows = new List<GameObject>();
	/// <summary>
	/// Created in Initialize and reused unchanged when the purchase completes.
	/// </summary>
	public RewardsRegistry reward;

	private ShopOffer offer;

	public event PurchaseOffer OnOfferPurchase;

	public void Initialize(ShopOffer _offer)
	{
		ShopManager.Instance.OnGHPurchaseSuccesfull += new ShopManager.PurchaseCorrect(this.OnPurchaseFinish);
		this.offer = _offer;
		this.reward = ShopOffersManager.Instance.CreateReward(_offer.chestReward, this.chestModelPath);
		StartCoroutine(CityHud.Instance.merchantWindow.CreateChestAsync(this.chestModelPath, delegate(GameObject chestModel)
		{
			// If the column was destroyed or hidden before the model loaded, the model is
			// discarded; otherwise it is used only for a thumbnail snapshot.
			if (this == null)
			{
				GameObject.Destroy(chestModel);
			}
			else if (!base.gameObject.activeSelf)
			{
				GameObject.Destroy(chestModel);
			}
			else
			{
				this.chestThumbnail.TakeSnapshot(chestModel.name, chestModel, "DEFAULT", false, default(Vector2), false);
			}
		}));
		this.SetInAppShopItem(_offer.inAppId);
		this.buyButton.gameObject.SetActive(true);
		this.buyButton.Init();
		this.hardCoinsQuantity.text = string.Format("x {0}", _offer.chestReward.hardCoinsContent);
		for (int i = 0; i < _offer.chestReward.guaranteeStatues.Count; i++)
		{
			ChestReward.ItemOrLootTable statueEntry = _offer.chestReward.guaranteeStatues[i];
			this.InstantiateReward(this.statueReward, statueEntry.quantityOrRolls, statueEntry.rarity, string.Empty);
		}
		for (int j = 0; j < _offer.chestReward.guaranteeEquipable.Count; j++)
		{
			ChestReward.ItemOrLootTable equipableEntry = _offer.chestReward.guaranteeEquipable[j];
			this.InstantiateReward(this.itemReward, equipableEntry.quantityOrRolls, equipableEntry.rarity, "_ITEMS");
		}
		// Only the first forge stone entry is shown, and none when the list is null or empty.
		if (_offer.chestReward.guaranteeForgeStone != null && _offer.chestReward.guaranteeForgeStone.Count > 0)
		{
			this.InstantiateForgeStoneReward(_offer.chestReward.guaranteeForgeStone[0].quantityOrRolls);
		}
		for (int k = 0; k < _offer.chestReward.guaranteeTransmutable.Count; k++)
		{
			ChestReward.ItemOrLootTable transmutableEntry = _offer.chestReward.guaranteeTransmutable[k];
			this.InstantiateReward(this.transmutableReward, transmutableEntry.quantityOrRolls, transmutableEntry.rarity, "_FORGE_TRANSMUTATION_STONE");
		}
		// The first call comes at once, then one every second until SetTimer cancels it.
		base.InvokeRepeating("SetTimer", 0f, 1f);
	}

	public void InstantiateReward(ShopOfferRewardsModule _rewardRow, int _quantity, Rarity _rarity, string description)
	{
		ShopOfferRewardsModule shopOfferRewardsModule = UnityEngine.Object.Instantiate(_rewardRow);
		shopOfferRewardsModule.transform.SetParent(this.scrollcontent.transform, false);
		shopOfferRewardsModule.Initialize(_quantity, _rarity, description);
		this.instantiateRows.Add(shopOfferRewardsModule.gameObject);
	}

	public void InstantiateForgeStoneReward(int _quantity)
	{
		// A quantity of zero or less adds no row.
		if (_quantity > 0)
		{
			ShopOfferRewardsModule shopOfferRewardsModule = UnityEngine.Object.Instantiate(this.forgeStoneReward);
			shopOfferRewardsModule.transform.SetParent(this.scrollcontent.transform, false);
			shopOfferRewardsModule.numberOfItems.text = string.Format("x {0}", _quantity.ToString());
			this.instantiateRows.Add(shopOfferRewardsModule.gameObject);
		}
	}

	public void SetTimer()
	{
		TimeSpan timeLeft = GameFSM.gameData.offerExpireDate - TimeManager.Instance.GetServerTime();
		// Once expired, the column is hidden, offers are rechecked and the repeating call stops;
		// otherwise the remaining seconds are formatted into the timer text.
		if (timeLeft.TotalSeconds < 0.0)
		{
			this.DisabledOfferColumn();
			GameFSM.gameData.CheckOffers(TimeManager.Instance.GetServerTime());
			base.CancelInvoke("SetTimer");
		}
		else
		{
			this.timer.text = Task<ResourceTypes>.GetFormatedDate((float)timeLeft.TotalSeconds);
		}
	}

	public void SetInAppShopItem(string _id)
	{
		// The first shop item whose inGameItemName equals the id wins; with no match, the button
		// keeps its previous shopItem.
		for (int i = 0; i < this.shopItems.Count; i++)
		{
			if (this.shopItems[i].inGameItemName == _id)
			{
				this.buyButton.shopItem = this.shopItems[i];
				break;
			}
		}
	}

	public void Close()
	{
		ShopManager.Instance.OnGHPurchaseSuccesfull -= new ShopManager.PurchaseCorrect(this.OnPurchaseFinish);
		this.chestThumbnail.DestroyThumbnail();
		for (int i = 0; i < this.instantiateRows.Count; i++)
		{
			UnityEngine.Object.Destroy(this.instantiateRows[i].gameObject);
		}
		this.instantiateRows.Clear();
	}

	public void OnPurchaseFinish(BravoShopItem _item, bool _isValid, string _receipt, string _signature, string _transactionId)
	{
		// The handler receives purchases of any item, so it acts only on a valid purchase of this
		// offer's in-app id.
		if (_isValid && _item.inGameItemName == this.offer.inAppId)
		{
			if (this.OnOfferPurchase != null)
			{
				this.OnOfferPurchase();
			}
			GameFSM.gameData.DisableActualOffer();
			// Closing the merchant window calls Close on its offer column, which removes this
			// handler before the rewards window opens.
			CityHud.Instance.merchantWindow.Close(true);
			CityHud.Instance.merchantRewardsWindow.Open(this.reward, this.chestModelPath);
		}
	}

	public void DisabledOfferColumn()
	{
		for (int i = 0; i < this.objectsToDisabledColumn.Count; i++)
		{
			this.objectsToDisabledColumn[i].gameObject.SetActive(false);
		}
		CityHud.Instance.merchantWindow.scroll.horizontal = false;
	}
}
