// Plug-in stand-in: LitJson's JsonReader (one JSON text to read), parsing handed on to Newtonsoft.Json.
using System.IO;

namespace LitJson
{
	public class JsonReader
	{
		internal Newtonsoft.Json.JsonTextReader reader;

		// LitJson's default: members the type lacks are skipped, not an error.
		public bool SkipNonMembers { get; set; }

		public JsonReader(string json_text)
		{
			reader = new Newtonsoft.Json.JsonTextReader(new StringReader(json_text));
			SkipNonMembers = true;
		}
	}
}
