// Stand-in for the JsonTool library, which no package registry serves: only the members the
// program calls. The parsing itself is done by Newtonsoft.Json.
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace JsonTool
{
	public enum EnumJsonValueKind
	{
		Null,
		Object,
		Array,
		String,
		Int,
		Double
	}

	public class JsonObjectMember
	{
		public string Name { get; internal set; }
		public object Value { get; internal set; }
		public EnumJsonValueKind ValueKind { get; internal set; }
	}

	public class JsonObject : IEnumerable<JsonObjectMember>
	{
		private readonly List<JsonObjectMember> members = new List<JsonObjectMember>();

		public JsonObject(string json) : this(JObject.Parse(json))
		{
		}

		internal JsonObject(JObject source)
		{
			foreach (JProperty property in source.Properties())
			{
				object value = JsonHelper.Wrap(property.Value);
				members.Add(new JsonObjectMember { Name = property.Name, Value = value, ValueKind = JsonHelper.GetValueKind(value) });
			}
		}

		public IEnumerator<JsonObjectMember> GetEnumerator()
		{
			return members.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class JsonArray
	{
		private readonly List<object> items = new List<object>();

		internal JsonArray(JArray source)
		{
			foreach (JToken token in source)
			{
				items.Add(JsonHelper.Wrap(token));
			}
		}

		public int Count
		{
			get { return items.Count; }
		}

		public object this[int index]
		{
			get { return items[index]; }
		}
	}

	public static class JsonHelper
	{
		public static EnumJsonValueKind GetValueKind(object value)
		{
			if (value is JsonObject) return EnumJsonValueKind.Object;
			if (value is JsonArray) return EnumJsonValueKind.Array;
			if (value is long) return EnumJsonValueKind.Int;
			if (value is double) return EnumJsonValueKind.Double;
			return value == null ? EnumJsonValueKind.Null : EnumJsonValueKind.String;
		}

		// Objects and arrays become JsonObject and JsonArray; a boolean is kept as its JSON text.
		internal static object Wrap(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					return new JsonObject((JObject)token);
				case JTokenType.Array:
					return new JsonArray((JArray)token);
				case JTokenType.Integer:
					return token.Value<long>();
				case JTokenType.Float:
					return token.Value<double>();
				case JTokenType.Boolean:
					return token.Value<bool>() ? "true" : "false";
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return token.Value<string>();
			}
		}
	}
}
