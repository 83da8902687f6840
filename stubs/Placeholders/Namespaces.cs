// Stand-in for the namespaces of packages the game imports but uses nothing from. Not their code.
// A namespace only reaches another assembly through a type, hence one internal marker class in each.
namespace System.Runtime.Remoting.Messaging { internal static class Placeholder { } }
namespace QFramework { internal static class Placeholder { } }
namespace MoonFramework { internal static class Placeholder { } }
namespace Lean.Pool { internal static class Placeholder { } }
namespace VInspector { internal static class Placeholder { } }
namespace Cysharp.Threading.Tasks { internal static class Placeholder { } }
namespace Coffee.UIExtensions { internal static class Placeholder { } }
namespace KoganeUnityLib { internal static class Placeholder { } }
namespace Rayark.Mast { internal static class Placeholder { } }
namespace Febucci.UI.Core.Parsing { internal static class Placeholder { } }
namespace DG.Tweening.Plugins.Options { internal static class Placeholder { } }
namespace DG.Tweening.Plugins.Core.PathCore { internal static class Placeholder { } }
namespace Xft { public class XWeaponTrail { } }
