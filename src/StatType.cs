/// <summary>
/// A fighter's stats. The names are also the localization keys and the asset names under
/// Resources "Fighter Stats/".
/// </summary>
public enum StatType
{
    HEALTH,
    DAMAGE,
    ARMOR,
    CRITICAL_CHANCES
}
