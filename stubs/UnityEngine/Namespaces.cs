// Stand-in for the engine's namespaces UnityEngineInternal and UnityEngine.SocialPlatforms: the game
// names them in using directives but calls nothing in them, so each only needs to exist.
namespace UnityEngineInternal
{
	internal static class NamespaceMarker { }
}

namespace UnityEngine.SocialPlatforms
{
	internal static class NamespaceMarker { }
}
