// Stand-in for the engine's device information (UnityEngine.SystemInfo): one fixed tablet, stable id.
namespace UnityEngine
{
	public static class SystemInfo
	{
		/// <summary>
		/// These are fixed strings and numbers, while Unity reports the values of the device it
		/// runs on.
		/// </summary>
		public static string deviceUniqueIdentifier => "5f3c9a1e7b2d4c608e1f2a3b4c5d6e7f80912345";
		public static string deviceModel => "iPad3,1";
		public static string deviceName => "iPad";
		public static DeviceType deviceType => DeviceType.Handheld;
		public static string operatingSystem => "iPhone OS 6.1";
		public static string processorType => "ARMv7 VFPv3 NEON";
		public static int processorCount => 2;
		public static int systemMemorySize => 987;
	}

	public enum DeviceType
	{
		Unknown = 0,
		Handheld = 1,
		Console = 2,
		Desktop = 3
	}
}
