// Stand-in for Unity's EventSystem: no raycasts; the host delivers taps to a named object with Click/Press/Release.

using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The UI's event dispatcher. Nothing is on screen, so RaycastAll finds nothing. Instead the
    /// stand-in-only Press, Release and Click send pointer events to a given object, the way Unity's
    /// input module sends them to the object under the pointer.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static GameObject pressedObject;
        private static bool hasPress;

        /// <summary>
        /// The first enabled EventSystem.
        /// </summary>
        public static EventSystem current { get; set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (current == null)
            {
                current = this;
            }
        }

        protected override void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
            base.OnDisable();
        }

        /// <summary>
        /// Finds nothing: the list is only cleared.
        /// </summary>
        public void RaycastAll(PointerEventData _eventData, List<RaycastResult> _raycastResults)
        {
            _raycastResults.Clear();
        }

        /// <summary>
        /// Stand-in only: a tap on the object, that is Press then Release. Returns whether any
        /// handler ran.
        /// </summary>
        public static bool Click(GameObject _target)
        {
            bool pressed = Press(_target);
            bool released = Release(_target);
            return pressed || released;
        }

        /// <summary>
        /// Stand-in only: the pointer goes down on the object. Like Unity's ExecuteHierarchy, the
        /// event goes to the first object, from the target up through its parents, that has an
        /// active and enabled IPointerDownHandler, and to every such handler on that object.
        /// The pressed object (that one, or else the click handler's object) is remembered for
        /// Release. Returns whether any handler ran; an inactive target gets nothing.
        /// </summary>
        public static bool Press(GameObject _target)
        {
            hasPress = false;
            pressedObject = null;
            if (_target == null || !_target.activeInHierarchy)
            {
                return false;
            }
            GameObject downObject = FindHandlerObject<IPointerDownHandler>(_target);
            bool ran = false;
            if (downObject != null)
            {
                List<IPointerDownHandler> handlers = GetHandlers<IPointerDownHandler>(downObject);
                PointerEventData data = new PointerEventData(current);
                for (int i = 0; i < handlers.Count; i++)
                {
                    try
                    {
                        handlers[i].OnPointerDown(data);
                    }
                    catch (System.Exception e)
                    {
                        // As in Unity, an exception is logged and the delivery goes on.
                        Debug.LogException(e);
                    }
                    ran = true;
                }
            }
            pressedObject = downObject != null ? downObject : FindHandlerObject<IPointerClickHandler>(_target);
            hasPress = true;
            return ran;
        }

        /// <summary>
        /// Stand-in only: the pointer goes up on the object. IPointerUpHandler goes to the pressed
        /// object; then IPointerClickHandler goes to the first click handler's object from the
        /// target up, if that is the pressed object. Without an earlier Press, the object that a
        /// Press would have chosen counts as pressed. Returns whether any handler ran; an inactive
        /// target gets nothing.
        /// </summary>
        public static bool Release(GameObject _target)
        {
            GameObject pressed = pressedObject;
            bool wasPressed = hasPress;
            hasPress = false;
            pressedObject = null;
            if (_target == null || !_target.activeInHierarchy)
            {
                return false;
            }
            if (!wasPressed)
            {
                pressed = FindHandlerObject<IPointerDownHandler>(_target);
                if (pressed == null)
                {
                    pressed = FindHandlerObject<IPointerClickHandler>(_target);
                }
            }
            bool ran = false;
            PointerEventData data = new PointerEventData(current);
            if (pressed != null && pressed.activeInHierarchy)
            {
                List<IPointerUpHandler> upHandlers = GetHandlers<IPointerUpHandler>(pressed);
                for (int i = 0; i < upHandlers.Count; i++)
                {
                    try
                    {
                        upHandlers[i].OnPointerUp(data);
                    }
                    catch (System.Exception e)
                    {
                        // As in Unity, an exception is logged and the delivery goes on.
                        Debug.LogException(e);
                    }
                    ran = true;
                }
            }
            if (!_target.activeInHierarchy)
            {
                return ran;
            }
            GameObject clickObject = FindHandlerObject<IPointerClickHandler>(_target);
            if (clickObject != null && clickObject == pressed)
            {
                List<IPointerClickHandler> clickHandlers = GetHandlers<IPointerClickHandler>(clickObject);
                for (int i = 0; i < clickHandlers.Count; i++)
                {
                    try
                    {
                        clickHandlers[i].OnPointerClick(data);
                    }
                    catch (System.Exception e)
                    {
                        // As in Unity, an exception is logged and the delivery goes on.
                        Debug.LogException(e);
                    }
                    ran = true;
                }
            }
            return ran;
        }

        /// <summary>
        /// The target or its nearest parent that has a handler of type T.
        /// </summary>
        private static GameObject FindHandlerObject<T>(GameObject _target) where T : class, IEventSystemHandler
        {
            Transform node = _target.transform;
            while (node != null)
            {
                if (GetHandlers<T>(node.gameObject).Count > 0)
                {
                    return node.gameObject;
                }
                node = node.parent;
            }
            return null;
        }

        /// <summary>
        /// The handlers of type T on the object that are active and enabled, in component order.
        /// </summary>
        private static List<T> GetHandlers<T>(GameObject _gameObject) where T : class, IEventSystemHandler
        {
            List<T> handlers = new List<T>();
            if (!_gameObject.activeInHierarchy)
            {
                return handlers;
            }
            Component[] components = _gameObject.GetComponents<Component>();
            for (int i = 0; i < components.Length; i++)
            {
                T handler = components[i] as T;
                if (handler == null)
                {
                    continue;
                }
                Behaviour behaviour = components[i] as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                handlers.Add(handler);
            }
            return handlers;
        }
    }
}
