// Stand-in for the Unity engine (plain, no renderer): Transform, the position, rotation, scale and place in the hierarchy.

using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Local position, rotation and scale under a parent; world values are parent TRS * local. Enumerating it gives the children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        protected internal Transform()
        {
        }

        public bool hasChanged { get; set; }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set
            {
                m_localPosition = value;
                hasChanged = true;
            }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set
            {
                m_localRotation = value;
                hasChanged = true;
            }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set
            {
                m_localScale = value;
                hasChanged = true;
            }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        /// <summary>
        /// The world scale, as the product of the local scales (rotation is ignored).
        /// </summary>
        public Vector3 lossyScale
        {
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        // ---- Hierarchy ----

        /// <summary>
        /// Setting it keeps the world position, like SetParent(value, true).
        /// </summary>
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null)
                {
                    t = t.m_parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public void SetParent(Transform _parent)
        {
            SetParent(_parent, true);
        }

        /// <summary>
        /// Moves this transform under _parent (last child). With _worldPositionStays the world position, rotation and
        /// scale are kept; otherwise the local values are. Awake/OnEnable or OnDisable run if the active state changes.
        /// </summary>
        public void SetParent(Transform _parent, bool _worldPositionStays)
        {
            Transform newParent = _parent ? _parent : null;
            if (newParent == m_parent || m_destroyed)
            {
                return;
            }
            for (Transform t = newParent; t != null; t = t.m_parent)
            {
                if (t == this)
                {
                    Debug.LogError("Can't make " + name + " a child of its own descendant " + _parent.name + ".");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            GameObject go = m_gameObject;
            bool wasActive = go.activeInHierarchy;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = newParent;
            if (newParent != null)
            {
                newParent.m_children.Add(this);
            }
            if (_worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(SafeDivide(worldScale.x, parentScale.x), SafeDivide(worldScale.y, parentScale.y),
                    SafeDivide(worldScale.z, parentScale.z));
            }
            hasChanged = true;
            bool isActive = go.activeInHierarchy;
            if (!wasActive && isActive)
            {
                Engine.ActivateTree(go);
            }
            else if (wasActive && !isActive)
            {
                Engine.DeactivateTree(go);
            }
        }

        public Transform GetChild(int _index)
        {
            if (_index < 0 || _index >= m_children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_children[_index];
        }

        /// <summary>
        /// The direct child of this name (inactive ones too), or a descendant for a path "a/b".
        /// </summary>
        public Transform Find(string _name)
        {
            if (_name == null)
            {
                return null;
            }
            string[] parts = _name.Split('/');
            Transform current = this;
            for (int p = 0; p < parts.Length && current != null; p++)
            {
                Transform next = null;
                if (parts[p] == "..")
                {
                    next = current.m_parent;
                }
                else
                {
                    for (int i = 0; i < current.m_children.Count; i++)
                    {
                        if (current.m_children[i].name == parts[p])
                        {
                            next = current.m_children[i];
                            break;
                        }
                    }
                }
                current = next;
            }
            return current;
        }

        /// <summary>
        /// The index among the parent's children (0 for a root object).
        /// </summary>
        public int GetSiblingIndex()
        {
            // A root object always gives 0 here, unlike Unity, which gives its position among the
            // scene's root objects.
            return m_parent == null ? 0 : m_parent.m_children.IndexOf(this);
        }

        public void SetSiblingIndex(int _index)
        {
            // On a root object this does nothing, so SetAsFirstSibling and SetAsLastSibling do
            // nothing either. Unity reorders the scene's root objects instead.
            if (m_parent == null)
            {
                return;
            }
            List<Transform> siblings = m_parent.m_children;
            siblings.Remove(this);
            if (_index < 0)
            {
                _index = 0;
            }
            if (_index > siblings.Count)
            {
                _index = siblings.Count;
            }
            siblings.Insert(_index, this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            if (m_parent != null)
            {
                SetSiblingIndex(m_parent.m_children.Count - 1);
            }
        }

        /// <summary>
        /// The enumerator walks a copy of the child list, so every child is visited even if
        /// children are reparented or destroyed during a foreach. Unity walks the live list by
        /// index, so removing the current child there skips the next one.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_children).GetEnumerator();
        }

        // ---- Space conversions and motion ----

        public Vector3 TransformPoint(Vector3 _position)
        {
            Vector3 p = _position;
            for (Transform t = this; t != null; t = t.m_parent)
            {
                p = t.m_localRotation * Vector3.Scale(t.m_localScale, p) + t.m_localPosition;
            }
            return p;
        }

        public Vector3 InverseTransformPoint(Vector3 _position)
        {
            List<Transform> chain = new List<Transform>();
            for (Transform t = this; t != null; t = t.m_parent)
            {
                chain.Add(t);
            }
            Vector3 p = _position;
            for (int i = chain.Count - 1; i >= 0; i--)
            {
                Transform t = chain[i];
                p = Quaternion.Inverse(t.m_localRotation) * (p - t.m_localPosition);
                p = new Vector3(SafeDivide(p.x, t.m_localScale.x), SafeDivide(p.y, t.m_localScale.y), SafeDivide(p.z, t.m_localScale.z));
            }
            return p;
        }

        public void Rotate(Vector3 _axis, float _angle)
        {
            localRotation = m_localRotation * Quaternion.AngleAxis(_angle, _axis);
        }

        public void RotateAround(Vector3 _point, Vector3 _axis, float _angle)
        {
            Quaternion q = Quaternion.AngleAxis(_angle, _axis);
            position = _point + q * (position - _point);
            rotation = q * rotation;
        }

        /// <summary>
        /// Copies the local values (not the hierarchy) from another transform; used by Instantiate.
        /// </summary>
        internal virtual void CopyLocalState(Transform _source)
        {
            m_localPosition = _source.m_localPosition;
            m_localRotation = _source.m_localRotation;
            m_localScale = _source.m_localScale;
        }

        private static float SafeDivide(float _a, float _b)
        {
            return _b == 0f ? 0f : _a / _b;
        }
    }
}
