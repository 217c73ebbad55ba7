// Stand-in for the engine's log (UnityEngine.Debug): every line goes to UnityHost.Engine.Log.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { UnityHost.Engine.Log?.Invoke(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
	}
}
