/*
 * Keeps logging events in memory, as MemoryAppender does. On request it writes them to a text
 * file, creating the folder and overwriting any existing file, and renders each event with the
 * configured layout.
 */
using log4net.Appender;
using log4net.Core;
using System.IO;

namespace Assets.Scripts.Logging
{
    public class SaveOnRequestAppender : MemoryAppender
    {
        public void SaveToFile(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (TextWriter writer = File.CreateText(path))
            {
                LoggingEvent[] events = GetEvents();
                for (int i = 0; i < events.Length; ++i)
                {
                    RenderLoggingEvent(writer, events[i]);
                }
            }
        }
    }
}
