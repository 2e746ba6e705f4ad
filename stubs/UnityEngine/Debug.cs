// Stand-in for UnityEngine.Debug and the engine logger (ILogger, ILogHandler, Logger, LogType): logs to the console and Application.logMessageReceived.
using System;
using System.Diagnostics;
using System.Globalization;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public enum StackTraceLogType
	{
		None = 0,
		ScriptOnly = 1,
		Full = 2
	}

	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}

		public UnityException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public interface ILogHandler
	{
		void LogFormat(LogType logType, Object context, string format, params object[] args);
		void LogException(Exception exception, Object context);
	}

	public interface ILogger : ILogHandler
	{
		ILogHandler logHandler { get; set; }
		bool logEnabled { get; set; }
		LogType filterLogType { get; set; }
		bool IsLogTypeAllowed(LogType logType);
		void Log(LogType logType, object message);
		void Log(LogType logType, object message, Object context);
		void Log(LogType logType, string tag, object message);
		void Log(LogType logType, string tag, object message, Object context);
		void Log(object message);
		void Log(string tag, object message);
		void Log(string tag, object message, Object context);
		void LogWarning(string tag, object message);
		void LogWarning(string tag, object message, Object context);
		void LogError(string tag, object message);
		void LogError(string tag, object message, Object context);
		void LogFormat(LogType logType, string format, params object[] args);
		void LogException(Exception exception);
	}

	public class Logger : ILogger
	{
		public Logger(ILogHandler logHandler)
		{
			this.logHandler = logHandler;
			logEnabled = true;
			filterLogType = LogType.Log;
		}

		public ILogHandler logHandler { get; set; }
		public bool logEnabled { get; set; }
		public LogType filterLogType { get; set; }

		public bool IsLogTypeAllowed(LogType logType)
		{
			if (!logEnabled) return false;
			if (logType == LogType.Exception) return true;
			if (filterLogType == LogType.Exception) return false;
			return logType <= filterLogType;
		}

		private static string GetString(object message)
		{
			if (message == null) return "Null";
			IFormattable f = message as IFormattable;
			if (f != null) return f.ToString(null, CultureInfo.InvariantCulture);
			return message.ToString();
		}

		public void Log(LogType logType, object message)
		{
			if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, null, "{0}", GetString(message));
		}

		public void Log(LogType logType, object message, Object context)
		{
			if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, "{0}", GetString(message));
		}

		public void Log(LogType logType, string tag, object message)
		{
			if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, null, "{0}: {1}", tag, GetString(message));
		}

		public void Log(LogType logType, string tag, object message, Object context)
		{
			if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, "{0}: {1}", tag, GetString(message));
		}

		public void Log(object message)
		{
			Log(LogType.Log, message);
		}

		public void Log(string tag, object message)
		{
			Log(LogType.Log, tag, message);
		}

		public void Log(string tag, object message, Object context)
		{
			Log(LogType.Log, tag, message, context);
		}

		public void LogWarning(string tag, object message)
		{
			Log(LogType.Warning, tag, message);
		}

		public void LogWarning(string tag, object message, Object context)
		{
			Log(LogType.Warning, tag, message, context);
		}

		public void LogError(string tag, object message)
		{
			Log(LogType.Error, tag, message);
		}

		public void LogError(string tag, object message, Object context)
		{
			Log(LogType.Error, tag, message, context);
		}

		public void LogFormat(LogType logType, string format, params object[] args)
		{
			if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, null, format, args);
		}

		public void LogFormat(LogType logType, Object context, string format, params object[] args)
		{
			if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, format, args);
		}

		public void LogException(Exception exception)
		{
			if (logEnabled) logHandler.LogException(exception, null);
		}

		public void LogException(Exception exception, Object context)
		{
			if (logEnabled) logHandler.LogException(exception, context);
		}
	}

	/// <summary>The engine's own handler: writes the console and raises Application.logMessageReceived.</summary>
	internal sealed class DebugLogHandler : ILogHandler
	{
		[ThreadStatic]
		private static bool dispatching;

		public void LogFormat(LogType logType, Object context, string format, params object[] args)
		{
			string message = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
			string stackTrace = "";
			if (Application.GetStackTraceLogType(logType) != StackTraceLogType.None)
			{
				stackTrace = new StackTrace(2, false).ToString();
			}
			Write(logType, message, stackTrace);
		}

		public void LogException(Exception exception, Object context)
		{
			// A null exception is logged here as an ArgumentNullException, unlike Unity's handler,
			// which throws an ArgumentNullException.
			if (exception == null)
			{
				exception = new ArgumentNullException("exception");
			}
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}

		/// <summary>
		/// Messages go to the process's standard output, or to standard error for exceptions,
		/// rather than to Unity's Console window and log file.
		/// </summary>
		internal static void Write(LogType logType, string message, string stackTrace)
		{
			string prefix = logType == LogType.Log ? "" : logType + ": ";
			if (logType == LogType.Exception)
			{
				Console.Error.WriteLine(prefix + message + Environment.NewLine + stackTrace);
			}
			else
			{
				Console.Out.WriteLine(prefix + message);
			}
			if (dispatching)
			{
				return;
			}
			dispatching = true;
			try
			{
				Application.RaiseLogMessage(message, stackTrace, logType);
			}
			finally
			{
				dispatching = false;
			}
		}
	}

	public static partial class Debug
	{
		private static readonly ILogger s_Logger = new Logger(new DebugLogHandler());

		public static ILogger unityLogger
		{
			get { return s_Logger; }
		}

		[Obsolete]
		public static ILogger logger
		{
			get { return s_Logger; }
		}

		public static bool isDebugBuild
		{
			// This is always true in this stub, whereas Unity returns false in a player built
			// without the Development Build option.
			get { return true; }
		}

		public static void Log(object message)
		{
			s_Logger.Log(LogType.Log, message);
		}

		public static void Log(object message, Object context)
		{
			s_Logger.Log(LogType.Log, message, context);
		}

		public static void LogFormat(string format, params object[] args)
		{
			s_Logger.LogFormat(LogType.Log, format, args);
		}

		public static void LogFormat(Object context, string format, params object[] args)
		{
			((Logger)s_Logger).LogFormat(LogType.Log, context, format, args);
		}

		public static void LogWarning(object message)
		{
			s_Logger.Log(LogType.Warning, message);
		}

		public static void LogWarning(object message, Object context)
		{
			s_Logger.Log(LogType.Warning, message, context);
		}

		public static void LogError(object message)
		{
			s_Logger.Log(LogType.Error, message);
		}

		public static void LogError(object message, Object context)
		{
			s_Logger.Log(LogType.Error, message, context);
		}

		public static void LogException(Exception exception)
		{
			s_Logger.LogException(exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			((Logger)s_Logger).LogException(exception, context);
		}

		/// <summary>
		/// These asserts carry no Conditional attribute here, so they always run, while Unity's
		/// Debug.Assert is conditional on UNITY_ASSERTIONS and is compiled out without it.
		/// </summary>
		public static void Assert(bool condition)
		{
			if (!condition) s_Logger.Log(LogType.Assert, "Assertion failed");
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition) s_Logger.Log(LogType.Assert, message);
		}

		public static void Assert(bool condition, object message, Object context)
		{
			if (!condition) s_Logger.Log(LogType.Assert, message, context);
		}

		/// <summary>
		/// This does nothing here, while in Unity it pauses the Editor.
		/// </summary>
		public static void Break()
		{
		}

		/// <summary>
		/// Every DrawRay and DrawLine overload draws nothing here, whereas Unity shows the lines in
		/// the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}
	}
}

namespace UnityEngine.Assertions
{
	public class AssertionException : Exception
	{
		public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage)
		{
		}
	}

	/// <summary>Assertion checks: a failure is logged as an assertion (raiseExceptions makes it throw).</summary>
	public static class Assert
	{
		public static bool raiseExceptions = false;

		private static void Fail(string message, string userMessage)
		{
			if (raiseExceptions)
			{
				throw new AssertionException(message, userMessage);
			}
			Debug.unityLogger.Log(LogType.Assert, userMessage == null ? message : message + "\n" + userMessage);
		}

		public static void IsTrue(bool condition)
		{
			IsTrue(condition, null);
		}

		public static void IsTrue(bool condition, string message)
		{
			if (!condition) Fail("Value was False", message);
		}

		public static void IsFalse(bool condition)
		{
			IsFalse(condition, null);
		}

		public static void IsFalse(bool condition, string message)
		{
			if (condition) Fail("Value was True", message);
		}

		public static void IsNull<T>(T value) where T : class
		{
			IsNull(value, null);
		}

		public static void IsNull<T>(T value, string message) where T : class
		{
			if (!(value == null || (value is Object && (Object)(object)value == null))) Fail("Value was not Null", message);
		}

		public static void IsNotNull<T>(T value) where T : class
		{
			IsNotNull(value, null);
		}

		public static void IsNotNull<T>(T value, string message) where T : class
		{
			if (value == null || (value is Object && (Object)(object)value == null)) Fail("Value was Null", message);
		}

		public static void AreEqual<T>(T expected, T actual)
		{
			AreEqual(expected, actual, null);
		}

		public static void AreEqual<T>(T expected, T actual, string message)
		{
			if (!Equals(expected, actual)) Fail("Values are not equal.\nExpected: " + expected + " == " + actual, message);
		}

		public static void AreNotEqual<T>(T expected, T actual)
		{
			AreNotEqual(expected, actual, null);
		}

		public static void AreNotEqual<T>(T expected, T actual, string message)
		{
			if (Equals(expected, actual)) Fail("Values are equal.\nExpected: " + expected + " != " + actual, message);
		}
	}
}
