// Stand-in for Unity's UIBehaviour: the base of the UI components, with overridable lifecycle methods.

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Base of the UI components. The engine calls these lifecycle methods by name, so an override
    /// in a subclass runs (and can call base).
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Called by Unity when the RectTransform's size changes. Nothing calls it here; subclasses
        /// may call it themselves.
        /// </summary>
        protected virtual void OnRectTransformDimensionsChange()
        {
        }

        /// <summary>
        /// True when the component is enabled and its object active in the hierarchy.
        /// </summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
