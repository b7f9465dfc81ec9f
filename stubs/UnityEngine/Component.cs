// Stand-in for the Unity engine (plain, no renderer): Component (a part of a GameObject) and Behaviour (one that can be disabled).

using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Component passes name, tag and component lookups on to its GameObject, and Behaviour adds an
    /// enabled flag whose change calls EnabledChanged; isActiveAndEnabled also needs the object
    /// set, not destroyed and active in the hierarchy.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject == null ? null : m_gameObject.m_transform; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        internal override string GetObjectName()
        {
            return m_gameObject == null ? base.GetObjectName() : m_gameObject.name;
        }

        internal override void SetObjectName(string _name)
        {
            if (m_gameObject == null)
            {
                base.SetObjectName(_name);
            }
            else
            {
                m_gameObject.name = _name;
            }
        }

        public bool CompareTag(string _tag)
        {
            return m_gameObject.CompareTag(_tag);
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool _includeInactive)
        {
            return m_gameObject.GetComponentInChildren<T>(_includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool _includeInactive)
        {
            return m_gameObject.GetComponentsInChildren<T>(_includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_gameObject.GetComponentInParent<T>(false);
        }
    }

    /// <summary>
    /// A component that can be enabled and disabled.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        /// <summary>
        /// Setting it runs OnEnable or OnDisable on a MonoBehaviour whose object is active.
        /// </summary>
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                EnabledChanged();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && m_gameObject != null && !m_destroyed && m_gameObject.activeInHierarchy; }
        }

        internal virtual void EnabledChanged()
        {
        }
    }
}
