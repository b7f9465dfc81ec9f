// Stand-in for Unity's AudioMixerGroup: a named output, nothing is routed.

namespace UnityEngine.Audio
{
    /// <summary>
    /// A group of a mixer that sources send their sound to. Only its name is kept.
    /// </summary>
    public class AudioMixerGroup : Object
    {
    }
}
