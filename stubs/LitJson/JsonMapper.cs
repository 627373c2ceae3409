// Plug-in stand-in: LitJson's JsonMapper, handed on to Newtonsoft.Json. Like LitJson it maps public fields and
// properties, enums as numbers, writes compact JSON and builds fresh objects and lists on reading.
using Newtonsoft.Json;

namespace LitJson
{
	public class JsonMapper
	{
		static JsonSerializer Serializer(bool skipNonMembers)
		{
			JsonSerializerSettings settings = new JsonSerializerSettings();
			settings.MissingMemberHandling = skipNonMembers ? MissingMemberHandling.Ignore : MissingMemberHandling.Error;
			settings.ObjectCreationHandling = ObjectCreationHandling.Replace;
			settings.DateParseHandling = DateParseHandling.None;
			return JsonSerializer.Create(settings);
		}

		public static string ToJson(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		public static T ToObject<T>(JsonReader reader)
		{
			return Serializer(reader.SkipNonMembers).Deserialize<T>(reader.reader);
		}

		public static T ToObject<T>(string json)
		{
			return ToObject<T>(new JsonReader(json));
		}
	}
}
