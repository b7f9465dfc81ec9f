// Stand-in for the Unity engine (plain, no renderer): a 4D vector.

using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Vector4 : IEquatable<Vector4>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public Vector4(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
            w = 0f;
        }

        public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }
        public static Vector4 one { get { return new Vector4(1f, 1f, 1f, 1f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z + w * w; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }

        public Vector4 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1e-5f ? this / m : zero;
            }
        }

        public static float Dot(Vector4 _a, Vector4 _b)
        {
            return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w;
        }

        public static Vector4 Lerp(Vector4 _a, Vector4 _b, float _t)
        {
            _t = Mathf.Clamp01(_t);
            return _a + (_b - _a) * _t;
        }

        public static Vector4 operator +(Vector4 _a, Vector4 _b)
        {
            return new Vector4(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z, _a.w + _b.w);
        }

        public static Vector4 operator -(Vector4 _a, Vector4 _b)
        {
            return new Vector4(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z, _a.w - _b.w);
        }

        public static Vector4 operator -(Vector4 _a)
        {
            return new Vector4(-_a.x, -_a.y, -_a.z, -_a.w);
        }

        public static Vector4 operator *(Vector4 _a, float _d)
        {
            return new Vector4(_a.x * _d, _a.y * _d, _a.z * _d, _a.w * _d);
        }

        public static Vector4 operator *(float _d, Vector4 _a)
        {
            return _a * _d;
        }

        public static Vector4 operator /(Vector4 _a, float _d)
        {
            return new Vector4(_a.x / _d, _a.y / _d, _a.z / _d, _a.w / _d);
        }

        public static bool operator ==(Vector4 _a, Vector4 _b)
        {
            return (_a - _b).sqrMagnitude < 1e-10f;
        }

        public static bool operator !=(Vector4 _a, Vector4 _b)
        {
            return !(_a == _b);
        }

        public static implicit operator Vector4(Vector3 _v)
        {
            return new Vector4(_v.x, _v.y, _v.z, 0f);
        }

        public static implicit operator Vector3(Vector4 _v)
        {
            return new Vector3(_v.x, _v.y, _v.z);
        }

        public static implicit operator Vector4(Vector2 _v)
        {
            return new Vector4(_v.x, _v.y, 0f, 0f);
        }

        public static implicit operator Vector2(Vector4 _v)
        {
            return new Vector2(_v.x, _v.y);
        }

        public bool Equals(Vector4 _other)
        {
            return x == _other.x && y == _other.y && z == _other.z && w == _other.w;
        }

        public override bool Equals(object _other)
        {
            return _other is Vector4 && Equals((Vector4)_other);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w);
        }
    }
}
