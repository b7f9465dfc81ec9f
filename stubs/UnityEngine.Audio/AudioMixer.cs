// Stand-in for Unity's AudioMixer: exposed parameters are kept in a dictionary, nothing is mixed.

using System.Collections.Generic;

namespace UnityEngine.Audio
{
    /// <summary>
    /// A mixer asset. SetFloat stores the value so that GetFloat (and tests) can read it back.
    /// </summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// Stores the value under the parameter's name. Always succeeds.
        /// </summary>
        public bool SetFloat(string _name, float _value)
        {
            parameters[_name] = _value;
            return true;
        }

        /// <summary>
        /// Reads a value stored by SetFloat; false (and 0) for a name never set.
        /// </summary>
        public bool GetFloat(string _name, out float _value)
        {
            return parameters.TryGetValue(_name, out _value);
        }
    }
}
