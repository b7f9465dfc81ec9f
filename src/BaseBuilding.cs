/// <summary>
/// Base of the city's buildings.
/// </summary>
public class BaseBuilding : AbstractEntity
{
}
