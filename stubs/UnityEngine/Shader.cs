// Stand-in for UnityEngine.Shader: a named placeholder (Find never fails), property ids, and global values kept for reading back.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, int> propertyIds = new Dictionary<string, int>();
		private static readonly Dictionary<int, float> globalFloats = new Dictionary<int, float>();

		static Shader()
		{
			Headless.Resetting += globalFloats.Clear;
		}

		internal Shader()
		{
		}

		/// <summary>
		/// A placeholder shader with the name asked for: no shader files exist here, so every name is found.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}

		/// <summary>
		/// The same id for the same name, a different one for each name.
		/// </summary>
		public static int PropertyToID(string name)
		{
			int id;
			if (!propertyIds.TryGetValue(name, out id))
			{
				id = propertyIds.Count + 1;
				propertyIds.Add(name, id);
			}
			return id;
		}

		public static void SetGlobalFloat(string name, float value)
		{
			SetGlobalFloat(PropertyToID(name), value);
		}

		public static void SetGlobalFloat(int nameID, float value)
		{
			globalFloats[nameID] = value;
		}
	}
}
