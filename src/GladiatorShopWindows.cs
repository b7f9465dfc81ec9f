using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hard-coin shop: one button per pack, each bought from the app store. A paid pack adds its
/// hard coins; an unpaid one shows an error.
/// </summary>
public class GladiatorShopWindows : FENLAREXWindow
{
    /// <summary>
    /// A store product and the hard coins it gives.
    /// </summary>
    [Serializable]
    public class HardCoinsPack
    {
        public string productId;
        public int hardCoins;
        public string price;
    }

    public static GladiatorShopWindows Instance { get; private set; }

    public HardCoinsPack[] packs;
    /// <summary>
    /// Cloned for each pack, named after its product, then hidden.
    /// </summary>
    public RebornButton packTemplate;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        foreach (HardCoinsPack pack in packs)
        {
            RebornButton packButton = Instantiate(packTemplate);
            packButton.transform.SetParent(packTemplate.transform.parent, false);
            packButton.name = pack.productId;
            packButton.GetComponentInChildren<Text>(true).text = RebornLocalization.Get("HARD_COINS_PACK", pack.hardCoins.ToString(), pack.price);
            HardCoinsPack bought = pack;
            packButton.OnClickEvent += (_source) => Buy(bought);
        }
        packTemplate.gameObject.SetActive(false);
    }

    /// <summary>
    /// _context says where the player came from and _hardCoins whether hard coins were asked for;
    /// both go to the analytics.
    /// </summary>
    public void Open(string _context, bool _hardCoins)
    {
        base.Open();
        EventTracker.Instance.UIInteraction("View", _context, _hardCoins ? "HardCoinsShop" : "Shop");
    }

    private void Buy(HardCoinsPack _pack)
    {
        AppStore.Purchase(_pack.productId, (_paid) =>
        {
            if (_paid)
            {
                FENLAREXResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, _pack.hardCoins, transform, false);
            }
            else
            {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("PURCHASE_NOT_COMPLETED"), true);
            }
        });
    }
}
