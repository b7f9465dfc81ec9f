// Stand-in for Unity's UI ScrollRect: plain state, no scrolling.

using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A scroll view. The positions are only held (vertical 1 = top, horizontal 0 = left).
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public float verticalNormalizedPosition { get; set; } = 1f;
    }
}
