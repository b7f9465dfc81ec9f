/// <summary>
/// The difficulty the player picks to enter an event's match.
/// </summary>
public enum MatchDifficulties
{
    EASY,
    NORMAL,
    HARD
}
