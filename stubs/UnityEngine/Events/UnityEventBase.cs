// Stand-in for UnityEngine.Events.UnityEventBase: the listener list shared by every UnityEvent (runtime listeners only).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		/// <summary>
		/// Added at run time, so a copy made by Instantiate starts without them, as in Unity.
		/// </summary>
		[NonSerialized]
		private readonly List<Delegate> listeners = new List<Delegate>();

		protected void AddDelegate(Delegate call)
		{
			if (call != null)
			{
				listeners.Add(call);
			}
		}

		protected void RemoveDelegate(Delegate call)
		{
			int index = listeners.IndexOf(call);
			if (index >= 0)
			{
				listeners.RemoveAt(index);
			}
		}

		/// <summary>
		/// A copy, so listeners added or removed during an Invoke take effect on the next one.
		/// </summary>
		protected Delegate[] GetDelegates()
		{
			return listeners.ToArray();
		}

		/// <summary>
		/// The method named functionName, of any visibility, on obj's class or a base class, whose parameters are exactly argumentTypes; null if none.
		/// </summary>
		public static MethodInfo GetValidMethodInfo(object obj, string functionName, Type[] argumentTypes)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type type = obj.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(functionName, flags, null, argumentTypes, null);
				if (method != null)
				{
					return method;
				}
			}
			return null;
		}
	}
}
