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

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_localPosition.x, m_localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { m_sizeDelta = value; }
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
            }
        }
    }
}
