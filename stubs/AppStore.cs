// Stand-in for the app store's billing (the store the game sells hard coins and the VIP
// subscription in): no store is reached, so every purchase answers unpaid and nothing is owned.

using System;
using UnityEngine;

/// <summary>
/// The app store.
/// </summary>
public static class AppStore
{
    /// <summary>
    /// Asks the store to sell a product; _onResult hears whether it was paid. Always unpaid here.
    /// </summary>
    public static void Purchase(string _productId, Action<bool> _onResult)
    {
        Debug.Log("[store] " + _productId + ": unpaid");
        _onResult(false);
    }

    /// <summary>
    /// Whether the user holds that subscription. Never here.
    /// </summary>
    public static bool IsSubscribed(string _productId)
    {
        return false;
    }
}
