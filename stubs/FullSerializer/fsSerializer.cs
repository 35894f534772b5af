// Stand-in for FullSerializer: JSON (de)serialization done by Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace FullSerializer
{
	public class fsData
	{
		public readonly JToken Token;
		public fsData(JToken token) { Token = token; }
		public override string ToString() { return Token.ToString(Formatting.None); }
	}

	public struct fsResult
	{
		public static readonly fsResult Success = new fsResult();
		public string FormattedMessages { get; private set; }
		public bool Failed { get { return FormattedMessages != null; } }
		public static fsResult Fail(string message) { return new fsResult { FormattedMessages = message }; }
	}

	public static class fsJsonParser
	{
		/// <summary>
		/// Returns the data and throws on malformed text, whereas FullSerializer's
		/// fsJsonParser.Parse returns an fsResult and gives the data through an out parameter.
		/// </summary>
		public static fsData Parse(string input)
		{
			using (var reader = new JsonTextReader(new StringReader(input)) { DateParseHandling = DateParseHandling.None })
				return new fsData(JToken.ReadFrom(reader));
		}
	}

	public class fsSerializer
	{
		// Like the library: public fields and auto-implemented properties; other properties are never called.
		class Resolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
				return type.GetFields(flags).Where(f => !f.IsInitOnly && !f.IsNotSerialized).Cast<MemberInfo>()
					.Concat(type.GetProperties(flags).Where(p => p.CanWrite && p.GetIndexParameters().Length == 0
						&& p.DeclaringType.GetField("<" + p.Name + ">k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance) != null))
					.ToList();
			}
		}

		static readonly JsonSerializer json = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new Resolver() });

		public fsResult TrySerialize<T>(T instance, out fsData data) { return TrySerialize(typeof(T), instance, out data); }

		/// <summary>
		/// storageType is ignored here; FullSerializer uses it to decide whether to write type
		/// metadata.
		/// </summary>
		public fsResult TrySerialize(Type storageType, object instance, out fsData data)
		{
			try {
				data = new fsData(instance == null ? JValue.CreateNull() : JToken.FromObject(instance, json));
				return fsResult.Success;
			} catch (Exception e) {
				data = new fsData(JValue.CreateNull());
				return fsResult.Fail(e.Message);
			}
		}

		public fsResult TryDeserialize<T>(fsData data, ref T instance)
		{
			try {
				instance = data.Token.ToObject<T>(json);
				return fsResult.Success;
			} catch (Exception e) {
				return fsResult.Fail(e.Message);
			}
		}
	}
}
