/*
 * Shows a window that previews one merchant chest and handles buying it. Open takes the chest's
 * generator and a callback, and fills in the level, item count, rarity and guaranteed items. It
 * also loads the chest model asynchronously into a render texture and sets up the buy button as
 * paid, or as free for an offer. A click either leads to a shortfall flow or subtracts the cost
 * and calls ShowRewards. ShowRewards runs the callback, records the purchase, closes all windows
 * and opens the rewards window with a freshly generated reward; Close destroys what the window
 * created.
 */
using Reborn.TaskManaging;

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MerchantRewardPreviewWindow : FENLAREXWindow
{
	[System.Serializable]
	public class ChestRarityInfo
	{
		public string infoKey;

		public Sprite icon;
	}

	private readonly string BUY_WITH_HARD_COINS_MESSAGE = "_BUY_CHEST_TO_CHEST";

	private readonly string RENDER_TO_TEXTURE_CONFIG = "PREVIEW_CHEST";

	public Sprite TESTSPRITE;

	public FENLAREXMultiResourceButton buyButton;

	public MerchantRewardGenerator chestRewardGenerator;

	public Text chestLevelValue;

	public Text chestItemsValue;

	public Image rarityChancesImage;

	public CustomLocalization chestNameKey;

	public CustomLocalization rarityChancesText;

	public GuaranteeItemsInModule guaranteeItemsTemplate;

	public ChestRarityInfo[] rarityChancesInfo;

	public RenderTextureImage chestRenderTexture;

	/// <summary>
	/// Model loaded by ShowChest and destroyed in Close.
	/// </summary>
	private GameObject chestInstance;

	private ObjectRenderer objectRenderer;

	/// <summary>
	/// Guaranteed-item rows cloned by SetGuaranteeItems, destroyed and cleared in Close.
	/// </summary>
	private List<GameObject> garbage = new List<GameObject>();

	/// <summary>
	/// Set by Open and invoked by ShowRewards.
	/// </summary>
	private Action onChestBoughtCallback;

	protected override void Awake()
	{
		base.Awake();
		// Throws unless the scene has an object tagged RenderToTextureCamera that carries an
		// ObjectRenderer.
		this.objectRenderer = GameObject.FindWithTag("RenderToTextureCamera").GetComponent<ObjectRenderer>();
	}

	public void Open(MerchantRewardGenerator _chestRewardGenerator, bool _isInOffer, Action _chestBoughtCallback)
	{
		base.Open();
		this.onChestBoughtCallback = _chestBoughtCallback;
		this.chestRewardGenerator = _chestRewardGenerator;
		this.SetChestInfo();
		this.ShowChest();
		FENLAREXResourcesCollection[] chestCost = this.chestRewardGenerator.GetChestCost();
		// Only the first cost entry is reported to the tracker, and an offer chest reports a
		// quantity of 0.
		int quantity = chestCost[0].quantity;
		if (_isInOffer)
		{
			quantity = 0;
		}
		EventTracker.Instance.OpenMerchantPreviewWindow(chestCost[0].type.ToString(), quantity, this.chestRewardGenerator.GetChestNameKey());
		if (!_isInOffer)
		{
			this.buyButton.Initialize(chestCost, 0f, new Action<bool>(this.OnHandledClickButton), "BUY", null);
		}
		else
		{
			this.buyButton.InitializeAsFree(new Action<bool>(this.OnHandledClickButton), "BUY");
		}
		this.buyButton.gameObject.SetActive(true);
	}

	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);
		// Cleared so that a later purchase does not reach the previous opener.
		this.onChestBoughtCallback = null;
		if (this.chestInstance != null)
		{
			UnityEngine.Object.Destroy(this.chestInstance.gameObject);
		}
		for (int i = 0; i < this.garbage.Count; i++)
		{
			UnityEngine.Object.Destroy(this.garbage[i]);
		}
		this.garbage.Clear();
		this.objectRenderer.Close(true);
	}

	public void OnHandledClickButton(bool _payed)
	{
		FENLAREXResourcesCollection[] chestCost = this.chestRewardGenerator.GetChestCost();
		// When the button reports no payment, hard-coin chests open the shop unless the tutorial
		// is active. Other chests open the buy-with-hard-coins window for the resources returned
		// by GetResourcesDiff, and that window calls back OnClickBuyHardWindow.
		if (!_payed)
		{
			if (this.chestRewardGenerator.kindOfChest == MerchantRewardGenerator.KindOfChest.HARDCOINS)
			{
				if (!GameFSM.Instance.IsTutorialActive())
				{
					GladiatorShopWindows.Instance.Open("Merchant_Preview_Window", true);
				}
			}
			else
			{
				ResourcesCollection<ResourceTypes>[] resourcesDiff = FENLAREXResourcesManager.Instance.GetResourcesDiff(chestCost);
				FENLAREXBuyHardWindow.Instance.Open(this.BUY_WITH_HARD_COINS_MESSAGE, new Action<bool>(this.OnClickBuyHardWindow), null, resourcesDiff);
			}
		}
		else
		{
			// The cost is subtracted before ShowRewards generates the reward.
			FENLAREXResourcesManager.Instance.TrySubstract(chestCost, null);
			this.ShowRewards();
		}
	}

	public void OnClickBuyHardWindow(bool _payed)
	{
		if (_payed)
		{
			FENLAREXResourcesCollection[] chestCost = this.chestRewardGenerator.GetChestCost();
			FENLAREXResourcesManager.Instance.TrySubstract(chestCost, null);
			// Logs the hard coins spent in the buy window under a tag built from kind and quality,
			// such as Merchant_Chest_challenge_mid.
			EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, FENLAREXBuyHardWindow.Instance.hardButton.TotalHardCost, EventTracker.ResourcesEventsTypes.Merchant, string.Format("Merchant_Chest_{0}_{1}", this.chestRewardGenerator.kindOfChest.ToString().ToLower(), this.chestRewardGenerator.chestQuality.ToString().ToLower()));
			this.ShowRewards();
		}
	}

	public void SetChestInfo()
	{
		ChestReward.ChestRewardInfo chestRewardInfo = this.chestRewardGenerator.GetChestRewardInfo();
		this.chestNameKey.SetKey(this.chestRewardGenerator.GetChestNameKey());
		// The level is shown one-based, so internal level 2 displays as 3.
		this.chestLevelValue.text = (this.chestRewardGenerator.GetChestLevel() + 1).ToString();
		this.chestItemsValue.text = string.Format("x{0}", this.chestRewardGenerator.GetNumberOfItemsInRewardChest(chestRewardInfo).ToString());
		// rarityChancesInfo is indexed by the integer value of chestQualityMessage and needs an
		// entry for each value used.
		this.rarityChancesImage.sprite = this.rarityChancesInfo[this.chestRewardGenerator.GetChestRarity()].icon;
		this.rarityChancesText.SetKey(this.rarityChancesInfo[this.chestRewardGenerator.GetChestRarity()].infoKey);
		this.SetGuaranteeItems(chestRewardInfo);
	}

	private void SetGuaranteeItems(ChestReward.ChestRewardInfo _chestRewardInfo)
	{
		int i = 0;
		while (i < _chestRewardInfo.guaranteeEquipable.Count)
		{
			// The template is switched on only while cloning so each clone starts active, then
			// switched off again so the template stays hidden.
			this.guaranteeItemsTemplate.gameObject.SetActive(true);
			GuaranteeItemsInModule guaranteeItem = UnityEngine.Object.Instantiate<GuaranteeItemsInModule>(this.guaranteeItemsTemplate);
			guaranteeItem.transform.SetParent(this.guaranteeItemsTemplate.transform.parent, false);
			guaranteeItem.icon.sprite = this.TESTSPRITE;
			guaranteeItem.icon.color = FENLAREXEquipableItemManager.Instance.GetColorForRarity(_chestRewardInfo.guaranteeEquipable[i].rarity);
			guaranteeItem.value.text = string.Format("x{0}", _chestRewardInfo.guaranteeEquipable[i].quantityOrRolls);
			this.garbage.Add(guaranteeItem.gameObject);
			this.guaranteeItemsTemplate.gameObject.SetActive(false);
			i++;
		}
	}

	public void ShowRewards()
	{
		// Must run before Close below, which clears the callback.
		if (this.onChestBoughtCallback != null)
		{
			this.onChestBoughtCallback();
		}
		EventTracker.Instance.RemoveResources(this.chestRewardGenerator.GetChestCost(), EventTracker.ResourcesEventsTypes.Merchant, this.chestRewardGenerator.kindOfChest.ToString());
		if (this.chestRewardGenerator.kindOfChest != MerchantRewardGenerator.KindOfChest.HARDCOINS)
		{
			// Hard-coin chests are not recorded as opened; other kinds store the chest key with
			// the server time.
			GameFSM.gameData.AddOpenChest(this.chestRewardGenerator.GetChestNameKey(), TimeManager.Instance.GetServerTime());
		}
		this.Close(true);
		FENLAREXWindow.CloseAll(null);
		string chestModelPath = this.chestRewardGenerator.GetChestModelPath();
		// The reward is generated only after the cost has been taken and the windows are closed.
		CityHud.Instance.OpenMerchantsRewardsWindow(this.chestRewardGenerator.GenerateMerchantReward(), chestModelPath);
	}

	public void ShowChest()
	{
		base.StartCoroutine(CityHud.Instance.merchantWindow.CreateChestAsync(this.chestRewardGenerator.GetChestModelPath(), delegate(GameObject chest)
		{
			// The load finishes later. If by then the window was destroyed (Unity's null check) or
			// hidden, the model is destroyed rather than kept; a failed load passes null and
			// nothing is shown.
			if (this == null)
			{
				UnityEngine.Object.Destroy(chest);
			}
			else if (!base.gameObject.activeSelf)
			{
				UnityEngine.Object.Destroy(chest);
			}
			else if (chest != null)
			{
				this.chestInstance = chest;
				// Sizes the render texture to the on-screen pixel size of the target
				// RectTransform.
				Vector2 rectTransformSizeInPixels = ObjectRenderer.GetRectTransformSizeInPixels(CityHud.Instance.hudCamera, this.chestRenderTexture.GetComponent<RectTransform>());
				Texture texture = this.objectRenderer.OpenInstantiated(this.chestInstance.gameObject, this.RENDER_TO_TEXTURE_CONFIG, (int)rectTransformSizeInPixels.x, (int)rectTransformSizeInPixels.y, 15f, 1f, 30f, true);
				this.chestRenderTexture.SetTexture(texture);
			}
		}));
	}
}
