/*
 * Hosts the merchant screen: an optional offer column and a list of chest columns inside a scroll
 * view. Open subscribes the hard-coins button, hides the resources HUD and initializes the
 * columns. Close undoes each of these and also closes the chest preview window if it is open.
 * CreateChestAsync is the loader the preview window and the offer column use to instantiate chest
 * models.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public class MerchantWindow : FENLAREXWindow
{
	public ShopOfferColum offerColumn;

	public RebornButton buyHardCoins;

	public List<MerchantChestColumn> chestColumns = new List<MerchantChestColumn>();

	public ScrollRect scroll;

	public RectTransform scroolContent;

	public override void Open()
	{
		base.Open();
		EventTracker.Instance.OpenMerchantWindow();
		// Close removes an equal delegate, so paired Open and Close calls leave at most one
		// subscription.
		this.buyHardCoins.OnClickEvent += new RebornButton.SourceDelegate(this.OnBuyHardCoinsClicked);
		CityHud.Instance.DisableResourcesHud();
		if (GameFSM.gameData.OfferAvailable())
		{
			this.offerColumn.gameObject.SetActive(true);
			this.offerColumn.Initialize(GameFSM.gameData.GetActualOffer());
			// Horizontal scrolling is enabled only while an offer column is shown.
			scroll.horizontal = true;
		}
		else
		{
			offerColumn.DisabledOfferColumn();
			scroll.horizontal = false;
		}
		// Resets the content to its left edge each time the window opens.
		scroolContent.anchoredPosition = new Vector2(0f, scroolContent.anchoredPosition.y);
		for (int i = 0; i < this.chestColumns.Count; i++)
		{
			this.chestColumns[i].Initialize();
		}
	}

	/// <summary>
	/// Shown again as it was when a window stacked above it closes: Open would add the offer's
	/// rows and the handlers a second time.
	/// </summary>
	protected override void OpenFromStack()
	{
		base.Open();
	}

	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);
		this.buyHardCoins.OnClickEvent -= new RebornButton.SourceDelegate(this.OnBuyHardCoinsClicked);
		CityHud.Instance.ActivateResourcesHud();
		for (int i = 0; i < this.chestColumns.Count; i++)
		{
			this.chestColumns[i].OnCloseWindow();
		}
		this.offerColumn.Close();
		if (CityHud.Instance.merchantPreviewWindow.IsOpened)
		{
			CityHud.Instance.merchantPreviewWindow.Close(true);
		}
	}

	public virtual IEnumerator CreateChestAsync(string _chest, Action<GameObject> _callback)
	{
		GameObject chestInstance = null;
		ResourceRequest request = Resources.LoadAsync(_chest);
		yield return request;
		if (request != null && request.asset != null)
		{
			chestInstance = (UnityEngine.Object.Instantiate(request.asset) as GameObject);
		}
		// The callback always runs; it gets null when the path loads nothing or the asset is not a
		// GameObject.
		_callback(chestInstance);
	}

	public void OnBuyHardCoinsClicked(GameObject _source)
	{
		if (!GameFSM.Instance.IsTutorialActive())
		{
			GladiatorShopWindows.Instance.Open("Merchant Window Add HardCoins Button", true);
		}
	}
}
