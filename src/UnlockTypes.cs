/// <summary>
/// Equipment slots that unlock with a gladiator's rank.
/// </summary>
public enum UnlockTypes
{
    ArmorPart,
    Helmet,
    UtilSlot
}
