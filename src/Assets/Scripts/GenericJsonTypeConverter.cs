using System;
using System.ComponentModel;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Assets.Scripts
{
	/// <summary>
	/// Converts a value to and from its JSON text, so a struct can serve as a dictionary key in
	/// JSON.
	/// </summary>
	public class GenericJsonTypeConverter<T> : TypeConverter
	{
		/// <summary>
		/// Writes T field by field; the default contract would see this converter and write T as
		/// a string again.
		/// </summary>
		protected class ObjectContractResolver : DefaultContractResolver
		{
			protected override JsonContract CreateContract(Type objectType)
			{
				if (objectType == typeof(T))
				{
					return CreateObjectContract(objectType);
				}
				return base.CreateContract(objectType);
			}
		}

		protected static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new ObjectContractResolver() };

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text != null)
			{
				return JsonConvert.DeserializeObject<T>(text, settings);
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return JsonConvert.SerializeObject(value, settings);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
