// Stand-in for Unity's UI RawImage: plain state, no rendering.

namespace UnityEngine.UI
{
    /// <summary>
    /// Shows a texture. Only the texture is kept.
    /// </summary>
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
