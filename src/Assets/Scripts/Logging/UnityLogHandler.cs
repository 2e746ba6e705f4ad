/*
 * Forwards Unity console messages of warning or error severity to the log4net "Unity" logger,
 * which UnityDebugAppender does not echo back. Plain Log messages are dropped.
 */
using UnityEngine;
using log4net;

namespace Assets.Scripts.Logging
{
    public class UnityLogHandler
    {
        protected static ILog logger = LogManager.GetLogger("Unity");

        public static void HandleUnityLogMessage(string condition, string stackTrace, LogType type)
        {
            if (condition.StartsWith("["))
            { // Ignore games log messages which are already "double logged"
                return;
            }

            // Exceptions and asserts are logged at Error too. The type name prefixes the message,
            // e.g. "Exception: boom", followed by " \nat: " and the trace when one is present.
            if (type == LogType.Exception || type == LogType.Error || type == LogType.Assert)
            {
                if (string.IsNullOrEmpty(stackTrace))
                {
                    logger.ErrorFormat("{0}: {1}", type, condition);
                }
                else
                {
                    logger.ErrorFormat("{0}: {1} \nat: {2}", type, condition, stackTrace);
                }
            }
            else if (type == LogType.Warning)
            {
                if (string.IsNullOrEmpty(stackTrace))
                {
                    logger.WarnFormat("{0}: {1}", type, condition);
                }
                else
                {
                    logger.WarnFormat("{0}: {1} \nat: {2}", type, condition, stackTrace);
                }
            }
        }

    }
}
