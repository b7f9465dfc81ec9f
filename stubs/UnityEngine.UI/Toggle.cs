// Stand-in for Unity's UI Toggle: plain state, no rendering; a click delivered by EventSystem flips isOn.

using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// An on/off switch. When active and interactable, a click flips isOn.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        public bool isOn { get; set; }

        public virtual void OnPointerClick(PointerEventData _eventData)
        {
            if (!IsActive() || !interactable)
            {
                return;
            }
            isOn = !isOn;
        }
    }
}
