// Stand-in for Unity's UI Text: plain state, no rendering.

namespace UnityEngine.UI
{
    /// <summary>
    /// A text label. The host prints its text.
    /// </summary>
    public class Text : MaskableGraphic
    {
        private string labelText = "";

        /// <summary>
        /// The text; null is stored as "" as in Unity.
        /// </summary>
        public virtual string text
        {
            get { return labelText; }
            set { labelText = value == null ? "" : value; }
        }

        public int fontSize { get; set; } = 14;
    }
}
