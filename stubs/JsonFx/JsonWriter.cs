// Stands in for the JsonFx library's JsonWriter: writes an object's public fields and properties as
// JSON into a StringBuilder, handing on to System.Text.Json.
using System.Text;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

		readonly StringBuilder output;

		public JsonWriter(StringBuilder output)
		{
			this.output = output;
		}

		public void Write(object value)
		{
			output.Append(value == null ? "null" : JsonSerializer.Serialize(value, value.GetType(), Options));
		}
	}
}
