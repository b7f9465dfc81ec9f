/// <summary>
/// The kind of a campaign: it tells which feature reads the assigned group's JSON content.
/// The user keeps at most one CampaignData of each type. Serialized as its number.
/// </summary>
public enum CampaignTypes
{
    NEWS,
    OFFER,
    BONUS
}
