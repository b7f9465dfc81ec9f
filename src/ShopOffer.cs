using System;

/// <summary>
/// A special offer: a chest sold through the app store for a while.
/// </summary>
[Serializable]
public class ShopOffer
{
    /// <summary>
    /// The store product that buys it.
    /// </summary>
    public string inAppId;
    /// <summary>
    /// How long it runs once shown.
    /// </summary>
    public int durationHours;
    public ChestReward.ChestRewardInfo chestReward;
}
