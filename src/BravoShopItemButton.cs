using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A button that buys its shop item from the app store.
/// </summary>
public class BravoShopItemButton : MonoBehaviour, IPointerClickHandler
{
    public BravoShopItem shopItem;
    public Text priceText;

    /// <summary>
    /// Shows the item's price.
    /// </summary>
    public void Init()
    {
        priceText.text = shopItem.price;
    }

    public void OnPointerClick(PointerEventData _eventData)
    {
        ShopManager.Instance.BuyProduct(shopItem);
    }
}
