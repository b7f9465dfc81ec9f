/// <summary>
/// Why a general (non statue) bonus applies.
/// </summary>
public enum GeneralBonusReason
{
    VIPPLAYER
}
