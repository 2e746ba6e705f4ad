/*
 * Reads the command line, taking the flags in any order and skipping unknown ones. The gathered
 * options go to TestManager only when -testFixtures named a list; without it, the other flags have
 * no effect.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.AutomatedTesting;
using log4net;

namespace Assets.Scripts.Platform.Common
{
	/// <summary>
	/// Start-up work shared by the platforms.
	/// </summary>
	public static class CommonPlatformHelper
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(CommonPlatformHelper));

		/// <summary>
		/// Reads the program's command line. Automated tests start when fixtures are named:
		/// -testFixtures Fixture1,Fixture2 [-waitForVR] [-captureProfilerData]
		/// [-continueRunningAfterCompletion] [-stopAfter hours] [-timeScale scale]
		/// </summary>
		public static void ParseCommandLineArgs()
		{
			ParseCommandLineArgs(Environment.GetCommandLineArgs());
		}

		/// <summary>
		/// Takes the arguments as an array, so they can be passed in directly. args[0] is skipped
		/// as the program path.
		/// </summary>
		internal static void ParseCommandLineArgs(string[] args)
		{
			logger.InfoFormat("Command line: {0}", string.Join(" ", args));

			List<string> testFixtureNames = null;
			bool waitForVR = false;
			bool captureProfilerData = false;
			bool continueRunningAfterCompletion = false;
			float stopAfter = 0f;
			// This is the value used when -timeScale is absent. stopAfter stays 0 unless
			// -stopAfter is given.
			float timeScale = 6f;

			// The first entry is the program itself.
			for (int i = 1; i < args.Length; i++)
			{
				// A flag that expects a value but is the last argument is ignored, so nothing is
				// read past the end.
				bool hasValue = i + 1 < args.Length;
				switch (args[i])
				{
					case "-testFixtures":
						if (hasValue)
						{
							// Consumes the next argument as the comma list; for example, "A,,B"
							// gives A and B because empty entries are dropped. A list left empty
							// still counts as named and starts the tests.
							testFixtureNames = new List<string>(args[++i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
						}
						break;
					case "-waitForVR":
						waitForVR = true;
						break;
					case "-captureProfilerData":
						captureProfilerData = true;
						break;
					case "-continueRunningAfterCompletion":
						continueRunningAfterCompletion = true;
						break;
					case "-stopAfter":
						if (hasValue)
						{
							// With the invariant culture the decimal mark is always a point, so
							// "1.5" is 1.5 on any system locale. A value that is not a number,
							// such as another flag, makes float.Parse throw FormatException.
							stopAfter = float.Parse(args[++i], CultureInfo.InvariantCulture);
						}
						break;
					case "-timeScale":
						if (hasValue)
						{
							timeScale = float.Parse(args[++i], CultureInfo.InvariantCulture);
						}
						break;
				}
			}

			if (testFixtureNames != null)
			{
				logger.InfoFormat("Running automated tests: {0}", string.Join(", ", testFixtureNames.ToArray()));
				TestManager.RunAutomatedTests(testFixtureNames, waitForVR, captureProfilerData, continueRunningAfterCompletion, stopAfter, timeScale);
			}
		}
	}
}
