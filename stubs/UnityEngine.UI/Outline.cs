// Stand-in for Unity's UI Outline effect: plain state, no rendering.

namespace UnityEngine.UI
{
    /// <summary>
    /// An outline: a Shadow all round. Nothing is drawn.
    /// </summary>
    public class Outline : Shadow
    {
    }
}
