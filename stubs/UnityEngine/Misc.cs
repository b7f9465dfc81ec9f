// Stand-in for Unity's rendering, particle and physics components: plain state, nothing is drawn or simulated.

namespace UnityEngine
{
    /// <summary>
    /// A material. Only its colour is kept.
    /// </summary>
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        /// <summary>
        /// Stand-in only: a blank white material (Unity needs a shader here).
        /// </summary>
        public Material()
        {
        }
    }

    /// <summary>
    /// A mesh: vertices and vertex colours. Like Unity, the getters hand out copies of the arrays.
    /// </summary>
    public class Mesh : Object
    {
        private Vector3[] meshVertices = new Vector3[0];
        private Color[] meshColors = new Color[0];

        /// <summary>The filter whose own copy this is (set by MeshFilter.mesh), so a copy of
        /// that filter makes its own copy again.</summary>
        internal MeshFilter instanceOwner;

        public Vector3[] vertices
        {
            get { return (Vector3[])meshVertices.Clone(); }
            set { meshVertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])meshColors.Clone(); }
            set { meshColors = value == null ? new Color[0] : (Color[])value.Clone(); }
        }
    }

    /// <summary>
    /// Holds a mesh. Reading mesh gives this filter its own copy of the shared mesh, as in Unity.
    /// </summary>
    public class MeshFilter : Component
    {
        private Mesh shared;

        public Mesh mesh
        {
            get
            {
                if (shared != null && !ReferenceEquals(shared.instanceOwner, this))
                {
                    Mesh copy = new Mesh();
                    copy.name = shared.name + " Instance";
                    copy.vertices = shared.vertices;
                    copy.colors = shared.colors;
                    copy.instanceOwner = this;
                    shared = copy;
                }
                return shared;
            }
            set
            {
                shared = value;
                if (value != null)
                {
                    value.instanceOwner = this;
                }
            }
        }
    }

    /// <summary>
    /// Base of the renderers. material and sharedMaterial are the same object here (no instancing).
    /// </summary>
    public class Renderer : Component
    {
        private Material[] rendererMaterials = new Material[0];

        public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial
        {
            get { return rendererMaterials.Length > 0 ? rendererMaterials[0] : null; }
            set { rendererMaterials = new Material[] { value }; }
        }

        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }

    /// <summary>
    /// Shows a sprite.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    /// <summary>
    /// A particle effect. Nothing plays it here, so isPlaying stays false; no particles exist.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Stop()
        {
        }
    }

    /// <summary>
    /// A physics body. It holds its values; nothing is simulated.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }
}
