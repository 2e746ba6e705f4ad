// Stand-in for UnityEngine.PlayerPrefs: key/value preferences kept in a JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error)
		{
		}
	}

	public sealed class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.json";
		private static Dictionary<string, object> s_Values;
		private static string s_LoadedFrom;

		internal static void PathChanged()
		{
			s_Values = null;
			s_LoadedFrom = null;
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					Load();
				}
				return s_Values;
			}
		}

		private static void Load()
		{
			s_Values = new Dictionary<string, object>();
			s_LoadedFrom = Path.Combine(Application.persistentDataPath, FileName);
			if (!File.Exists(s_LoadedFrom))
			{
				return;
			}
			try
			{
				JObject root = JObject.Parse(File.ReadAllText(s_LoadedFrom));
				foreach (KeyValuePair<string, JToken> pair in root)
				{
					JToken v = pair.Value;
					if (v.Type == JTokenType.Integer) s_Values[pair.Key] = v.Value<int>();
					else if (v.Type == JTokenType.Float) s_Values[pair.Key] = v.Value<float>();
					else s_Values[pair.Key] = v.Value<string>();
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs file could not be read: " + e.Message);
			}
		}

		public static void Save()
		{
			if (s_Values == null)
			{
				return;
			}
			JObject root = new JObject();
			foreach (KeyValuePair<string, object> pair in s_Values)
			{
				if (pair.Value is int) root[pair.Key] = (int)pair.Value;
				else if (pair.Value is float) root[pair.Key] = new JValue((double)(float)pair.Value);
				else root[pair.Key] = (string)pair.Value;
			}
			string path = s_LoadedFrom ?? Path.Combine(Application.persistentDataPath, FileName);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, root.ToString(Formatting.Indented));
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}
	}
}
