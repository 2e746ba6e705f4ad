/*
 * Sends log4net events to the Unity console at the matching severity. It remembers the rendered
 * text of the first error-or-worse event in static fields that all instances share.
 */
using UnityEngine;
using log4net.Appender;

namespace Assets.Scripts.Logging
{
    public class UnityDebugAppender : AppenderSkeleton
    {
        public static bool HasLoggedError;
        public static string LoggedError;

        protected override void Append(log4net.Core.LoggingEvent loggingEvent)
        {
            if (loggingEvent.LoggerName.Equals("Unity"))
            { // Ignore Application.LogCallbacks triggering Debug.Log calls
                // Events from the "Unity" logger came from Unity's console through
                // UnityLogHandler, so they are only checked for the first error and never written
                // back.
                if (loggingEvent.Level >= log4net.Core.Level.Error && !HasLoggedError)
                {
                    HasLoggedError = true;
                    LoggedError = RenderLoggingEvent(loggingEvent);
                }
                return;
            }
            if (loggingEvent.Level >= log4net.Core.Level.Error)
            {
                Debug.LogError(RenderLoggingEvent(loggingEvent));
                if (!HasLoggedError)
                {
                    HasLoggedError = true;
                    LoggedError = RenderLoggingEvent(loggingEvent);
                }
            }
            else if (loggingEvent.Level >= log4net.Core.Level.Warn)
            {
                Debug.LogWarning(RenderLoggingEvent(loggingEvent));
            }
            else
            {
                Debug.Log(RenderLoggingEvent(loggingEvent));
            }
        }

        /// <summary>
        /// Returning true makes log4net require a layout, which RenderLoggingEvent uses to format
        /// each message.
        /// </summary>
        protected override bool RequiresLayout
        {
            get { return true; }
        }
    }
}
