// Stand-in for Unity's event handler interfaces: the pointer events that EventSystem delivers.

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Base of all event handler interfaces.
    /// </summary>
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData _eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData _eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData _eventData);
    }

    /// <summary>
    /// Declared for the game's handlers; EventSystem does not send drag events.
    /// </summary>
    public interface IBeginDragHandler : IEventSystemHandler
    {
    }

    /// <summary>
    /// Declared for the game's handlers; EventSystem does not send drag events.
    /// </summary>
    public interface IEndDragHandler : IEventSystemHandler
    {
    }
}
