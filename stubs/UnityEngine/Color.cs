// Stand-in for the Unity engine (plain, no renderer): RGBA colours, as floats and as bytes.

using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _r, float _g, float _b, float _a)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
        public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        public static Color operator *(Color _a, Color _b)
        {
            return new Color(_a.r * _b.r, _a.g * _b.g, _a.b * _b.b, _a.a * _b.a);
        }

        /// <summary>
        /// Approximate equality, like Unity.
        /// </summary>
        public static bool operator ==(Color _a, Color _b)
        {
            float dr = _a.r - _b.r;
            float dg = _a.g - _b.g;
            float db = _a.b - _b.b;
            float da = _a.a - _b.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }

        public static bool operator !=(Color _a, Color _b)
        {
            return !(_a == _b);
        }

        public static implicit operator Color32(Color _c)
        {
            return new Color32(ToByte(_c.r), ToByte(_c.g), ToByte(_c.b), ToByte(_c.a));
        }

        private static byte ToByte(float _f)
        {
            return (byte)Math.Round(Mathf.Clamp01(_f) * 255f);
        }

        public bool Equals(Color _other)
        {
            // This compares with ==, so a colour with a NaN component never equals itself here.
            // Unity compares each component with float.Equals, under which NaN equals NaN.
            return r == _other.r && g == _other.g && b == _other.b && a == _other.a;
        }

        public override bool Equals(object _other)
        {
            return _other is Color && Equals((Color)_other);
        }

        public override int GetHashCode()
        {
            return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    /// <summary>
    /// Unity's Color32 also has an implicit conversion to Color; this stub has only the Color to
    /// Color32 direction.
    /// </summary>
    [Serializable]
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte _r, byte _g, byte _b, byte _a)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }
}
