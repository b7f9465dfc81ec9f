/// <summary>
/// Which hands of a fighter class hold weapons.
/// </summary>
public enum WeaponCatchingTypes
{
    BOTH,
    RIGHT_ONLY,
    LEFT_ONLY
}
