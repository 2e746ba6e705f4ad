// Stand-in for UnityEngine.Events.UnityEvent and UnityEvent<T0>: Invoke calls the listeners added at run time, in order.
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddDelegate(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveDelegate(call);
		}

		/// <summary>
		/// Only listeners added with AddListener are called, while Unity's Invoke also calls the
		/// persistent listeners set in the Inspector.
		/// </summary>
		public void Invoke()
		{
			foreach (Delegate call in GetDelegates())
			{
				((UnityAction)call)();
			}
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddDelegate(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			RemoveDelegate(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in GetDelegates())
			{
				((UnityAction<T0>)call)(arg0);
			}
		}
	}
}
