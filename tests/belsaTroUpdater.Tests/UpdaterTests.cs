/*
 * Runs the updater end to end. Each test writes the settings file next to the test assembly, calls
 * the assembly's entry point on this thread, and then checks the application folder, the downloads
 * folder, the rewritten settings and today's log. Dialog tests read private controls by reflection
 * and click them. They do this either from an idle handler once the program shows its dialog, or
 * on a dialog they create themselves. Parallel runs are turned off because every test shares the
 * settings file, the log and the work folder under the base directory.
 */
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

        /// <summary>
        /// Deletes any leftover folder with this name under work, so each test starts with an empty
        /// folder, and returns the folder's full path.
        /// </summary>
        private static string FreshFolder(string name)
        {
            var path = Path.Combine(BaseDir, "work", name);
            if (Directory.Exists(path))
                Directory.Delete(path, true);
            return Directory.CreateDirectory(path).FullName;
        }

        /// <summary>
        /// ApplicationName is the executable started after the update and DefaultCommandLine holds
        /// its arguments. Flags lists the entries kept from the old folder, which the apply test
        /// shows are matched regardless of case.
        /// </summary>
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
            // Invoke is synchronous, so the call returns only after the whole run, including any
            // dialog loop, has finished.
            typeof(Updater).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        }

        private static string TodaysLog()
        {
            // The log is one file per day, named from the current date in yyyyMMdd form under
            // Logs.
            return File.ReadAllText(Path.Combine(BaseDir, "Logs", string.Format("Log{0:yyyyMMdd}.txt", DateTime.Now)));
        }

        /// <summary>
        /// Runs the action on the update dialog once it shows, inside its message loop.
        /// </summary>
        private static void WhenShown(Action<UpdateDialog> action)
        {
            // The handler is declared as null first so the lambda can refer to itself when it
            // unsubscribes.
            EventHandler onIdle = null;
            onIdle = (sender, e) =>
            {
                // Idle also fires before the dialog appears, so the handler waits until a visible
                // UpdateDialog exists.
                var dialog = Application.OpenForms.OfType<UpdateDialog>().FirstOrDefault(x => x.Visible);
                if (dialog == null) return;
                // The handler unsubscribes before acting, so the action runs only once even though
                // Idle fires every time the loop goes idle.
                Application.Idle -= onIdle;
                action(dialog);
            };
            Application.Idle += onIdle;
        }

        /// <summary>
        /// Compiles a program whose Main(string[] a) runs the statement.
        /// </summary>
        private static void Compile(string exe, string statement)
        {
            // The statement is wrapped in class P, and the program's arguments are named a so the
            // statement can use them.
            var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateExecutable = true, OutputAssembly = exe },
                "class P { static void Main(string[] a) { " + statement + " } }");
            Assert.False(compiled.Errors.HasErrors);
        }

        private static T Field<T>(UpdateDialog dialog, string name)
        {
            // A misspelled name makes GetField return null, so GetValue then throws.
            return (T)typeof(UpdateDialog).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dialog);
        }

        [Fact]
        public void UpdateNow_ReplacesUnflaggedFilesByThePackageClearsTheUrlAndStartsTheApplication()
        {
            // The old application folder holds a flagged Data folder with user data, a flagged
            // file whose name differs in case from its flag, an old dll and an empty Plugins
            // folder.
            var root = FreshFolder("apply");
            var appDir = Directory.CreateDirectory(Path.Combine(root, "App")).FullName;
            Directory.CreateDirectory(Path.Combine(appDir, "Data"));
            File.WriteAllText(Path.Combine(appDir, "Data", "user.dat"), "user");
            File.WriteAllText(Path.Combine(appDir, "KEEP.TXT"), "kept");
            File.WriteAllText(Path.Combine(appDir, "old.dll"), "old");
            Directory.CreateDirectory(Path.Combine(appDir, "Plugins"));

            var content = Directory.CreateDirectory(Path.Combine(root, "package")).FullName;
            File.WriteAllText(Path.Combine(content, "new.dll"), "new");
            // Started.exe writes its arguments to started.txt in its working folder, and the check
            // below expects that folder to be the application folder.
            Compile(Path.Combine(content, "Started.exe"), "System.IO.File.WriteAllText(\"started.txt\", string.Join(\" \", a));");
            var package = Path.Combine(root, "Day0.zip");
            ZipFile.CreateFromDirectory(content, package);
            // The package is given as a file URI, and its download is expected under
            // work/Downloads with the URI's file name.
            WriteIni(new Uri(package).AbsoluteUri, appDir);

            // The handler is registered before the run, so the click happens inside the program's
            // own message loop.
            WhenShown(dialog => Field<Button>(dialog, "UpdateNowButton").PerformClick());
            RunProgram();

            Assert.True(File.Exists(Path.Combine(BaseDir, "work", "Downloads", "Day0.zip")));
            // started.txt is left out because it appears only once the started program runs, and
            // the ordinal sort puts upper-case names first.
            Assert.Equal(new[] { "Data", "KEEP.TXT", "Started.exe", "new.dll" },
                Directory.GetFileSystemEntries(appDir).Select(Path.GetFileName).Where(x => x != "started.txt").OrderBy(x => x, StringComparer.Ordinal));
            Assert.Equal("user", File.ReadAllText(Path.Combine(appDir, "Data", "user.dat")));
            // The URL is cleared after the update is applied, so the next run finds nothing
            // pending.
            Assert.Equal("", IniFile.Read(new FileInfo(IniPath))["general"]["url"]);
            var started = Path.Combine(appDir, "started.txt");
            // The started program runs as a separate process, so its output is polled 100 times at
            // 100 ms, about ten seconds in total.
            for (var i = 0; i < 100 && !File.Exists(started); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal("one two", File.ReadAllText(started));
        }

        [Fact]
        public void WithoutUrl_NoUpdateIsPendingAndNothingIsDownloaded()
        {
            // With an empty URL, the run should only log that nothing is pending and leave the
            // freshly emptied downloads folder empty.
            var appDir = FreshFolder("idle");
            FreshFolder("Downloads");
            WriteIni("", appDir);

            RunProgram();

            Assert.EndsWith("No update is pending.", TodaysLog().TrimEnd());
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(BaseDir, "work", "Downloads")));
        }

        [Fact]
        public void WithoutIni_TheRunEndsWithTheErrorLogged()
        {
            // Without the settings file the run cannot start, and the error shows up as the last
            // non-empty log line instead of escaping the entry point.
            File.Delete(IniPath);

            RunProgram();

            Assert.Contains("EXCEPTION : Unable to start", TodaysLog().Split('\n').Last(x => x.Length > 0));
        }

        [Fact]
        public void UpdateNow_WhileTheApplicationRuns_ListsItAndWarnsInsteadOfClosing()
        {
            var exe = Path.Combine(FreshFolder("running"), "Running.exe");
            Compile(exe, "System.Threading.Thread.Sleep(60000);");
            Common.ApplicationName = "Running";
            var configuration = new UpdateConfiguration();
            // The name is upper case while the executable is Running.exe, so listing it depends on
            // a case-insensitive match.
            configuration.AutoCloseApplication.ProcessNames = new[] { "RUNNING" };
            // Programs start and end around the check, as on any desktop, for a minute at most.
            using (var churn = Process.Start(new ProcessStartInfo("/bin/sh", "-c 'end=$(($(date +%s) + 60)); while [ $(date +%s) -lt $end ]; do /bin/true; done'") { UseShellExecute = false }))
            using (var running = Process.Start(new ProcessStartInfo(exe) { UseShellExecute = false }))
            using (var dialog = new UpdateDialog("Running", configuration))
            using (var closeWarning = new Timer { Interval = 100 })
            {
                string warning = null;
                // PerformClick blocks while the warning form is open, and these ticks run inside
                // that form's loop to record its caption and close it.
                closeWarning.Tick += (sender, e) =>
                {
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => !(x is UpdateDialog));
                    if (box == null) return;
                    warning = box.Text;
                    box.Close();
                };
                dialog.Show();
                closeWarning.Start();
                // Fifteen clicks, made while other processes start and end, show that the warning
                // appears on every check and not just the first.
                for (var i = 0; i < 15; i++)
                {
                    // Resetting the caption means each click must raise a fresh warning.
                    warning = null;
                    Field<Button>(dialog, "UpdateNowButton").PerformClick();
                    Assert.Equal("Update Available", warning);
                }
                churn.Kill();
                running.Kill();
                // Only the configured name is listed, the files-in-use panel shows, and the dialog
                // stays open with no result set.
                Assert.Equal("RUNNING", Field<ListView>(dialog, "ProcessNamesListView").Items.Cast<ListViewItem>().Single().Text);
                Assert.True(Field<Panel>(dialog, "FilesInUseContainer").Visible);
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                Assert.True(dialog.Visible);
            }
        }

        [Fact]
        public void Postpone_HidesTheDialogForTheChosenDuration()
        {
            Common.ApplicationName = "belsaTro";
            var configuration = new UpdateConfiguration();
            configuration.AutoCloseApplication.ProcessNames = new string[0];
            using (var dialog = new UpdateDialog("belsaTro", configuration))
            {
                dialog.Show();
                dialog.Activate();
                // DoEvents lets the shown dialog process its pending messages before its controls
                // are used.
                Application.DoEvents();
                Field<ComboBox>(dialog, "PostponeDurationComoBox").SelectedIndex = 1;
                Field<Button>(dialog, "btnPostpone").PerformClick();

                Assert.False(dialog.Visible);
                var timer = Field<Timer>(dialog, "PostponeTimer");
                Assert.True(timer.Enabled);
                // The selected entry at index 1 sets the timer to one hour, which is 3,600,000 ms.
                Assert.Equal((int)TimeSpan.FromHours(1).TotalMilliseconds, timer.Interval);
                Assert.Equal(DialogResult.None, dialog.DialogResult);
            }
        }
    }
}
