// Stand-in for the Parse client SDK: a plain in-memory game server, seeded from the file named by env PARSE_DATA;
// as with the real client, requests fail while the network is not reachable (env UNITY_OFFLINE=1).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Parse
{
	public class ParseObject
	{
		internal Dictionary<string, object> data = new Dictionary<string, object>();

		public ParseObject(string className) { ClassName = className; }
		public string ClassName { get; private set; }
		public string ObjectId { get; internal set; }
		public DateTime? CreatedAt { get; internal set; }

		public object this[string key] {
			get { lock (ParseServer.gate) return data[key]; }
			set { lock (ParseServer.gate) data[key] = value; }
		}

		public T Get<T>(string key)
		{
			object v = this[key];
			return v is T ? (T)v : (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
		}

		public Task SaveAsync() { return ParseServer.Request(() => { ParseServer.Save(this); return true; }); }

		public static ParseQuery<ParseObject> GetQuery(string className) { return new ParseQuery<ParseObject>(className); }

		internal ParseObject Copy()
		{
			lock (ParseServer.gate)
				return new ParseObject(ClassName) { ObjectId = ObjectId, CreatedAt = CreatedAt, data = new Dictionary<string, object>(data) };
		}
	}

	public class ParseUser : ParseObject
	{
		internal ParseUser() : base("_User") { }

		// Null unless env PARSE_USER=fbid:name signs one in.
		public static ParseUser CurrentUser { get { return ParseServer.User(); } }
	}

	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		List<Func<ParseObject, bool>> filters = new List<Func<ParseObject, bool>>();
		Func<T, object> orderKey;
		/// <summary>
		/// Without Limit every match is returned, while the real Parse server caps a find at 100
		/// rows unless a limit is set.
		/// </summary>
		int limit = -1;

		public ParseQuery(string className) { this.className = className; }

		ParseQuery<T> With(Action<ParseQuery<T>> change)
		{
			var q = (ParseQuery<T>)MemberwiseClone();
			q.filters = new List<Func<ParseObject, bool>>(filters);
			change(q);
			return q;
		}

		public ParseQuery<T> OrderByDescending<TKey>(Func<T, TKey> key)
		{
			return With(q => q.orderKey = o => { try { return key(o); } catch (KeyNotFoundException) { return null; } });
		}

		public ParseQuery<T> Limit(int count) { return With(q => q.limit = count); }
		public ParseQuery<T> WhereEqualTo(string key, object value) { return With(q => q.filters.Add(o => o.data.ContainsKey(key) && ParseServer.Compare(o.data[key], value) == 0)); }
		public ParseQuery<T> WhereGreaterThan(string key, object value) { return With(q => q.filters.Add(o => o.data.ContainsKey(key) && ParseServer.Compare(o.data[key], value) > 0)); }

		List<T> Matches()
		{
			List<T> rows;
			lock (ParseServer.gate)
				rows = ParseServer.Table(className).Where(o => filters.All(f => f(o))).Select(o => (T)o.Copy()).ToList();
			if (orderKey != null)
				rows = rows.OrderByDescending(orderKey, Comparer<object>.Create(ParseServer.Compare)).ToList();
			return rows;
		}

		public Task<IEnumerable<T>> FindAsync() { return ParseServer.Request(() => (IEnumerable<T>)(limit < 0 ? Matches() : Matches().Take(limit).ToList())); }
		public Task<int> CountAsync() { return ParseServer.Request(() => Matches().Count); }
		public Task<T> FirstOrDefaultAsync() { return ParseServer.Request(() => Matches().FirstOrDefault()); }
	}

	public static class ParseCloud
	{
		// "GetTimeServer" answers {"server_time": ms since 1970 UTC}; other functions fail.
		public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
		{
			return ParseServer.Request(() => {
				if (name != "GetTimeServer") throw new InvalidOperationException("no cloud function " + name);
				return (T)(object)new Dictionary<string, object> { { "server_time", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() } };
			});
		}
	}

	// Test entries: Reset() empties the server (env read again on next use); Rows(className) copies a class's rows.
	public static class ParseServer
	{
		internal static readonly object gate = new object();
		static Dictionary<string, List<ParseObject>> classes;
		static ParseUser user;
		static bool userRead;

		static ParseServer() { EngineHost.Resetting += Reset; }

		public static void Reset() { lock (gate) { classes = null; user = null; userRead = false; } }

		public static List<ParseObject> Rows(string className)
		{
			lock (gate) return Table(className).Select(o => o.Copy()).ToList();
		}

		internal static List<ParseObject> Table(string className)
		{
			lock (gate) {
				if (classes == null) Load();
				List<ParseObject> rows;
				if (!classes.TryGetValue(className, out rows)) classes[className] = rows = new List<ParseObject>();
				return rows;
			}
		}

		static void Load()
		{
			classes = new Dictionary<string, List<ParseObject>>();
			string path = Environment.GetEnvironmentVariable("PARSE_DATA");
			if (string.IsNullOrEmpty(path)) return;
			JObject root;
			using (var reader = new JsonTextReader(new StreamReader(path)) { DateParseHandling = DateParseHandling.None })
				root = JObject.Load(reader);
			foreach (var table in root.Properties())
				foreach (JObject row in table.Value) {
					var o = new ParseObject(table.Name) { ObjectId = NewId(), CreatedAt = DateTime.UtcNow.AddMinutes(-1) }; // "now" a minute back: the game's clock reads the server time down to the second
					// A nested array or object is kept here as its Json.NET token, while the real
					// client decodes it to lists and dictionaries.
					foreach (var f in row.Properties()) {
						if (f.Name == "createdAt")
							o.CreatedAt = DateTime.Parse((string)f.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
						else if (f.Name == "objectId")
							o.ObjectId = (string)f.Value;
						else
							o.data[f.Name] = f.Value is JValue ? ((JValue)f.Value).Value : f.Value;
					}
					Table(table.Name).Add(o);
				}
		}

		internal static Task<T> Request<T>(Func<T> work)
		{
			return Task.Run(() => {
				if (Application.internetReachability == NetworkReachability.NotReachable) throw new System.Net.Http.HttpRequestException("The network is not reachable");
				return work();
			});
		}

		static string NewId() { return Guid.NewGuid().ToString("N").Substring(0, 10); }

		internal static void Save(ParseObject o)
		{
			lock (gate) {
				var rows = Table(o.ClassName);
				var stored = o.ObjectId == null ? null : rows.Find(r => r.ObjectId == o.ObjectId);
				// An ObjectId that is not in the table gets a new row with a fresh id here, while
				// the real server fails such a save as object not found.
				if (stored == null) {
					o.ObjectId = NewId();
					o.CreatedAt = DateTime.UtcNow;
					rows.Add(o.Copy());
				} else
					stored.data = new Dictionary<string, object>(o.data);
			}
		}

		internal static ParseUser User()
		{
			lock (gate) {
				if (!userRead) {
					userRead = true;
					string env = Environment.GetEnvironmentVariable("PARSE_USER");
					int colon = env == null ? -1 : env.IndexOf(':');
					if (colon >= 0) {
						user = new ParseUser();
						user["fbID"] = env.Substring(0, colon);
						user["username"] = env.Substring(colon + 1);
						Save(user);
					}
				}
				return user;
			}
		}

		// Numbers compare by value, else as IComparable (other types by type name); null first.
		internal static int Compare(object a, object b)
		{
			if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1);
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
			if (a.GetType() != b.GetType()) return string.CompareOrdinal(a.GetType().Name, b.GetType().Name);
			return a.Equals(b) ? 0 : ((IComparable)a).CompareTo(b);
		}

		static bool IsNumber(object o) { return o is int || o is long || o is double || o is float || o is short || o is byte || o is decimal; }
	}
}
