/*
 * Maps queryable properties to and from their Name. Reading looks the name up in a table that is
 * built on first use. The build scans every type in QueryableProperty's assembly for public static
 * fields holding a non-null QueryableProperty. Only properties published that way can be read
 * back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;

namespace Assets.Scripts.Rules.JsonConverters
{
	/// <summary>
	/// Writes a queryable property as its Name and reads it back as the static property of that
	/// name, so a query read from JSON asks the same question.
	/// </summary>
	public class JsonQueryablePropertyConverter : JsonConverter
	{
		protected static Dictionary<string, QueryableProperty> propertiesByName;

		public override bool CanConvert(Type objectType)
		{
			return typeof(QueryableProperty).IsAssignableFrom(objectType);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			writer.WriteValue(((QueryableProperty)value).Name);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				return null;
			}
			string name = (string)reader.Value;
			QueryableProperty property;
			// An unknown name throws instead of returning null, so a bad rules file fails while it
			// is being read.
			if (!GetPropertiesByName().TryGetValue(name, out property))
			{
				throw new JsonSerializationException("Unknown queryable property: " + name);
			}
			return property;
		}

		protected static Dictionary<string, QueryableProperty> GetPropertiesByName()
		{
			// The table is built on the first read and reused for every later one.
			if (propertiesByName == null)
			{
				propertiesByName = new Dictionary<string, QueryableProperty>();
				foreach (Type type in typeof(QueryableProperty).Assembly.GetTypes())
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
					{
						if (typeof(QueryableProperty).IsAssignableFrom(field.FieldType))
						{
							QueryableProperty property = (QueryableProperty)field.GetValue(null);
							if (property != null)
							{
								// Two fields whose properties share a Name keep whichever is
								// scanned last.
								propertiesByName[property.Name] = property;
							}
						}
					}
				}
			}
			return propertiesByName;
		}
	}
}
