// The stand-in's own frame loop (not a Unity API): what the engine's player loop does, driven by player/ and the tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the engine without a window: one Step is one frame (Start, FixedUpdate, Update, coroutines and Invoke,
	/// LateUpdate, end of frame, then pending Destroy and scene loads). Time advances FrameStep × timeScale per frame.
	/// </summary>
	public static class Headless
	{
		private static float s_FrameStep = 1f / 60f;
		private static bool s_RuntimeInitBefore;
		private static bool s_RuntimeInitAfter;

		/// <summary>Simulated seconds per frame (default 1/60).</summary>
		public static float FrameStep
		{
			get { return s_FrameStep; }
			set { s_FrameStep = value > 0f ? value : 1f / 60f; }
		}

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>The exit code given to Application.Quit.</summary>
		public static int ExitCode { get; internal set; }

		/// <summary>Raised at the start of every frame, before any message (for stand-ins that keep per-frame state).</summary>
		internal static event Action FrameStarting;

		/// <summary>Raised by Reset (for stand-ins that keep global state).</summary>
		internal static event Action Resetting;

		/// <summary>Registers the builder that creates a scene's root objects when SceneManager loads it.</summary>
		public static void RegisterScene(string name, Action build)
		{
			SceneManagement.SceneManager.Register(name, build);
		}

		/// <summary>Destroys every object, forgets the registered scenes and cached assets, resets the clock and the quit flag.</summary>
		public static void Reset()
		{
			Lifecycle.Clear();
			SceneManagement.SceneManager.Clear();
			Resources.Clear();
			Time.Reset();
			s_FrameStep = 1f / 60f;
			QuitRequested = false;
			ExitCode = 0;
			if (Resetting != null)
			{
				Resetting();
			}
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			if (Lifecycle.InFrame)
			{
				throw new InvalidOperationException("Headless.Step called from inside a frame.");
			}
			RunRuntimeInitializers(true);
			SceneManagement.SceneManager.ProcessPendingLoad();
			RunRuntimeInitializers(false);

			float unscaled = s_FrameStep;
			float scaled = unscaled * Time.s_TimeScale;
			Time.s_FrameCount++;
			Time.s_UnscaledDeltaTime = unscaled;
			Time.s_Realtime += unscaled;
			Time.s_DeltaTime = scaled;
			Time.s_Time += scaled;

			Lifecycle.InFrame = true;
			try
			{
				if (FrameStarting != null)
				{
					FrameStarting();
				}
				Lifecycle.Phase = Lifecycle.PhaseStart;
				Lifecycle.RunStarts();

				Lifecycle.Phase = Lifecycle.PhaseFixed;
				float maxTime = Time.s_Time;
				while (Time.s_FixedTime + Time.s_FixedDeltaTime <= maxTime + 1E-05f)
				{
					Time.s_FixedTime += Time.s_FixedDeltaTime;
					Time.s_InFixedTimeStep = true;
					try
					{
						Lifecycle.RunMessage("FixedUpdate");
					}
					finally
					{
						Time.s_InFixedTimeStep = false;
					}
					Coroutines.RunPhase(Lifecycle.PhaseFixed);
				}

				Lifecycle.Phase = Lifecycle.PhaseUpdate;
				Lifecycle.RunMessage("Update");

				Lifecycle.Phase = Lifecycle.PhaseCoroutines;
				Coroutines.RunInvokes();
				Coroutines.RunPhase(Lifecycle.PhaseCoroutines);

				Lifecycle.Phase = Lifecycle.PhaseLate;
				Lifecycle.RunMessage("LateUpdate");
				Camera.RenderAll();

				Lifecycle.Phase = Lifecycle.PhaseEndOfFrame;
				Coroutines.RunPhase(Lifecycle.PhaseEndOfFrame);

				Lifecycle.Phase = Lifecycle.PhaseEnd;
				Lifecycle.ProcessDestroyQueue();
				SceneManagement.SceneManager.ProcessPendingLoad();
				Lifecycle.ProcessDestroyQueue();
			}
			finally
			{
				Lifecycle.InFrame = false;
				Lifecycle.Phase = Lifecycle.PhaseNone;
			}
		}

		/// <summary>Runs n frames.</summary>
		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				Step();
			}
		}

		/// <summary>
		/// Runs frames until the condition holds (checked before each frame), Application.Quit is called, or
		/// maxSimulatedSeconds of unscaled time have passed. Returns the condition's last value.
		/// </summary>
		public static bool RunUntil(Func<bool> condition, float maxSimulatedSeconds)
		{
			float elapsed = 0f;
			while (true)
			{
				if (condition())
				{
					return true;
				}
				if (QuitRequested || elapsed >= maxSimulatedSeconds)
				{
					return false;
				}
				Step();
				elapsed += s_FrameStep;
			}
		}

		/// <summary>Runs frames for the given unscaled simulated time (stops early when Application.Quit is called).</summary>
		public static void RunFor(float simulatedSeconds)
		{
			float elapsed = 0f;
			while (elapsed < simulatedSeconds - 1E-06f && !QuitRequested)
			{
				Step();
				elapsed += s_FrameStep;
			}
		}

		/// <summary>Loads the assemblies the running program references (the game's scripts among them), as a player loads them at start.</summary>
		internal static void LoadReferencedAssemblies()
		{
			HashSet<string> seen = new HashSet<string>();
			Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			while (queue.Count > 0)
			{
				Assembly asm = queue.Dequeue();
				if (asm.IsDynamic || !seen.Add(asm.FullName)) continue;
				foreach (AssemblyName name in asm.GetReferencedAssemblies())
				{
					if (seen.Contains(name.FullName) || name.Name.StartsWith("System") || name.Name.StartsWith("Microsoft")) continue;
					try
					{
						queue.Enqueue(Assembly.Load(name));
					}
					catch (Exception)
					{
					}
				}
			}
		}

		/// <summary>Calls the [RuntimeInitializeOnLoadMethod] static methods once per process (BeforeSceneLoad kinds first).</summary>
		internal static void RunRuntimeInitializers(bool beforeSceneLoad)
		{
			if (beforeSceneLoad ? s_RuntimeInitBefore : s_RuntimeInitAfter)
			{
				return;
			}
			if (beforeSceneLoad) s_RuntimeInitBefore = true;
			else s_RuntimeInitAfter = true;
			LoadReferencedAssemblies();
			List<MethodInfo> methods = new List<MethodInfo>();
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
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						RuntimeInitializeOnLoadMethodAttribute a;
						try
						{
							a = (RuntimeInitializeOnLoadMethodAttribute)m.GetCustomAttribute(typeof(RuntimeInitializeOnLoadMethodAttribute), false);
						}
						catch (Exception)
						{
							continue;
						}
						if (a == null || m.GetParameters().Length != 0) continue;
						bool before = a.loadType != RuntimeInitializeLoadType.AfterSceneLoad;
						if (before == beforeSceneLoad) methods.Add(m);
					}
				}
			}
			foreach (MethodInfo m in methods)
			{
				try
				{
					m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
