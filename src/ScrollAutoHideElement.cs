using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns an element of a scroll list (e.g. a thumbnail) off while it lies outside the scroll's
/// area and on again when it comes back, so that hidden rows cost nothing.
/// </summary>
public class ScrollAutoHideElement : MonoBehaviour
{
    public Behaviour element;

    void LateUpdate()
    {
        ForceRefresh();
    }

    /// <summary>
    /// Updates the element at once instead of at the end of the frame.
    /// </summary>
    public void ForceRefresh()
    {
        ScrollRect scroll = GetComponentInParent<ScrollRect>();
        bool visible = scroll == null || WorldRect(GetComponent<RectTransform>()).Overlaps(WorldRect(scroll.GetComponent<RectTransform>()));
        if (element.enabled != visible)
        {
            element.enabled = visible;
        }
    }

    private static Rect WorldRect(RectTransform _rect)
    {
        Rect local = _rect.rect;
        Vector3 scale = _rect.lossyScale;
        Vector3 position = _rect.position;
        return new Rect(position.x + local.x * scale.x, position.y + local.y * scale.y, local.width * scale.x, local.height * scale.y);
    }
}
