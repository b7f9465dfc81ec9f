// Stand-in for the Unity engine (plain, no renderer): random numbers, backed by System.Random.

using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_random = new System.Random();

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

        internal static void ResetState()
        {
            s_random = new System.Random();
        }
    }
}
