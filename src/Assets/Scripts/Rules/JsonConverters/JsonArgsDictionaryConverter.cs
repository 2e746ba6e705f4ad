/*
 * Lets Json.NET write an argument dictionary as one JSON object, with each entry as a property. It
 * reads the object back into a fresh dictionary.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Assets.Scripts.Rules.JsonConverters
{
	/// <summary>
	/// Reads query and solution arguments with whole numbers as boxed ints (JSON gives longs),
	/// since the queries unbox them with (int).
	/// </summary>
	public class JsonArgsDictionaryConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Dictionary<string, object>);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			writer.WriteStartObject();
			foreach (KeyValuePair<string, object> arg in (Dictionary<string, object>)value)
			{
				writer.WritePropertyName(arg.Key);
				serializer.Serialize(writer, arg.Value);
			}
			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			Dictionary<string, object> args = new Dictionary<string, object>();
			// A JSON null yields an empty dictionary rather than null, so readers always get a
			// dictionary.
			if (reader.TokenType == JsonToken.Null)
			{
				return args;
			}
			JObject obj = JObject.Load(reader);
			foreach (JProperty property in obj.Properties())
			{
				JValue value = property.Value as JValue;
				if (value != null && value.Type == JTokenType.Integer)
				{
					// An integer outside int range makes this conversion throw.
					args[property.Name] = Convert.ToInt32(value.Value);
				}
				else if (value != null)
				{
					args[property.Name] = value.Value;
				}
				else
				{
					// Nested objects and arrays are kept as their JSON text, not as nested
					// structures.
					args[property.Name] = property.Value.ToString();
				}
			}
			return args;
		}
	}
}
