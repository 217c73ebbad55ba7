// Stands in for the Twitter plug-in's namespace, which the game imports but does not call.
namespace TwitterAPI
{
	internal static class Twitter
	{
	}
}
