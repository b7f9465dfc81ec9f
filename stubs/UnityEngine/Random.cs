// Stand-in for the Unity engine (plain, no renderer): random numbers, backed by System.Random.

using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_random = new System.Random();

        /// <summary>
        /// Restarts the sequence from a seed.
        /// </summary>
        public static void InitState(int _seed)
        {
            s_random = new System.Random(_seed);
        }

        /// <summary>
        /// A float in [0, 1], both ends included.
        /// </summary>
        public static float value
        {
            get { return (float)(s_random.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); }
        }

        /// <summary>
        /// A float in [_min, _max], both ends included.
        /// </summary>
        public static float Range(float _min, float _max)
        {
            return _min + (_max - _min) * value;
        }

        /// <summary>
        /// An int in [_min, _max): the maximum is excluded (and _min is returned when they are equal).
        /// </summary>
        public static int Range(int _min, int _max)
        {
            if (_min == _max)
            {
                return _min;
            }
            if (_min < _max)
            {
                return s_random.Next(_min, _max);
            }
            return s_random.Next(_max + 1, _min + 1);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_random.NextDouble() * Math.PI * 2.0;
                double radius = Math.Sqrt(s_random.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = s_random.NextDouble() * 2.0 - 1.0;
                double angle = s_random.NextDouble() * Math.PI * 2.0;
                double r = Math.Sqrt(1.0 - z * z);
                return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Pow(s_random.NextDouble(), 1.0 / 3.0); }
        }

        internal static void ResetState()
        {
            s_random = new System.Random();
        }
    }
}
