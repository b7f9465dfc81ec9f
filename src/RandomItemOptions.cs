/// <summary>
/// What a loot roll asks for.
/// </summary>
public class RandomItemOptions
{
    /// <summary>
    /// Any rarity. Shared: never change it.
    /// </summary>
    public static readonly RandomItemOptions DEFAULT = new RandomItemOptions();

    /// <summary>
    /// The rarity of the item to give; NONE lets the table's rarity weights choose.
    /// </summary>
    public Rarity rarity = Rarity.NONE;
}
