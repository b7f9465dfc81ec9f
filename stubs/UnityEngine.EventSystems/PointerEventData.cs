// Stand-in for Unity's PointerEventData: the data of a tap.

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Data of a pointer event. Taps delivered by EventSystem come with position zero.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem _eventSystem) : base(_eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }
}
