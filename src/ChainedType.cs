/// <summary>
/// The kind of a chained match.
/// </summary>
public enum ChainedType
{
    HORDE,
    SURVIVAL,
    CHAINED,
    SEASON
}
