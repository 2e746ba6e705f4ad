// Stand-in for UnityEngine.MonoBehaviour: coroutines and Invoke; messages are sent by the frame loop (Lifecycle).
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Starts and stops coroutines and Invoke calls through the Coroutines scheduler, and won't
	/// start a coroutine on an inactive or destroyed object. Invoke always passes a repeat of -1,
	/// and unlike Unity there is no InvokeRepeating.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized]
		internal bool m_Awoken;
		[NonSerialized]
		internal bool m_Started;
		[NonSerialized]
		internal bool m_EnableNotified;
		[NonSerialized]
		internal int m_AddedFrame;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// Coroutines

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Lifecycle.InvokeForEnumerator(this, methodName, value);
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StopCoroutine: routine is null");
				return;
			}
			Coroutines.StopEnumerator(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null)
			{
				Debug.LogError("StopCoroutine: routine is null");
				return;
			}
			Coroutines.Stop(routine);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.StopNamed(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Coroutines.StopAll(this);
		}

		// Invoke

		public void Invoke(string methodName, float time)
		{
			Coroutines.AddInvoke(this, methodName, time, -1f);
		}

		public void CancelInvoke()
		{
			Coroutines.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Coroutines.CancelInvoke(this, methodName);
		}

		public bool IsInvoking()
		{
			return Coroutines.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return Coroutines.IsInvoking(this, methodName);
		}
	}
}
