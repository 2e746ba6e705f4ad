// Stand-in for UnityEngine.Resources: loads prefabs (*.prefab.json), data assets (*.asset.json) and text assets from <BaseDirectory>/Assets/Resources; art types load as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset
		{
			get { return m_Asset; }
		}
	}

	public static class Resources
	{
		private const string PrefabSuffix = ".prefab.json";
		private const string AssetSuffix = ".asset.json";

		private static Dictionary<string, List<string>> s_Index;
		private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		internal static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"); }
		}

		internal static void Clear()
		{
			foreach (Object o in s_Cache.Values)
			{
				GameObject go = o as GameObject;
				if (go != null)
				{
					foreach (GameObject g in Lifecycle.Hierarchy(go))
					{
						g.m_Destroyed = true;
						foreach (Component c in g.m_Components) c.m_Destroyed = true;
					}
				}
			}
			s_Cache.Clear();
			s_Index = null;
		}

		/// <summary>Files under Resources by their path without extension (lower case, '/' separators).</summary>
		private static Dictionary<string, List<string>> Index
		{
			get
			{
				if (s_Index == null)
				{
					s_Index = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
					string root = Root;
					if (Directory.Exists(root))
					{
						foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
						{
							string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
							if (rel.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
							string key = StripExtension(rel);
							List<string> list;
							if (!s_Index.TryGetValue(key, out list))
							{
								list = new List<string>();
								s_Index[key] = list;
							}
							list.Add(file);
						}
					}
				}
				return s_Index;
			}
		}

		private static string StripExtension(string rel)
		{
			if (rel.EndsWith(PrefabSuffix, StringComparison.OrdinalIgnoreCase)) return rel.Substring(0, rel.Length - PrefabSuffix.Length);
			if (rel.EndsWith(AssetSuffix, StringComparison.OrdinalIgnoreCase)) return rel.Substring(0, rel.Length - AssetSuffix.Length);
			int slash = rel.LastIndexOf('/');
			int dot = rel.LastIndexOf('.');
			return dot > slash + 1 ? rel.Substring(0, dot) : rel;
		}

		private static string Normalize(string path)
		{
			return (path ?? "").Replace('\\', '/').Trim('/');
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == null)
			{
				systemTypeInstance = typeof(Object);
			}
			string key = Normalize(path);
			List<string> files;
			Index.TryGetValue(key, out files);
			if (files != null)
			{
				foreach (string file in files)
				{
					Object asset = LoadFile(key, file, systemTypeInstance);
					if (asset != null) return asset;
				}
			}
			// A name with no file gives a blank placeholder here when the asked type is an art
			// type, unlike Unity, which returns null for any asset it cannot find.
			if (IsArtType(systemTypeInstance))
			{
				return Placeholder(key, systemTypeInstance);
			}
			return null;
		}

		/// <summary>The asset in one file, as the asked type (the component on a prefab's root for a component type).</summary>
		private static Object LoadFile(string key, string file, Type type)
		{
			if (file.EndsWith(PrefabSuffix, StringComparison.OrdinalIgnoreCase))
			{
				bool wantsComponent = typeof(Component).IsAssignableFrom(type) || type.IsInterface;
				if (!wantsComponent && !type.IsAssignableFrom(typeof(GameObject))) return null;
				string cacheKey = key + PrefabSuffix;
				GameObject go = (GameObject)Cached(cacheKey, delegate { return PrefabLoader.LoadPrefab(file, key, delegate(GameObject root) { s_Cache[cacheKey] = root; }); });
				if (go == null) return null;
				if (wantsComponent) return go.GetComponent(type) as Object;
				return go;
			}
			if (file.EndsWith(AssetSuffix, StringComparison.OrdinalIgnoreCase))
			{
				Object so = Cached(key + AssetSuffix, delegate { return PrefabLoader.LoadScriptableObject(file, key); });
				return so != null && type.IsInstanceOfType(so) ? so : null;
			}
			if (!type.IsAssignableFrom(typeof(TextAsset)))
			{
				return null;
			}
			return Cached(key + "#text", delegate
			{
				TextAsset t = new TextAsset(File.ReadAllBytes(file));
				t.name = LastSegment(key);
				return t;
			});
		}

		private static Object Cached(string cacheKey, Func<Object> load)
		{
			Object o;
			if (s_Cache.TryGetValue(cacheKey, out o) && o != null)
			{
				return o;
			}
			try
			{
				o = load();
			}
			catch
			{
				s_Cache.Remove(cacheKey);
				throw;
			}
			s_Cache[cacheKey] = o;
			return o;
		}

		/// <summary>An art asset type (Material, Texture2D, Sprite, AudioClip, Mesh...): any engine object type that is not a scene object, text or data asset.</summary>
		internal static bool IsArtType(Type type)
		{
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Object)) return false;
			if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return false;
			if (typeof(TextAsset).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)) return false;
			return type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		private static Object Placeholder(string key, Type type)
		{
			return Cached(key + "#" + type.FullName, delegate
			{
				Object o = (Object)Activator.CreateInstance(type, true);
				o.name = LastSegment(key);
				return o;
			});
		}

		private static string LastSegment(string key)
		{
			int slash = key.LastIndexOf('/');
			return slash < 0 ? key : key.Substring(slash + 1);
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string key = Normalize(path);
			List<string> keys = new List<string>(Index.Keys);
			keys.Sort(StringComparer.OrdinalIgnoreCase);
			foreach (string k in keys)
			{
				if (key.Length > 0 && !string.Equals(k, key, StringComparison.OrdinalIgnoreCase) && !k.StartsWith(key + "/", StringComparison.OrdinalIgnoreCase)) continue;
				foreach (string file in Index[k])
				{
					Object o = LoadFile(k, file, systemTypeInstance);
					if (o != null) list.Add(o);
				}
			}
			return list.ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T)))
			{
				list.Add((T)o);
			}
			return list.ToArray();
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return LoadAsync(path, typeof(T));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest r = new ResourceRequest();
			// The asset is loaded synchronously and the request is marked done before it is
			// returned, unlike Unity, where a ResourceRequest can finish on a later frame.
			r.m_Asset = Load(path, type);
			r.Complete();
			return r;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> list = new List<Object>(Lifecycle.FindObjects(type, true));
			foreach (Object o in s_Cache.Values)
			{
				if (o != null && type.IsInstanceOfType(o) && !list.Contains(o)) list.Add(o);
			}
			return list.ToArray();
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in FindObjectsOfTypeAll(typeof(T)))
			{
				list.Add((T)o);
			}
			return list.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded, and the operation is done at once, unlike Unity, which frees
			// assets that nothing references any more.
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}
}
