// Stand-in for Unity's UI MaskableGraphic: plain state, no rendering.

namespace UnityEngine.UI
{
    /// <summary>
    /// A Graphic that a mask could clip. Nothing is clipped here.
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
    }
}
