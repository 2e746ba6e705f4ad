// Stand-in for the engine's asset deserialisation: builds prefab templates from *.prefab.json and data assets from *.asset.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>Finds a script or engine type by full name, or by simple name (the game's scripts first) in the loaded assemblies.</summary>
	internal static class TypeFinder
	{
		private const string GameAssembly = "Assembly-CSharp";
		private static readonly Dictionary<string, Type> s_Cache = new Dictionary<string, Type>();
		private static bool s_Loaded;

		internal static Type Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			Type found;
			if (s_Cache.TryGetValue(name, out found))
			{
				return found;
			}
			if (!s_Loaded)
			{
				Headless.LoadReferencedAssemblies();
				s_Loaded = true;
			}
			string dotted = name.Replace('+', '.');
			Type bySimpleName = null;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm.IsDynamic) continue;
				Type[] types;
				try
				{
					types = asm.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t == null) continue;
					if (t.FullName == name || (t.FullName != null && t.FullName.Replace('+', '.') == dotted))
					{
						found = t;
						break;
					}
					// Unity ties a component to its script asset, not to a type name. Here, when
					// no full name matches, a bare name shared by several Object types picks the
					// first one in the game's assembly, or else the first one met.
					if (t.Name == name && typeof(Object).IsAssignableFrom(t) && (bySimpleName == null || (t.Assembly.GetName().Name == GameAssembly && bySimpleName.Assembly.GetName().Name != GameAssembly)))
					{
						bySimpleName = t;
					}
				}
				if (found != null) break;
			}
			if (found == null)
			{
				found = bySimpleName;
			}
			if (found == null)
			{
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (asm.IsDynamic) continue;
					try
					{
						foreach (Type t in asm.GetTypes())
						{
							if (t.Name == name)
							{
								found = t;
								break;
							}
						}
					}
					catch (ReflectionTypeLoadException)
					{
					}
					if (found != null) break;
				}
			}
			s_Cache[name] = found;
			return found;
		}
	}

	internal static class PrefabLoader
	{
		private class Context
		{
			public string File;
			public GameObject Root;
			public readonly List<Action> FieldSetters = new List<Action>();
		}

		/// <summary>Builds the template; built is told of it before its fields are set, so a prefab may refer to itself.</summary>
		internal static GameObject LoadPrefab(string file, string resourcePath, Action<GameObject> built)
		{
			return LoadPrefab(JObject.Parse(System.IO.File.ReadAllText(file)), file, resourcePath, built);
		}

		/// <summary>The same from JSON already read (an asset of a bundle file).</summary>
		internal static GameObject LoadPrefab(JObject json, string file, string resourcePath, Action<GameObject> built)
		{
			Context ctx = new Context();
			ctx.File = file;
			int slash = resourcePath.LastIndexOf('/');
			string defaultName = slash < 0 ? resourcePath : resourcePath.Substring(slash + 1);
			ctx.Root = BuildNode(json, null, defaultName, ctx);
			built(ctx.Root);
			foreach (Action a in ctx.FieldSetters)
			{
				a();
			}
			return ctx.Root;
		}

		internal static ScriptableObject LoadScriptableObject(string file, string resourcePath)
		{
			return LoadScriptableObject(JObject.Parse(System.IO.File.ReadAllText(file)), file, resourcePath);
		}

		internal static ScriptableObject LoadScriptableObject(JObject json, string file, string resourcePath)
		{
			Context ctx = new Context();
			ctx.File = file;
			string typeName = (string)json["type"];
			Type type = TypeFinder.Find(typeName);
			if (type == null)
			{
				throw new InvalidDataException(file + ": unknown type '" + typeName + "'");
			}
			ScriptableObject so = ScriptableObject.Construct(type);
			int slash = resourcePath.LastIndexOf('/');
			so.name = (string)json["name"] ?? (slash < 0 ? resourcePath : resourcePath.Substring(slash + 1));
			JObject fields = json["fields"] as JObject;
			if (fields != null)
			{
				SetFields(so, fields, ctx);
			}
			ScriptableObject.Wake(so);
			return so;
		}

		private static GameObject BuildNode(JObject node, Transform parent, string defaultName, Context ctx)
		{
			GameObject go = new GameObject((string)node["name"] ?? defaultName, true);
			if (parent != null)
			{
				Lifecycle.Reparent(go.transform, parent);
			}
			if (node["active"] != null) go.m_ActiveSelf = (bool)node["active"];
			if (node["tag"] != null) go.tag = (string)node["tag"];
			if (node["layer"] != null) go.layer = (int)node["layer"];
			if (node["position"] != null) go.transform.m_LocalPosition = (Vector3)ConvertValue(node["position"], typeof(Vector3), ctx);
			if (node["rotation"] != null) go.transform.m_LocalRotation = (Quaternion)ConvertValue(node["rotation"], typeof(Quaternion), ctx);
			if (node["scale"] != null) go.transform.m_LocalScale = (Vector3)ConvertValue(node["scale"], typeof(Vector3), ctx);
			JArray components = node["components"] as JArray;
			if (components != null)
			{
				foreach (JObject comp in components)
				{
					string typeName = (string)comp["type"];
					Type type = TypeFinder.Find(typeName);
					if (type == null || !typeof(Component).IsAssignableFrom(type))
					{
						throw new InvalidDataException(ctx.File + ": unknown component type '" + typeName + "'");
					}
					Component c = go.AddComponent(type);
					if (comp["enabled"] != null)
					{
						bool enabled = (bool)comp["enabled"];
						Behaviour b = c as Behaviour;
						if (b != null) b.m_Enabled = enabled;
						else SetMember(c, "enabled", comp["enabled"], ctx);
					}
					JObject fields = comp["fields"] as JObject;
					if (fields != null)
					{
						ctx.FieldSetters.Add(delegate { SetFields(c, fields, ctx); });
					}
				}
			}
			JArray children = node["children"] as JArray;
			if (children != null)
			{
				foreach (JObject child in children)
				{
					BuildNode(child, go.transform, "GameObject", ctx);
				}
			}
			return go;
		}

		private static void SetFields(object target, JObject fields, Context ctx)
		{
			foreach (KeyValuePair<string, JToken> pair in fields)
			{
				SetMember(target, pair.Key, pair.Value, ctx);
			}
		}

		private const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Unity fills only public fields and private ones marked SerializeField, and never static
		/// or readonly ones. This lookup takes any declared instance field up the base chain,
		/// public or not, with no attribute check.
		/// </summary>
		internal static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, DeclaredInstance);
				if (f != null) return f;
			}
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(DeclaredInstance))
				{
					foreach (Serialization.FormerlySerializedAsAttribute a in f.GetCustomAttributes(typeof(Serialization.FormerlySerializedAsAttribute), false))
					{
						if (a.oldName == name) return f;
					}
				}
			}
			return null;
		}

		private static void SetMember(object target, string name, JToken value, Context ctx)
		{
			Type type = target.GetType();
			FieldInfo field = FindField(type, name);
			if (field != null)
			{
				field.SetValue(target, ConvertValue(value, field.FieldType, ctx));
				return;
			}
			// Unity's serializer sets fields only and calls no property setter. This stub falls
			// back to a public writable property and runs its setter, as for "enabled" on a
			// component that is not a Behaviour.
			PropertyInfo prop = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			if (prop != null && prop.CanWrite)
			{
				prop.SetValue(target, ConvertValue(value, prop.PropertyType, ctx));
				return;
			}
			throw new InvalidDataException(ctx.File + ": no field '" + name + "' on " + type.FullName);
		}

		private static object ConvertValue(JToken tok, Type target, Context ctx)
		{
			if (tok == null || tok.Type == JTokenType.Null)
			{
				// Unity never leaves a field of a plain serializable class, list or array null and
				// makes an empty one instead. Here a JSON null gives null for such a field.
				return target.IsValueType ? Activator.CreateInstance(target) : null;
			}
			// Unity stores no Object reference in an interface-typed field. Here such a field
			// takes a "ref" or "asset" object and resolves it like an Object reference.
			if (typeof(Object).IsAssignableFrom(target) || (target.IsInterface && tok is JObject && (tok["ref"] != null || tok["asset"] != null)))
			{
				return ConvertReference(tok, target, ctx);
			}
			if (target == typeof(string))
			{
				return tok.Type == JTokenType.String ? (string)tok : tok.ToString(Newtonsoft.Json.Formatting.None);
			}
			if (target.IsEnum)
			{
				if (tok.Type == JTokenType.String) return Enum.Parse(target, (string)tok);
				return Enum.ToObject(target, (long)tok);
			}
			if (target.IsPrimitive || target == typeof(decimal))
			{
				return Convert.ChangeType(((JValue)tok).Value, target, CultureInfo.InvariantCulture);
			}
			if (target == typeof(Quaternion) && tok is JArray && ((JArray)tok).Count == 3)
			{
				JArray a = (JArray)tok;
				return Quaternion.Euler((float)a[0], (float)a[1], (float)a[2]);
			}
			if (target.IsArray && tok is JArray)
			{
				JArray a = (JArray)tok;
				Type element = target.GetElementType();
				Array array = Array.CreateInstance(element, a.Count);
				for (int i = 0; i < a.Count; i++)
				{
					array.SetValue(ConvertValue(a[i], element, ctx), i);
				}
				return array;
			}
			if (target.IsGenericType && target.GetGenericTypeDefinition() == typeof(List<>) && tok is JArray)
			{
				Type element = target.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(target);
				foreach (JToken item in (JArray)tok)
				{
					list.Add(ConvertValue(item, element, ctx));
				}
				return list;
			}
			if (target.IsValueType && tok is JArray)
			{
				return ConvertStructArray((JArray)tok, target, ctx);
			}
			if (target.IsValueType && tok is JValue)
			{
				// a one-field struct such as LayerMask, given as its value
				return ConvertStructArray(new JArray(tok), target, ctx);
			}
			if (tok is JObject && (target.IsValueType || target.IsClass))
			{
				// Like Unity's serializer, a class without a parameterless constructor is made without one.
				object instance = target.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null || target.IsValueType ? Activator.CreateInstance(target, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(target);
				SetFields(instance, (JObject)tok, ctx);
				return instance;
			}
			// Unity's serializer skips types it does not support, such as dictionaries. Here
			// Json.NET builds any remaining type from the token.
			return tok.ToObject(target);
		}

		/// <summary>A vector/colour-like struct from an array: its fields in declaration order (a Color's alpha defaults to 1).</summary>
		private static object ConvertStructArray(JArray a, Type target, Context ctx)
		{
			object boxed = Activator.CreateInstance(target);
			List<FieldInfo> fields = new List<FieldInfo>(target.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
			fields.Sort(delegate(FieldInfo x, FieldInfo y) { return x.MetadataToken.CompareTo(y.MetadataToken); });
			if (a.Count > fields.Count)
			{
				throw new InvalidDataException(ctx.File + ": too many values for " + target.Name);
			}
			for (int i = 0; i < fields.Count; i++)
			{
				if (i < a.Count)
				{
					fields[i].SetValue(boxed, ConvertValue(a[i], fields[i].FieldType, ctx));
				}
				else if (target.Name == "Color" && fields[i].Name == "a")
				{
					fields[i].SetValue(boxed, 1f);
				}
				else if (target.Name == "Color32" && fields[i].Name == "a")
				{
					fields[i].SetValue(boxed, (byte)255);
				}
			}
			return boxed;
		}

		private static object ConvertReference(JToken tok, Type target, Context ctx)
		{
			if (tok.Type == JTokenType.String)
			{
				return AsTarget(Resources.Load((string)tok, AssetType(target)), target, ctx, (string)tok);
			}
			JObject o = tok as JObject;
			if (o == null)
			{
				throw new InvalidDataException(ctx.File + ": expected a reference for a " + target.Name + " field, got " + tok);
			}
			string typeName = (string)o["type"];
			Type asked = null;
			if (typeName != null)
			{
				asked = TypeFinder.Find(typeName);
				if (asked == null) throw new InvalidDataException(ctx.File + ": unknown type '" + typeName + "'");
			}
			if (o["ref"] != null)
			{
				string path = (string)o["ref"];
				Transform t = path.Length == 0 ? ctx.Root.transform : ctx.Root.transform.Find(path);
				if (t == null)
				{
					throw new InvalidDataException(ctx.File + ": no object at '" + path + "'");
				}
				Type want = asked ?? target;
				Object found;
				if (want == typeof(GameObject) || want == typeof(Object)) found = t.gameObject;
				else found = t.gameObject.GetComponent(want) as Object;
				if (found == null)
				{
					throw new InvalidDataException(ctx.File + ": no " + want.Name + " at '" + path + "'");
				}
				return found;
			}
			if (o["asset"] != null)
			{
				string path = (string)o["asset"];
				Type want = asked ?? AssetType(target);
				return AsTarget(Resources.Load(path, want), target, ctx, path);
			}
			throw new InvalidDataException(ctx.File + ": a reference needs \"ref\" or \"asset\": " + tok);
		}

		private static Type AssetType(Type target)
		{
			return target.IsInterface ? typeof(Object) : target;
		}

		private static object AsTarget(Object asset, Type target, Context ctx, string path)
		{
			if (asset == null)
			{
				throw new InvalidDataException(ctx.File + ": asset '" + path + "' not found as " + target.Name);
			}
			if (target == typeof(GameObject) && asset is Component)
			{
				return ((Component)asset).gameObject;
			}
			if (!target.IsInstanceOfType(asset) && asset is GameObject && (typeof(Component).IsAssignableFrom(target) || target.IsInterface))
			{
				return ((GameObject)asset).GetComponent(target);
			}
			return asset;
		}
	}
}
