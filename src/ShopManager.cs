using UnityEngine;

/// <summary>
/// Sells the shop items through the app store.
/// </summary>
public class ShopManager : MonoBehaviour
{
    public delegate void PurchaseCorrect(BravoShopItem _item, bool _isValid, string _receipt, string _signature, string _transactionId);

    public static ShopManager Instance;

    /// <summary>
    /// A purchase was paid.
    /// </summary>
    public event PurchaseCorrect OnGHPurchaseSuccesfull;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Asks the store to sell the item: a paid purchase is reported, an unpaid one shows an error.
    /// </summary>
    public void BuyProduct(BravoShopItem _item)
    {
        AppStore.Purchase(_item.inGameItemName, (_paid) =>
        {
            if (!_paid)
            {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("PURCHASE_NOT_COMPLETED"), true);
            }
            else if (OnGHPurchaseSuccesfull != null)
            {
                OnGHPurchaseSuccesfull(_item, true, string.Empty, string.Empty, string.Empty);
            }
        });
    }
}
