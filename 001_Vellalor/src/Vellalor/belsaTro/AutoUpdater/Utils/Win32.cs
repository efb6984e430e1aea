using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Vellalor.belsaTro.AutoUpdater.Utils
{
    /// <summary>
    /// What the updater asks of the system.
    /// </summary>
    internal static class Win32
    {
        /// <summary>
        /// Gets the names of the running processes.
        /// </summary>
        public static IEnumerable<string> RunningProcessNames
        {
            get { return Process.GetProcesses().Select(x => x.ProcessName); }
        }
    }

    /// <summary>
    /// What the update run shares with its dialog.
    /// </summary>
    internal static class Common
    {
        /// <summary>
        /// Gets or sets the name of the application being updated.
        /// </summary>
        public static string ApplicationName { get; set; }
    }
}
