using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Vellalor.belsaTro.AutoUpdater.Utils
{
    /// <summary>
    /// What the updater asks of the system.
    /// </summary>
    internal static class Win32
    {
        /// <summary>
        /// Gets the names of the running processes. Under Mono, a program started as "mono name.exe"
        /// is named after its host, so its exe's name is given too. A process that ends while its
        /// names are read is left out.
        /// </summary>
        public static IEnumerable<string> RunningProcessNames
        {
            get
            {
                foreach (var process in Process.GetProcesses())
                {
                    string name, exe = null;
                    try
                    {
                        name = process.ProcessName;
                        var commandLine = Path.Combine("/proc", process.Id.ToString(), "cmdline");
                        if (name.StartsWith("mono") && File.Exists(commandLine))
                            exe = File.ReadAllText(commandLine).Split('\0').Skip(1).FirstOrDefault(x => x.EndsWith(".exe", StringComparison.OrdinalIgnoreCase));
                    }
                    catch (Exception e) when (e is InvalidOperationException || e is IOException)
                    {
                        // The process ended while its names were read: it no longer runs.
                        continue;
                    }
                    yield return name;
                    if (exe != null)
                        yield return Path.GetFileNameWithoutExtension(exe);
                }
            }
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
