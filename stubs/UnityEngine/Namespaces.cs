// Stand-in for the Unity engine: the namespaces UnityEngine.UI, UnityEngine.Rendering,
// UnityEngine.Internal and UnityEngine.SceneManagement, which game files name in using lines without
// using any of their types.
namespace UnityEngine.UI
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Rendering
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Internal
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.SceneManagement
{
    internal static class NamespaceMarker { }
}
