// Stands in for the JsonFx library's JsonReader: reads JSON into an object's public fields and
// properties, handing on to System.Text.Json.
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		readonly string input;

		public JsonReader(string input)
		{
			this.input = input;
		}

		public T Deserialize<T>()
		{
			return JsonSerializer.Deserialize<T>(input, JsonWriter.Options);
		}
	}
}
