/// <summary>
/// The player's resources. GOLD, IRON, STONE and WOOD are stored in the city and limited by its
/// capacity; the others are not.
/// </summary>
public enum ResourceTypes
{
    GOLD,
    IRON,
    STONE,
    WOOD,
    HARD_COIN,
    XP,
    TOKEN_CHALLENGE_GOLD,
    TOKEN_CHALLENGE_SILVER,
    TOKEN_CHALLENGE_WOOD,
    TOKEN_MULTIPLAYER_GOLD,
    TOKEN_MULTIPLAYER_SILVER,
    TOKEN_MULTIPLAYER_WOOD
}
