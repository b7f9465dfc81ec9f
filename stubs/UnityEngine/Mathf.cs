// Stand-in for the Unity engine (plain, no renderer): float maths.

using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);
        public static readonly float Epsilon = float.Epsilon;

        public static float Tan(float _f)
        {
            return (float)Math.Tan(_f);
        }

        public static float Atan(float _f)
        {
            return (float)Math.Atan(_f);
        }

        public static float Atan2(float _y, float _x)
        {
            return (float)Math.Atan2(_y, _x);
        }

        public static float Log10(float _f)
        {
            return (float)Math.Log10(_f);
        }

        public static float Abs(float _f)
        {
            return Math.Abs(_f);
        }

        public static int Abs(int _value)
        {
            return Math.Abs(_value);
        }

        public static int Min(int _a, int _b)
        {
            return _a < _b ? _a : _b;
        }

        public static float Max(float _a, float _b)
        {
            return _a > _b ? _a : _b;
        }

        public static int Max(int _a, int _b)
        {
            return _a > _b ? _a : _b;
        }

        /// <summary>
        /// Rounds to the nearest integer; halves go to the even one, like Unity.
        /// </summary>
        public static float Round(float _f)
        {
            return (float)Math.Round(_f);
        }

        public static int FloorToInt(float _f)
        {
            return (int)Math.Floor(_f);
        }

        public static int CeilToInt(float _f)
        {
            return (int)Math.Ceiling(_f);
        }

        public static int RoundToInt(float _f)
        {
            return (int)Math.Round(_f);
        }

        public static float Clamp(float _value, float _min, float _max)
        {
            if (_value < _min)
            {
                return _min;
            }
            if (_value > _max)
            {
                return _max;
            }
            return _value;
        }

        public static int Clamp(int _value, int _min, int _max)
        {
            if (_value < _min)
            {
                return _min;
            }
            if (_value > _max)
            {
                return _max;
            }
            return _value;
        }

        public static float Clamp01(float _value)
        {
            return Clamp(_value, 0f, 1f);
        }

        public static float Lerp(float _a, float _b, float _t)
        {
            return _a + (_b - _a) * Clamp01(_t);
        }

        public static float InverseLerp(float _a, float _b, float _value)
        {
            if (_a == _b)
            {
                return 0f;
            }
            return Clamp01((_value - _a) / (_b - _a));
        }
    }
}
