using UnityEngine;

/// <summary>
/// Sits on the object that a tooltip panel describes, and opens the panel beside it.
/// </summary>
public class ToolTipAnchor : MonoBehaviour
{
    public Tooltip tooltip;
    public Vector2 offset;
    public ToolTipManager.TOOLTIP_POSITION toolTipPosition = ToolTipManager.TOOLTIP_POSITION.TOP;

    /// <summary>
    /// Opens the panel beside this object. The panel reads its data from this object's components.
    /// </summary>
    public void ShowToolTip()
    {
        tooltip.Show(GetComponent<RectTransform>(), offset, toolTipPosition, null);
    }
}
