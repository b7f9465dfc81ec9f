using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An area the player drags (a preview picture); it tells whether a drag is going on.
/// </summary>
public class DragButton : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public bool IsDragging { get; private set; }

    public void OnBeginDrag(PointerEventData _eventData)
    {
        IsDragging = true;
    }

    public void OnEndDrag(PointerEventData _eventData)
    {
        IsDragging = false;
    }
}
