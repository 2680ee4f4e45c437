// Stand-in for JsonFx.Json (JsonReader, JsonWriter): the JSON work is handed on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		// Objects become Dictionary<string, object>, arrays object[], numbers int, long or double.
		public static object Deserialize(string value)
		{
			using (JsonDocument doc = JsonDocument.Parse(value)) return Read(doc.RootElement);
		}

		public static T Deserialize<T>(string value)
		{
			return (T)Deserialize(value);
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> d = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Read(p.Value);
				return d;
			case JsonValueKind.Array:
				List<object> l = new List<object>();
				foreach (JsonElement x in e.EnumerateArray()) l.Add(Read(x));
				return l.ToArray();
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number:
				int i; long n;
				if (e.TryGetInt32(out i)) return i;
				if (e.TryGetInt64(out n)) return n;
				return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}
	}

	public class JsonWriter
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		// Public fields and properties of the runtime types, as JsonFx writes them.
		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, options);
		}
	}
}
