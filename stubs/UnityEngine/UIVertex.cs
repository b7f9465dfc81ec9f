// Stand-in for Unity's UIVertex: one vertex of a UI mesh, position only.

namespace UnityEngine
{
    /// <summary>
    /// A vertex of a UI mesh, as VertexHelper hands it out.
    /// </summary>
    public struct UIVertex
    {
        public Vector3 position;
    }
}
