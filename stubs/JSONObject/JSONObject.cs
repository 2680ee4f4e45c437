// Stand-in for the JSONObject asset (global class): a JSON tree read through System.Text.Json that
// keeps the key order of the text; numbers are kept as float n, as in the asset.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

/// <summary>
/// Builds the tree by walking the parsed document recursively, with each child element becoming its
/// own node. ToString writes the tree back compactly. The maxDepth, storeExcessLevels and strict
/// arguments are ignored, so any valid JSON is read to its full depth.
/// </summary>
public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public bool b;

	public bool IsNumber { get { return type == Type.NUMBER; } }
	public bool IsString { get { return type == Type.STRING; } }
	public int Count { get { return list == null ? -1 : list.Count; } }

	JSONObject(JsonElement e) { Fill(e); }

	// Text that is not JSON gives a NULL object, as the asset does.
	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(str ?? "")) Fill(doc.RootElement);
		}
		catch (JsonException)
		{
			type = Type.NULL;
		}
	}

	void Fill(JsonElement e)
	{
		switch (e.ValueKind)
		{
		case JsonValueKind.Object:
			type = Type.OBJECT;
			keys = new List<string>();
			list = new List<JSONObject>();
			foreach (JsonProperty p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			list = new List<JSONObject>();
			foreach (JsonElement x in e.EnumerateArray()) list.Add(new JSONObject(x));
			break;
		case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
		case JsonValueKind.Number: type = Type.NUMBER; n = (float)e.GetDouble(); break;
		case JsonValueKind.True: type = Type.BOOL; b = true; break;
		case JsonValueKind.False: type = Type.BOOL; b = false; break;
		default: type = Type.NULL; break;
		}
	}

	public bool HasField(string name)
	{
		return type == Type.OBJECT && keys.Contains(name);
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		Print(sb);
		return sb.ToString();
	}

	void Print(StringBuilder sb)
	{
		switch (type)
		{
		case Type.STRING: sb.Append('"').Append(str).Append('"'); break;
		case Type.NUMBER: sb.Append(n.ToString(CultureInfo.InvariantCulture)); break;
		case Type.BOOL: sb.Append(b ? "true" : "false"); break;
		case Type.NULL: sb.Append("null"); break;
		case Type.OBJECT:
			sb.Append('{');
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0) sb.Append(',');
				sb.Append('"').Append(keys[i]).Append("\":");
				list[i].Print(sb);
			}
			sb.Append('}');
			break;
		case Type.ARRAY:
			sb.Append('[');
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0) sb.Append(',');
				list[i].Print(sb);
			}
			sb.Append(']');
			break;
		}
	}
}
