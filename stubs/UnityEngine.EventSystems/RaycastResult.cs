// Stand-in for Unity's RaycastResult: what a UI raycast hit.

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// One hit of a UI raycast.
    /// </summary>
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
