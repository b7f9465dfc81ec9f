// Stand-in for the Unity engine (plain, no renderer): a 2D rectangle.

using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        [SerializeField] private float m_XMin;
        [SerializeField] private float m_YMin;
        [SerializeField] private float m_Width;
        [SerializeField] private float m_Height;

        public Rect(float _x, float _y, float _width, float _height)
        {
            m_XMin = _x;
            m_YMin = _y;
            m_Width = _width;
            m_Height = _height;
        }

        public Rect(Vector2 _position, Vector2 _size)
        {
            m_XMin = _position.x;
            m_YMin = _position.y;
            m_Width = _size.x;
            m_Height = _size.y;
        }

        public float x { get { return m_XMin; } set { m_XMin = value; } }
        public float y { get { return m_YMin; } set { m_YMin = value; } }
        public float width { get { return m_Width; } set { m_Width = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }

        public Vector2 size
        {
            get { return new Vector2(m_Width, m_Height); }
            set
            {
                m_Width = value.x;
                m_Height = value.y;
            }
        }

        public Vector2 center
        {
            get { return new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f); }
            set
            {
                m_XMin = value.x - m_Width / 2f;
                m_YMin = value.y - m_Height / 2f;
            }
        }

        public Vector2 min { get { return new Vector2(xMin, yMin); } }
        public Vector2 max { get { return new Vector2(xMax, yMax); } }

        public float xMin
        {
            get { return m_XMin; }
            set
            {
                float oldMax = xMax;
                m_XMin = value;
                m_Width = oldMax - m_XMin;
            }
        }

        public float yMin
        {
            get { return m_YMin; }
            set
            {
                float oldMax = yMax;
                m_YMin = value;
                m_Height = oldMax - m_YMin;
            }
        }

        public float xMax
        {
            get { return m_XMin + m_Width; }
            set { m_Width = value - m_XMin; }
        }

        public float yMax
        {
            get { return m_YMin + m_Height; }
            set { m_Height = value - m_YMin; }
        }

        public bool Overlaps(Rect _other)
        {
            return _other.xMax > xMin && _other.xMin < xMax && _other.yMax > yMin && _other.yMin < yMax;
        }

        public bool Equals(Rect _other)
        {
            // Fields are compared with ==, so a rect holding a NaN is not equal to itself here,
            // unlike Unity, whose Rect.Equals compares each field with float.Equals, where NaN
            // equals NaN.
            return m_XMin == _other.m_XMin && m_YMin == _other.m_YMin && m_Width == _other.m_Width && m_Height == _other.m_Height;
        }

        public override bool Equals(object _other)
        {
            return _other is Rect && Equals((Rect)_other);
        }

        public override int GetHashCode()
        {
            return m_XMin.GetHashCode() ^ (m_Width.GetHashCode() << 2) ^ (m_YMin.GetHashCode() >> 2) ^ (m_Height.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }
}
