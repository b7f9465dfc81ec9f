// Stand-in for Unity's BaseEventData: the data that comes with an event.

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Data of an event, tied to the EventSystem that sends it.
    /// </summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem _eventSystem)
        {
        }
    }
}
