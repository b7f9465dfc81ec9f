// Stand-in for Unity's UI Selectable: plain state, no rendering or transitions.

using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the controls the player can use. Only interactable is kept. As in Unity it takes
    /// the pointer's down and up itself (here doing nothing, since there are no colour
    /// transitions), so a press on a control is not passed on to its parents.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;

        public virtual void OnPointerDown(PointerEventData _eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData _eventData)
        {
        }
    }
}
