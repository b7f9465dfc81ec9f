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
    /// The Mecanim component. Play records the state that GetCurrentAnimatorStateInfo reports.
    /// Nothing moves.
    /// </summary>
    public class Animator : Behaviour
    {
        private string currentState;

        /// <summary>
        /// Nothing consumes triggers.
        /// </summary>
        public void SetTrigger(string _name)
        {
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
