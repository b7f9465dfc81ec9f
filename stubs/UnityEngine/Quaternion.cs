// Stand-in for the Unity engine (plain, no renderer): a rotation quaternion, with Unity's Euler order (Z, then X, then Y).

using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>
        /// Euler angles in degrees, each in [0, 360).
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return ToEuler(this); }
            set { this = Euler(value); }
        }

        public static Quaternion Normalize(Quaternion _q)
        {
            float m = (float)Math.Sqrt(Dot(_q, _q));
            if (m < Mathf.Epsilon)
            {
                return identity;
            }
            return new Quaternion(_q.x / m, _q.y / m, _q.z / m, _q.w / m);
        }

        public static Quaternion Euler(float _x, float _y, float _z)
        {
            return AngleAxis(_y, Vector3.up) * AngleAxis(_x, Vector3.right) * AngleAxis(_z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 _euler)
        {
            return Euler(_euler.x, _euler.y, _euler.z);
        }

        public static Quaternion AngleAxis(float _angle, Vector3 _axis)
        {
            Vector3 n = _axis.normalized;
            if (n.sqrMagnitude < 1e-12f)
            {
                return identity;
            }
            double half = _angle * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        public static Quaternion LookRotation(Vector3 _forward)
        {
            return LookRotation(_forward, Vector3.up);
        }

        /// <summary>
        /// A rotation whose z axis points along _forward and whose y axis is as close to _upwards as possible.
        /// </summary>
        public static Quaternion LookRotation(Vector3 _forward, Vector3 _upwards)
        {
            Vector3 f = _forward.normalized;
            if (f.sqrMagnitude < 1e-12f)
            {
                // A zero forward vector silently gives identity here; Unity also returns identity
                // but logs "Look rotation viewing vector is zero".
                return identity;
            }
            Vector3 r = Vector3.Cross(_upwards, f);
            if (r.sqrMagnitude < 1e-12f)
            {
                // Forward is parallel to up: pick any perpendicular axis.
                r = Vector3.Cross(Math.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward, f);
            }
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            return FromBasis(r, u, f);
        }

        public static Quaternion FromToRotation(Vector3 _from, Vector3 _to)
        {
            Vector3 axis = Vector3.Cross(_from, _to);
            float angle = Vector3.Angle(_from, _to);
            if (axis.sqrMagnitude < 1e-12f)
            {
                if (angle < 90f)
                {
                    return identity;
                }
                axis = Vector3.Cross(Math.Abs(_from.x) < 0.9f ? Vector3.right : Vector3.up, _from);
            }
            return AngleAxis(angle, axis);
        }

        public static Quaternion Inverse(Quaternion _q)
        {
            float d = Dot(_q, _q);
            if (d < Mathf.Epsilon)
            {
                return identity;
            }
            return new Quaternion(-_q.x / d, -_q.y / d, -_q.z / d, _q.w / d);
        }

        public static float Dot(Quaternion _a, Quaternion _b)
        {
            return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w;
        }

        public static Quaternion LerpUnclamped(Quaternion _a, Quaternion _b, float _t)
        {
            if (Dot(_a, _b) < 0f)
            {
                _b = new Quaternion(-_b.x, -_b.y, -_b.z, -_b.w);
            }
            Quaternion q = new Quaternion(
                _a.x + (_b.x - _a.x) * _t,
                _a.y + (_b.y - _a.y) * _t,
                _a.z + (_b.z - _a.z) * _t,
                _a.w + (_b.w - _a.w) * _t);
            return Normalize(q);
        }

        public static Quaternion Slerp(Quaternion _a, Quaternion _b, float _t)
        {
            return SlerpUnclamped(_a, _b, Mathf.Clamp01(_t));
        }

        public static Quaternion SlerpUnclamped(Quaternion _a, Quaternion _b, float _t)
        {
            float cos = Dot(_a, _b);
            if (cos < 0f)
            {
                cos = -cos;
                _b = new Quaternion(-_b.x, -_b.y, -_b.z, -_b.w);
            }
            if (cos > 0.9995f)
            {
                return LerpUnclamped(_a, _b, _t);
            }
            double theta = Math.Acos(cos);
            double sin = Math.Sin(theta);
            float wa = (float)(Math.Sin((1 - _t) * theta) / sin);
            float wb = (float)(Math.Sin(_t * theta) / sin);
            return new Quaternion(wa * _a.x + wb * _b.x, wa * _a.y + wb * _b.y, wa * _a.z + wb * _b.z, wa * _a.w + wb * _b.w);
        }

        public static Quaternion operator *(Quaternion _a, Quaternion _b)
        {
            return new Quaternion(
                _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
                _a.w * _b.y - _a.x * _b.z + _a.y * _b.w + _a.z * _b.x,
                _a.w * _b.z + _a.x * _b.y - _a.y * _b.x + _a.z * _b.w,
                _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
        }

        public static Vector3 operator *(Quaternion _r, Vector3 _p)
        {
            // v' = v + 2w(q x v) + 2(q x (q x v))
            Vector3 q = new Vector3(_r.x, _r.y, _r.z);
            Vector3 t = 2f * Vector3.Cross(q, _p);
            return _p + _r.w * t + Vector3.Cross(q, t);
        }

        private static Quaternion FromBasis(Vector3 _r, Vector3 _u, Vector3 _f)
        {
            float m00 = _r.x, m10 = _r.y, m20 = _r.z;
            float m01 = _u.x, m11 = _u.y, m21 = _u.z;
            float m02 = _f.x, m12 = _f.y, m22 = _f.z;
            float trace = m00 + m11 + m22;
            Quaternion q;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            return Normalize(q);
        }

        private static Vector3 ToEuler(Quaternion _q)
        {
            Quaternion q = Normalize(_q);
            // Matrix entries of the rotation R = Ry * Rx * Rz.
            double sinX = 2.0 * (q.w * q.x - q.y * q.z);
            double ex;
            double ey;
            double ez;
            if (Math.Abs(sinX) > 0.99999)
            {
                ex = Math.Sign(sinX) * Math.PI / 2.0;
                ey = Math.Atan2(-2.0 * (q.x * q.z - q.w * q.y), 1.0 - 2.0 * (q.y * q.y + q.z * q.z));
                ez = 0.0;
            }
            else
            {
                ex = Math.Asin(sinX);
                ey = Math.Atan2(2.0 * (q.x * q.z + q.w * q.y), 1.0 - 2.0 * (q.x * q.x + q.y * q.y));
                ez = Math.Atan2(2.0 * (q.x * q.y + q.w * q.z), 1.0 - 2.0 * (q.x * q.x + q.z * q.z));
            }
            return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
        }

        private static float WrapDegrees(double _radians)
        {
            double d = _radians * (180.0 / Math.PI);
            d %= 360.0;
            if (d < 0.0)
            {
                d += 360.0;
            }
            if (d >= 359.9999)
            {
                d = 0.0;
            }
            return (float)d;
        }

        public bool Equals(Quaternion _other)
        {
            return x == _other.x && y == _other.y && z == _other.z && w == _other.w;
        }

        public override bool Equals(object _other)
        {
            return _other is Quaternion && Equals((Quaternion)_other);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
        }
    }
}
