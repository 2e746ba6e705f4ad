// Stand-in for UnityEngine.Application: paths, platform, version, Quit and the log message event.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17,
		WSAPlayerX86 = 18,
		WSAPlayerX64 = 19,
		WSAPlayerARM = 20,
		PS4 = 25,
		XboxOne = 27,
		tvOS = 31,
		Switch = 32,
		Lumin = 33,
		Stadia = 34
	}

	public static partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		private static string s_PersistentDataPath;
		private static readonly Dictionary<LogType, StackTraceLogType> s_StackTraceTypes = new Dictionary<LogType, StackTraceLogType>();

		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;
		public static event Action quitting;
		public static event Func<bool> wantsToQuit;

		public static string companyName { get; set; } = "DefaultCompany";
		public static string productName { get; set; } = "Game";
		public static string identifier { get; set; } = "com.DefaultCompany.Game";
		public static string version { get; set; } = "1.0";
		public static string unityVersion
		{
			get { return "2019.4.0f1"; }
		}

		/// <summary>
		/// Always true here; Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying
		{
			get { return true; }
		}

		/// <summary>
		/// Always true here, whatever the window's focus, unlike Unity.
		/// </summary>
		public static bool isFocused
		{
			get { return true; }
		}

		public static RuntimePlatform platform
		{
			get
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		/// <summary>The game's folder for saved data. Settable here (not in the engine) so tests can point it at a fresh folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
				{
					string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
					if (string.IsNullOrEmpty(baseDir)) baseDir = Path.GetTempPath();
					s_PersistentDataPath = Path.Combine(baseDir, companyName, productName);
				}
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set
			{
				s_PersistentDataPath = value;
				PlayerPrefs.PathChanged();
			}
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets"); }
		}

		public static void Quit()
		{
			Quit(0);
		}

		public static void Quit(int exitCode)
		{
			if (Headless.QuitRequested)
			{
				return;
			}
			if (wantsToQuit != null)
			{
				foreach (Func<bool> f in wantsToQuit.GetInvocationList())
				{
					if (!f()) return;
				}
			}
			Headless.QuitRequested = true;
			Headless.ExitCode = exitCode;
			Lifecycle.SendApplicationQuit();
			if (quitting != null)
			{
				quitting();
			}
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Unity unloads the runtime and keeps the process running; this stub quits instead.
		/// </summary>
		public static void Unload()
		{
			Quit();
		}

		public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType)
		{
			s_StackTraceTypes[logType] = stackTraceType;
		}

		public static StackTraceLogType GetStackTraceLogType(LogType logType)
		{
			StackTraceLogType t;
			return s_StackTraceTypes.TryGetValue(logType, out t) ? t : StackTraceLogType.ScriptOnly;
		}

		internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
		{
			LogCallback handler = logMessageReceived;
			if (handler != null)
			{
				foreach (LogCallback h in handler.GetInvocationList())
				{
					try
					{
						h(condition, stackTrace, type);
					}
					catch (Exception e)
					{
						Console.Error.WriteLine("Exception in a log message handler: " + e);
					}
				}
			}
			LogCallback threaded = logMessageReceivedThreaded;
			if (threaded != null)
			{
				try
				{
					threaded(condition, stackTrace, type);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("Exception in a log message handler: " + e);
				}
			}
		}
	}
}
