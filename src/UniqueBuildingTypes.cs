/// <summary>
/// Buildings of which the city holds only one, found by CityManager.FindBuilding.
/// </summary>
public enum UniqueBuildingTypes
{
    NONE,
    HEADQUARTERS,
    ARMORY,
    GLADIATOR_RESIDENCE,
    INFIRMARY
}
