// Stand-in for Unity's UI VertexHelper: a plain list of UI vertices.

using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// The vertices of a UI mesh being built, for mesh effects to read and change.
    /// </summary>
    public class VertexHelper
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();

        public VertexHelper()
        {
        }

        public int currentVertCount
        {
            get { return vertices.Count; }
        }

        /// <summary>
        /// Copies vertex i into _vertex.
        /// </summary>
        public void PopulateUIVertex(ref UIVertex _vertex, int _i)
        {
            _vertex = vertices[_i];
        }

        public void SetUIVertex(UIVertex _vertex, int _i)
        {
            vertices[_i] = _vertex;
        }
    }
}
