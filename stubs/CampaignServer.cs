// Stand-in for the game's server's campaign feed: it answers with the campaign collection that
// ships with the game in Resources/Campaigns.json, as the server would send it. No network.

using UnityEngine;

/// <summary>
/// The game's server, campaign part.
/// </summary>
public static class CampaignServer
{
    /// <summary>
    /// The campaign collection as JSON in the Unity serializer's form (its m_ fields); "{}", an
    /// empty collection, when there is no feed.
    /// </summary>
    public static string GetCampaignCollection()
    {
        TextAsset feed = Resources.Load<TextAsset>("Campaigns");
        return feed != null ? feed.text : "{}";
    }
}
