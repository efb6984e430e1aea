using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Vellalor.belsaTro.Tests
{
    /// <summary>
    /// The web server's stand-in, run as the README runs it, on the tests' port; and the client's folders.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        public static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string DataPath = Path.Combine(BaseDir, "StandInWork");
        private readonly Process _Process;
        private readonly List<string> _Output = new List<string>();

        private StandIn()
        {
            // The data path is quoted so that a space in it stays one argument.
            _Process = new Process { StartInfo = new ProcessStartInfo(Path.Combine(BaseDir, "WebServer.exe"), "\"" + DataPath + "\" 18085")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            } };
            // Lines arrive on another thread, hence the lock. At the end of output Data is null,
            // and that null is added too.
            _Process.OutputDataReceived += (sender, e) => { lock (_Output) _Output.Add(e.Data); };
            _Process.Start();
            _Process.BeginOutputReadLine();
            // The server prints its first line once it listens, so requests can follow. Without a
            // line within 30 seconds the constructor returns anyway.
            WaitFor(() => Output.Length > 0, 30);
        }

        /// <summary>
        /// Gets the lines the stand-in printed: one for each request.
        /// </summary>
        public string[] Output
        {
            get { lock (_Output) return _Output.ToArray(); }
        }

        public void Dispose()
        {
            _Process.Kill();
            _Process.WaitForExit();
        }

        /// <summary>
        /// Starts the stand-in on a fresh copy of its shipped data folder.
        /// </summary>
        public static StandIn Start()
        {
            if (Directory.Exists(DataPath))
                Directory.Delete(DataPath, true);
            foreach (var file in Directory.GetFiles(Path.Combine(BaseDir, "StandInData"), "*", SearchOption.AllDirectories))
            {
                // Strips the StandInData prefix and its separator:
                // <BaseDir>StandInData\Customers\Vellalor.png becomes
                // <BaseDir>StandInWork\Customers\Vellalor.png.
                var target = Path.Combine(DataPath, file.Substring(Path.Combine(BaseDir, "StandInData").Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            return Restart();
        }

        /// <summary>
        /// Starts the stand-in on the data folder as it is.
        /// </summary>
        public static StandIn Restart()
        {
            return new StandIn();
        }

        public static void ResetClient()
        {
            // Each client folder is deleted with its content and created again empty.
            foreach (var folder in new[] { "Data", "Logs", "Backups", "FallbackBackups" })
            {
                if (Directory.Exists(Path.Combine(BaseDir, folder)))
                    Directory.Delete(Path.Combine(BaseDir, folder), true);
                Directory.CreateDirectory(Path.Combine(BaseDir, folder));
            }
        }

        public static string ClientFile(params string[] parts)
        {
            return Path.Combine(BaseDir, Path.Combine(parts));
        }

        public static string TodaysLog(string suffix = "")
        {
            // Same name pattern as Log.Append: Log<yyyyMMdd><suffix>.txt in the client's Logs
            // folder. A missing file reads as empty.
            var file = ClientFile("Logs", string.Format("Log{0:yyyyMMdd}{1}.txt", DateTime.Now, suffix));
            return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
        }

        public static void WaitFor(Func<bool> condition, int seconds)
        {
            // Polls every 100 ms, so 30 seconds allows at most 300 checks. It returns without
            // failing when the time runs out.
            for (var i = 0; i < seconds * 10 && !condition(); i++)
                Thread.Sleep(100);
        }
    }
}
