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
    /// Slots each level adds, indexed by level minus one: entry 0 is level 1's, within the base.
    /// </summary>
    public int[] maxItemsAllowed;

    /// <summary>
    /// All the slots at that level (1-based). Example: base 10 and [0, 4, 6] at level 2 gives 14.
    /// </summary>
    public int GetTotalSlotsForLevel(int _level)
    {
        int total = baseItemsAllowed;
        for (int i = 0; i < _level && i < maxItemsAllowed.Length; i++)
        {
            total += maxItemsAllowed[i];
        }
        return total;
    }
}
