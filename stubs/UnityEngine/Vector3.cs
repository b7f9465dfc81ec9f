// Stand-in for the Unity engine (plain, no renderer): a 3D vector.

using System;
using System.Globalization;

namespace UnityEngine
{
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

        public Vector3(float _x, float _y)
        {
            x = _x;
            y = _y;
            z = 0f;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public Vector3 normalized
        {
            get { return Normalize(this); }
        }

        public void Set(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public void Normalize()
        {
            this = Normalize(this);
        }

        public void Scale(Vector3 _scale)
        {
            x *= _scale.x;
            y *= _scale.y;
            z *= _scale.z;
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

        public static float Magnitude(Vector3 _v)
        {
            return _v.magnitude;
        }

        public static float Dot(Vector3 _a, Vector3 _b)
        {
            return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z;
        }

        public static Vector3 Cross(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);
        }

        public static float Distance(Vector3 _a, Vector3 _b)
        {
            return (_a - _b).magnitude;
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

        public static float SignedAngle(Vector3 _from, Vector3 _to, Vector3 _axis)
        {
            float angle = Angle(_from, _to);
            return Dot(_axis, Cross(_from, _to)) < 0f ? -angle : angle;
        }

        public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t)
        {
            return LerpUnclamped(_a, _b, Mathf.Clamp01(_t));
        }

        public static Vector3 LerpUnclamped(Vector3 _a, Vector3 _b, float _t)
        {
            return new Vector3(_a.x + (_b.x - _a.x) * _t, _a.y + (_b.y - _a.y) * _t, _a.z + (_b.z - _a.z) * _t);
        }

        public static Vector3 MoveTowards(Vector3 _current, Vector3 _target, float _maxDistanceDelta)
        {
            Vector3 d = _target - _current;
            float m = d.magnitude;
            if (m <= _maxDistanceDelta || m == 0f)
            {
                return _target;
            }
            return _current + d / m * _maxDistanceDelta;
        }

        public static Vector3 Scale(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z);
        }

        public static Vector3 Project(Vector3 _v, Vector3 _onNormal)
        {
            float sqr = Dot(_onNormal, _onNormal);
            if (sqr < 1e-15f)
            {
                return zero;
            }
            return _onNormal * (Dot(_v, _onNormal) / sqr);
        }

        public static Vector3 ProjectOnPlane(Vector3 _v, Vector3 _planeNormal)
        {
            return _v - Project(_v, _planeNormal);
        }

        public static Vector3 Reflect(Vector3 _direction, Vector3 _normal)
        {
            return _direction - 2f * Dot(_normal, _direction) * _normal;
        }

        public static Vector3 ClampMagnitude(Vector3 _v, float _maxLength)
        {
            if (_v.sqrMagnitude > _maxLength * _maxLength)
            {
                return _v.normalized * _maxLength;
            }
            return _v;
        }

        public static Vector3 Min(Vector3 _a, Vector3 _b)
        {
            return new Vector3(Math.Min(_a.x, _b.x), Math.Min(_a.y, _b.y), Math.Min(_a.z, _b.z));
        }

        public static Vector3 Max(Vector3 _a, Vector3 _b)
        {
            return new Vector3(Math.Max(_a.x, _b.x), Math.Max(_a.y, _b.y), Math.Max(_a.z, _b.z));
        }

        public static Vector3 operator +(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        }

        public static Vector3 operator -(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        }

        public static Vector3 operator -(Vector3 _a)
        {
            return new Vector3(-_a.x, -_a.y, -_a.z);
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
