// Stand-in for I2 Localization's LocalizationParamsManager: a component holding {[NAME]} parameter values for the Localize component beside it.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public class LocalizationParamsManager : MonoBehaviour, ILocalizationParamsManager
	{
		[System.Serializable]
		public struct ParamValue
		{
			public string Name;
			public string Value;
		}

		[SerializeField]
		public List<ParamValue> _Params = new List<ParamValue>();

		public string GetParameterValue(string ParamName)
		{
			if (_Params != null)
			{
				for (int i = 0; i < _Params.Count; i++)
				{
					if (_Params[i].Name == ParamName)
					{
						return _Params[i].Value;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Sets the value and, unless told not to, re-localizes this object's Localize component so
		/// the text shows it.
		/// </summary>
		public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
		{
			if (_Params == null)
			{
				_Params = new List<ParamValue>();
			}
			bool found = false;
			for (int i = 0; i < _Params.Count; i++)
			{
				if (_Params[i].Name == ParamName)
				{
					ParamValue param = _Params[i];
					param.Value = ParamValue;
					_Params[i] = param;
					found = true;
					break;
				}
			}
			if (!found)
			{
				_Params.Add(new ParamValue { Name = ParamName, Value = ParamValue });
			}
			if (localize)
			{
				Localize localizeComponent = GetComponent<Localize>();
				if (localizeComponent != null)
				{
					localizeComponent.OnLocalize(true);
				}
			}
		}
	}
}
