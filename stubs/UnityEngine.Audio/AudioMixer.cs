// Stand-in for Unity's AudioMixer: nothing is mixed.

namespace UnityEngine.Audio
{
    /// <summary>
    /// A mixer asset.
    /// </summary>
    public class AudioMixer : Object
    {
        /// <summary>
        /// Sets an exposed parameter. Always succeeds; nothing reads it back.
        /// </summary>
        public bool SetFloat(string _name, float _value)
        {
            return true;
        }
    }
}
