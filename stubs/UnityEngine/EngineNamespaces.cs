// Stand-in for the Unity engine (plain, no renderer): namespaces the game imports but takes no type from.

namespace UnityEngine.Events
{
    internal static class EngineNamespacePlaceholder
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class EngineNamespacePlaceholder
    {
    }
}
