using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Microsoft.CSharp;
using Vellalor.belsaTro.AutoUpdater.Dialogs;
using Vellalor.belsaTro.AutoUpdater.Settings;
using Vellalor.belsaTro.AutoUpdater.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vellalor.belsaTro.AutoUpdater.Tests
{
    public class UpdaterTests
    {
        private static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly string IniPath = Path.Combine(BaseDir, "belsaTroUpdater.ini");

        private static string FreshFolder(string name)
        {
            var path = Path.Combine(BaseDir, "work", name);
            if (Directory.Exists(path))
                Directory.Delete(path, true);
            return Directory.CreateDirectory(path).FullName;
        }

        private static void WriteIni(string url, string appDir)
        {
            File.WriteAllLines(IniPath, new[]
            {
                "; settings", "[General]", "ApplicationName=Started", "AppDir=" + appDir, "DownloadsFolder=work/Downloads",
                "Flags=Data|keep.txt", "DefaultCommandLine=one two", "URL=" + url
            });
        }

        private static void RunProgram()
        {
            typeof(Updater).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        }

        private static string TodaysLog()
        {
            return File.ReadAllText(Path.Combine(BaseDir, "Logs", string.Format("Log{0:yyyyMMdd}.txt", DateTime.Now)));
        }

        /// <summary>
        /// Runs the action on the update dialog once it shows, inside its message loop.
        /// </summary>
        private static void WhenShown(Action<UpdateDialog> action)
        {
            EventHandler onIdle = null;
            onIdle = (sender, e) =>
            {
                var dialog = Application.OpenForms.OfType<UpdateDialog>().FirstOrDefault(x => x.Visible);
                if (dialog == null) return;
                Application.Idle -= onIdle;
                action(dialog);
            };
            Application.Idle += onIdle;
        }

        private static T Field<T>(UpdateDialog dialog, string name)
        {
            return (T)typeof(UpdateDialog).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dialog);
        }

        [Fact]
        public void UpdateNow_ReplacesUnflaggedFilesByThePackageClearsTheUrlAndStartsTheApplication()
        {
            var root = FreshFolder("apply");
            var appDir = Directory.CreateDirectory(Path.Combine(root, "App")).FullName;
            Directory.CreateDirectory(Path.Combine(appDir, "Data"));
            File.WriteAllText(Path.Combine(appDir, "Data", "user.dat"), "user");
            File.WriteAllText(Path.Combine(appDir, "KEEP.TXT"), "kept");
            File.WriteAllText(Path.Combine(appDir, "old.dll"), "old");
            Directory.CreateDirectory(Path.Combine(appDir, "Plugins"));

            var content = Directory.CreateDirectory(Path.Combine(root, "package")).FullName;
            File.WriteAllText(Path.Combine(content, "new.dll"), "new");
            var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(content, "Started.exe") },
                "class P { static void Main(string[] a) { System.IO.File.WriteAllText(\"started.txt\", string.Join(\" \", a)); } }");
            Assert.False(compiled.Errors.HasErrors);
            var package = Path.Combine(root, "Day0.zip");
            ZipFile.CreateFromDirectory(content, package);
            WriteIni(new Uri(package).AbsoluteUri, appDir);

            WhenShown(dialog => Field<Button>(dialog, "UpdateNowButton").PerformClick());
            RunProgram();

            Assert.True(File.Exists(Path.Combine(BaseDir, "work", "Downloads", "Day0.zip")));
            Assert.Equal(new[] { "Data", "KEEP.TXT", "Started.exe", "new.dll" },
                Directory.GetFileSystemEntries(appDir).Select(Path.GetFileName).Where(x => x != "started.txt").OrderBy(x => x, StringComparer.Ordinal));
            Assert.Equal("user", File.ReadAllText(Path.Combine(appDir, "Data", "user.dat")));
            Assert.Equal("", IniFile.Read(new FileInfo(IniPath))["general"]["url"]);
            var started = Path.Combine(appDir, "started.txt");
            for (var i = 0; i < 100 && !File.Exists(started); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal("one two", File.ReadAllText(started));
        }
    }
}
