// Stands in for UnityEngine.AssetBundle. The engine's packed bundles cannot be read here; a bundle file
// is one JSON object whose properties are its assets by name: "<name>.prefab" holds a prefab in the
// *.prefab.json format and "<name>.asset" a data asset in the *.asset.json format, read as Resources
// reads them (component and asset types are found in every loaded assembly, a mod's own included).
// A file that is not such a bundle gives null and an error in the log, as a damaged bundle does.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		private readonly List<string> m_Names = new List<string>();
		private readonly List<Object> m_Assets = new List<Object>();

		/// <summary>Null when the file does not exist or is not a bundle.</summary>
		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			AssetBundle bundle = new AssetBundle();
			bundle.name = Path.GetFileName(path);
			try
			{
				foreach (KeyValuePair<string, JToken> asset in JObject.Parse(File.ReadAllText(path)))
				{
					bundle.m_Names.Add(asset.Key);
					bundle.m_Assets.Add(LoadAsset(path, asset.Key, asset.Value as JObject));
				}
			}
			catch (Exception e)
			{
				Debug.LogError("Unable to read the bundle file " + path + ": " + e.Message);
				return null;
			}
			return bundle;
		}

		private static Object LoadAsset(string path, string assetName, JObject json)
		{
			string name = Path.GetFileNameWithoutExtension(assetName);
			if (json != null && assetName.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
			{
				return PrefabLoader.LoadPrefab(json, path, name, delegate { });
			}
			if (json != null && assetName.EndsWith(".asset", StringComparison.OrdinalIgnoreCase))
			{
				return PrefabLoader.LoadScriptableObject(json, path, name);
			}
			throw new InvalidDataException("'" + assetName + "' is not a .prefab or .asset object");
		}

		public T[] LoadAllAssets<T>() where T : Object
		{
			List<T> assets = new List<T>();
			foreach (Object asset in m_Assets)
			{
				T t = asset as T;
				if (t != null)
				{
					assets.Add(t);
				}
			}
			return assets.ToArray();
		}

		public Object[] LoadAllAssets()
		{
			return m_Assets.ToArray();
		}

		/// <summary>The asset by its name in the bundle, with or without its extension.</summary>
		public T LoadAsset<T>(string name) where T : Object
		{
			for (int i = 0; i < m_Names.Count; i++)
			{
				if (string.Equals(m_Names[i], name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(m_Names[i]), name, StringComparison.OrdinalIgnoreCase))
				{
					return m_Assets[i] as T;
				}
			}
			return null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
