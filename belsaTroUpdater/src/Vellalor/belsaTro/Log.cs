using System;
using System.IO;

namespace Vellalor.belsaTro
{
    /// <summary>
    /// Writes timestamped lines to the day's log file, Log&lt;yyyyMMdd&gt;.txt, in <see cref="AppConfig.LogPath" />.
    /// </summary>
    public static class Log
    {
        private static readonly object _Lock = new object();

        public static void Add(string message, LogMessageType type = LogMessageType.Information)
        {
            Append(string.Empty, string.Format("[{0}] {1}", type, message));
        }

        /// <summary>
        /// Appends a timestamped line to the day's log file whose name ends with the suffix, Log&lt;yyyyMMdd&gt;&lt;suffix&gt;.txt.
        /// </summary>
        internal static void Append(string fileSuffix, string text)
        {
            var now = DateTime.Now;
            lock (_Lock)
            {
                Directory.CreateDirectory(AppConfig.LogPath);
                File.AppendAllText(Path.Combine(AppConfig.LogPath, string.Format("Log{0:yyyyMMdd}{1}.txt", now, fileSuffix)),
                    string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}{2}", now, text, Environment.NewLine));
            }
        }
    }
}
