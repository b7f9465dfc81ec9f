/// <summary>
/// How a match is played: one fight, or several rounds.
/// </summary>
public enum MatchMode
{
    DEFAULT,
    RANDOM,
    ROUNDS,
    ROUNDS_HORDE,
    ROUNDS_SURVIVAL,
    CHAINED,
    OBJECTIVE
}
