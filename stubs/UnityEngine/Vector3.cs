// Stand-in for the Unity engine (plain, no renderer): a 3D vector.

using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Follows Unity's Vector3 in the members it has: == and != compare within kEpsilon while
    /// Equals is exact, and Normalize and Angle give zero for near-zero lengths; much of Unity's
    /// Vector3, such as Distance or back, is absent.
    /// </summary>
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public const float kEpsilon = 1e-5f;

        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public Vector3 normalized
        {
            get { return Normalize(this); }
        }

        public static Vector3 Normalize(Vector3 _v)
        {
            float m = _v.magnitude;
            if (m > kEpsilon)
            {
                return _v / m;
            }
            return zero;
        }

        public static float Dot(Vector3 _a, Vector3 _b)
        {
            return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z;
        }

        public static Vector3 Cross(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);
        }

        /// <summary>
        /// The unsigned angle in degrees between two vectors.
        /// </summary>
        public static float Angle(Vector3 _from, Vector3 _to)
        {
            float d = (float)Math.Sqrt(_from.sqrMagnitude * _to.sqrMagnitude);
            if (d < 1e-15f)
            {
                return 0f;
            }
            return (float)Math.Acos(Mathf.Clamp(Dot(_from, _to) / d, -1f, 1f)) * Mathf.Rad2Deg;
        }

        public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t)
        {
            return LerpUnclamped(_a, _b, Mathf.Clamp01(_t));
        }

        public static Vector3 LerpUnclamped(Vector3 _a, Vector3 _b, float _t)
        {
            return new Vector3(_a.x + (_b.x - _a.x) * _t, _a.y + (_b.y - _a.y) * _t, _a.z + (_b.z - _a.z) * _t);
        }

        public static Vector3 Scale(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z);
        }

        public static Vector3 operator +(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        }

        public static Vector3 operator -(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        }

        public static Vector3 operator *(Vector3 _a, float _d)
        {
            return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
        }

        public static Vector3 operator *(float _d, Vector3 _a)
        {
            return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
        }

        public static Vector3 operator /(Vector3 _a, float _d)
        {
            return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d);
        }

        /// <summary>
        /// Approximate equality, like Unity.
        /// </summary>
        public static bool operator ==(Vector3 _a, Vector3 _b)
        {
            return (_a - _b).sqrMagnitude < kEpsilon * kEpsilon;
        }

        public static bool operator !=(Vector3 _a, Vector3 _b)
        {
            return !(_a == _b);
        }

        public bool Equals(Vector3 _other)
        {
            return x == _other.x && y == _other.y && z == _other.z;
        }

        public override bool Equals(object _other)
        {
            return _other is Vector3 && Equals((Vector3)_other);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }
}
