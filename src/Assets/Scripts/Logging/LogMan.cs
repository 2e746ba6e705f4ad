/*
 * Sets up log4net for a Unity game and passes Unity's own console messages into it.
 * SetupInitialLogging configures log4net from an XML text asset loaded through Resources, falls
 * back to BasicConfigurator if that throws, and then forwards Unity log callbacks to
 * UnityLogHandler. SetupLoggingFromExternalFile can later configure from an XML file on disk. When
 * that does not succeed, it writes the bundled config to that path for the user to edit. The
 * static flags record whether configuration from each source has succeeded.
 */
using UnityEngine;
using log4net;
using log4net.Config;
using System.IO;
using System;

namespace Assets.Scripts.Logging
{
    public class LogMan
    {
        /// <summary>
        /// As a relative path, this name is resolved by FileInfo and FileStream against the
        /// process's current working directory.
        /// </summary>
        public const string DEFAULT_LOG_CONFIG = "logConfig.xml";

        protected static ILog Logger = LogManager.GetLogger("Logging");
        protected static bool isLoggingConfiguredFromExternalFile = false;
        protected static bool isLoggingConfiguredFromEmbeddedFile = false;

        public static void SetupInitialLogging()
        {
            // Plain Log-level Unity messages get no stack trace. Warnings and errors keep theirs,
            // and UnityLogHandler appends them to what it forwards.
            Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.None);
            SetupLoggingFromEmbeddedConfig();
            // Subscribed only after configuration, so messages forwarded by UnityLogHandler reach
            // a configured repository.
            Application.logMessageReceived += UnityLogHandler.HandleUnityLogMessage;
            Logger.Info("Logging start.");
        }

        public static void SetupLoggingFromEmbeddedConfig(bool consoleOnly = false)
        {
            Debug.Log("Configuring logging from embedded logConfig asset.");

            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    string logConfigName = consoleOnly ? "consoleOnlyLogConfig" : "logConfig";
                    // If the asset is missing or is not a TextAsset, the cast yields null and
                    // reading .text throws. That lands in the catch below, which falls back to
                    // BasicConfigurator.
                    TextAsset logConfigText = Resources.Load(logConfigName) as TextAsset;
                    StreamWriter writer = new StreamWriter(stream);
                    writer.Write(logConfigText.text);
                    writer.Flush();
                    // StreamWriter buffers, so it is flushed first. The stream is then rewound;
                    // otherwise XmlConfigurator would start reading at the end and find no XML.
                    stream.Position = 0;

                    XmlConfigurator.Configure(stream);
                    isLoggingConfiguredFromEmbeddedFile = true;
                    Logger.Info("Logging successfully configured from embedded logConfig asset.");
                }
            }
            catch (Exception e)
            {
                Debug.Log("Log configuration from embedded logConfig failed! Using BasicConfigurator. Error:" + e.Message);
                BasicConfigurator.Configure();
            }
        }

        public static void SetupLoggingFromExternalFile(string logConfigFilename = DEFAULT_LOG_CONFIG)
        {
            ConfigureFromExternalFile(logConfigFilename);
			// Runs whenever external configuration did not succeed: when the file is missing, and
			// also when it exists but configuring from it threw, in which case FileMode.Create
			// replaces it. The flag is never reset, so a call after an earlier success skips this
			// step.
			if (!isLoggingConfiguredFromExternalFile) {
				WriteOutExternalLogConfigFile(logConfigFilename);
			}
        }

        private static void ConfigureFromExternalFile(string logConfigFilename)
        {
            try
            {
                FileInfo logConfigFile = new FileInfo(logConfigFilename);
                if (logConfigFile.Exists)
                {
                    Debug.Log(string.Format("Configuring using external log config file: {0}.", logConfigFile.FullName));
                    // If this throws, for example on malformed XML, the flag stays false and the
                    // caller writes out the default file.
                    XmlConfigurator.Configure(logConfigFile);
                    isLoggingConfiguredFromExternalFile = true;
                    Logger.Info("Logging successfully configured from external file.");
                }
                else
                {
					Debug.Log(string.Format("External log config file ({0}) does not exist. Using embedded config.", logConfigFile.FullName));
                }
            }
            catch (Exception e)
            {
                Debug.Log("External log configuration failed! Error:" + e.Message);
            }
        }

        private static void WriteOutExternalLogConfigFile(string logConfigFilename)
        {
            try
            {
                Debug.Log(string.Format("Saving external log config file ({0}) for user editing.", logConfigFilename));
                using (MemoryStream stream = new MemoryStream())
                {
                    // Always the "logConfig" asset, never the console-only one.
                    TextAsset logConfigText = Resources.Load("logConfig") as TextAsset;
                    StreamWriter writer = new StreamWriter(stream);
                    writer.Write(logConfigText.text);
                    writer.Flush();
                    stream.Position = 0;

                    using (FileStream outputFile = new FileStream(logConfigFilename, FileMode.Create, FileAccess.Write))
                    {
                        // The stream was rewound, so one read of Length bytes from offset 0 copies
                        // the whole text just written.
                        byte[] memStreamBytes = new byte[stream.Length];
                        stream.Read(memStreamBytes, 0, memStreamBytes.Length);
                        outputFile.Write(memStreamBytes, 0, memStreamBytes.Length);
                        stream.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log("Saving external log configuration failed! Error:" + e.Message);
            }
        }

        protected static void ConfigureConsoleLogging()
        {
            Debug.Log("Configuring log4net for console...");

            // Debug.isDebugBuild is true in the editor and in development builds, which get the
            // console-only embedded config; other builds turn output off.
            if (Debug.isDebugBuild)
            {
                SetupLoggingFromEmbeddedConfig(true);
            }
            else
            {
                // In the normal game we don't want to output console logging, overriding any existing configuration.
                LogManager.GetRepository().Threshold = log4net.Core.Level.Off;
                BasicConfigurator.Configure();
            }
        }
    }
}
