// Stand-in for Unity's UI BaseMeshEffect: base of the mesh effects, none of which is drawn.

using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the components that edit a Graphic's mesh.
    /// </summary>
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public abstract void ModifyMesh(VertexHelper _vh);
    }
}
