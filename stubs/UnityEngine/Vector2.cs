// Stand-in for the Unity engine (plain, no renderer): a 2D vector.

using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Two floats with componentwise arithmetic, Lerp, Scale and implicit Vector3 conversions;
    /// unlike Unity's Vector2, it declares no == or != operator, so two values compare only through
    /// Equals, which is exact.
    /// </summary>
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public static Vector2 Lerp(Vector2 _a, Vector2 _b, float _t)
        {
            return LerpUnclamped(_a, _b, Mathf.Clamp01(_t));
        }

        public static Vector2 LerpUnclamped(Vector2 _a, Vector2 _b, float _t)
        {
            return new Vector2(_a.x + (_b.x - _a.x) * _t, _a.y + (_b.y - _a.y) * _t);
        }

        public static Vector2 Scale(Vector2 _a, Vector2 _b)
        {
            return new Vector2(_a.x * _b.x, _a.y * _b.y);
        }

        public static Vector2 operator +(Vector2 _a, Vector2 _b)
        {
            return new Vector2(_a.x + _b.x, _a.y + _b.y);
        }

        public static Vector2 operator -(Vector2 _a, Vector2 _b)
        {
            return new Vector2(_a.x - _b.x, _a.y - _b.y);
        }

        public static Vector2 operator *(Vector2 _a, float _d)
        {
            return new Vector2(_a.x * _d, _a.y * _d);
        }

        public static implicit operator Vector2(Vector3 _v)
        {
            return new Vector2(_v.x, _v.y);
        }

        public static implicit operator Vector3(Vector2 _v)
        {
            return new Vector3(_v.x, _v.y, 0f);
        }

        public bool Equals(Vector2 _other)
        {
            return x == _other.x && y == _other.y;
        }

        public override bool Equals(object _other)
        {
            return _other is Vector2 && Equals((Vector2)_other);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }
}
