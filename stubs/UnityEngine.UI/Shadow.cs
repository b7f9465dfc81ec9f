// Stand-in for Unity's UI Shadow effect: plain state, no rendering.

namespace UnityEngine.UI
{
    /// <summary>
    /// A drop shadow. Only its colour is kept; ModifyMesh adds nothing.
    /// </summary>
    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);

        public override void ModifyMesh(VertexHelper _vh)
        {
        }
    }
}
