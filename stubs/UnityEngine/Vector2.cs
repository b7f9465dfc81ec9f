// Stand-in for the Unity engine (plain, no renderer): a 2D vector.

using System;
using System.Globalization;

namespace UnityEngine
{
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
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 down { get { return new Vector2(0f, -1f); } }
        public static Vector2 left { get { return new Vector2(-1f, 0f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y; } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public Vector2 normalized
        {
            get
            {
                Vector2 v = this;
                v.Normalize();
                return v;
            }
        }

        public void Set(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public void Normalize()
        {
            float m = magnitude;
            if (m > 1e-5f)
            {
                x /= m;
                y /= m;
            }
            else
            {
                x = 0f;
                y = 0f;
            }
        }

        public static float Dot(Vector2 _a, Vector2 _b)
        {
            return _a.x * _b.x + _a.y * _b.y;
        }

        public static float Distance(Vector2 _a, Vector2 _b)
        {
            return (_a - _b).magnitude;
        }

        public static float Angle(Vector2 _from, Vector2 _to)
        {
            float d = (float)Math.Sqrt(_from.sqrMagnitude * _to.sqrMagnitude);
            if (d < 1e-15f)
            {
                return 0f;
            }
            return (float)Math.Acos(Mathf.Clamp(Dot(_from, _to) / d, -1f, 1f)) * Mathf.Rad2Deg;
        }

        public static Vector2 Lerp(Vector2 _a, Vector2 _b, float _t)
        {
            return LerpUnclamped(_a, _b, Mathf.Clamp01(_t));
        }

        public static Vector2 LerpUnclamped(Vector2 _a, Vector2 _b, float _t)
        {
            return new Vector2(_a.x + (_b.x - _a.x) * _t, _a.y + (_b.y - _a.y) * _t);
        }

        public static Vector2 MoveTowards(Vector2 _current, Vector2 _target, float _maxDistanceDelta)
        {
            Vector2 d = _target - _current;
            float m = d.magnitude;
            if (m <= _maxDistanceDelta || m == 0f)
            {
                return _target;
            }
            return _current + d / m * _maxDistanceDelta;
        }

        public static Vector2 Scale(Vector2 _a, Vector2 _b)
        {
            return new Vector2(_a.x * _b.x, _a.y * _b.y);
        }

        public static Vector2 ClampMagnitude(Vector2 _v, float _maxLength)
        {
            if (_v.sqrMagnitude > _maxLength * _maxLength)
            {
                return _v.normalized * _maxLength;
            }
            return _v;
        }

        public static Vector2 Min(Vector2 _a, Vector2 _b)
        {
            return new Vector2(Math.Min(_a.x, _b.x), Math.Min(_a.y, _b.y));
        }

        public static Vector2 Max(Vector2 _a, Vector2 _b)
        {
            return new Vector2(Math.Max(_a.x, _b.x), Math.Max(_a.y, _b.y));
        }

        public static Vector2 operator +(Vector2 _a, Vector2 _b)
        {
            return new Vector2(_a.x + _b.x, _a.y + _b.y);
        }

        public static Vector2 operator -(Vector2 _a, Vector2 _b)
        {
            return new Vector2(_a.x - _b.x, _a.y - _b.y);
        }

        public static Vector2 operator -(Vector2 _a)
        {
            return new Vector2(-_a.x, -_a.y);
        }

        public static Vector2 operator *(Vector2 _a, Vector2 _b)
        {
            return new Vector2(_a.x * _b.x, _a.y * _b.y);
        }

        public static Vector2 operator /(Vector2 _a, Vector2 _b)
        {
            return new Vector2(_a.x / _b.x, _a.y / _b.y);
        }

        public static Vector2 operator *(Vector2 _a, float _d)
        {
            return new Vector2(_a.x * _d, _a.y * _d);
        }

        public static Vector2 operator *(float _d, Vector2 _a)
        {
            return new Vector2(_a.x * _d, _a.y * _d);
        }

        public static Vector2 operator /(Vector2 _a, float _d)
        {
            return new Vector2(_a.x / _d, _a.y / _d);
        }

        /// <summary>
        /// Approximate equality, like Unity.
        /// </summary>
        public static bool operator ==(Vector2 _a, Vector2 _b)
        {
            return (_a - _b).sqrMagnitude < 1e-10f;
        }

        public static bool operator !=(Vector2 _a, Vector2 _b)
        {
            return !(_a == _b);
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
