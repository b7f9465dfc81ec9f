// Stand-in for Unity's UI Button: plain state, no rendering; a click delivered by EventSystem invokes onClick.

using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A button. As in Unity it handles pointer clicks itself: when active and interactable, a
    /// click invokes onClick.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        /// <summary>
        /// The listeners of a click, called in the order they were added.
        /// </summary>
        public class ButtonClickedEvent
        {
            private readonly List<System.Action> listeners = new List<System.Action>();

            public void AddListener(System.Action _call)
            {
                listeners.Add(_call);
            }

            public void RemoveListener(System.Action _call)
            {
                listeners.Remove(_call);
            }

            public void RemoveAllListeners()
            {
                listeners.Clear();
            }

            public void Invoke()
            {
                List<System.Action> calls = new List<System.Action>(listeners);
                for (int i = 0; i < calls.Count; i++)
                {
                    calls[i]();
                }
            }
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData _eventData)
        {
            if (!IsActive() || !interactable)
            {
                return;
            }
            onClick.Invoke();
        }
    }
}
