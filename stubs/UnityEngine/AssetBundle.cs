// Stands in for UnityEngine.AssetBundle: the engine's packed asset files cannot be read here, so a bundle
// loads nothing from its file (and says so) and holds no assets.
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		/// <summary>Null when the file does not exist; otherwise an empty bundle.</summary>
		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			Debug.LogWarning("AssetBundle stand-in: loads nothing from the bundle file " + path);
			AssetBundle bundle = new AssetBundle();
			bundle.name = Path.GetFileName(path);
			return bundle;
		}

		public T[] LoadAllAssets<T>() where T : Object
		{
			return new T[0];
		}

		public Object[] LoadAllAssets()
		{
			return new Object[0];
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return null;
		}

		public string[] GetAllAssetNames()
		{
			return new string[0];
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
