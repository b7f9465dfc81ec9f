// Stand-in for the Unity engine (plain, no renderer): a 4D vector.

using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Four floats with exact Equals; unlike Unity's Vector4, it has no arithmetic and no ==
    /// operator.
    /// </summary>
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
