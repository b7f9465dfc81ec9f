/// <summary>
/// Holds the sides of a target that a tooltip panel can open on.
/// </summary>
public static class ToolTipManager
{
    /// <summary>
    /// The side of the target where the panel opens.
    /// </summary>
    public enum TOOLTIP_POSITION
    {
        TOP,
        BOTTOM,
        LEFT,
        RIGHT
    }
}
