// Stand-in for the engine's Instantiate: deep clone of a hierarchy with its serialized fields, references inside it remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private sealed class RefComparer : IEqualityComparer<Object>
		{
			public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
			public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
		}

		private static readonly object Skip = new object();
		private const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private const int MaxDepth = 10;

		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			if (original.m_Destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component)
			{
				srcGo = ((Component)original).gameObject;
			}
			if (srcGo != null)
			{
				Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefComparer());
				GameObject clone = CloneTree(srcGo, map);
				clone.name = srcGo.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
				{
					if (pair.Key is Component)
					{
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
					}
				}
				Place(srcGo.transform, clone.transform, parent, worldSpace, hasPose, position, rotation);
				Lifecycle.AwakeHierarchy(clone);
				return original is Component ? map[original] : clone;
			}
			Object copy;
			ScriptableObject so = original as ScriptableObject;
			if (so != null)
			{
				copy = ScriptableObject.Construct(original.GetType());
				CopyFields(original, copy, original.GetType(), null, 0);
				copy.name = original.name + "(Clone)";
				ScriptableObject.Wake((ScriptableObject)copy);
				return copy;
			}
			copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, original.GetType(), null, 0);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		/// <summary>Copies the objects, components and local transforms (the clone is held as a template until placed).</summary>
		private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, true);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			go.hideFlags = src.hideFlags;
			go.isStatic = src.isStatic;
			map[src] = go;
			Transform st = src.transform;
			if (st.GetType() != typeof(Transform))
			{
				Lifecycle.AddComponent(go, st.GetType());
			}
			Transform t = go.transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			map[st] = t;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component cc = Lifecycle.Create(go, c.GetType());
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					((Behaviour)cc).m_Enabled = b.m_Enabled;
				}
				Lifecycle.AttachCloned(go, cc);
				map[c] = cc;
			}
			foreach (Transform child in st.m_Children)
			{
				GameObject childClone = CloneTree(child.gameObject, map);
				Lifecycle.Reparent(childClone.transform, t);
			}
			return go;
		}

		private static void Place(Transform src, Transform clone, Transform parent, bool worldSpace, bool hasPose, Vector3 position, Quaternion rotation)
		{
			GameObject go = clone.gameObject;
			go.m_IsAsset = false;
			if (parent != null)
			{
				Lifecycle.Reparent(clone, parent);
				if (hasPose)
				{
					clone.position = position;
					clone.rotation = rotation;
				}
				else if (worldSpace)
				{
					clone.m_LocalScale = Vector3.Scale(src.lossyScale, Inverse(parent.lossyScale));
					clone.rotation = src.rotation;
					clone.position = src.position;
				}
			}
			else
			{
				Lifecycle.RegisterGameObject(go);
				if (hasPose)
				{
					clone.m_LocalPosition = position;
					clone.m_LocalRotation = rotation;
				}
				else
				{
					clone.m_LocalPosition = src.position;
					clone.m_LocalRotation = src.rotation;
				}
			}
		}

		private static Vector3 Inverse(Vector3 s)
		{
			return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
		}

		/// <summary>Stand-in types (the engine's and vendors') keep all their state; the game's scripts only what the engine serializes.</summary>
		private static bool IsStandIn(Type t)
		{
			string asm = t.Assembly.GetName().Name;
			return asm == "UnityEngine" || asm == "Plugins";
		}

		private static bool IsSerialized(FieldInfo f, bool standIn)
		{
			if (f.IsNotSerialized) return false;
			if (standIn) return true;
			if (f.IsInitOnly) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		private static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
			{
				bool standIn = IsStandIn(t);
				foreach (FieldInfo f in t.GetFields(DeclaredInstance))
				{
					if (!IsSerialized(f, standIn)) continue;
					object v = CopyValue(f.GetValue(src), map, standIn, depth);
					if (v != Skip)
					{
						f.SetValue(dst, v);
					}
				}
			}
		}

		private static bool IsNestedSerializable(Type vt)
		{
			if (!vt.IsSerializable || typeof(Delegate).IsAssignableFrom(vt)) return false;
			string ns = vt.Namespace ?? "";
			return vt.Assembly != typeof(object).Assembly && !ns.StartsWith("System");
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, bool standIn, int depth)
		{
			if (value == null)
			{
				return null;
			}
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				if (map != null && map.TryGetValue(o, out mapped)) return mapped;
				return o;
			}
			Type vt = value.GetType();
			if (vt.IsPrimitive || vt.IsEnum || value is string || value is decimal)
			{
				return value;
			}
			// Values nested deeper than this are left unset with no message, where Unity's
			// serializer also stops at a depth limit of 10 but logs a warning when it does.
			if (depth > MaxDepth)
			{
				return Skip;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(vt.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object v = CopyValue(array.GetValue(i), map, standIn, depth + 1);
					if (v != Skip) copy.SetValue(v, i);
				}
				return copy;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)value)
				{
					object v = CopyValue(item, map, standIn, depth + 1);
					list.Add(v == Skip ? null : v);
				}
				return list;
			}
			if (vt.IsValueType)
			{
				if (IsNestedSerializable(vt) && !IsStandIn(vt))
				{
					object boxed = Activator.CreateInstance(vt);
					CopyFields(value, boxed, vt, map, depth + 1);
					return boxed;
				}
				return value;
			}
			if (typeof(Delegate).IsAssignableFrom(vt))
			{
				return Skip;
			}
			if (IsNestedSerializable(vt))
			{
				object copy = Activator.CreateInstance(vt, true);
				CopyFields(value, copy, vt, map, depth + 1);
				return copy;
			}
			if (standIn)
			{
				IDictionary dict = value as IDictionary;
				if (dict != null && vt.GetConstructor(Type.EmptyTypes) != null)
				{
					IDictionary copy = (IDictionary)Activator.CreateInstance(vt);
					foreach (DictionaryEntry e in dict)
					{
						object v = CopyValue(e.Value, map, true, depth + 1);
						copy[e.Key] = v == Skip ? null : v;
					}
					return copy;
				}
				return value;
			}
			return Skip;
		}
	}
}
