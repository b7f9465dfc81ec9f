/// <summary>
/// The prefabs a fighter model is built from: VISUAL is its FighterData.visualPrefab and CITY its
/// FighterData.cityPrefab.
/// </summary>
public enum FIGHTER_PREFABS
{
    VISUAL,
    CITY
}
