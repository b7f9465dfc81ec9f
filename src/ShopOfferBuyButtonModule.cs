/*
 * An empty subclass of BravoShopItemButton that behaves exactly like its base.
 */
using UnityEngine;

public class ShopOfferBuyButtonModule : BravoShopItemButton
{
}
