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
            var now = DateTime.Now;
            lock (_Lock)
            {
                Directory.CreateDirectory(AppConfig.LogPath);
                File.AppendAllText(Path.Combine(AppConfig.LogPath, string.Format("Log{0:yyyyMMdd}.txt", now)),
                    string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", now, type, message, Environment.NewLine));
            }
        }
    }
}
