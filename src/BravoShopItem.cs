using System;

/// <summary>
/// A product of the app store as the game sells it.
/// </summary>
[Serializable]
public class BravoShopItem
{
    /// <summary>
    /// The store's product id.
    /// </summary>
    public string inGameItemName;
    /// <summary>
    /// The price as the store shows it.
    /// </summary>
    public string price;
}
