using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using log4net;
using log4net.Config;
using log4net.Repository.Hierarchy;
using log4net.Appender;
using log4net.Layout;
using log4net.Util;

namespace Assets.Scripts.AutomatedTesting
{
    /// <summary>
    /// Keeps log4net output in memory so tests can inspect the messages.
    /// </summary>
    public class LogChecker
    {
        protected MemoryAppender memoryAppender;

        public LogChecker()
        {
            // Set up the appender.
            Setup();

            // Set up configuration event for when the LOG4NET configuration changes
            LogManager.GetRepository().ConfigurationChanged += new log4net.Repository.LoggerRepositoryConfigurationChangedEventHandler(LogChecker_ConfigurationChanged);
        }

        private void LogChecker_ConfigurationChanged(object sender, EventArgs e)
        {
            // If the configuration changes, the apper will get lost!
            Setup();
        }

        private void Setup()
        {
            // Store and preserve existing logging events if we are changing appenders
            List<log4net.Core.LoggingEvent> loggingEvents = new List<log4net.Core.LoggingEvent>();
            if (memoryAppender != null)
            {
                loggingEvents.AddRange(memoryAppender.GetEvents());
            }

            // Directly log to the appender
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            log4net.Repository.Hierarchy.Logger root = hierarchy.Root;
            log4net.Core.IAppenderAttachable appenderContainer = root;

            memoryAppender = new MemoryAppender();
            // This pattern sets how lines look in Messages, with the level padded to five
            // characters.
            memoryAppender.Layout = new PatternLayout("%5level %date{ISO8601} [%logger{1}] %message");
            memoryAppender.ActivateOptions();
            memoryAppender.DoAppend(loggingEvents.ToArray());

            appenderContainer.AddAppender(memoryAppender);
            // Marks the repository as configured, so log4net treats the root appender as enough
            // configuration.
            LogManager.GetRepository().Configured = true;
        }

        /// <summary>
        /// The logs cleaned up into a list of strings.
        /// </summary>
        /// <value>The messages.</value>
        public List<string> Messages
        {
            get
            {
                // Formats each event with the appender layout at read time; the newline pattern is
                // left out, so each entry is one line.
                return new List<log4net.Core.LoggingEvent>(memoryAppender.GetEvents()).ConvertAll(delegate(log4net.Core.LoggingEvent x) {
                    StringWriter sw = new StringWriter();
                    memoryAppender.Layout.Format(sw, x);
                    return sw.ToString();
                });
            }
        }
            

        /// <summary>
        /// Resets the logging output.
        /// </summary>
        public void Clear()
        {
            memoryAppender.Clear();
        }
    }
}
