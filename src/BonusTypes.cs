/// <summary>
/// What a bonus improves.
/// </summary>
public enum BonusTypes
{
    BUILD_TIME,
    FIGHTER_STATS,
    HEALING_TRAINING_TIME,
    PRODUCTION
}
