// Stand-in for imported namespaces that nothing uses: each only has to exist.

namespace GameSparks.Core
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace GameSparks.Api.Responses
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace com.ootii.Messages
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Reborn.Utils
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace RebornLocalizationPublished
{
    internal static class NamespacePlaceholder
    {
    }
}
