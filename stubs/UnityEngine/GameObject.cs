// Stand-in for the Unity engine (plain, no renderer): GameObject, a named node holding a Transform and components.

using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        private int m_layer;
        private string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string _name)
        {
            name = _name;
            m_transform = new Transform();
            AttachComponent(m_transform);
            Engine.RegisterGameObject(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        /// <summary>
        /// True when this object and all its parents are active.
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                GameObject go = this;
                while (go != null)
                {
                    if (!go.m_activeSelf || go.m_destroying || go.m_destroyed)
                    {
                        return false;
                    }
                    Transform parent = go.m_transform.m_parent;
                    go = parent == null ? null : parent.m_gameObject;
                }
                return true;
            }
        }

        public int layer
        {
            get { return m_layer; }
            set { m_layer = value; }
        }

        public string tag
        {
            get { return m_tag; }
            set { m_tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string _tag)
        {
            return m_tag == _tag;
        }

        /// <summary>
        /// Activates or deactivates the object; Awake/OnEnable or OnDisable run on what this changes.
        /// </summary>
        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_activeSelf = value;
            bool after = activeInHierarchy;
            if (!before && after)
            {
                Engine.ActivateTree(this);
            }
            else if (before && !after)
            {
                Engine.DeactivateTree(this);
            }
        }

        // ---- Adding components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component (after those its RequireComponent names). Adding a RectTransform replaces the plain
        /// Transform. Awake and OnEnable run at once when the object is active.
        /// </summary>
        public Component AddComponent(Type _componentType)
        {
            if (_componentType == null)
            {
                throw new ArgumentNullException("_componentType");
            }
            if (m_destroyed)
            {
                return null;
            }
            if (!typeof(Component).IsAssignableFrom(_componentType) || _componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + _componentType.Name + " on " + name);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(_componentType))
            {
                if (_componentType.IsInstanceOfType(m_transform))
                {
                    return m_transform;
                }
                if (m_transform.GetType() == typeof(Transform) && _componentType.IsSubclassOf(typeof(Transform)))
                {
                    ReplaceTransform((Transform)Activator.CreateInstance(_componentType, true));
                    return m_transform;
                }
                Debug.LogError("Can't add component " + _componentType.Name + " to " + name + ": it already has a Transform.");
                return null;
            }
            AddRequiredComponents(_componentType);
            Component component = (Component)Activator.CreateInstance(_componentType, true);
            AttachComponent(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy)
            {
                Engine.AwakeAndEnable(behaviour);
            }
            return component;
        }

        private void AddRequiredComponents(Type _componentType)
        {
            object[] attributes = _componentType.GetCustomAttributes(typeof(RequireComponent), true);
            for (int i = 0; i < attributes.Length; i++)
            {
                RequireComponent require = (RequireComponent)attributes[i];
                Type[] required = new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 };
                for (int j = 0; j < required.Length; j++)
                {
                    Type type = required[j];
                    if (type != null && type != _componentType && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                        && GetComponent(type) == null)
                    {
                        AddComponent(type);
                    }
                }
            }
        }

        internal void AttachComponent(Component _component)
        {
            _component.m_gameObject = this;
            m_components.Add(_component);
            Engine.RegisterComponent(_component);
        }

        /// <summary>
        /// Puts a RectTransform (or other Transform subclass) in place of the plain Transform, keeping parent, children, sibling
        /// index and local values.
        /// </summary>
        internal void ReplaceTransform(Transform _replacement)
        {
            Transform old = m_transform;
            _replacement.m_gameObject = this;
            _replacement.CopyLocalState(old);
            _replacement.m_parent = old.m_parent;
            if (old.m_parent != null)
            {
                int index = old.m_parent.m_children.IndexOf(old);
                old.m_parent.m_children[index] = _replacement;
            }
            for (int i = 0; i < old.m_children.Count; i++)
            {
                old.m_children[i].m_parent = _replacement;
                _replacement.m_children.Add(old.m_children[i]);
            }
            old.m_children.Clear();
            old.m_parent = null;
            int componentIndex = m_components.IndexOf(old);
            m_components[componentIndex] = _replacement;
            m_transform = _replacement;
            old.m_destroyed = true;
        }

        // ---- Getting components ----

        public T GetComponent<T>()
        {
            for (int i = 0; i < m_components.Count; i++)
            {
                if (m_components[i] is T)
                {
                    return (T)(object)m_components[i];
                }
            }
            return default(T);
        }

        public Component GetComponent(Type _type)
        {
            for (int i = 0; i < m_components.Count; i++)
            {
                if (_type.IsInstanceOfType(m_components[i]))
                {
                    return m_components[i];
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> results = new List<T>();
            GetComponents(results);
            return results.ToArray();
        }

        public void GetComponents<T>(List<T> _results)
        {
            _results.Clear();
            for (int i = 0; i < m_components.Count; i++)
            {
                if (m_components[i] is T)
                {
                    _results.Add((T)(object)m_components[i]);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>
        /// The first matching component on this object or its descendants, depth first. Inactive objects are skipped
        /// unless _includeInactive.
        /// </summary>
        public T GetComponentInChildren<T>(bool _includeInactive)
        {
            List<T> results = new List<T>();
            CollectInChildren(this, typeof(T), _includeInactive, true, results);
            return results.Count > 0 ? results[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool _includeInactive)
        {
            List<T> results = new List<T>();
            CollectInChildren(this, typeof(T), _includeInactive, false, results);
            return results.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        /// <summary>
        /// The first matching component on this object or its ancestors, nearest first.
        /// </summary>
        public T GetComponentInParent<T>(bool _includeInactive)
        {
            List<T> results = new List<T>();
            CollectInParents(this, typeof(T), _includeInactive, true, results);
            return results.Count > 0 ? results[0] : default(T);
        }

        private static bool CollectInChildren<T>(GameObject _go, Type _type, bool _includeInactive, bool _firstOnly, List<T> _results)
        {
            if (!_includeInactive && !_go.activeInHierarchy)
            {
                return false;
            }
            for (int i = 0; i < _go.m_components.Count; i++)
            {
                Component c = _go.m_components[i];
                if (_type.IsInstanceOfType(c))
                {
                    _results.Add((T)(object)c);
                    if (_firstOnly)
                    {
                        return true;
                    }
                }
            }
            List<Transform> children = _go.m_transform.m_children;
            for (int i = 0; i < children.Count; i++)
            {
                if (CollectInChildren(children[i].m_gameObject, _type, _includeInactive, _firstOnly, _results) && _firstOnly)
                {
                    return true;
                }
            }
            return false;
        }

        private static void CollectInParents<T>(GameObject _go, Type _type, bool _includeInactive, bool _firstOnly, List<T> _results)
        {
            Transform t = _go.m_transform;
            while (t != null)
            {
                GameObject go = t.m_gameObject;
                if (_includeInactive || go.activeInHierarchy)
                {
                    for (int i = 0; i < go.m_components.Count; i++)
                    {
                        Component c = go.m_components[i];
                        if (_type.IsInstanceOfType(c))
                        {
                            _results.Add((T)(object)c);
                            if (_firstOnly)
                            {
                                return;
                            }
                        }
                    }
                }
                t = t.m_parent;
            }
        }

        // ---- Finding objects ----

        /// <summary>
        /// The first active object with this name; a name with '/' is a path from a root object.
        /// </summary>
        public static GameObject Find(string _name)
        {
            if (string.IsNullOrEmpty(_name))
            {
                return null;
            }
            string path = _name.TrimStart('/');
            bool fromRoot = _name.StartsWith("/", StringComparison.Ordinal);
            int slash = path.IndexOf('/');
            foreach (GameObject go in Engine.LiveGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (slash < 0)
                {
                    if (go.name == path && (!fromRoot || go.m_transform.m_parent == null))
                    {
                        return go;
                    }
                }
                else if (go.m_transform.m_parent == null && go.name == path.Substring(0, slash))
                {
                    Transform found = go.m_transform.Find(path.Substring(slash + 1));
                    if (found != null && found.m_gameObject.activeInHierarchy)
                    {
                        return found.m_gameObject;
                    }
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string _tag)
        {
            return FindGameObjectWithTag(_tag);
        }

        public static GameObject FindGameObjectWithTag(string _tag)
        {
            foreach (GameObject go in Engine.LiveGameObjects())
            {
                if (go.m_tag == _tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
