// Stand-in for Unity's animation components: they record what they are asked and animate nothing.

using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An animation asset, with no keys.
    /// </summary>
    public class AnimationClip : Object
    {
    }

    /// <summary>
    /// The playback settings of one clip of a legacy Animation.
    /// </summary>
    public class AnimationState
    {
        public float speed { get; set; } = 1f;
    }

    /// <summary>
    /// The legacy animation component. Play only records the request.
    /// </summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        /// <summary>
        /// The state of the named clip, made on first use.
        /// </summary>
        public AnimationState this[string _name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(_name, out state))
                {
                    state = new AnimationState();
                    states[_name] = state;
                }
                return state;
            }
        }

        public bool Play()
        {
            return clip != null;
        }

        public bool Play(string _animation)
        {
            return true;
        }
    }

    /// <summary>
    /// What an Animator reports about a layer: only the state's name is known.
    /// </summary>
    public struct AnimatorStateInfo
    {
        private string stateName;

        internal AnimatorStateInfo(string _stateName)
        {
            stateName = _stateName;
        }

        /// <summary>
        /// True for the last state given to Animator.Play, named alone or as "Layer.State".
        /// </summary>
        public bool IsName(string _name)
        {
            if (stateName == null || _name == null)
            {
                return false;
            }
            return _name == stateName || _name.EndsWith("." + stateName);
        }
    }

    /// <summary>
    /// The Mecanim component. Parameters are recorded and can be read back; Play records the
    /// state that GetCurrentAnimatorStateInfo reports. Nothing moves.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private string currentState;

        public float speed { get; set; } = 1f;

        /// <summary>
        /// Sets the trigger; GetBool reads it back as true (nothing consumes it).
        /// </summary>
        public void SetTrigger(string _name)
        {
            bools[_name] = true;
        }

        public void SetBool(string _name, bool _value)
        {
            bools[_name] = _value;
        }

        public bool GetBool(string _name)
        {
            bool value;
            bools.TryGetValue(_name, out value);
            return value;
        }

        public void SetFloat(string _name, float _value)
        {
            floats[_name] = _value;
        }

        public float GetFloat(string _name)
        {
            float value;
            floats.TryGetValue(_name, out value);
            return value;
        }

        public void SetInteger(string _name, int _value)
        {
            ints[_name] = _value;
        }

        public int GetInteger(string _name)
        {
            int value;
            ints.TryGetValue(_name, out value);
            return value;
        }

        public void Play(string _stateName, int _layer = -1, float _normalizedTime = float.NegativeInfinity)
        {
            currentState = _stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int _layerIndex)
        {
            return new AnimatorStateInfo(currentState);
        }

        public void SetLookAtPosition(Vector3 _lookAtPosition)
        {
        }

        public void SetLookAtWeight(float _weight, float _bodyWeight = 0f, float _headWeight = 1f, float _eyesWeight = 0f, float _clampWeight = 0.5f)
        {
        }
    }
}
