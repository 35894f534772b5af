// Stand-in for Boomlagoon.JSON: a small JSON reader, here over Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
	public class JSONValue
	{
		readonly JToken token;
		internal JSONValue(JToken token) { this.token = token; }
		/// <summary>
		/// Boomlagoon gives a value of the wrong type its default (null, 0, false); these casts
		/// convert it through Newtonsoft or throw instead.
		/// </summary>
		public string Str { get { return (string)token; } }
		public double Number { get { return (double)token; } }
		public bool Boolean { get { return (bool)token; } }
		public JSONObject Obj { get { return token is JObject o ? new JSONObject(o) : null; } }
	}

	public class JSONObject
	{
		readonly JObject obj;
		internal JSONObject(JObject obj) { this.obj = obj; }
		public JSONValue this[string key] { get { JToken t; return obj.TryGetValue(key, out t) ? new JSONValue(t) : null; } }
	}

	public class JSONArray
	{
		readonly JArray array;
		JSONArray(JArray array) { this.array = array; }
		public int Length { get { return array.Count; } }
		public JSONValue this[int index] { get { return new JSONValue(array[index]); } }

		// Null when the text is not a JSON array.
		public static JSONArray Parse(string text)
		{
			try { return new JSONArray(JArray.Parse(text)); } catch (JsonException) { return null; }
		}
	}
}
