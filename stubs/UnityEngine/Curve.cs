// Stand-in for the Unity engine (plain, no renderer): AnimationCurve and Keyframe, evaluated with Hermite interpolation.

using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        /// <summary>
        /// Only time, value and the two tangents are kept. Unity's Keyframe also carries in and out
        /// weights and a weighted mode, so weighted tangents can't be represented here and Evaluate
        /// always uses plain cubic Hermite.
        /// </summary>
        [SerializeField] private float m_Time;
        [SerializeField] private float m_Value;
        [SerializeField] private float m_InTangent;
        [SerializeField] private float m_OutTangent;

        public Keyframe(float _time, float _value)
        {
            m_Time = _time;
            m_Value = _value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
        }

        public Keyframe(float _time, float _value, float _inTangent, float _outTangent)
        {
            m_Time = _time;
            m_Value = _value;
            m_InTangent = _inTangent;
            m_OutTangent = _outTangent;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }

    /// <summary>
    /// Keys in time order. Evaluate interpolates between keys with their tangents and holds the end values outside.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Curve = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] _keys)
        {
            keys = _keys;
        }

        /// <summary>
        /// A copy of the keys; setting sorts them by time.
        /// </summary>
        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Curve.Clone(); }
            set
            {
                Keyframe[] copy = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(copy, CompareTime);
                m_Curve = copy;
            }
        }

        public int length
        {
            get { return m_Curve.Length; }
        }

        public float Evaluate(float _time)
        {
            Keyframe[] k = m_Curve;
            if (k.Length == 0)
            {
                return 0f;
            }
            // Outside the key range this stub always holds the first or last value; it has no
            // preWrapMode or postWrapMode. In Unity, that result matches the default clamp, but
            // Loop and PingPong wrap modes repeat the curve instead.
            if (_time <= k[0].time)
            {
                return k[0].value;
            }
            if (_time >= k[k.Length - 1].time)
            {
                return k[k.Length - 1].value;
            }
            int i = 0;
            while (i < k.Length - 2 && _time > k[i + 1].time)
            {
                i++;
            }
            Keyframe a = k[i];
            Keyframe b = k[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f)
            {
                return b.value;
            }
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
            {
                return a.value;
            }
            float t = (_time - a.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
        }

        /// <summary>
        /// Adds a key and returns its index in time order, or -1 when a key already has that time.
        /// </summary>
        public int AddKey(Keyframe _key)
        {
            List<Keyframe> list = new List<Keyframe>(m_Curve);
            int index = 0;
            while (index < list.Count && list[index].time < _key.time)
            {
                index++;
            }
            if (index < list.Count && list[index].time == _key.time)
            {
                return -1;
            }
            list.Insert(index, _key);
            m_Curve = list.ToArray();
            return index;
        }

        public void RemoveKey(int _index)
        {
            List<Keyframe> list = new List<Keyframe>(m_Curve);
            list.RemoveAt(_index);
            m_Curve = list.ToArray();
        }

        public static AnimationCurve Linear(float _timeStart, float _valueStart, float _timeEnd, float _valueEnd)
        {
            if (_timeStart == _timeEnd)
            {
                return new AnimationCurve(new Keyframe(_timeStart, _valueStart));
            }
            float tangent = (_valueEnd - _valueStart) / (_timeEnd - _timeStart);
            return new AnimationCurve(new Keyframe(_timeStart, _valueStart, 0f, tangent), new Keyframe(_timeEnd, _valueEnd, tangent, 0f));
        }

        private static int CompareTime(Keyframe _a, Keyframe _b)
        {
            return _a.time.CompareTo(_b.time);
        }
    }
}
