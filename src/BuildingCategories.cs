/// <summary>
/// The tabs of the construction window.
/// </summary>
public enum BuildingCategories
{
    RESOURCES,
    GLADIATORS,
    DECORATION
}
