// Stand-in for the Unity engine (plain, no renderer): RectTransform, a Transform with a size for UI.

namespace UnityEngine
{
    /// <summary>
    /// anchoredPosition is the local position's x and y here; rect comes from sizeDelta and pivot.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 m_sizeDelta = new Vector2(100f, 100f);
        private Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_localPosition.x, m_localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return m_localPosition; }
            set { localPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { m_sizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return m_pivot; }
            set { m_pivot = value; }
        }

        public Vector2 anchorMin
        {
            get { return m_anchorMin; }
            set { m_anchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_anchorMax; }
            set { m_anchorMax = value; }
        }

        /// <summary>
        /// The rectangle in local space: sizeDelta wide and high, placed by the pivot.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(-m_pivot.x * m_sizeDelta.x, -m_pivot.y * m_sizeDelta.y, m_sizeDelta.x, m_sizeDelta.y); }
        }

        internal override void CopyLocalState(Transform _source)
        {
            base.CopyLocalState(_source);
            RectTransform source = _source as RectTransform;
            if (source != null)
            {
                m_sizeDelta = source.m_sizeDelta;
                m_pivot = source.m_pivot;
                m_anchorMin = source.m_anchorMin;
                m_anchorMax = source.m_anchorMax;
            }
        }
    }
}
