// Stand-in for Unity's UI Graphic: plain state, no rendering.

using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the drawable UI components: a colour and a material, and nothing drawn.
    /// </summary>
    public abstract class Graphic : UIBehaviour
    {
        private Color graphicColor = Color.white;
        private Material graphicMaterial;
        private bool graphicRaycastTarget = true;

        public virtual Color color
        {
            get { return graphicColor; }
            set { graphicColor = value; }
        }

        public virtual Material material
        {
            get { return graphicMaterial; }
            set { graphicMaterial = value; }
        }

        public virtual bool raycastTarget
        {
            get { return graphicRaycastTarget; }
            set { graphicRaycastTarget = value; }
        }
    }
}
