using System;
using UnityEngine;

/// <summary>
/// Base of the pop-up panels: opens the panel beside a target and closes it.
/// </summary>
public class Tooltip : MonoBehaviour
{
    /// <summary>
    /// The space in UI units that a panel keeps above the bottom of the screen.
    /// </summary>
    public static float BottomhMargin = 20f;

    /// <summary>
    /// Activates the panel and places it touching the given side of the target, moved by the
    /// offset and kept BottomhMargin above the screen's bottom. Then runs the animation and
    /// returns the panel.
    /// </summary>
    public virtual Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
    {
        gameObject.SetActive(true);

        RectTransform panel = (RectTransform)transform;
        Vector2 targetHalf = Vector2.Scale(_target.rect.size, _target.lossyScale) * 0.5f;
        Vector2 panelHalf = Vector2.Scale(panel.rect.size, panel.lossyScale) * 0.5f;

        Vector2 side = Vector2.zero;
        switch(_toolTipPosition)
        {
            case ToolTipManager.TOOLTIP_POSITION.TOP:
                side = new Vector2(0f, targetHalf.y + panelHalf.y);
                break;
            case ToolTipManager.TOOLTIP_POSITION.BOTTOM:
                side = new Vector2(0f, -(targetHalf.y + panelHalf.y));
                break;
            case ToolTipManager.TOOLTIP_POSITION.LEFT:
                side = new Vector2(-(targetHalf.x + panelHalf.x), 0f);
                break;
            case ToolTipManager.TOOLTIP_POSITION.RIGHT:
                side = new Vector2(targetHalf.x + panelHalf.x, 0f);
                break;
        }

        Vector3 center = _target.TransformPoint(_target.rect.center) + (Vector3)(side + _offset);
        center.y = Mathf.Max(center.y, BottomhMargin + panelHalf.y);
        panel.position += center - panel.TransformPoint(panel.rect.center);

        if(_doAnimation != null)
        {
            _doAnimation();
        }
        return this;
    }

    /// <summary>
    /// Deactivates the panel. Subclasses play their closing animation before calling this.
    /// </summary>
    public virtual void Hide(bool _withAnimation)
    {
        gameObject.SetActive(false);
    }
}
