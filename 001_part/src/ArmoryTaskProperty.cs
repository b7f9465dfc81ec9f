/// <summary>
/// Level table of the armory and the storehouse, with the item slots each level holds.
/// </summary>
public class ArmoryTaskProperty : BuildingTaskProperty
{
    /// <summary>
    /// Slots at level 1.
    /// </summary>
    public int baseItemsAllowed;

    /// <summary>
    /// Slots each upgrade adds: entry 0 from level 1 to 2, and so on.
    /// </summary>
    public int[] maxItemsAllowed;

    /// <summary>
    /// All the slots at that level (1-based). Example: base 10 and [4, 6] at level 2 gives 14.
    /// </summary>
    public int GetTotalSlotsForLevel(int _level)
    {
        int total = baseItemsAllowed;
        for (int i = 0; i < _level - 1 && i < maxItemsAllowed.Length; i++)
        {
            total += maxItemsAllowed[i];
        }
        return total;
    }
}
