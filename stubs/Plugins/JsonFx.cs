// Stand-in for the JsonFx plug-in: JsonReader.Deserialize<T>(string) reads JSON into public fields and properties by
// handing on to System.Text.Json (names case-insensitive, enums by name or number).
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			PropertyNameCaseInsensitive = true,
			AllowTrailingCommas = true,
			Converters = { new JsonStringEnumConverter() }
		};

		public static T Deserialize<T>(string value)
		{
			return JsonSerializer.Deserialize<T>(value, options);
		}
	}
}
