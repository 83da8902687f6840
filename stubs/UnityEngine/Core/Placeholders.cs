// Stand-in for Unity's engine (UnityEngine): namespaces the game imports without using anything from them, and GraphicsBuffer (only named by a `using static`). Not Unity's code.
namespace UnityEngine
{
    public sealed class GraphicsBuffer { }
}

// A namespace is only seen from another assembly through a type in it, hence one internal marker type each.
namespace UnityEngine.UIElements { internal static class Placeholder { } }
namespace UnityEngine.Serialization { internal static class Placeholder { } }
namespace UnityEngine.SocialPlatforms { internal static class Placeholder { } }
namespace UnityEngine.Rendering.VirtualTexturing { internal static class Placeholder { } }
namespace UnityEngine.U2D { internal static class Placeholder { } }
namespace UnityEngine.UI.Extensions { internal static class Placeholder { } }
