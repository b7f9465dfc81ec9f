// Stand-in for Unity's Canvas and CanvasGroup: plain state, no rendering.

namespace UnityEngine
{
    /// <summary>
    /// The root of a UI. Holds its camera and sorting order.
    /// </summary>
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    /// <summary>
    /// Groups UI elements under one alpha. The values are only held; taps ignore them.
    /// </summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
