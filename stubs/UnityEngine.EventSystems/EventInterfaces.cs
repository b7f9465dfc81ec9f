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
    /// Declared for the game's handlers; EventSystem does not send enter events.
    /// </summary>
    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData _eventData);
    }

    /// <summary>
    /// Declared for the game's handlers; EventSystem does not send exit events.
    /// </summary>
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData _eventData);
    }

    /// <summary>
    /// Declared for the game's handlers; EventSystem does not send drag events.
    /// </summary>
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData _eventData);
    }

    /// <summary>
    /// Declared for the game's handlers; EventSystem does not send drag events.
    /// </summary>
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData _eventData);
    }

    /// <summary>
    /// Declared for the game's handlers; EventSystem does not send drag events.
    /// </summary>
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData _eventData);
    }
}
