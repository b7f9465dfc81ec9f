/// <summary>
/// What an active booster raises.
/// </summary>
public enum BoosterType
{
    HEALING,
    XP
}
