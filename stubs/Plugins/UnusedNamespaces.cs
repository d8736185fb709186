// Stand-ins for namespaces the game imports but uses nothing from, so their using lines compile.
namespace TouchScript
{
	internal static class Placeholder { }
}

namespace UnityEditor
{
	internal static class Placeholder { }
}

namespace UnityEngine.AI
{
	internal static class Placeholder { }
}

namespace UnityEngine.SceneManagement
{
	internal static class Placeholder { }
}

namespace DG.Tweening.Core.Enums
{
	internal static class Placeholder { }
}
