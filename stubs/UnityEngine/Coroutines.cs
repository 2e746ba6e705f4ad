// Stand-in for Unity's coroutine and Invoke scheduling: Coroutine, YieldInstruction and the Wait* instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal bool threw;
		internal Coroutines.Wait wait;
		internal int readyFrame;
		internal float resumeTime;
		internal object waitObject;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private float m_WaitUntilTime = -1f;

		public WaitForSecondsRealtime(float time)
		{
			waitTime = time;
		}

		public float waitTime { get; set; }

		public override bool keepWaiting
		{
			get
			{
				if (m_WaitUntilTime < 0f)
				{
					m_WaitUntilTime = Time.realtimeSinceStartup + waitTime;
				}
				// Unity's WaitForSecondsRealtime compares the real clock with the target exactly.
				// Here the wait ends up to TimeTolerance early, so a 1 s wait whose target is 3.0
				// s ends once the clock reads 2.9999 s.
				bool wait = Time.realtimeSinceStartup < m_WaitUntilTime - Coroutines.TimeTolerance;
				if (!wait)
				{
					m_WaitUntilTime = -1f;
				}
				return wait;
			}
		}

		public override void Reset()
		{
			m_WaitUntilTime = -1f;
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !m_Predicate(); }
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return m_Predicate(); }
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;
		private bool m_AllowSceneActivation = true;
		private Action<AsyncOperation> m_Completed;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_Progress; }
		}

		public int priority { get; set; }

		public bool allowSceneActivation
		{
			get { return m_AllowSceneActivation; }
			set { m_AllowSceneActivation = value; }
		}

		public event Action<AsyncOperation> completed
		{
			add
			{
				if (m_IsDone) value(this);
				else m_Completed += value;
			}
			remove { m_Completed -= value; }
		}

		internal void Complete()
		{
			m_IsDone = true;
			m_Progress = 1f;
			if (m_Completed != null)
			{
				Action<AsyncOperation> c = m_Completed;
				m_Completed = null;
				try
				{
					c(this);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}

	/// <summary>The scheduler behind StartCoroutine and Invoke, driven by the frame loop.</summary>
	internal static class Coroutines
	{
		/// <summary>Waits end on the frame whose clock reaches the target, despite float rounding of the summed frame steps.</summary>
		internal const float TimeTolerance = 1E-04f;

		internal enum Wait
		{
			None,
			NextFrame,
			Seconds,
			EndOfFrame,
			FixedUpdate,
			Custom,
			Routine,
			Async
		}

		private class InvokeEntry
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
			public float repeatRate;
			public int addedFrame;
			public bool cancelled;
		}

		private static readonly List<Coroutine> running = new List<Coroutine>();
		private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

		internal static void Clear()
		{
			foreach (Coroutine c in running)
			{
				c.done = true;
			}
			running.Clear();
			invokes.Clear();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.methodName = methodName;
			running.Add(c);
			Resume(c);
			return c;
		}

		private static void Resume(Coroutine c)
		{
			while (!c.done)
			{
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
				{
					Finish(c);
					return;
				}
				c.wait = Wait.None;
				bool moved;
				try
				{
					moved = c.routine.MoveNext();
				}
				catch (Exception e)
				{
					c.threw = true;
					Debug.LogException(e, c.owner);
					Finish(c);
					return;
				}
				if (c.done)
				{
					return;
				}
				if (!moved)
				{
					Finish(c);
					return;
				}
				if (!SetWait(c, c.routine.Current))
				{
					return;
				}
			}
		}

		/// <summary>Records what the routine waits for; true when it may go on at once.</summary>
		private static bool SetWait(Coroutine c, object y)
		{
			int frame = Time.frameCount;
			int phase = Lifecycle.Phase;
			c.waitObject = null;
			if (y is WaitForSeconds)
			{
				c.wait = Wait.Seconds;
				c.resumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
				c.readyFrame = frame + 1;
				return false;
			}
			if (y is WaitForEndOfFrame)
			{
				c.wait = Wait.EndOfFrame;
				c.readyFrame = Lifecycle.InFrame && phase < Lifecycle.PhaseEndOfFrame ? frame : frame + 1;
				return false;
			}
			if (y is WaitForFixedUpdate)
			{
				c.wait = Wait.FixedUpdate;
				c.readyFrame = Lifecycle.InFrame && phase < Lifecycle.PhaseFixed ? frame : frame + 1;
				return false;
			}
			if (y is Coroutine)
			{
				Coroutine other = (Coroutine)y;
				if (other.done) return true;
				c.wait = Wait.Routine;
				c.waitObject = other;
				return false;
			}
			if (y is AsyncOperation)
			{
				AsyncOperation op = (AsyncOperation)y;
				if (op.isDone) return true;
				c.wait = Wait.Async;
				c.waitObject = op;
				c.readyFrame = frame + 1;
				return false;
			}
			if (y is CustomYieldInstruction)
			{
				if (!((CustomYieldInstruction)y).keepWaiting) return true;
				c.wait = Wait.Custom;
				c.waitObject = y;
				c.readyFrame = frame + 1;
				return false;
			}
			if (y is IEnumerator)
			{
				Coroutine child = Start(c.owner, (IEnumerator)y, null);
				// A child that threw on its first step lets its parent go on no sooner than the
				// next frame, so a loop over a failing step still lets the clock move.
				if (child.done && !child.threw) return true;
				if (!child.done)
				{
					c.wait = Wait.Routine;
					c.waitObject = child;
					return false;
				}
			}
			c.wait = Wait.NextFrame;
			c.readyFrame = frame + 1;
			return false;
		}

		private static void Finish(Coroutine c)
		{
			if (c.done)
			{
				return;
			}
			c.done = true;
			running.Remove(c);
			foreach (Coroutine waiter in running.ToArray())
			{
				if (!waiter.done && waiter.wait == Wait.Routine && waiter.waitObject == c)
				{
					Resume(waiter);
				}
			}
		}

		/// <summary>Resumes the routines whose wait ends in the given phase of the loop.</summary>
		internal static void RunPhase(int phase)
		{
			int frame = Time.frameCount;
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done || frame < c.readyFrame)
				{
					continue;
				}
				bool ready = false;
				try
				{
					switch (c.wait)
					{
						case Wait.NextFrame:
							ready = phase == Lifecycle.PhaseCoroutines;
							break;
						case Wait.Seconds:
							ready = phase == Lifecycle.PhaseCoroutines && Time.time >= c.resumeTime - TimeTolerance;
							break;
						case Wait.EndOfFrame:
							ready = phase == Lifecycle.PhaseEndOfFrame;
							break;
						case Wait.FixedUpdate:
							ready = phase == Lifecycle.PhaseFixed;
							break;
						case Wait.Custom:
							ready = phase == Lifecycle.PhaseCoroutines && !((CustomYieldInstruction)c.waitObject).keepWaiting;
							break;
						case Wait.Async:
							ready = phase == Lifecycle.PhaseCoroutines && ((AsyncOperation)c.waitObject).isDone;
							break;
					}
				}
				catch (Exception e)
				{
					Debug.LogException(e, c.owner);
					Finish(c);
					continue;
				}
				if (ready)
				{
					Resume(c);
				}
			}
		}

		internal static void Stop(Coroutine c)
		{
			if (c.done)
			{
				return;
			}
			c.done = true;
			running.Remove(c);
		}

		internal static void StopEnumerator(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.owner == owner && c.routine == routine) Stop(c);
			}
		}

		internal static void StopNamed(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.owner == owner && c.methodName == methodName) Stop(c);
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (ReferenceEquals(c.owner, owner)) Stop(c);
			}
		}

		// Invoke

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.methodName = methodName;
			e.time = Time.time + time;
			e.repeatRate = repeatRate;
			e.addedFrame = Time.frameCount;
			invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (ReferenceEquals(e.owner, owner) && (methodName == null || e.methodName == methodName))
				{
					e.cancelled = true;
					invokes.Remove(e);
				}
			}
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			foreach (InvokeEntry e in invokes)
			{
				if (ReferenceEquals(e.owner, owner) && (methodName == null || e.methodName == methodName)) return true;
			}
			return false;
		}

		internal static void RunInvokes()
		{
			int frame = Time.frameCount;
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.cancelled)
				{
					continue;
				}
				if (e.owner == null)
				{
					invokes.Remove(e);
					continue;
				}
				if (frame <= e.addedFrame || Time.time < e.time - TimeTolerance || !e.owner.gameObject.activeInHierarchy)
				{
					continue;
				}
				if (e.repeatRate > 0f)
				{
					e.time += e.repeatRate;
				}
				else
				{
					invokes.Remove(e);
				}
				Lifecycle.CallByName(e.owner, e.methodName);
			}
		}
	}
}
