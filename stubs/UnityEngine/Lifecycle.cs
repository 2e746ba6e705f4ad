// Stand-in for the engine's object bookkeeping: scene roots, component creation, activation, messages and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		internal const int PhaseNone = 0;
		internal const int PhaseStart = 1;
		internal const int PhaseFixed = 2;
		internal const int PhaseUpdate = 3;
		internal const int PhaseCoroutines = 4;
		internal const int PhaseLate = 5;
		internal const int PhaseEndOfFrame = 6;
		internal const int PhaseEnd = 7;

		internal static bool InFrame;
		internal static int Phase;

		private static readonly List<GameObject> roots = new List<GameObject>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Object> looseObjects = new List<Object>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		private const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// Registry

		internal static void RegisterGameObject(GameObject go)
		{
			if (!go.m_IsAsset)
			{
				roots.Add(go);
			}
		}

		internal static void RegisterLoose(Object o)
		{
			looseObjects.Add(o);
		}

		internal static IEnumerable<GameObject> SceneRoots()
		{
			return roots.ToArray();
		}

		internal static IEnumerable<GameObject> AllSceneObjects()
		{
			foreach (GameObject root in roots.ToArray())
			{
				foreach (GameObject go in Hierarchy(root))
				{
					yield return go;
				}
			}
		}

		/// <summary>The object and all its descendants, parents before children.</summary>
		internal static List<GameObject> Hierarchy(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddHierarchy(go.transform, list);
			return list;
		}

		private static void AddHierarchy(Transform t, List<GameObject> list)
		{
			list.Add(t.m_GameObject);
			foreach (Transform c in t.m_Children)
			{
				AddHierarchy(c, list);
			}
		}

		internal static void SetRootIndex(GameObject go, int index)
		{
			if (!roots.Remove(go))
			{
				return;
			}
			if (index < 0) index = 0;
			if (index > roots.Count) index = roots.Count;
			roots.Insert(index, go);
		}

		internal static void Reparent(Transform t, Transform parent)
		{
			GameObject go = t.m_GameObject;
			bool keep = t.root.m_GameObject.m_DontDestroyOnLoad;
			if (t.m_Parent != null)
			{
				t.m_Parent.m_Children.Remove(t);
			}
			else
			{
				roots.Remove(go);
			}
			t.m_Parent = parent;
			if (parent != null)
			{
				parent.m_Children.Add(t);
				go.m_IsAsset = false;
			}
			else
			{
				go.m_DontDestroyOnLoad = keep;
				if (!go.m_IsAsset) roots.Add(go);
			}
		}

		/// <summary>Part of a prefab template loaded from Resources.</summary>
		internal static bool IsAsset(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null && obj is Component)
			{
				go = ((Component)obj).m_GameObject;
			}
			return go != null && go.transform.root.m_GameObject.m_IsAsset;
		}

		/// <summary>Active in the scene, or for a prefab template, active within the template.</summary>
		internal static bool ActiveForSearch(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.m_ActiveSelf) return false;
			}
			return !go.m_Destroyed;
		}

		internal static IEnumerable<Component> ComponentsInChildren(GameObject go, Type type, bool includeInactive)
		{
			foreach (GameObject g in Hierarchy(go))
			{
				if (!includeInactive && !ActiveForSearch(g)) continue;
				foreach (Component c in g.m_Components.ToArray())
				{
					if (type.IsInstanceOfType(c)) yield return c;
				}
			}
		}

		internal static IEnumerable<Component> ComponentsInParent(GameObject go, Type type, bool includeInactive)
		{
			for (Transform t = go.transform; t != null; t = t.m_Parent)
			{
				GameObject g = t.m_GameObject;
				if (!includeInactive && !ActiveForSearch(g)) continue;
				foreach (Component c in g.m_Components.ToArray())
				{
					if (type.IsInstanceOfType(c)) yield return c;
				}
			}
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			if (type == typeof(GameObject) || type.IsAssignableFrom(typeof(GameObject)))
			{
				foreach (GameObject go in AllSceneObjects())
				{
					if (includeInactive || go.activeInHierarchy) yield return go;
				}
			}
			if (type.IsInterface || typeof(Component).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(Component)))
			{
				foreach (GameObject go in AllSceneObjects())
				{
					if (!includeInactive && !go.activeInHierarchy) continue;
					foreach (Component c in go.m_Components.ToArray())
					{
						if (type.IsInstanceOfType(c)) yield return c;
					}
				}
			}
			foreach (Object o in looseObjects.ToArray())
			{
				if (!o.m_Destroyed && type.IsInstanceOfType(o)) yield return o;
			}
		}

		// Components

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.FullName));
				return null;
			}
			if (go.m_Destroyed)
			{
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return ReplaceTransform(go, type);
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && !t.IsAbstract && go.GetComponent(t) == null)
					{
						AddComponent(go, t);
					}
				}
			}
			Component c = Create(go, type);
			go.m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				mb.m_AddedFrame = Time.frameCount;
				behaviours.Add(mb);
				if (go.activeInHierarchy)
				{
					Activate(mb);
				}
			}
			return c;
		}

		/// <summary>Makes the component with its gameObject already set, then runs its constructor.</summary>
		internal static Component Create(GameObject go, Type type)
		{
			Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
			c.m_GameObject = go;
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor == null)
			{
				throw new MissingMethodException("No parameterless constructor on " + type.FullName);
			}
			try
			{
				ctor.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, c);
			}
			c.m_GameObject = go;
			EmptySerializedCollections(c);
			return c;
		}

		/// <summary>
		/// Unity's serializer gives a script's serialized arrays and lists an empty value, never null.
		/// </summary>
		private static void EmptySerializedCollections(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null)
					{
						continue;
					}
					if (f.FieldType.IsArray)
					{
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					}
					else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					{
						f.SetValue(c, Activator.CreateInstance(f.FieldType));
					}
				}
			}
		}

		private static Component ReplaceTransform(GameObject go, Type type)
		{
			Transform old = go.m_Transform;
			if (old.GetType() == type || type.IsAssignableFrom(old.GetType()))
			{
				return old;
			}
			Transform t = (Transform)Create(go, type);
			t.m_Parent = old.m_Parent;
			t.m_LocalPosition = old.m_LocalPosition;
			t.m_LocalRotation = old.m_LocalRotation;
			t.m_LocalScale = old.m_LocalScale;
			t.m_Children.AddRange(old.m_Children);
			foreach (Transform child in t.m_Children)
			{
				child.m_Parent = t;
			}
			if (old.m_Parent != null)
			{
				int i = old.m_Parent.m_Children.IndexOf(old);
				old.m_Parent.m_Children[i] = t;
			}
			old.m_Children.Clear();
			old.m_Destroyed = true;
			go.m_Components[go.m_Components.IndexOf(old)] = t;
			go.m_Transform = t;
			return t;
		}

		/// <summary>Registers a behaviour made by Instantiate (fields already copied).</summary>
		internal static void AttachCloned(GameObject go, Component c)
		{
			go.m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				mb.m_AddedFrame = Time.frameCount;
				behaviours.Add(mb);
			}
		}

		// Activation and messages

		private static void Activate(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy)
			{
				return;
			}
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_EnableNotified && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_EnableNotified = true;
				Call(mb, "OnEnable");
			}
		}

		private static void Deactivate(MonoBehaviour mb)
		{
			if (mb.m_EnableNotified)
			{
				mb.m_EnableNotified = false;
				Call(mb, "OnDisable");
			}
			Coroutines.StopAll(mb);
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (GameObject g in Hierarchy(go))
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					if (active) Activate(mb);
					else Deactivate(mb);
				}
			}
		}

		/// <summary>Wakes every behaviour of a freshly built or cloned hierarchy that is active.</summary>
		internal static void AwakeHierarchy(GameObject go)
		{
			if (go.activeInHierarchy)
			{
				ActivationChanged(go, true);
			}
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.m_GameObject == null || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy)
			{
				return;
			}
			if (enabled && !mb.m_EnableNotified)
			{
				mb.m_EnableNotified = true;
				Call(mb, "OnEnable");
			}
			else if (!enabled && mb.m_EnableNotified)
			{
				mb.m_EnableNotified = false;
				Call(mb, "OnDisable");
			}
		}

		/// <summary>The most derived declaration of a parameterless message method, private ones too.</summary>
		internal static MethodInfo FindMessage(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methodCache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo>();
				methodCache[type] = byName;
			}
			MethodInfo m;
			if (byName.TryGetValue(name, out m))
			{
				return m;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				m = t.GetMethod(name, DeclaredInstance, null, Type.EmptyTypes, null);
				if (m != null) break;
			}
			byName[name] = m;
			return m;
		}

		internal static object Call(Object target, string name)
		{
			MethodInfo m = FindMessage(target.GetType(), name);
			if (m == null)
			{
				return null;
			}
			try
			{
				object r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
				IEnumerator routine = r as IEnumerator;
				MonoBehaviour mb = target as MonoBehaviour;
				if (routine != null && mb != null && name == "Start")
				{
					mb.StartCoroutine(routine);
				}
				return r;
			}
			catch (Exception e)
			{
				Debug.LogException(e, target);
				return null;
			}
		}

		internal static void CallByName(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMessage(mb.GetType(), name);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			Call(mb, name);
		}

		private static MethodInfo FindWithArgument(Type type, string name, bool withValue)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(DeclaredInstance))
				{
					if (m.Name != name) continue;
					int n = m.GetParameters().Length;
					if (n == 0 || (n == 1 && withValue)) return m;
				}
			}
			return null;
		}

		internal static bool SendMessage(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				MethodInfo m = FindWithArgument(mb.GetType(), name, true);
				if (m == null) continue;
				received = true;
				try
				{
					object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
					m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				}
				catch (Exception e)
				{
					Debug.LogException(e, mb);
				}
			}
			return received;
		}

		internal static IEnumerator InvokeForEnumerator(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindWithArgument(mb.GetType(), name, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			return (IEnumerator)m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		// The per-frame passes

		internal static void RunStarts()
		{
			int frame = Time.frameCount;
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.m_Started && !mb.m_Destroyed && mb.m_Awoken && mb.m_Enabled && frame > mb.m_AddedFrame && mb.m_GameObject.activeInHierarchy)
				{
					mb.m_Started = true;
					Call(mb, "Start");
				}
			}
		}

		internal static void RunMessage(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.m_Started && !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.activeInHierarchy)
				{
					if (FindMessage(mb.GetType(), name) != null)
					{
						Call(mb, name);
					}
				}
			}
		}

		internal static void SendApplicationQuit()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
				{
					Call(mb, "OnApplicationQuit");
				}
			}
		}

		// Destruction

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			if (delay > 0f)
			{
				delayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			}
			else if (!destroyQueue.Contains(obj))
			{
				destroyQueue.Add(obj);
			}
		}

		internal static void ProcessDestroyQueue()
		{
			for (int i = delayedDestroys.Count - 1; i >= 0; i--)
			{
				if (Time.time >= delayedDestroys[i].Value - Coroutines.TimeTolerance)
				{
					destroyQueue.Add(delayedDestroys[i].Key);
					delayedDestroys.RemoveAt(i);
				}
			}
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				DestroyComponent(c);
				return;
			}
			ScriptableObject so = obj as ScriptableObject;
			if (so != null)
			{
				Call(so, "OnDisable");
				Call(so, "OnDestroy");
			}
			obj.m_Destroyed = true;
			looseObjects.Remove(obj);
		}

		private static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = Hierarchy(go);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) Deactivate(mb);
				}
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
					{
						Call(mb, "OnDestroy");
					}
				}
			}
			if (go.m_Destroyed)
			{
				return;
			}
			Transform t = go.m_Transform;
			if (t.m_Parent != null)
			{
				t.m_Parent.m_Children.Remove(t);
				t.m_Parent = null;
			}
			else
			{
				roots.Remove(go);
			}
			foreach (GameObject g in Hierarchy(go))
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components)
				{
					c.m_Destroyed = true;
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						behaviours.Remove(mb);
						Coroutines.StopAll(mb);
						Coroutines.CancelInvoke(mb, null);
					}
				}
			}
		}

		private static void DestroyComponent(Component c)
		{
			if (c is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Deactivate(mb);
				if (mb.m_Awoken && !mb.m_Destroyed)
				{
					Call(mb, "OnDestroy");
				}
				behaviours.Remove(mb);
				Coroutines.StopAll(mb);
				Coroutines.CancelInvoke(mb, null);
			}
			if (c.m_GameObject != null)
			{
				c.m_GameObject.m_Components.Remove(c);
			}
			c.m_Destroyed = true;
		}

		/// <summary>Destroys every scene root that is not kept across loads (or all of them).</summary>
		internal static void DestroyRoots(bool includeKept)
		{
			foreach (GameObject go in roots.ToArray())
			{
				if (includeKept || !go.m_DontDestroyOnLoad)
				{
					DestroyNow(go);
				}
			}
		}

		internal static void Clear()
		{
			DestroyRoots(true);
			foreach (Object o in looseObjects.ToArray())
			{
				DestroyNow(o);
			}
			roots.Clear();
			behaviours.Clear();
			looseObjects.Clear();
			destroyQueue.Clear();
			delayedDestroys.Clear();
			Coroutines.Clear();
			InFrame = false;
			Phase = PhaseNone;
		}
	}
}
