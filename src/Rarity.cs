/// <summary>
/// Rarity of fighters and items. R1..R5 are 0..4 and index five-entry arrays; a higher value is
/// rarer. NONE comes last so that it is never taken for the rarest.
/// </summary>
public enum Rarity
{
    R1,
    R2,
    R3,
    R4,
    R5,
    NONE
}
