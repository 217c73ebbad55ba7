// Stand-in for the engine's networking (UnityEngine.Network, BitStream, NetworkMessageInfo): no peers;
// Network.Instantiate makes a local copy, and a BitStream really writes values and reads them back.
using System.IO;

namespace UnityEngine
{
	public static class Network
	{
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			return Object.Instantiate(prefab, position, rotation);
		}
	}

	public class BitStream
	{
		internal readonly MemoryStream data;
		readonly BinaryWriter writer;
		readonly BinaryReader reader;

		internal BitStream() { data = new MemoryStream(); writer = new BinaryWriter(data); }
		internal BitStream(byte[] written) { data = new MemoryStream(written); reader = new BinaryReader(data); }

		public bool isWriting => writer != null;

		public void Serialize(ref bool value) { if (isWriting) writer.Write(value); else value = reader.ReadBoolean(); }
		public void Serialize(ref int value) { if (isWriting) writer.Write(value); else value = reader.ReadInt32(); }
	}

	public struct NetworkMessageInfo { }
}
