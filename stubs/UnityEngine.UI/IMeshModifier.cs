// Stand-in for Unity's UI IMeshModifier: a component that edits a UI mesh.

namespace UnityEngine.UI
{
    /// <summary>
    /// Edits the vertices of a Graphic's mesh. Nothing builds meshes here, so nothing calls it.
    /// </summary>
    public interface IMeshModifier
    {
    }
}
