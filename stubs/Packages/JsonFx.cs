// Stand-in for JsonFx.Json's JsonReader: reads JSON into a new object of the asked type (its
// public fields and properties), through Newtonsoft.Json.
namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T>(string value) { return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value); }
	}
}
